/*
 * Returns all descendant transforms, including inactive ones, but not the transform itself.
 */
using UnityEngine;

public static class TransformExtension
{
	public static Transform[] GetChildren(this Transform trans)
	{
		Transform[] arr = trans.GetComponentsInChildren<Transform>(true); // you need include the parent itself 
		Transform[] arr2 = new Transform[arr.Length - 1];
		int j = 0;
		for (int i = 0; i < arr.Length; ++i)
		{
			// j counts the skipped parent, so later entries shift down one slot.
			if (arr[i] != trans)
				arr2[i - j] = arr[i];
			else
				++j;
		}
		return arr2;
	}
}
