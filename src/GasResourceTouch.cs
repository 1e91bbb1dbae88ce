/*
 * Handles taps on the fuel counter according to the level. While driving, one can refills the
 * truck tank. While scavenging, one can lights a fire pit behind the player. At camp, with a pack
 * dialog open, camp fuel moves into the pack. A long tap drops one can as a pickup in front of the
 * player. Each tap reports success or failure to this object through TappedResponse.
 */
using UnityEngine;

public class GasResourceTouch : MonoBehaviour
{
	public TruckFuel truckFuel;
	public ResourceScript FuelResource;
	public GameObject FirePit;
	public GameObject FuelPickup;
	private GateKeeperPack GateKeeperPack;
	private MechanicTruck MechanicTruck;
	
	void Start()
	{		
		// A prefix match, as the touch handler uses, so DrivingLevel variants with suffixes look
		// it up too; with no TruckFuel found the control hides itself.
		if (Application.loadedLevelName.StartsWith("DrivingLevel"))
		{	
			if (truckFuel == null)
			{
				truckFuel = FindObjectOfType(typeof(TruckFuel)) as TruckFuel;
				if (truckFuel == null)
				{
					gameObject.SetActive(false);
				}
			}
		}
		else if (CollectionLevelController.Instance != null)
		{			
		}
	}
	
	/// <summary>
	/// Refuses when the tank is at 0.9 or above, so a can is not spent on a nearly full tank; for
	/// example, fuel 0.85 with 3 cans becomes 1.0 with 2 cans.
	/// </summary>
	private void useGasWhileDriving()
	{
		if (PlayerInfo.GasHeld > 0 && truckFuel.Fuel < 0.9f)
		{
			PlayerInfo.GasHeld -= 1;
			truckFuel.Fuel = 1f;
			SendMessage("TappedResponse", true);
		}
		else
		{
			SendMessage("TappedResponse", false);
		}
	}
	
	/// <summary>
	/// The pit is placed one unit behind the player, along local -Z, and sent OhYeah;
	/// DontRequireReceiver keeps a pit without that handler from logging an error.
	/// </summary>
	private void useGasWhileScavenging()
	{
		if (PlayerInfo.GasHeld > 0)
		{
			PlayerInfo.GasHeld -= 1;
			GameObject newPit = Instantiate(FirePit, Player_Selrora.Instance.transform.position + Player_Selrora.Instance.transform.TransformDirection(new Vector3(0, 0, -1f)), Quaternion.identity) as GameObject;
			newPit.SendMessage("OhYeah", SendMessageOptions.DontRequireReceiver);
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
			// Levels matching none of the three prefixes get no TappedResponse at all.
			if (Application.loadedLevelName.StartsWith("DrivingLevel"))
			{				
				useGasWhileDriving();
			}
			else if (Application.loadedLevelName.StartsWith("CollectionLevel"))
			{				
				useGasWhileScavenging();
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
				if (((PlayerInfo.MedsHeld+PlayerInfo.FoodHeld+PlayerInfo.GasHeld+PlayerInfo.PartsHeld) < 9))
				{
					if(PlayerInfo.CampGasHeld != 0)
					{
						SendMessage("TappedResponse",true);
						GateKeeperPack.AddGas();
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
			if (PlayerInfo.GasHeld > 0)
			{
				PlayerInfo.GasHeld--;
				Transform player = Player_Selrora.Instance.transform;
				Instantiate(FuelPickup, player.position + player.TransformDirection(new Vector3(0, 0, 1.25f)), Quaternion.Euler(new Vector3(270,0,0)));
			}
		}
	}
	
}
