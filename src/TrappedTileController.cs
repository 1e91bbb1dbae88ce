/*
 * When an object enters the tile's awareness and it then holds more than two objects, both trapped
 * zombies retarget the player.
 */
using System;
using UnityEngine;

public class TrappedTileController : MonoBehaviour 
{
	public ZombieTrap TrapA;
	public ZombieTrap TrapB;
	public Awareness TileAwareness;

	void AwarenessEntered(UnityEngine.Object other)
	{
		if(TileAwareness.AwarenessList.Count > 2)
		{
			TrapA.zombie.target = Player_Selrora.Instance.gameObject;
			TrapB.zombie.target = Player_Selrora.Instance.gameObject;
		}
	}
}
