using UnityEngine;

public class DialogCheckBox : MonoBehaviour {
		public bool Checked; 
		public GameObject Background;
		public GameObject CheckMark;
// Use this for initialization

		void Start () {
				UpdateVisualStatus();
			}
		
		/// <summary>
		/// Toggles first and then applies the radio group, so the box just checked is the one that
		/// stays on.
		/// </summary>
		void On_SimpleTap(Gesture gesture){
				ToggleCheckedState();
				
				if (GetRadioParent() != null){
						PerformRadioButtonDuties();
						}
				
				UpdateVisualStatus();
			}
		/// <summary>
		/// A checkbox is in a radio group only when its direct parent carries DialogRadioGroup.
		/// </summary>
		DialogRadioGroup GetRadioParent(){
				return transform.parent.GetComponent<DialogRadioGroup>();
			}
	
		void PerformRadioButtonDuties(){
				// Unchecking never touches the siblings, so a group can end with nothing checked.
				if (Checked){
						// Iterate across all other checkboxes under the same radio button in this dialog and turn off other any on
						DialogCheckBox[] checkBoxes = transform.parent.GetComponentsInChildren<DialogCheckBox>();
					foreach (DialogCheckBox checkBox in checkBoxes){
						if (checkBox != this){
								checkBox.Checked = false;
								checkBox.UpdateVisualStatus();
								}
							}
					
					}
			}
		
		void ToggleCheckedState(){
				Checked = !Checked;
			}
	
	void UpdateVisualStatus(){
				if (Checked){
						CheckMark.SetActive(true);
						}
		
				else {
						CheckMark.SetActive(false);
						}
}
}
