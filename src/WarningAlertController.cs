/*
 * Alarm for a tile with two zombie traps. When a zombie other than the trapped ones enters,
 * ResetAlarm waits 2 s, turns both lights orange and checks every 2 s until no such zombie
 * remains. Each light then turns green if its trap holds a zombie and red if not. With both traps
 * holding one, it marks the pair collected and shows a line while the game is paused.
 */
using System;
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class WarningAlertController : MonoBehaviour 
{
	public ZombieTrap TrapA;
	public TrapLight TrapLightA;
	public ZombieTrap TrapB;
	public TrapLight TrapLightB;
	public Awareness TileAwareness;
	public bool ZombieApproaching;
	public bool Finished;
	
	void AwarenessEntered(UnityEngine.Object other)
	{
		// One alarm at a time; it runs until the area is clear.
		if(!ZombieApproaching && ZombieInArea())
		{
			ZombieApproaching = true;
			StartCoroutine(ResetAlarm());			
		}
	}
	
	bool ZombieInArea()
	{
		foreach(GameObject o in TileAwareness.AwarenessList)
		{
			// A destroyed entry waits for the awareness purge; it is no intruder.
			if(o == null) continue;
			Zombie z = o.GetComponent<Zombie>();
			// A non-zombie object gives null here, so it counts as an intruder unless a trap has
			// no zombie.
			if(TrapA.zombie != z && TrapB.zombie != z)
			{
				return true;				
			}
		}
		return false;
	}
	
	IEnumerator ResetAlarm()
	{
		yield return new WaitForSeconds(2);
		TrapLightA.state = TrapLight.State.Orange;
		TrapLightB.state = TrapLight.State.Orange;
		while(ZombieInArea())
		{
			yield return new WaitForSeconds(2);
		}
			
		ZombieApproaching = false;
		
		if(TrapA.gotZombie)  TrapLightA.state = TrapLight.State.Green; else TrapLightA.state = TrapLight.State.Red;
		if(TrapB.gotZombie) TrapLightB.state = TrapLight.State.Green; else TrapLightB.state = TrapLight.State.Red;
		
		if(TrapA.gotZombie && TrapB.gotZombie)
		{
			Finished = true;
			PlayerInfo.Camp10ZombiePairCollected = true;
			PauseSystem.Pause();
			yield return StartCoroutine(PlayerDialog.Say("Got em!", true));
			PauseSystem.UnPause();
		}
	}
}
