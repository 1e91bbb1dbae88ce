/*
 * At camp, while the gatekeeper or mechanic dialog is open, a tap on the pack's food slot calls
 * GateKeeperPack.RemoveFood if any food is carried, else answers false. Outside the camp or with
 * both dialogs closed the tap is ignored.
 */
using UnityEngine;

public class FoodResourceTouchCampPack : MonoBehaviour
{
	private GateKeeperPack GateKeeperPack;
	private MechanicTruck MechanicTruck;
	
	private void On_TouchStart(Gesture gesture)
	{
		if (Application.loadedLevelName.StartsWith("CampSite"))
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
				if(PlayerInfo.FoodHeld != 0)
				{
					SendMessage("TappedResponse",true);
					GateKeeperPack.RemoveFood();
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
}
