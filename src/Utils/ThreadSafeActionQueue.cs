/*
 * Lets any thread queue actions that a Unity component then runs on the main thread each frame, in
 * the order they were queued.
 */
using System;
using System.Collections.Generic;
using static Utils.GameObjectUtil;
using UnityEngine;

namespace Utils
{
	public class ThreadSafeActionQueue : MonoBehaviour
	{
		private static ThreadSafeActionQueue Instance
		{
			get
			{
				if (instance == null)
				{
					instance = PersistentGameObject.AddComponent<ThreadSafeActionQueue>();
				}
				return instance;
			}
		}
		
		public void Enqueue(Action action)
		{
			lock (queue)
			{
				queue.Enqueue(action);
			}
		}
		
		private void Update()
		{
			lock (queue)
			{
				while (queue.Count > 0)
				{
					// Actions run while the lock is held, so another thread calling Enqueue waits,
					// and an action queued by a running action runs in the same frame.
					queue.Dequeue()();
				}
			}
		}
		
		private readonly Queue<Action> queue = new Queue<Action>();
		private static ThreadSafeActionQueue instance;
	}
}
