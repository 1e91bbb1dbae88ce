/*
 * At camp, while the gatekeeper or mechanic dialog is open, a tap on the pack's fuel slot calls
 * GateKeeperPack.RemoveGas if any fuel is carried, else answers false. Outside the camp or with
 * both dialogs closed the tap is ignored.
 */
using UnityEngine;

public class GasResourceTouchCampPack : MonoBehaviour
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
				if(PlayerInfo.GasHeld != 0)
				{
					SendMessage("TappedResponse",true);
					GateKeeperPack.RemoveGas();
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
