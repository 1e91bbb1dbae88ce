using UnityEngine;
using System.Collections.Generic;

/// <summary>
/// Random picks from lists, and switching a list of objects on or off at once.
/// </summary>
public static class ListExtensions {
	
	/// <summary>
	/// A random element, left in the list; an empty list gives the default (null for objects).
	/// </summary>
	public static T Random<T>(this List<T> list) {
		if (list.Count == 0) return default(T);
		return list[UnityEngine.Random.Range(0, list.Count)];
	}
	
	/// <summary>
	/// Removes a random element and returns it, so repeated calls never give the same entry twice;
	/// an empty list gives the default (null for objects).
	/// </summary>
	public static T TakeRandom<T>(this List<T> list) {
		if (list.Count == 0) return default(T);
		int index = UnityEngine.Random.Range(0, list.Count);
		T element = list[index];
		list.RemoveAt(index);
		return element;
	}
	
	/// <summary>
	/// Sets every object in the list active or inactive; empty entries are skipped.
	/// </summary>
	public static void SetActive(this List<GameObject> list, bool value) {
		foreach (GameObject go in list) {
			if (go != null) {
				go.SetActive(value);
			}
		}
	}
}
