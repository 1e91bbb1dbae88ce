/*
 * Shows one heart as two halves, healthy or hurt. Health is clamped to 0 to 2 first, so -1 shows
 * both halves hurt and 5 shows both healthy; at 1 only the left half is healthy.
 */
using UnityEngine;

[ExecuteInEditMode]
public class HeartScript : MonoBehaviour {
	public GameObject LeftHealthy;
	public GameObject LeftHurt;
	public GameObject RightHealthy;
	public GameObject RightHurt;
	
	public void UpdateHealth(int health)
	{
		health = Mathf.Clamp(health,0,2);
		if(health == 0) {
			LeftHealthy.SetActive(false);
			LeftHurt.SetActive(true);
			RightHealthy.SetActive(false);
			RightHurt.SetActive(true);
		}
		else if(health == 1) {
			LeftHealthy.SetActive(true);
			LeftHurt.SetActive(false);
			RightHealthy.SetActive(false);
			RightHurt.SetActive(true);
		}
		else if(health == 2) {
			LeftHealthy.SetActive(true);
			LeftHurt.SetActive(false);
			RightHealthy.SetActive(true);
			RightHurt.SetActive(false);
		}
	}
}
