/*
 * Disposable scene controller base whose OnCreated registers the instance with SceneManager.
 */
using UnityEngine;

namespace Scenes
{
	public abstract class SceneControllerBase : MonoBehaviour, System.IDisposable
	{
		public abstract void Dispose();

		protected void OnCreated()
		{
			SceneManager.Instance.SceneCreated(this);
		}
	}
}
