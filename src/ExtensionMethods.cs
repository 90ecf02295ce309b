/*
 * Copies a transform's direct children, in sibling order, into a new array of transforms or of
 * their GameObjects. Grandchildren are not included, and a childless transform gives an empty
 * array.
 */
using UnityEngine;

public static class ExtensionMethods
{

	public static Transform[] GetChildren(this Transform t)
	{
		Transform[] newArray = new Transform[t.childCount];
		for (int i = 0; i < t.childCount; i++)
		{
			newArray[i] = t.GetChild(i);
		}
		return newArray;
	}

	public static GameObject[] GetChildrenAsGameObjects(this Transform t)
	{
		GameObject[] newArray = new GameObject[t.childCount];
		for (int i = 0; i < t.childCount; i++)
		{
			newArray[i] = t.GetChild(i).gameObject;
		}
		return newArray;
	}
}
