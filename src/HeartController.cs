/*
 * Shows player health on two hearts, refreshing them whenever PlayerInfo reports a change. Each
 * heart covers two points: health 3 gives the top heart 3, which it clamps to full, and the bottom
 * heart 1, one half.
 */
using UnityEngine;

public class HeartController : MonoBehaviour {
	public HeartScript TopHeart, BottomHeart;
	private void Start ()
	{
		if(Application.loadedLevelName.StartsWith("DrivingLevel"))
		{
			this.gameObject.SetActive(false);
		}
		PlayerInfo.PlayerHealthChanged += UpdateHealth;
		// Called once by hand so the hearts are right before the first change event.
		UpdateHealth(null, null);
	}
	
	private void OnDestroy() {
		PlayerInfo.PlayerHealthChanged -= UpdateHealth;
	}

	private void UpdateHealth (object sender, System.EventArgs e)
	{
		TopHeart.UpdateHealth(PlayerInfo.PlayerHealth);
		BottomHeart.UpdateHealth(PlayerInfo.PlayerHealth-2);
	}	
}
