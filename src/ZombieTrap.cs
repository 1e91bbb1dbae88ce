using UnityEngine;

public class ZombieTrap : MonoBehaviour 
{
	public bool verbose;
	
	internal bool gotZombie;
	internal Zombie zombie;
	
	void AwarenessEntered(UnityEngine.Object other)
	{
		if(!gotZombie && ((Collider)other).GetComponent<Zombie>() != null)
		{
			// Set before any checks, so only the first zombie that enters is taken, even if it is
			// not trapped; other objects are passed over.
			gotZombie = true;
			Collider otherCollider = (Collider)other;
			if(verbose) Debug.Log("Zombie Trap aware of "+(otherCollider).gameObject.name);
			zombie = otherCollider.GetComponent<Zombie>();
			// A zombie already locked onto something is taken only if that target is the player.
			if(!zombie.HoldFocus)
			{
				TrapZombie();
			}
			else if(zombie.target == Player_Selrora.Instance.gameObject)
			{
				TrapZombie();
			}
		}
	}
	
	void Update()
	{
		// If the zombie was not taken, has retargeted or is gone, the trap is freed to take another.
		if(gotZombie && (zombie == null || zombie.target != gameObject))
		{
			gotZombie = false;
		}
	}
	
	void TrapZombie()
	{

		zombie.target = gameObject;
		zombie.HoldFocus = true;
	}
}
