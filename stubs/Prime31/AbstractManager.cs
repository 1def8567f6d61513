// Stand-in for Prime31 plugins: AbstractManager, the MonoBehaviour that receives the native plugin's answers and
// raises them as static events in the main loop. Here the answers are queued by the stand-in calls and raised
// in the manager's next Update, as on a phone.
using System;
using System.Collections.Generic;
using UnityEngine;

namespace Prime31
{
    public abstract class AbstractManager : MonoBehaviour
    {
        private readonly Queue<Action> answers = new Queue<Action>();

        /// <summary>The live manager of type T, created on a GameObject named after it (kept across scene loads).</summary>
        internal static T Get<T>(ref T instance) where T : AbstractManager
        {
            if (instance == null)
            {
                var go = new GameObject(typeof(T).Name);
                instance = go.AddComponent<T>();
                DontDestroyOnLoad(go);
            }
            return instance;
        }

        internal void Post(Action answer) { answers.Enqueue(answer); }

        private void Update()
        {
            for (int n = answers.Count; n > 0; n--) answers.Dequeue()();
        }
    }
}
