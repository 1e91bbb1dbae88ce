using UnityEngine;
using System.Collections;

[RequireComponent(typeof(AudioSource))]//Plays footstep sounds
[RequireComponent(typeof(CharacterController))]//to get info regarding velocity
public class FootstepHandler : MonoBehaviour {
	public AudioClip[] sounds;			// an array of footstep sounds
	
	private CharacterController _controller;	// the CharacterController component on this game object
	
	public float minInterval = 0.1f; 	// minimum interval between sounds
	public float maxVelocity = 8.0f;	// when above this velocity, use minInterval
	public float bias = 1.1f;				// interval curve multiplier
	
	void Awake() {
		// grab component references
		_controller = GetComponent<CharacterController>();
	}

	IEnumerator Start () {
		while (true) {
			// A speed of 0.2 or less, or being airborne, plays nothing and checks again next
			// frame.
			float vel = _controller.velocity.magnitude;	// velocity = magnitude of controller velocity
			if(_controller.isGrounded && vel > 0.2f) {
				// play sound
				audio.clip = sounds[Random.Range(0, sounds.Length)];
				audio.Play();
				
				// Faster walking shortens the gap: with defaults, 8 gives 0.1 s and 2 gives about
				// 0.29 s.
				float interval = minInterval * (maxVelocity + bias) / (vel + bias);
				// wait for interval seconds
				yield return new WaitForSeconds(interval);
			}
			else yield return 0;
		}
	}
}
