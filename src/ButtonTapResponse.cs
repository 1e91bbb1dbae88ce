using UnityEngine;

/// <summary>
/// Punches the target's scale on a tap and plays a sound.
/// </summary>
public class ButtonTapResponse : MonoBehaviour {
		// Responde to generic tapping events by punching the button down in scale a bit
		// For things like that we always want to have some extra elements, so we'll just deal with standarized events that use a transform target
		
		public Transform target;
		public AudioClip positiveTappedSound;
		public bool TappableOnce = false;
	
		public float punchTime = .5f;
		public float punchScale = 1.1f;
		public float punchScaleRange = .01f;
	
		Vector3 startScale;
		bool triggered;
	
				// Use this for initialization
	void Start () {
			if (target == null) target = this.transform;	// Reference current transform if null
			startScale = target.localScale;
		}
	
	void On_SimpleTap(){
			// With TappableOnce set, only the first tap responds.
			if (triggered && TappableOnce) return;
			triggered = true;
			NGUITools.PlaySound(positiveTappedSound);
			iTween.Stop(target.gameObject);
			target.localScale = startScale;
			// The punch size varies by ±0.01 around 1.1 times the start scale, for example between
			// 1.09 and 1.11.
			target.gameObject.PunchScale( startScale * (punchScale + Random.Range(-punchScaleRange, punchScaleRange)), punchTime, 0);
			// Restores the start scale just after the punch ends, so it does not drift; a reset
			// still queued by an earlier tap is dropped, so it cannot cut this punch short.
			CancelInvoke("ResetScale");
			Invoke("ResetScale", (punchTime+0.01f));
		}
	
	void ResetScale(){
			target.localScale = startScale;
		}
	}
