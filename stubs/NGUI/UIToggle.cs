// Stand-in for the NGUI asset's check box (UIToggle): it holds its state; a click on its object
// (NGUI's input sends OnClick) sets it, or flips it when the toggle is in no group. Setting a
// grouped toggle clears the others of its group.
using UnityEngine;

public class UIToggle : MonoBehaviour
{
	/// <summary>Toggles with the same non-zero group act as radio buttons.</summary>
	public int group;
	bool state;

	public bool value
	{
		get { return state; }
		set
		{
			state = value;
			if (!value || group == 0)
				return;
			foreach (UIToggle other in FindObjectsOfType<UIToggle>())
				if (other != this && other.group == group)
					other.state = false;
		}
	}

	void OnClick()
	{
		if (enabled)
			value = group != 0 ? true : !value;
	}
}
