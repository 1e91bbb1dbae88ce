/*
 * Hands out pre-filled GameObjects in list order, removing each one taken; returns null once
 * empty.
 */
using UnityEngine;
using System.Collections.Generic;

public class PrefetchPool : MonoBehaviour
{
	public List<GameObject> PoolMembers;

	public GameObject GetMember()
	{
		if (PoolMembers.Count > 0)
		{
			GameObject member = PoolMembers[0];
			PoolMembers.RemoveAt(0);
			return member;
		}
		return null;
	}
}
