/*
 * Returns the first transform whose name matches exactly, the root included, in a depth-first
 * pre-order walk, or null if none matches.
 */
using UnityEngine;

namespace Utils
{
	public static class TransformUtil
	{
		public static Transform FindRecursive(Transform transform, string name)
		{
			if (transform.name == name)
			{
				return transform;
			}
			
			if (transform.childCount == 0)
			{
				return null;
			}
			
			foreach (Transform child in transform)
			{
				var result = FindRecursive(child, name);
				if (result != null)
				{
					return result;
				}
			}
			
			return null;
		}
	}
}
