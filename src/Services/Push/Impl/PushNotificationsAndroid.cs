using UnityEngine;

namespace Services.Push.Impl {
    /// <summary>
    /// Sends push tags to the push service's Android plugin through JNI, so it only works in an
    /// Android player.
    /// </summary>
    public class PushNotificationsAndroid : MonoBehaviour, IPushService {
        private readonly AndroidJavaClass cls_PushManager = new AndroidJavaClass("com.pushwoosh.PushManagerProxy");

        public void SetTag(string name, int value) {
            cls_PushManager.CallStatic("setIntTag", name, value);
        }
    }
}
