/*
 * Lazily adds the Android push notification component to the persistent game object the first time
 * Instance is read, then returns that same component on every later read.
 */
using Services.Push.Impl;
using static Utils.GameObjectUtil;

namespace Services.Push {
    public static class PushService {
        private static IPushService instance = null;
        public static IPushService Instance {
        	get {
        		if (instance == null)
        		{
                    instance = PersistentGameObject.AddComponent<PushNotificationsAndroid>();
        		}
        		
        		return instance;
        	}
        }
    }
}
