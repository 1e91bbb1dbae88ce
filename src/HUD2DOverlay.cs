/*
 * Drives a screen overlay made of a texture and a label. Awake sets the label's layout and typing
 * mode per scene and registers CleanupCallback on the texture tween's finish list.
 * FadeTextureColorTo tweens from the current colour and may insert a one-time callback ahead of
 * the cleanup, after which CleanupCallback resets the list to itself alone. TypeDialog writes text
 * one character at a time and pauses at each '^' until solriniaTouch's wait ends.
 */
using UnityEngine;
using System.Collections;

public class HUD2DOverlay : MonoBehaviour {
	public static HUD2DOverlay Instance { get { return Singleton<HUD2DOverlay>.Instance; } }

	public bool verbose = false;
	public UITexture texture;
	public UILabel label;
	
	public TweenColor textureTween;
	public TweenColor labelTween;
	public bool enableTyping = false;
	public float charTypeDelay = 0.01f;
	private bool disableAfter = false;
	
	void Awake()
	{
		// The end-game scene centres the label at x = 0 and shows text at once; the final
		// collection level anchors it top-left at x = -306 and types it out.
		if(Application.loadedLevelName == "DrivingLevel_EndGame")
		{
			label.pivot = UIWidget.Pivot.Top;
			label.transform.localPosition = new Vector3(0.0f, label.transform.localPosition.y, label.transform.localPosition.z);
			enableTyping = false;
		}
		else if(Application.loadedLevelName == "CollectionLevel_FinalLevel")
		{
			label.pivot = UIWidget.Pivot.TopLeft;
			label.transform.localPosition = new Vector3(-306.0f, label.transform.localPosition.y, label.transform.localPosition.z);
			enableTyping = true;
		}
		else
		{
		}
		
		textureTween.onFinished.Add(new EventDelegate(this, "CleanupCallback"));
	}
	
	public void SetTextureResource(string resourcePath)
	{
		texture.mainTexture = (Texture2D) Resources.Load(resourcePath, typeof(Texture2D));
	}
	
	public void SetVisible(bool visibleState)
	{
		texture.enabled = visibleState;
		label.enabled = visibleState;
	}
	
	public void SetTextureColorTo(Color color, bool enable = true)
	{
		texture.color = color;
		if(enable)
		{
			texture.enabled = true;
			texture.gameObject.SetActive(true);
		}
	}
	
	public void SetTextTo(string text)
	{
		label.text = text;
	}
	
	public void FadeTextureColorTo(Color color, float duration, bool disableAfter = true, MonoBehaviour callbackReceiver = null, string callbackMethod = null)
	{
		texture.enabled = true;
		textureTween.duration = duration;
		textureTween.from = texture.color;
		textureTween.to = color;
		if(callbackReceiver != null && callbackMethod != null && callbackMethod != string.Empty)
		{
			// Inserting at the front makes the caller's callback run before CleanupCallback clears
			// the list, so it fires for this fade only.
			textureTween.onFinished.Insert(0, new EventDelegate(callbackReceiver, callbackMethod));
		}
		
		// Resetting first restarts the tween from the current colour even if an earlier fade is
		// still playing.
		textureTween.ResetToBeginning();
		textureTween.PlayForward();
	}
	
	public void CleanupCallback()
	{
		if(verbose)
			Debug.Log("Cleanup!");
		textureTween.onFinished.Clear();
		textureTween.onFinished.Add(new EventDelegate(this, "CleanupCallback"));
	}
	
	void Start()
	{
		if(Application.loadedLevelName == "DrivingLevel_EndGame")
			texture.color = new Color(0,0,0,0);
	}
	
	public IEnumerator TypeDialog(string dialogue)
	{
		label.text = string.Empty;
		for (int i = 0; i < dialogue.Length; i++) 
		{
			// The '^' marker itself is never written to the label; with enableTyping off, the text
			// between markers appears in a single frame.
			if(dialogue[i] == '^')
			{
				yield return StartCoroutine(solriniaTouch.instance.WaitForTouch());
			}
			else
			{
				label.text += dialogue[i];
				if(enableTyping)
					yield return new WaitForSeconds(charTypeDelay);
			}
		}
		yield return false;
	}
	
	
	public IEnumerator TypeDialog(string dialogue, params System.Action[] actionList)
	{
		label.text = string.Empty;
		int actionCount = 0;
		
		for (int i = 0; i < dialogue.Length; i++) 
		{
			if(dialogue[i] == '^')
			{
				yield return StartCoroutine(solriniaTouch.instance.WaitForTouch());
				// Action k runs after the touch at marker k; markers past the end of the list only
				// wait, and a null entry is skipped but still uses its slot. For "Hi^There^" with
				// two actions, each runs after its own touch.
				if(actionList.Length > actionCount)
				{
					if(actionList[actionCount] != null)
					{
						Debug.Log("Starting Action " + actionCount);
						actionList[actionCount]();
					}
					actionCount++;
				}
			}
			else
			{
				label.text += dialogue[i];
				if(enableTyping)
					yield return new WaitForSeconds(charTypeDelay);
			}
		}
		yield return false;
	}
	
}
