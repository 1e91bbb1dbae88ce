/*
 * Lets the player shift supplies between camp stock and carried stock through a gatekeeper pack.
 * Open and Close fade the model in or out, send Activate to this object, and keep dialogState and
 * packOpen in step. Each Add method moves one unit of meds, food, gas or parts from camp to
 * carried stock, and each Remove method moves one unit back, so the total of each pair stays the
 * same.
 */
using UnityEngine;

public class GateKeeperPack : DialogController {
// Use this for initialization

	public GameObject ModelRoot;
	public EaseType easeType;
	public bool packOpen;
	int itemCount = 0;

	void Start () {
			packOpen = false;
		}
	
		#region Messages
		public void Open(){
				ModelRoot.SetActive(true);
				ModelRoot.SendMessage("Fade", true, SendMessageOptions.DontRequireReceiver);
				SendMessage("Activate", SendMessageOptions.DontRequireReceiver);
				dialogState = DialogState.Open;
				packOpen = true;
		}
	
		public void Close(){
				ModelRoot.SendMessage("Fade", false, SendMessageOptions.DontRequireReceiver);
				SendMessage("Activate", SendMessageOptions.DontRequireReceiver);
				dialogState = DialogState.Closed;
				packOpen = false;
			}
	
		/// <summary>
		/// Moves one med to the player only while itemCount is at most 4 and the camp holds at
		/// least one; with zero camp meds nothing changes.
		/// </summary>
		public void AddHealth(){
			if (itemCount <= 4 && PlayerInfo.CampMedsHeld > 0){
				PlayerInfo.CampMedsHeld--;
				PlayerInfo.MedsHeld++;
				}
			}
	
		public void RemoveHealth(){
			if (PlayerInfo.MedsHeld > 0){
			PlayerInfo.MedsHeld--;
			PlayerInfo.CampMedsHeld++;
				}
			}

		public void AddFood(){
				if (itemCount <= 4 && PlayerInfo.CampFoodHeld > 0){
					PlayerInfo.CampFoodHeld--;
					PlayerInfo.FoodHeld++;
					}
			}
	
		public void RemoveFood(){
			if (PlayerInfo.FoodHeld > 0){
				PlayerInfo.FoodHeld--;
				PlayerInfo.CampFoodHeld++;
				}
			}
	
		public void AddGas(){
				if (itemCount <= 4 && PlayerInfo.CampGasHeld > 0){ 
					PlayerInfo.CampGasHeld--;
					PlayerInfo.GasHeld++;
					}
			}
	
		public void RemoveGas(){
				if (PlayerInfo.GasHeld > 0){
					PlayerInfo.GasHeld--;
					PlayerInfo.CampGasHeld++;
					}
			}

		public void AddParts(){
				if (itemCount <= 4 && PlayerInfo.CampPartsHeld > 0){
					PlayerInfo.CampPartsHeld--;
					PlayerInfo.PartsHeld++;
					}
			}
	
		public void RemoveParts(){
				if (PlayerInfo.PartsHeld > 0){
				PlayerInfo.PartsHeld--;
				PlayerInfo.CampPartsHeld++;
					}
			}
	
		#endregion
}
