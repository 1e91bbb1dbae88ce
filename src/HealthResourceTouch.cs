/*
 * Handles taps on the meds counter. Outside the camp, a tap heals the player by one. At camp, with
 * a pack dialog open, a tap moves camp meds into the pack. A long tap drops one med as a pickup in
 * front of the player.
 */
using UnityEngine;

public class HealthResourceTouch : MonoBehaviour
{
	private Player_Selrora player;
	public GameObject HealthPickup;
	private GateKeeperPack GateKeeperPack;
	private MechanicTruck MechanicTruck;
	
	void Start()
	{
		player = Player_Selrora.Instance;
	}
	
	/// <summary>
	/// Heals only below 4 health as read from PlayerInfo.PlayerHealth, while the increase goes to
	/// the player instance's Health; for example, health 3 with 2 meds becomes 4 with 1 med.
	/// </summary>
	private void tryToHealPlayer()
	{
		if (PlayerInfo.MedsHeld > 0 && PlayerInfo.PlayerHealth < 4)
		{
			player.Health += 1;
			PlayerInfo.MedsHeld -= 1;
			SendMessage("TappedResponse", true);
		}
		else
		{
			SendMessage("TappedResponse", false);
		}
	}
	
	private void On_TouchStart(Gesture gesture)
	{
		if (!PauseSystem.IsPlayerInputDisabled)
		{
			if (Application.loadedLevelName.StartsWith("CampSite"))
			{
				SendMessage("TappedResponse",false);
			}
			else
			{
				tryToHealPlayer();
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
				// Same carried limit as the other counters: the four carried counts together must
				// be under 9.
				if (((PlayerInfo.MedsHeld+PlayerInfo.FoodHeld+PlayerInfo.GasHeld+PlayerInfo.PartsHeld) < 9))
				{
					if(PlayerInfo.CampMedsHeld != 0)
					{
						SendMessage("TappedResponse",true);
						GateKeeperPack.AddHealth();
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
			if (PlayerInfo.MedsHeld > 0)
			{
				PlayerInfo.MedsHeld--;
				Transform player = Player_Selrora.Instance.transform;
				Instantiate(HealthPickup, player.position + player.TransformDirection(new Vector3(0, 0, 1.25f)), Quaternion.Euler(new Vector3(270,0,0)));
			}
		}
	}
	
}
