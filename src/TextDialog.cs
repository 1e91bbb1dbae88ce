/*
 * Base component for a speech box: SayDialog mounts CameraMountRoot under the speaker, shows the
 * NGUI sprites and labels, fills in the name and text, then optionally waits for a touch before
 * hiding. Subclasses supply postSetup, which runs at the end of each setup. HideDialog runs once
 * at Start to hide everything, and again after a line when asked. The isSaying flag keeps it from
 * hiding a line that is still being shown.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public abstract class TextDialog : MonoBehaviour {
    /// <summary>
    /// Added to a zero local position when mounting, so it is an offset in the speaker's local
    /// space.
    /// </summary>
    internal Vector3 AdditionalOffset = Vector3.zero;
    public bool verbose;

    // Set up parent refernces in editor
    public Transform CameraMountRoot;
    public bool isTyping;

    // Set in postSetup()
    protected float childrenHeight = 0;

    // Set up sprites and labels in editor
    public UISprite background;
    public UILabel nameLabel;
    public UILabel textLabel;
    public UISprite thumbnail;
    protected abstract void postSetup();

    void Start() {
        StartCoroutine(HideDialog());

    }

    protected void SetupSpeaking(GameObject go) {
        //Set Text to nothing
        textLabel.text = string.Empty;

        // Mount to speaker
        CameraMountRoot.gameObject.SetActive(true);
        CameraMountRoot.transform.parent = go.transform;
        CameraMountRoot.transform.localPosition = Vector3.zero + AdditionalOffset;
        CameraMountRoot.transform.localRotation = Quaternion.identity;

        // Activate UI
        NGUITools.SetActive(background.gameObject, true);
        NGUITools.SetActive(thumbnail.gameObject, true);
        NGUITools.SetActive(textLabel.gameObject, true);
        NGUITools.SetActive(nameLabel.gameObject, true);

        isTyping = true;
        postSetup();    
    }
    
    /// <summary>
    /// True for the whole of SayDialog; while it is set, HideDialog leaves the UI in place.
    /// </summary>
    bool isSaying; // for hidedialog
    
    internal IEnumerator SayDialog(GameObject go, string name, string dialog, bool hideAfterwards, bool waitForTouch){
        if(verbose) Debug.Log("In SayDialog");    
        isSaying = true;
        SetupSpeaking(go);
        nameLabel.text = name+":";
        textLabel.text = dialog;
        // Always waits 0.35 seconds before the optional touch wait, so even without a touch a line
        // takes at least that long.
        yield return new WaitForSeconds(0.35f);
        if(waitForTouch){
            if(verbose) Debug.Log("Waiting for touch in TextDialog");
            yield return StartCoroutine(solriniaTouch.instance.WaitForTouch()); // wait for the next touch
            if(verbose) Debug.Log("Touch detected!");
        }
        isSaying = false;
        if(hideAfterwards) SendMessage("HideDialog");
        yield return true;// done
    }
    
    internal virtual IEnumerator HideDialog() {
        
        if(verbose) Debug.Log("HideDialog",gameObject);
        // While a line is being said nothing is hidden, but the coroutine still finishes normally.
        if(!isSaying){
            isTyping = false;
            
            // Un-mount to speaker
            CameraMountRoot.transform.parent = transform;
            CameraMountRoot.gameObject.SetActive(false);
    
            // Hide UI
            NGUITools.SetActive(thumbnail.gameObject, false);
            NGUITools.SetActive(background.gameObject, false);
            NGUITools.SetActive(textLabel.gameObject, false);
            NGUITools.SetActive(nameLabel.gameObject, false);
            NGUITools.SetActive(background.gameObject,false);
        }
        if(verbose) Debug.Log("HideDialog Done",gameObject);
        yield return false;
    }
}
