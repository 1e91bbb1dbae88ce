/*
 * Handles taps on the food counter. Outside the camp, a tap eats one food for a stamina boost. At
 * camp, with a pack dialog open, a tap moves camp food into the pack. A long tap drops one food as
 * a pickup. TappedResponse tells this object whether the tap did anything.
 */
using UnityEngine;

public class FoodResourceTouch : MonoBehaviour
{
	private Player_Selrora player;
	public GameObject FoodPickup;
	private GateKeeperPack GateKeeperPack;
	private MechanicTruck MechanicTruck;
	
	void Start()
	{
		player = Player_Selrora.Instance;
	}

	/// <summary>
	/// Starts the boost coroutine if none is running; otherwise another food extends the running
	/// boost by one full duration instead of restarting it.
	/// </summary>
	private void engageBoost()
	{
		if (!player.staminaBoostEngaged)
		{
			Debug.Log ("Starting stamina boost");
			player.StartCoroutine(player.StaminaBoost());
		}
		else
		{
			player.StaminaBoostRemaining += player.StaminaBoostDuration;
		}
	}
	
	private void On_TouchStart(Gesture gesture)
	{
		if (!PauseSystem.IsPlayerInputDisabled)
		{
			if (PlayerInfo.FoodHeld > 0)
			{
				if (Application.loadedLevelName.StartsWith("CampSite"))
				{
					SendMessage("TappedResponse",false);
				}
				else
				{
					engageBoost ();
					PlayerInfo.FoodHeld--;
					SendMessage("TappedResponse",true);
				}
			}
			else
			{
				SendMessage("TappedResponse",false);
			}
		}
		else if (Application.loadedLevelName.StartsWith("CampSite"))
		{
			if (GateKeeperPack == null)
			{
				GateKeeperPack = FindObjectOfType<GateKeeperPack>();
			}
			if (MechanicTruck == null)
			{
				MechanicTruck = FindObjectOfType<MechanicTruck>();
			}
			if (GateKeeperPack.dialogState == DialogState.Open || MechanicTruck.dialogState == DialogState.Open)
			{
				// The carried total must be 8 or less so one more still fits the limit of 9:
				// carrying 3+2+2+1=8 passes, while 9 is refused.
				if (((PlayerInfo.MedsHeld+PlayerInfo.FoodHeld+PlayerInfo.GasHeld+PlayerInfo.PartsHeld) < 9))
				{
					if(PlayerInfo.CampFoodHeld != 0)
					{
						SendMessage("TappedResponse",true);
						GateKeeperPack.AddFood();
					}
					else
					{
						SendMessage("TappedResponse",false);
					}
				}
				else
				{
					SendMessage("TappedResponse",false);
				}
			}
			else
			{
				return;
			}
		}
	}
	
	private void On_LongTapStart(Gesture gesture)
	{
		if (!PauseSystem.IsPlayerInputDisabled)
		{
			if (PlayerInfo.FoodHeld > 0)
			{
				PlayerInfo.FoodHeld--;
				Transform player = Player_Selrora.Instance.transform;
				Instantiate(FoodPickup, player.position + player.TransformDirection(new Vector3(0, 0, 1.25f)), Quaternion.Euler(new Vector3(270,0,0)));
			}
		}
	}
}
