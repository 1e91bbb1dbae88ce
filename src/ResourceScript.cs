using UnityEngine;

/// <summary>
/// Base counter: shows ResourceAcquired clamped to 0..9 and turns on exactly one of the red, green
/// or gray backgrounds.
/// </summary>
public class ResourceScript : MonoBehaviour
{
	#region Property Variable Declarations
	public int ResourceNeeded = 0;
	public int ResourceAcquired = 0;
	public UILabel textLabel;
	public GameObject RedBG;
	public GameObject GreenBG;
	public GameObject GrayBG;
	#endregion
	
	// Use this for initialization
	void Start ()
	{
		RefreshUI();
	}
	
	/// <summary>
	/// Clamping writes back into ResourceAcquired, so a held count of 12 is stored and shown as 9.
	/// </summary>
	public void RefreshUI ()
	{
		//fold down ResourceAcquired to 9 for display sake
		if (ResourceAcquired > 9)
		{
			ResourceAcquired = 9;
		}
		//guarantee that player doesn't show as below 0 as there should nver be a situation where that's the case.
		if (ResourceAcquired < 0)
		{
			ResourceAcquired = 0;
		}
		//if the resource is needed...
		if (ResourceNeeded > 0)
		{
			//if there's not enough of it, color it red.
			if (ResourceNeeded > ResourceAcquired)
			{
				RedBG.SetActive(true);
				GreenBG.SetActive(false);
				GrayBG.SetActive(false);
			}
			//otherwise, color it green (say goodbye to your ability to suspend your disbelief).
			else
			{
				RedBG.SetActive(false);
				GreenBG.SetActive(true);
				GrayBG.SetActive(false);
			}
		}
		//if not, color it gray.
		else
		{
			RedBG.SetActive(false);
			GreenBG.SetActive(false);
			GrayBG.SetActive(true);
		}
		//set the resource display amount to the int value, as a the resource manager handles the type stuff.
		textLabel.text = ResourceAcquired.ToString();
	}
}
