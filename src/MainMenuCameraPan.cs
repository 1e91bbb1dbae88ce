/*
 * Moves the main menu camera between four nodes with tweened moves. Start places it at the high or
 * low node. High pans down to the low node once and Low idles. About and Graveyard pan out, wait
 * until another script changes state, pan back to the low node and then start the coroutine for
 * the newly set state. NextState starts the coroutine named after the state plus "State".
 */
using UnityEngine;
using System.Collections;

public class MainMenuCameraPan : MonoBehaviour
{
	public enum State
	{
		High,
		Low,
		About,
		Graveyard
	}
	public State state;
	
	public Transform startNode;
	public Transform endNode;
	public Transform aboutNode;
	public Transform graveyardNode;
	
	public float PanTime = 3;
	public float PanDelay = 1;
	public float AboutPanTime = 1;
	
	public EaseType PanEase = EaseType.easeOutSine;
	public EaseType AboutPanEase = EaseType.easeInOutQuad;
	
	void Start()
	{
		bool doPan = false;
		// Only the player name "Selrora" gets the opening pan from the high node; anyone else starts
		// at the low node.
		if(PlayerInfo.Name == "Selrora")
		{
			doPan = true;
		}
		
		if (doPan)
		{
			transform.position = startNode.position;
			state = State.High;
		}
		else
		{
			transform.position = endNode.position;
			state = State.Low;
		}

		NextState();
	}
	
	IEnumerator HighState()
	{
		gameObject.MoveTo(endNode.position, PanTime, PanDelay, PanEase);
		// The wait covers delay plus pan, 1 + 3 = 4 s by default, so Low begins once the camera
		// arrives.
		yield return new WaitForSeconds(PanDelay + PanTime);
		state = State.Low;
		NextState();
	}
	
	IEnumerator LowState()
	{
		while(state == State.Low) 
			yield return 0;
		NextState();
	}
	
	IEnumerator AboutState()
	{
		gameObject.MoveTo(aboutNode.position, AboutPanTime, 0, AboutPanEase);
		yield return new WaitForSeconds(AboutPanTime);
		while(state == State.About) 
			yield return 0;
		// The camera returns to the end node whatever the new state is, before that state's
		// coroutine starts.
		gameObject.MoveTo(endNode.position, AboutPanTime, 0, AboutPanEase);
		yield return new WaitForSeconds(AboutPanTime);
		NextState();
	}
	
	IEnumerator GraveyardState()
	{
		gameObject.MoveTo(graveyardNode.position, AboutPanTime, 0, AboutPanEase);
		yield return new WaitForSeconds(AboutPanTime);
		while(state == State.Graveyard) 
			yield return 0;
		gameObject.MoveTo(endNode.position, AboutPanTime, 0, AboutPanEase);
		yield return new WaitForSeconds(AboutPanTime);
		NextState();
	}
	
	void NextState()
	{
		string next = state.ToString() + "State";
		StartCoroutine(next);
	}
	
}
