/*
 * Rescales targetTX so the widget under this transform spans a chosen fraction of the screen
 * width, and optionally of the height. In LateUpdate it resets the scale, measures the NGUI widget
 * bounds in screen pixels through the UIStretch camera, and multiplies the original scale by
 * desired over current fraction. It runs once unless OnlyRunOnce is false, and waits until the
 * sprite is enabled.
 */
using UnityEngine;


public class messyNGUIscaleSpriteByXScreenPercent : MonoBehaviour{
    public bool verbose;
    public float desiredWidthPercentage = 0.25f;
    public float desiredHeightPercentage = 0.25f;
    public UISprite sprite;
    public bool useHeight;
    public bool OnlyRunOnce = true;
    public Transform targetTX; // THIS IS THE TRANSFORM THAT YOU MAY BE MODIFYING THAT CONTAINS THE SPRITE!
    
    private Vector3 _originalScale = Vector3.zero;
    private bool _ranAlready;
    private float widthScalePercent,heightScalePercent;
    private UIRoot mRoot;
    private UIStretch uis;
    private Bounds bounds;
    private Vector3 vpMin,vpMax;
    private float currentWidthPercentage,currentHeightPercentage;
    private Vector3 nuScale = Vector3.one;
    private float widthMult;
    private Vector3[] worldCorners;
    
    void Start () {
        uis = GetComponent<UIStretch>();
        if (_originalScale == Vector3.zero)
            _originalScale = transform.localScale;
        if(verbose) Debug.Log("Starting "+gameObject.name+" messyScale");
        mRoot = NGUITools.FindInParents<UIRoot>(gameObject);
        _ranAlready = false;
    }
    
    void LateUpdate() {
        if(enabled &&  ! _ranAlready && sprite.enabled) {
            float w = Screen.width;
            float h = Screen.height;
            
            // Measured at the base scale, since the factor below is applied to that scale.
            targetTX.localScale = _originalScale;
            bounds = NGUIMath.CalculateAbsoluteWidgetBounds(transform); // WORLD SPACE!
            worldCorners = sprite.worldCorners;
            vpMin = uis.uiCamera.WorldToScreenPoint(bounds.min); // SCREEN SPACE!
            vpMax = uis.uiCamera.WorldToScreenPoint(bounds.max);
            currentWidthPercentage = (vpMax.x-vpMin.x)/w;
            currentHeightPercentage = (vpMax.y-vpMin.y)/h;
            // For example, a sprite 200 px wide on an 800 px screen is at 0.25, so a desired 0.5
            // gives a multiplier of 2.
            widthMult = desiredWidthPercentage/currentWidthPercentage;
            // Without useHeight, the height reuses the width factor, keeping the original
            // proportions.
            float heightMult = widthMult;
            if(useHeight)
                heightMult = desiredHeightPercentage/currentHeightPercentage;
            // The z axis also takes the width factor.
            nuScale = new Vector3(widthMult * _originalScale.x,heightMult * _originalScale.y,widthMult * _originalScale.z);
            targetTX.localScale = nuScale;
            if(OnlyRunOnce) _ranAlready = true;
        }
    }
}
