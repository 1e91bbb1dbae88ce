using UnityEngine;
using System;
using System.Collections;

/// <summary>
/// A collection level zombie. It notices the player through its Awareness and walks after its
/// target, hurting the player on reaching him. A tap sends the player to shove it over, which
/// leaves it confused for a while. States run as coroutines picked by name, like the player's.
/// </summary>
public class Zombie : Character {

	/// <summary>
	/// Each member name plus "State" must match a coroutine method name, because NextState starts
	/// the coroutine by that string.
	/// </summary>
	public enum State
	{
		Walk,		// walks after target; stands and watches while it has none
		Confused,	// dazed (shoved over): loses its target and ignores everything for a while
		Frozen,		// stands still and ignores the player until shoved or given another state
		HitByCar	// struck by a car: falls, is counted as run over and removed
	}

	public State state;
	public GameObject target;			// what the zombie walks after
	public bool HoldFocus;				// keeps the current target when the player is noticed
	public bool IsAlien;				// the strange zombie of the alien quest: tells the player when it notices him, gives its sample when shoved over

	public float AttackDistance = 0.75f;	// flat distance at which it reaches and hurts the player
	public float ConfusedTime = 3.0f;		// seconds it stays confused

	float confusedSince;
	bool knockedDown;	// set by a shove, so the confusion keeps the fall instead of standing
	bool alienAnnounced;
	bool exploded;
	string currentAnim;

	void OnEnable()
	{
		if(awareness != null)
		{
			awareness.AwarenessEntered += NoticedSomething;
			awareness.StillAwareOf += NoticedSomething;
			awareness.AwarenessExited += LostSomething;
		}
		// Started here rather than in Start, so a pooled zombie switched back on walks again.
		NextState();
	}

	void OnDisable()
	{
		if(awareness != null)
		{
			awareness.AwarenessEntered -= NoticedSomething;
			awareness.StillAwareOf -= NoticedSomething;
			awareness.AwarenessExited -= LostSomething;
		}
		StopAllCoroutines();
	}

	void NextState()
	{
		StartCoroutine(state.ToString() + "State");
	}

	bool IsPlayer(GameObject go)
	{
		return go != null && Player_Selrora.Instance != null && go == Player_Selrora.Instance.gameObject;
	}

	/// <summary>
	/// Cross-fades to clip unless it is already the one playing; a zombie without a model skips it.
	/// </summary>
	void PlayAnim(string clip)
	{
		if(anim != null && currentAnim != clip)
		{
			anim.CrossFade(clip, 0.2f);
			currentAnim = clip;
		}
	}

	#region awareness

	/// <summary>
	/// The player entering or staying in awareness becomes the target of a walking zombie, unless
	/// HoldFocus keeps what it already walks after. Confused and frozen zombies take no notice.
	/// </summary>
	void NoticedSomething(object sender, EventArgs ea)
	{
		GameObject other = sender as GameObject;
		if(state != State.Walk || !IsPlayer(other))
		{
			return;
		}
		if(target == null || !HoldFocus)
		{
			if(verbose && target != other)
			{
				Debug.Log("Zombie noticed the player", gameObject);
			}
			target = other;
		}
		if(IsAlien && !alienAnnounced)
		{
			alienAnnounced = true;
			Player_Selrora.Instance.AlienNoticedMe(gameObject);
		}
	}

	/// <summary>
	/// Loses the player once he leaves awareness, unless it holds its focus on him.
	/// </summary>
	void LostSomething(object sender, EventArgs ea)
	{
		GameObject other = sender as GameObject;
		if(other != null && other == target && IsPlayer(other) && !HoldFocus)
		{
			target = null;
		}
	}

	#endregion awareness
	#region messages

	/// <summary>
	/// A tap on the zombie sends the player to shove it, when he is free to walk.
	/// </summary>
	void On_SimpleTap(Gesture gesture)
	{
		if(PauseSystem.IsPlayerInputDisabled || exploded || state == State.HitByCar || state == State.Confused)
		{
			return;
		}
		Player_Selrora player = Player_Selrora.Instance;
		if(player == null)
		{
			return;
		}
		if(player.state == Player_Selrora.State.Idle || player.state == Player_Selrora.State.Walk || player.state == Player_Selrora.State.WalkToShoveZombie)
		{
			player.shoveZombie = this;
			// Pointing him here as well lets a player already walking to shove another zombie
			// switch to this one.
			player.Destination = transform.position;
			player.state = Player_Selrora.State.WalkToShoveZombie;
		}
	}

	/// <summary>
	/// Sent by the player's shove: the zombie falls over and is confused for a while. Shoving the
	/// alien over gets its sample for camp 15.
	/// </summary>
	void GotShoved()
	{
		if(exploded || state == State.HitByCar)
		{
			return;
		}
		if(IsAlien)
		{
			PlayerInfo.Camp15ContactMade = true;
		}
		motor.Stop();
		if(anim != null)
		{
			anim.CrossFade("shovedOver", 0.1f);
		}
		currentAnim = "shovedOver";
		knockedDown = true;
		// Restarts the confusion when already confused.
		confusedSince = Time.time;
		state = State.Confused;
	}

	#endregion messages
	#region help functions

	/// <summary>
	/// Blows the zombie up: it is counted and removed.
	/// </summary>
	public void Explode()
	{
		// Two blasts in one frame must not count it twice before it is gone.
		if(exploded)
		{
			return;
		}
		exploded = true;
		if(verbose)
		{
			Debug.Log("Zombie blown up", gameObject);
		}
		PlayerInfo.ZombiesBlownUp++;
		Destroy(gameObject);
	}

	/// <summary>
	/// Hurts the player once the zombie reaches him, unless he cannot be hurt now.
	/// </summary>
	void TryToHurt(Player_Selrora player)
	{
		if(player.invulnerable || player.Health <= 0 || player.state == Player_Selrora.State.Death)
		{
			return;
		}
		Vector3 offset = player.transform.position - transform.position;
		offset.y = 0f;
		if(offset.magnitude <= AttackDistance)
		{
			if(verbose)
			{
				Debug.Log("Zombie got the player", gameObject);
			}
			// Run on the player, so the knockback finishes even if this zombie is removed.
			player.StartCoroutine(player.HurtKnockback(transform.position));
		}
	}

	#endregion help functions
	#region states

	IEnumerator WalkState()
	{
		while(state == State.Walk)
		{
			if(target == null)
			{
				// The target is gone (a finished explosion, a removed trap): nothing holds it any
				// more.
				target = null;
				HoldFocus = false;
			}

			if(target == null || PauseSystem.IsPaused)
			{
				// While the game is paused zombies stand where they are and bite nobody.
				motor.performMove = false;
				motor.performTurn = false;
				PlayAnim("idle");
			}
			else
			{
				Destination = target.transform.position;
				motor.performMove = true;
				motor.performTurn = true;
				PlayAnim(motor.reachedDest ? "idle" : "walk");

				if(IsPlayer(target))
				{
					TryToHurt(Player_Selrora.Instance);
				}
			}
			yield return null;
		}
		NextState();
	}

	IEnumerator ConfusedState()
	{
		motor.Stop();
		// A shoved zombie keeps lying in its fall; one confused by other means stands.
		if(!knockedDown)
		{
			PlayAnim("idle");
		}
		// It loses track of what it was after, unless HoldFocus keeps it (a trapped zombie stays
		// trapped).
		if(!HoldFocus)
		{
			target = null;
		}
		confusedSince = Time.time;
		while(state == State.Confused && Time.time < confusedSince + ConfusedTime)
		{
			yield return null;
		}
		// A shoved zombie gets up and walks again, noticing the player anew if he is still near.
		// One confused otherwise walks on only if it kept a target, and freezes where it is if not.
		if(state == State.Confused)
		{
			state = (knockedDown || target != null) ? State.Walk : State.Frozen;
		}
		knockedDown = false;
		NextState();
	}

	IEnumerator FrozenState()
	{
		motor.Stop();
		PlayAnim("idle");
		while(state == State.Frozen)
		{
			yield return null;
		}
		NextState();
	}

	IEnumerator HitByCarState()
	{
		motor.Stop();
		PlayerInfo.ZombiesRanOver++;
		if(anim != null)
		{
			anim.CrossFade("shovedOver", 0.1f);
			currentAnim = "shovedOver";
			yield return null;
			while(anim.IsPlaying("shovedOver"))
			{
				yield return null;
			}
		}
		Destroy(gameObject);
	}

	#endregion states
}
