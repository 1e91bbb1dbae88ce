/*
 * Plays tap feedback on a target: a positive response punches the scale with the positive sound, a
 * negative one shakes it with the negative sound, or with the positive sound if none is set.
 * TappedResponse ignores taps while a response is in its short wait, and each response restores
 * the scale saved at Start before its tween so repeated taps do not drift.
 */
using UnityEngine;
using System.Collections;

public class UIResourceBttnTapResponse : MonoBehaviour {
		public AudioClip positiveTappedSound;
		public AudioClip negativeTappedSound;
		public Vector3 positiveWobble = new Vector3(1.05f, 1.05f, 1.05f);
		public Vector3 negativeWobble = new Vector3(1.05f, 1.05f, 1.05f);
		public float positiveDuration = 0.25f;
		public float negativeDuration = 0.25f;

		public Transform tweenTarget;

		private bool mStarted = false;
		private Vector3 mScale;
	
		Hashtable positiveHash, negativeHash;
		bool mPlaying = false;
	
		void Start(){
			mStarted = true;
			if (tweenTarget == null) tweenTarget = transform;
			mScale = tweenTarget.localScale;
			positiveHash = new Hashtable();
			positiveHash.Add("amount", positiveWobble);
			positiveHash.Add("time", positiveDuration);
			negativeHash = new Hashtable();
			negativeHash.Add("amount", negativeWobble);
			negativeHash.Add("time", negativeDuration);
			}
	
	public void TappedResponse(bool responseType){
			if (!mPlaying){
				StartCoroutine(TapResponseCR(responseType));
				}
			} 
	
	IEnumerator TapResponseCR(bool responseType){
			mPlaying = true;
			// Start runs here if the coroutine comes before Unity's Start, so the target, scale
			// and tween settings exist.
			if (!mStarted) Start();
			iTween.Stop(tweenTarget.gameObject);
			yield return new WaitForSeconds(0.01f);
			tweenTarget.localScale = mScale;
			if (responseType){
				NGUITools.PlaySound(positiveTappedSound, 0.5f, 0.75f);
				iTween.PunchScale(tweenTarget.gameObject, positiveHash);
					} else {
				iTween.ShakeScale(tweenTarget.gameObject, negativeHash);
				if (negativeTappedSound != null)
					NGUITools.PlaySound(negativeTappedSound, 0.5f, 0.75f);
				else
					NGUITools.PlaySound(positiveTappedSound, 0.5f, 0.75f);	
					
				}
			mPlaying = false;
			}
	
	/// <summary>
	/// Deactivation stops the response mid-wait, so the flag is cleared here or later taps would
	/// all be ignored.
	/// </summary>
	void OnDisable(){
			mPlaying = false;
			}
	}
