/*
 * Open and Close set dialogState and send Activate to this object, in opposite order.
 */
using UnityEngine;

public class MechanicTruck : DialogController {
// Use this for initialization
		
	void Start () {
		}


		#region Messages
		public void Open(){
				dialogState = DialogState.Open;
				SendMessage("Activate");
		}
	
		public void Close(){
				SendMessage("Activate");
				dialogState = DialogState.Closed;
		}
		#endregion
}
