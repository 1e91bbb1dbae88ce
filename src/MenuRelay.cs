/*
 * Holds menu screen references and fade settings for other scripts through Instance, which the
 * last one to Awake sets.
 */
using UnityEngine;

public class MenuRelay : MonoBehaviour 
{
	public GameObject MainMenu;
	public GameObject InputNameScreen;
	public GameObject JournalMenu;
	public GameObject AboutMenu;
	
	public float fadeTime = 0.2f;
	public Color FadeOutColor = new Color(0,0,0,0);
	public Color FadeInColor = new Color(1, 1, 1, 1);
	
	internal static MenuRelay Instance;
	
	void Awake()
	{
		Instance = this;
	}
}
