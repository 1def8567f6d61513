/*
 * Empty control type that adds no behaviour to dfControl.
 */
using UnityEngine;
using Sounds;

public class UIDummy : dfControl {

	#region Constructors 

	public UIDummy() {
	}

	#endregion //Constructors
}
