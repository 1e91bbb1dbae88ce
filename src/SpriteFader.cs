/*
 * Fades a UISprite's color with an iTween value tween, which calls FadeColorUpdate with each
 * interpolated color. FadeToBlack fades to transparent black and FadeToWhite to opaque white, both
 * over FadeTime seconds.
 */
using UnityEngine;
using System.Collections;

public class SpriteFader : MonoBehaviour 
{
	public UISprite Sprite;
	private Hashtable valueToHashTable = new Hashtable();
	
	public float FadeTime = 3.0f;
	
	void Awake()
	{
		Sprite = GetComponent<UISprite>();
	}
	
	void FadeToColor(Color toColor, float fadeTime)
	{
		// The table is reused, so it is cleared before each new tween.
		valueToHashTable.Clear();
		valueToHashTable.Add("time", fadeTime);
		valueToHashTable.Add("from", Sprite.color);
		valueToHashTable.Add("to", toColor);
		valueToHashTable.Add("onupdate", "FadeColorUpdate");
		iTween.ValueTo(gameObject, valueToHashTable);
	}
	
	void FadeColorUpdate(Color newColor)
	{
		Sprite.color = newColor;
	}
	
	public void FadeToBlack()
	{
		FadeToColor(new Color(0,0,0,0), FadeTime);
	}
	
	public void FadeToWhite()
	{
		FadeToColor(new Color(1,1,1,1), FadeTime);
	}
}
