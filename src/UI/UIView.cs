/*
 * Wraps a dfControl root in a tree of views that manage each other's lifetime. Adding a child
 * moves its root control under this one and subscribes to its Closed event. Disposing a view
 * disposes its children from last to first, detaches it from its parent and destroys the root's
 * game object. Closing runs the one-shot close callback, then the Closed event, then disposal. The
 * enabled and visible flags are cached, so values set before a root exists are not lost.
 */
using System;
using System.Collections.Generic;
using Sounds;
using UnityEngine;

namespace UI
{
	public abstract class UIView
	{
		public static event EventHandler Clicked;
		public event EventHandler Closed;

		private IList<UIView> children;
		private dfControl root;
		/// <summary>
		/// Cleared before it is invoked, so each assigned callback runs at most once.
		/// </summary>
		private Action<CloseResult> closeCallback;
		private bool isEnabled = true;
		private bool isVisible = true;
		private CloseResult closeResult = CloseResult.None;

		public CloseResult CloseResult {
			get { return closeResult; }
			protected set { closeResult = value; }
		}

		/// <summary>
		/// The order matters: the callback and Closed subscribers, including a parent's
		/// ChildClosedHandler, still see the view attached with its root before Dispose tears it
		/// down.
		/// </summary>
		public virtual void Close(CloseResult result)
		{
			closeResult = result;
			InvokeCloseCallback();
			RaiseClosedEvent();
			Dispose();
		}

		public void Close()
		{
			Close(CloseResult.None);
		}

		public UIView SetCloseCallback(Action<CloseResult> callback)
		{
			closeCallback = callback;
			return this;
		}

		public dfControl Find(string name)
		{
			return root == null ? null : root.Find(name);
		}

		public T Find<T>(string name) where T : dfControl
		{
			return root == null ? null : root.Find<T>(name);
		}

		public virtual UIView AddChild(UIView child)
		{
			if (children == null) {
				children = new List<UIView>();
			}
			// Adding the same child twice does nothing, so the Closed handler is never subscribed
			// twice.
			if (!children.Contains(child)) {
				child.Closed += ChildClosedHandler;
				child.Parent = this;
				children.Add(child);
				root.AddControl(child.root);
			}
			return child;
		}

		public UIView RemoveChild(UIView child)
		{
			// Removing a child that is not in the list, or removing from a view with no children,
			// throws instead of being ignored.
			if (children != null && children.Contains(child)) {
				child.Closed -= ChildClosedHandler;
				child.Parent = null;
				children.Remove(child);
				root.RemoveControl(child.root);
			}
			else {
				throw new ArgumentException("Cannot remove child that was not added");
			}
			return child;
		}

		public UIView GetChildAt(int index)
		{
			if (children == null || index < 0 || index >= children.Count) {
				throw new ArgumentOutOfRangeException();
			}
			return children[index];
		}

		public int ChildCount {
			get { return children == null ? 0 : children.Count; }
		}

		public UIView Parent { get; private set; }

		public dfControl Root {
			get { return root; }
			protected set
			{
				if (value == null && root != null) {
					root.Click -= OnClickHandler;
				}

				root = value;

				// A new root immediately receives the cached enabled and visible state.
				if (root != null) {
					root.IsEnabled = isEnabled;
					root.IsVisible = isVisible;
					root.Click += OnClickHandler;
				}
			}
		}

		public bool IsEnabled
		{
			get { return isEnabled; }
			set {
				isEnabled = value;
				if (root != null) {
					root.IsEnabled = value;
				}
			}
		}

		public bool IsVisible
		{
			get { return isVisible; }
			set {
				isVisible = value;
				if (root != null) {
					root.IsVisible = value;
				}
			}
		}

		public virtual void Dispose()
		{
			if (root != null) {
				// Dispose children first.
				if (children != null) {
					// Each child is removed before its own Dispose runs, so its Parent is already
					// null and it does not call back into this list while the loop iterates it.
					while (children.Count > 0) {
						RemoveChild(children[children.Count - 1]).Dispose();
					}
				}
				root.Click -= OnClickHandler;
				if (Parent != null) {
					Parent.RemoveChild(this);
				}
				UnityEngine.Object.Destroy(root.gameObject);
				root = null;
			}
		}

		protected void RaiseClosedEvent()
		{
			if (Closed != null) {
				Closed(this, EventArgs.Empty);
			}
		}

		protected void InvokeCloseCallback()
		{
			var callback = closeCallback;
			closeCallback = null;
			if (callback != null) {
				callback(CloseResult);
			}
		}

		protected virtual void InitializeControl()
		{
		}

		protected virtual void OnClick(dfControl source)
		{
		}

		protected virtual void OnChildClosed(UIView child)
		{
		}

		private void ChildClosedHandler(object child, System.EventArgs args)
		{
			OnChildClosed(child as UIView);
		}

		private void OnClickHandler(dfControl control, dfMouseEventArgs mouseEvent)
		{
			// Marks the click as used. A custom click sound on the source takes precedence;
			// otherwise any dfButton plays the default tap sound and other controls stay silent.
			mouseEvent.Use();
			string sound = mouseEvent.Source is UIButton ? (mouseEvent.Source as UIButton).ClickSound : null;
			if (sound != null) {
				SoundManager.Instance.PlayFx(sound, false);
			}
			else if (mouseEvent.Source is dfButton) {
				SoundManager.Instance.PlayFx("SoundFx/button_tap", false);
			}

			// Static, so it fires for a click on any view.
			if (Clicked != null) {
				Clicked(this, EventArgs.Empty);
			}
			OnClick(mouseEvent.Source);
		}
	}
}
