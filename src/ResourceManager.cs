/*
 * Mirrors the four PlayerInfo carried counts into four assigned ResourceScript counters: each
 * change event copies the new value into its counter and redraws it. The handlers are subscribed
 * in OnEnable and removed in OnDisable, so a disabled or destroyed manager no longer receives the
 * static events.
 */
using UnityEngine;

public class ResourceManager : MonoBehaviour
{
	/// <summary>
	/// All four counters must be assigned in the inspector; OnEnable and every handler use them
	/// without null checks.
	/// </summary>
	public ResourceScript MedsHeld;
	public ResourceScript FoodHeld;
	public ResourceScript PartsHeld;
	public ResourceScript GasHeld;
	
	
	void OnEnable()
	{
		Debug.Log (this.tagString ("Loading Player info and hooking events"));
		PlayerInfo.MedsHeldChanged += HandlePlayerInfoMedsHeldChanged;
		PlayerInfo.FoodHeldChanged += HandlePlayerInfoFoodHeldChanged;
		PlayerInfo.PartsHeldChanged += HandlePlayerInfoPartsHeldChanged;
		PlayerInfo.GasHeldChanged += HandlePlayerInfoGasHeldChanged;
		// Seeds and shows each counter with the current value, so it is right before any change
		// event fires, also after changes made while the manager was disabled.
		MedsHeld.ResourceAcquired = PlayerInfo.MedsHeld;
		FoodHeld.ResourceAcquired = PlayerInfo.FoodHeld;
		PartsHeld.ResourceAcquired = PlayerInfo.PartsHeld;
		GasHeld.ResourceAcquired = PlayerInfo.GasHeld;
		MedsHeld.RefreshUI ();
		FoodHeld.RefreshUI ();
		PartsHeld.RefreshUI ();
		GasHeld.RefreshUI ();
	}
	#region player info event handlers
	/// <summary>
	/// Each handler reads the current PlayerInfo value, because the events carry only plain
	/// EventArgs with no data.
	/// </summary>
	private void HandlePlayerInfoGasHeldChanged (object sender, System.EventArgs e)
	{
		GasHeld.ResourceAcquired = PlayerInfo.GasHeld;
		GasHeld.RefreshUI ();
	}

	private void HandlePlayerInfoPartsHeldChanged (object sender, System.EventArgs e)
	{
		PartsHeld.ResourceAcquired = PlayerInfo.PartsHeld;
		PartsHeld.RefreshUI ();
	}

	private void HandlePlayerInfoFoodHeldChanged (object sender, System.EventArgs e)
	{
		FoodHeld.ResourceAcquired = PlayerInfo.FoodHeld;
		FoodHeld.RefreshUI ();
	}

	private void HandlePlayerInfoMedsHeldChanged (object sender, System.EventArgs e)
	{
		MedsHeld.ResourceAcquired = PlayerInfo.MedsHeld;
		MedsHeld.RefreshUI ();
	}


	void OnDisable()
	{
		PlayerInfo.MedsHeldChanged -= HandlePlayerInfoMedsHeldChanged;
		PlayerInfo.FoodHeldChanged -= HandlePlayerInfoFoodHeldChanged;
		PlayerInfo.PartsHeldChanged -= HandlePlayerInfoPartsHeldChanged;
		PlayerInfo.GasHeldChanged -= HandlePlayerInfoGasHeldChanged;
	}
	#endregion
}
