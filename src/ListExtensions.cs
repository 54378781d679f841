/*
 * List helpers: one picks a random element, one removes nulls in place and counts them, and one
 * reads the last element.
 */
using System.Collections.Generic;
using UnityEngine;

public static class ListExtensions
{
	public static T RandomItem<T>(this List<T> list)
	{
		// An empty list gives default(T), which is null for reference types.
		if (list.Count == 0)
			return default(T);

		return list[UnityEngine.Random.Range(0, list.Count)];
	}

	public static int CheckEmptyItems<T>(this List<T> list)
	{
		int result = 0;
		for (int i = 0; i < list.Count; i++)
		{
			if (list[i] == null)
			{
				list.RemoveAt(i);
				// Steps back so that the element shifted into slot i is also checked.
				i--;
				result++;
			}
		}
		return result;
	}

	public static T LastItem<T>(this List<T> list)
	{
		return list[list.Count-1];
	}
}
