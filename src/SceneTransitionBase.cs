/*
 * Base for scene transitions: subclasses raise Ready and Completed through the protected helpers,
 * and callers invoke Continue after Ready.
 */
using System;

public abstract class SceneTransitionBase
{
	public event EventHandler Ready;
	public event EventHandler Completed;

	protected void RaiseReadyEvent()
	{
		if (Ready != null)
		{
			Ready(this, EventArgs.Empty);
		}
	}

	protected void RaiseCompletedEvent()
	{
		if (Completed != null)
		{
			Completed(this, EventArgs.Empty);
		}
	}

	public abstract void Continue();
}
