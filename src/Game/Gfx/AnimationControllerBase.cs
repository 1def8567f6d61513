/*
 * Base class for animation components that can be paused together. Each instance adds itself to a
 * static registry in Awake and removes itself in OnDestroy, and PauseAll and UnpauseAll walk that
 * registry. The Create helpers add a subclass either to a given GameObject or to one shared holder
 * object created on first use.
 */
using System;
using System.Collections.Generic;
using Game.Core;
using UnityEngine;

namespace Game.Gfx
{
	public abstract class AnimationControllerBase : MonoBehaviour, IPausable
	{
		/// <summary>
		/// Shared holder for controllers created without a target. Unity's overloaded null check
		/// also treats a destroyed holder as null, so a new one is created in that case.
		/// </summary>
		private static GameObject go;
		private static List<AnimationControllerBase> animationControllers = new List<AnimationControllerBase>();

		public static T Create<T>(GameObject gameObject) where T : AnimationControllerBase
		{
			return gameObject.AddComponent<T>();
		}

		public static AnimationControllerBase Create(Type type, GameObject gameObject)
		{
			return (AnimationControllerBase)gameObject.AddComponent(type);
		}

		public static T Create<T>() where T : AnimationControllerBase
		{
			if(go == null)
				go = new GameObject("__animationController__");
			return go.AddComponent<T>();
		}

		public static AnimationControllerBase Create(Type type)
		{
			if(go == null)
				go = new GameObject("__animationController__");
			return (AnimationControllerBase)go.AddComponent(type);
		}

		public static void PauseAll()
		{
			for(int i = 0; i < animationControllers.Count; i++)
			{
				AnimationControllerBase animationController = animationControllers[i];
				if(animationController != null)
					animationController.Pause();
			}
		}

		public static void UnpauseAll()
		{
			for(int i = 0; i < animationControllers.Count; i++)
			{
				AnimationControllerBase animationController = animationControllers[i];
				if(animationController != null)
					animationController.Unpause();
			}
		}

		protected AnimationControllerBase()
		{
		}

		/// <summary>
		/// On an active GameObject, Awake runs inside AddComponent, so the Create helpers return an
		/// instance that is already registered and set up.
		/// </summary>
		private void Awake()
		{
			animationControllers.Add(this);
			Setup();
		}

		protected virtual void Setup()
		{
		}

		private void OnDestroy()
		{
			animationControllers.Remove(this);
		}

		public bool IsPaused
		{
			get;
			private set;
		}

		/// <summary>
		/// The base Pause and Unpause only record state. Overrides that do not call base leave
		/// IsPaused unchanged, as the closed sign controller does.
		/// </summary>
		public virtual void Pause()
		{
			IsPaused = true;
		}

		public virtual void Unpause()
		{
			IsPaused = false;
		}
	}
}
