/*
 * Handles taps on the parts counter. While driving, a part repairs the truck; while scavenging, it
 * adds breadcrumbs. At camp, with a pack dialog open, camp parts move into the pack. Unlike the
 * other counters, a paused game also blocks use and routes the tap to the camp branch. Parts can
 * be dropped by long tap everywhere except driving levels.
 */
using UnityEngine;

public class PartsResourceTouch : MonoBehaviour
{
	private TruckDamage truckDamage;
	public ResourceScript PartsResource;
	public GameObject PartsPickup;
	private GateKeeperPack GateKeeperPack;
	private MechanicTruck MechanicTruck;
	
	void Start()
	{
		if (truckDamage == null)
		{
			truckDamage = FindObjectOfType(typeof(TruckDamage)) as TruckDamage;
		}
	}
	
	/// <summary>
	/// Repairs only below 3 truck health, adding 2, so health 2 becomes 4. The referenced counter's
	/// value is also set here directly, without a redraw.
	/// </summary>
	private void usePartsWhileDriving()
	{
		if (PlayerInfo.PartsHeld > 0 && PlayerInfo.TruckHealth < 3)
		{
			PlayerInfo.TruckHealth += 2;
			PlayerInfo.PartsHeld -= 1;
			PartsResource.ResourceAcquired = PlayerInfo.PartsHeld;
			SendMessage("TappedResponse", true);
		}
		else
		{
			SendMessage("TappedResponse", false);
		}
	}
	
	/// <summary>
	/// Adds 20 to the breadcrumbs remaining. The coroutine is started only when none is running, so
	/// repeated uses add to the running count rather than starting a second coroutine.
	/// </summary>
	private void usePartsWhileScavenging()
	{
		if (PlayerInfo.PartsHeld > 0)
		{
			PlayerInfo.PartsHeld -= 1;
			Player_Selrora.Instance.breadCrumbs += 20;
			if (!Player_Selrora.Instance.breadCrumbsEnabled)
			{
				Player_Selrora.Instance.StartCoroutine(Player_Selrora.Instance.ToolBoxBreadCrumbs());
			}
			PartsResource.ResourceAcquired = PlayerInfo.PartsHeld;
			SendMessage("TappedResponse", true);
		}
		else
		{
			SendMessage("TappedResponse", false);
		}
	}
	
	private void On_TouchStart(Gesture gesture)
	{
		if (!PauseSystem.IsPlayerInputDisabled && !PauseSystem.IsPaused)
		{
			if (Application.loadedLevelName.StartsWith("DrivingLevel"))
			{				
				usePartsWhileDriving();
			}
			else if (Application.loadedLevelName.StartsWith("CollectionLevel"))
			{				
				usePartsWhileScavenging();
			}
			else if (Application.loadedLevelName.StartsWith("CampSite"))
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
				// Allowed only while the four carried counts sum to 8 or less.
				if (((PlayerInfo.MedsHeld+PlayerInfo.FoodHeld+PlayerInfo.GasHeld+PlayerInfo.PartsHeld) < 9))
				{
					if(PlayerInfo.CampPartsHeld != 0)
					{
						SendMessage("TappedResponse",true);
						GateKeeperPack.AddParts();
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
			// Parts cannot be dropped in any driving level.
			if (!Application.loadedLevelName.StartsWith("DrivingLevel"))
			{
				if (PlayerInfo.PartsHeld > 0)
				{
					PlayerInfo.PartsHeld--;
					Transform player = Player_Selrora.Instance.transform;
					Instantiate(PartsPickup, player.position + player.TransformDirection(new Vector3(0, 0, 1.25f)), Quaternion.Euler(new Vector3(270,0,0)));
				}
			}
		}
	}
	
}
