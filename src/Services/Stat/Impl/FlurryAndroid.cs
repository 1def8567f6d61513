/*
 * Forwards game statistics to the Flurry Java agent through Unity's JNI bridge. Sessions are
 * opened and closed against the current Unity activity. Events are logged either with no
 * parameters or with string parameters copied into a Java HashMap. The single-parameter overload
 * passes a reused dictionary into the dictionary overload, and that overload reuses an argument
 * array, so calls on one instance must not overlap.
 */
using System.Collections.Generic;
using UnityEngine;

namespace Services.Stat.Impl {
    public class FlurryAndroid : IStatService {
        private const string ApiKey = "YOUR_FLURRY_API_KEY";

        // Reused data, so we don't reallocate it on every log request.
        
        private Dictionary<string, string> sharedParameters = new Dictionary<string, string>();
        private System.Object[] sharedArgs = new System.Object[2];

	    /// <summary>
	    /// Handle to the Java FlurryAgent class; every call below is a static call on it.
	    /// </summary>
	    readonly AndroidJavaClass cls_FlurryAgent = new AndroidJavaClass("com.flurry.android.FlurryAgent");
	
	    public FlurryAndroid() {
        }
	
	    /// <summary>
	    /// Looks up UnityPlayer.currentActivity and passes it with ApiKey to onStartSession; both
	    /// Java wrappers are disposed once the call returns.
	    /// </summary>
	    public void StartSession() {
        	using (AndroidJavaClass cls_UnityPlayer = new AndroidJavaClass("com.unity3d.player.UnityPlayer"))
		    {
		        using (AndroidJavaObject obj_Activity = cls_UnityPlayer.GetStatic<AndroidJavaObject>("currentActivity"))
		        {
		            cls_FlurryAgent.CallStatic("onStartSession", obj_Activity, ApiKey);
		        }
		    }
        }
	
        public void EndSession() {
        	using (AndroidJavaClass cls_UnityPlayer = new AndroidJavaClass("com.unity3d.player.UnityPlayer"))
		    {
		        using (AndroidJavaObject obj_Activity = cls_UnityPlayer.GetStatic<AndroidJavaObject>("currentActivity"))
		        {
		            cls_FlurryAgent.CallStatic("onEndSession", obj_Activity);
		        }
		    }
        }
	
        public void LogEvent(string name) {
        	cls_FlurryAgent.CallStatic("logEvent", name);
        }
	
        /// <summary>
        /// Clears the shared dictionary first so only this one pair is sent, then hands it to the
        /// dictionary overload.
        /// </summary>
        public void LogEvent(string name, string paramName, string paramValue) {
            sharedParameters.Clear();
            sharedParameters[paramName] = paramValue;
            LogEvent(name, sharedParameters);
        }

		// Creating lots of garbage on log events. Note, the dictionary can be reused as input here. 
        public void LogEvent(string name, Dictionary<string, string> parameters) {
            // Builds a Java HashMap from the parameters; an empty dictionary sends an empty map,
            // and the map wrapper is disposed after logEvent returns.
            using (AndroidJavaObject obj_HashMap = new AndroidJavaObject ("java.util.HashMap")) {
				// The put method ID is resolved once per call and reused for every pair.
				System.IntPtr method_Put = AndroidJNIHelper.GetMethodID(obj_HashMap.GetRawClass(), "put",
				                                                        "(Ljava/lang/Object;Ljava/lang/Object;)Ljava/lang/Object;");

				foreach (var o in parameters) {
					using (AndroidJavaObject jKey = new AndroidJavaObject("java.lang.String", o.Key))
					{
						using (AndroidJavaObject jValue = new AndroidJavaObject("java.lang.String", o.Value))
						{
							// The key and value wrappers go into the reused array and become JNI
							// arguments for put; the Java map holds its own references, so
							// disposing the wrappers afterwards does not empty it.
							sharedArgs[0] = jKey;
							sharedArgs[1] = jValue;
							AndroidJNI.CallObjectMethod (obj_HashMap.GetRawObject (), method_Put, AndroidJNIHelper.CreateJNIArgArray (sharedArgs));
						}
					}
				}
        		cls_FlurryAgent.CallStatic("logEvent", name, obj_HashMap);
            }
        }

        public bool IsSupported {
        	get {
        		// Always reports support; nothing is checked at runtime.
        		return true;
        	}
        }
        
    }
}
