/*
 * Statistics backend that ignores session calls and writes each logged event and its parameters to
 * the Unity console instead of sending them anywhere.
 */
using System.Collections.Generic;
using System.Text;
using UnityEngine;

namespace Services.Stat.Impl {
    public class MockStatService : IStatService {
        public MockStatService() {
        }

        public void StartSession() {
        }

        public void EndSession() {
        }

        public void LogEvent(string name) {
        	Debug.Log("Logged event: " + name);
        }

        public void LogEvent(string name, string paramName, string paramValue) {
            // Doubled braces print literally: ("win", "level", "3") logs "Logged event: win
            // {level: 3}".
            Debug.Log(string.Format("Logged event: {0} {{{1}: {2}}}", name, paramName, paramValue));
        }

        public void LogEvent(string name, Dictionary<string, string> parameters) {
            var sb = new StringBuilder(string.Format("Logged event: {0} ", name));
            foreach (var kvp in parameters) {
                // Each pair is appended as "{key: value} ", which leaves a trailing space; an
                // empty dictionary logs just the event name.
                sb.AppendFormat("{{{0}: {1}}} ", kvp.Key, kvp.Value);
            }

            Debug.Log(sb.ToString());
        }

        public bool IsSupported {
        	get {
        		return true;
        	}
        }
    }
}
