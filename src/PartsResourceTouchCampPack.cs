/*
 * At camp, while the gatekeeper or mechanic dialog is open, a tap on the pack's parts slot calls
 * GateKeeperPack.RemoveParts if any parts are carried, else answers false. Outside the camp or
 * with both dialogs closed the tap is ignored.
 */
using UnityEngine;

public class PartsResourceTouchCampPack : MonoBehaviour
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
				if(PlayerInfo.PartsHeld != 0)
				{
					SendMessage("TappedResponse",true);
					GateKeeperPack.RemoveParts();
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
