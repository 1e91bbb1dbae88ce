using UnityEngine;
using System.Collections;

/// <summary>
/// Draws "DAY" and the day numbers onto two page textures and turns the page. It then sets up the
/// scavenging or driving level, or starts the thirty-day ending, and finally deactivates itself.
/// </summary>
public class CalendarController : MonoBehaviour {

    // Verbosity
    public bool verbose = false;
    // The day of the month in which it will be
    public int y_DAY = 1;
    public int y_Digits = 1;
    // The animation and animation events
    public Animation anim;
    public AudioClip PageFlipSound;
    public AudioClip PageRipSound;
    
    // The textures to take from the fonts and draw onto the materials
    private Texture2D CurrentDayTexture;
    private Texture2D NextDayTexture;
    private int texWidth = 128;
    private int texHeight = 128;

    // Some game objects so we don't need to GetComponentInChildren every time.
    public GameObject CurrentDayPage;
    public GameObject NextDayPage;
    public GameObject Calendar;
    public GameObject LoadingText;
    
    // The bitmap font we just grab from the Typewriter font to draw the above.
    private Color[] pixels;
    
    // These are for debugging the day system
    public bool useDebugDay = false;
    public int DebugDay = 1;
    private int day;
    
    // Access to the animation state for speed changes
    private AnimationState animState;

    internal LevelGenerator LevelGenerator;
    internal Gatekeeper GateKeeper;
    private HUD2DOverlay hud;
    
    private BMGlyph Dg;
    private BMGlyph Ag;
    private BMGlyph Yg;
    private BMFont bmf;
    
    public UIFont uiFont;
    
    private Rect fontRect;
    private int fontBaseX;
    private int fontBaseY;
    
    private int dx;
    private int dy;
    private int ax;
    private int ay;
    private int yx;
    private int yy;

    void Awake () {
    
        if (useDebugDay) {
        
            Debug.Log ("Using Debug Day for Calendar!");
            day = DebugDay;
            
        } else {
        
            // After day 1 the current page shows the day before, so the flip lands on DaysElapsed.
            // For example, 5 elapsed days show 4 and then flip to 5. On day 1 both pages start
            // from 1 and no flip is played.
            day = PlayerInfo.DaysElapsed;
            if (day > 1) {
                day -= 1;
            }
            
        }
    
        // Seeds Unity's shared Random with the day, so code that draws random values after this
        // gets the same sequence for the same day.
        Random.seed = day;
        animState = anim["CalendarPageTurn"];
        animState.speed = 1;
        
    
    }

    void Start() {
    
        StartCoroutine(StartupSequence());
        
    }
    
    IEnumerator StartupSequence() {
 
        hud = FindObjectOfType(typeof(HUD2DOverlay)) as HUD2DOverlay;
 
        if (verbose) Debug.Log("Trying to set the hud texture color");
        // Starts with an opaque dark brown overlay so the setup below stays hidden until the fade
        // near the end.
        hud.SetTextureColorTo(new Color(35f/255f,20f/255f,9f/255f,1f), true);
 
        if (Application.loadedLevelName.StartsWith("CollectionLevel_TutorialScene")) {
 
            yield return StartCoroutine(InitTutorialLevel());
            
        } else if (day >= 30) {
        
            // If it's over 30 days, they've failed the world. GAME OVER MAN!
            yield return StartCoroutine(Past30DaysEndGame());
        
        } else {
 
            // Write the Calendar Text
            WriteCalendarText();
 
            yield return new WaitForSeconds(1f);
 
            if (solriniaTouch.instance != null) solriniaTouch.instance.enable = false;
 
            // The driving branch below calls UnPause; a collection level is unpaused by the
            // gatekeeper's walk-in, or on a restore at the gate by InitCollectionLevel.
            PauseSystem.Pause();
 
            if (Application.loadedLevelName.StartsWith("CollectionLevel")) {

                yield return StartCoroutine (InitCollectionLevel());

            }
            
            // If it's not the first day, flip the page. Otherwise don't
            if (PlayerInfo.DaysElapsed != 1) {
                // Waits for the page-turn clip to finish; on day 1 a half-second wait takes its
                // place.
                yield return StartCoroutine(anim.WhilePlaying(animState.clip.name));
            } else {
                yield return new WaitForSeconds(0.5f);
            }
            yield return new WaitForSeconds(0.5f);
 
            // Turn off the whole calendar model because we don't need it anymore.
            for (var i = 0; i < transform.childCount; i++) {
                // Only the children are hidden here; the object itself is deactivated on the last
                // line, which also stops coroutines running on this component.
                transform.GetChild(i).gameObject.SetActive(false);
            }
 
            yield return new WaitForSeconds (0.5f);
            
            if (verbose) Debug.Log("Trying to fade the hud texture");
            // Fades the overlay's alpha to 0 over one second, then calls FadeOutDone on this
            // component by name.
            hud.FadeTextureColorTo(new Color(35f/255f,20f/255f,9f/255f,0f),1f, true, this, "FadeOutDone");
 
            yield return new WaitForSeconds(1f);
 
            if (solriniaTouch.instance != null) solriniaTouch.instance.enable = true;
 
            if (Application.loadedLevelName.StartsWith("DrivingLevel")) {
 
                // Runs only after the overlay has faded, so the first-drive dialog and truck start
                // happen in view.
                yield return StartCoroutine(InitDrivingLevel());
                PauseSystem.UnPause();
            }
            
        
        }
        
        // Deactivate the calendar, its job was just to setup the scene before it's loaded
        gameObject.SetActive(false);
    
    }
    
    /// <summary>
    /// Centres "DAY" on a 128-pixel-wide texture at height y_DAY. With three 20-pixel glyphs and
    /// kern 3, the width is 66 and x starts at 64 - 33 = 31. Both pages get the same "DAY"; only
    /// the number differs.
    /// </summary>
    void WriteCalendarText () {
    
        // Initialize the new Textures
        CurrentDayTexture = new Texture2D (texWidth,texHeight,TextureFormat.ARGB32,false);
        NextDayTexture = new Texture2D   (texWidth,texHeight,TextureFormat.ARGB32,false);

        
        // Erase all the pixels by replacing them with clear pixels
        Color[] clearPixels = new Color[texWidth*texHeight];
        for (int i = 0; i < texWidth*texHeight; i++) {
            
            // A new texture is not blank, so every pixel is set to transparent white and only
            // glyph pixels show on the decal.
            clearPixels[i] = new Color(1f,1f,1f,0f);
        }
        
        CurrentDayTexture.SetPixels(clearPixels);
        NextDayTexture.SetPixels(clearPixels);

        
        // Get the bitmap font object from the Typewriter UIFont
        bmf = uiFont.bmFont;
        
        // Get the 'D' glyph, and measure it
        Dg = bmf.GetGlyph((int)'D');
        // Get the 'A' glyph, and measure it
        Ag = bmf.GetGlyph((int)'A');
        // Get the 'Y' glyph, and measure it
        Yg = bmf.GetGlyph((int) 'Y');
        
        // The added width from the kerning of the three letters
        const int kern = 3;

        // Calculate the current running width of the three letters + kerning -> used to center the phrase
        int runningWidth = Dg.width+kern+Ag.width+kern+Yg.width;
        // Calculate the starting position
        int x = texWidth/2 - (runningWidth)/2;
        // The y is constant
        int y = y_DAY;
        
        // GET
        GetPixelsForGlyph('D');
        // SET
        CurrentDayTexture.SetPixels(x,y, Dg.width,Dg.height, pixels);
        // Both SetPixels calls reuse the pixels array that the previous GetPixelsForGlyph filled,
        // with the same glyph width and height. The array length must match that block.
        NextDayTexture.SetPixels(x,y, Dg.width,Dg.height, pixels);
        // GET
        x += Dg.width + kern;
        GetPixelsForGlyph('A');
        // SET
        CurrentDayTexture.SetPixels(x,y, Ag.width,Ag.height, pixels);
        NextDayTexture.SetPixels(x,y, Ag.width,Ag.height, pixels);
        
        //GET
        x += Ag.width + kern;
        GetPixelsForGlyph('Y');

        // SET
        CurrentDayTexture.SetPixels(x,y, Yg.width,Yg.height, pixels);
        NextDayTexture.SetPixels(x, y, Yg.width, Yg.height, pixels);
        
        // Get strings representing the two numbers
        string currentDayDigits = day.ToString();
        // The next page shows day + 1. This method only runs while day is below 30, so both
        // numbers have one or two digits.
        string nextDayDigits = (day+1).ToString();
        
        if (currentDayDigits.Length == 1) {
            BMGlyph g0 = bmf.GetGlyph((int)currentDayDigits[0]);

            GetPixelsForGlyph(currentDayDigits[0]);
            CurrentDayTexture.SetPixels(texWidth/2 - g0.width/2,y_Digits, g0.width,g0.height, pixels);
        } else if (currentDayDigits.Length == 2) {
            BMGlyph g0 = bmf.GetGlyph((int)currentDayDigits[0]);
            BMGlyph g1 = bmf.GetGlyph((int)currentDayDigits[1]);
            
            // Example for two digits: widths of 10 and 12 give 25. The first digit goes at 64 - 12
            // = 52 and the second at 52 + 10 + 3 = 65.
            runningWidth = g0.width+g1.width+kern;
            
            GetPixelsForGlyph(currentDayDigits[0]);
            CurrentDayTexture.SetPixels(texWidth/2 - runningWidth/2,y_Digits, g0.width,g0.height, pixels);
            GetPixelsForGlyph(currentDayDigits[1]);
            CurrentDayTexture.SetPixels(texWidth/2 - runningWidth/2+g0.width+kern,y_Digits, g1.width,g1.height, pixels);
        } else {
            Debug.LogError("The length of the current day is neither 1 nor 2.  WTF?");   
        }
              
        // Now Draw the digits in the next page:
        if (nextDayDigits.Length == 1) {
            BMGlyph g0 = bmf.GetGlyph((int)nextDayDigits[0]);
            
            GetPixelsForGlyph(nextDayDigits[0]);
            NextDayTexture.SetPixels(texWidth/2 - g0.width/2,y_Digits, g0.width,g0.height, pixels);
        } else if (nextDayDigits.Length == 2) {
            BMGlyph g0 = bmf.GetGlyph((int)nextDayDigits[0]);
            BMGlyph g1 = bmf.GetGlyph((int)nextDayDigits[1]);
            
            runningWidth = g0.width+g1.width+kern;
            
            GetPixelsForGlyph(nextDayDigits[0]);
            NextDayTexture.SetPixels(texWidth/2 - runningWidth/2,y_Digits, g0.width,g0.height, pixels);
            GetPixelsForGlyph(nextDayDigits[1]);
            NextDayTexture.SetPixels(texWidth/2 - runningWidth/2+g0.width+kern,y_Digits, g1.width,g1.height, pixels);
        } else {
            Debug.LogError("The length of the next day is neither 1 nor 2.  WTF?");   
        }
               
        // Without Apply the SetPixels changes stay on the CPU copy and never show on the pages.
        CurrentDayTexture.Apply();
        NextDayTexture.Apply();
        
        // The page material's shader must expose a "_DecalTexture" property for the number to
        // appear.
        CurrentDayPage.renderer.material.SetTexture("_DecalTexture", CurrentDayTexture);
        NextDayPage.renderer.material.SetTexture("_DecalTexture", NextDayTexture);
    }
    
    /// <summary>
    /// Copies one glyph's pixels out of the font atlas into the pixels field. Glyph y counts down
    /// from the top of the font's uvRect, while texture rows count up from the bottom. Example: an
    /// atlas 512 high with yMax 1 gives base 512, and a glyph at y 40, 30 high, is read from row
    /// 442. Unity's GetPixels needs the font texture to be readable.
    /// </summary>
    void GetPixelsForGlyph(char character) {
        
        
        fontRect = uiFont.uvRect;
        
        fontBaseX = (int)(fontRect.xMin*uiFont.texture.width);
        fontBaseY = (int)(fontRect.yMax*uiFont.texture.height);
        
        BMGlyph g = uiFont.bmFont.GetGlyph((int)character);
        
        int x = fontBaseX + g.x;
        int y = fontBaseY - g.y - g.height;

        
        // Overwritten on every call, so each SetPixels must come straight after the
        // GetPixelsForGlyph for its own glyph.
        pixels = uiFont.texture.GetPixels(x, y, g.width, g.height);
        
    }
    
    IEnumerator InitTutorialLevel() {
    
        Calendar.SetActive(false);
        LoadingText.SetActive(false);
        
        // Black out the screen.
        hud.SetTextureColorTo(new Color(35f/255f,20f/255f,9f/255f,1f), true);
        
        // The tutorial skips the calendar and pause and only fades the overlay out, over two
        // seconds.
        hud.FadeTextureColorTo(new Color(35f/255f,20f/255f,9f/255f,0f),2.0f, true, this, "FadeOutDone");
        
        yield return false;
    }
    
    IEnumerator InitDrivingLevel() {
 
        if (verbose) Debug.Log("Initializing Driving Level");
        if (PlayerInfo.FirstDrive) {
            if (verbose) Debug.Log("Initializing Driving Level Tutorial");
            // Cleared before the dialog, so the driving tutorial text is shown only once even if
            // the dialog is cut short.
            PlayerInfo.FirstDrive = false;
            
            yield return StartCoroutine(PlayerDialog.Say("It's been a while since I last drove. " +
                "Looks like what ever lane I tap in I drive in, and the further down the road I tap the faster I drive.", true, true));
                
            if (verbose) Debug.Log ("Returned from Driving Level Tutorial");
        }
        
        if (verbose) Debug.Log ("Starting Truck!");
        ((TruckLocomotion)FindObjectOfType(typeof(TruckLocomotion))).SendMessage("StartTruck");
    
    }
    
    IEnumerator InitCollectionLevel () {
        this.LevelGenerator = FindObjectOfType(typeof(LevelGenerator)) as LevelGenerator;
        this.GateKeeper = FindObjectOfType(typeof(Gatekeeper)) as Gatekeeper;
            
        // The final level is not generated, so there is nothing to wait for.
        if (Application.loadedLevelName != "CollectionLevel_FinalLevel") {    

            this.LevelGenerator.SendMessage("GenerateDungeon");
            
            // Waits one frame at a time; if FinishedGenerating never turns true, setup never
            // continues.
            while (!this.LevelGenerator.FinishedGenerating) {
                yield return true;   
            }
        }
        
        Debug.Log ("Done with dungeon stuff");
        if (!PlayerInfo.FirstGatekeeper) FindObjectOfType<CompassScript>().BeginAligningCompass();            
        
        // Returning to the saved camp site restores its saved state; any other camp spawns
        // everything fresh. Quest objects are spawned in both cases.
        if (PlayerInfo.SavedCampSite == PlayerInfo.CampSite) {
        
            Debug.Log ("Loading old scene state");
            // Restores the player's saved position only while the gatekeeper is still waiting at
            // the gate; otherwise the gatekeeper enters again and the player starts idle.
            if (!PlayerInfo.GateKeeperWalkedOff) {
                GateKeeper.state = Gatekeeper.State.Scavenge_WaitByGate;
                PauseSystem.UnPause();
                Singleton<RailFollow>.Instance.enabled = true;
                
                Singleton<Player_Selrora>.Instance.transform.position = PlayerInfo.PlayerLocation;
            } else {
                GateKeeper.state = Gatekeeper.State.Scavenge_Enter;
                
                Singleton<Player_Selrora>.Instance.state = Player_Selrora.State.Idle;
            }
            
            // NPC stats will automatically be loaded since they are not set to DontDestroyOnLoad
            CollectionLevelController.Instance.LoadLevelObjects();
            CollectionLevelController.Instance.SpawnQuestObjects();
        } else {
            Debug.Log ("Making New Scene State");
            CollectionLevelController.Instance.SpawnObjects();
            CollectionLevelController.Instance.SpawnQuestObjects();
                
            GateKeeper.state = Gatekeeper.State.Scavenge_Enter;
        }

            
            
        yield return true;
    }
    
    IEnumerator Past30DaysEndGame() {
    
        PauseSystem.Pause();
        yield return new WaitForSeconds(1.5f);
        
        HUD2DOverlay hud = Singleton<HUD2DOverlay>.Instance;
 
        
        TweenColor tc = hud.textureTween;
        TweenColor labeltc = hud.labelTween;
        
        hud.label.text = string.Empty;
 
        // red dialogue goes here
        string after30DaysDialogue = 
            "The ground begins to shudder._\n\n" +
            "As the earth beneath twists and cracks open, you realize it is now over 30 days since Ash gave you the book._\n\n"+
            "You slip, and your last thought as you plunge into the darkness is \n\n"+
            "_ 'Why was I so slooooowwwww?'_";
 
        hud.SetVisible(true);
 
        // fade screen to black
        tc.from = new Color(0f, 0f, 0f, 0f);
        tc.to = new Color(0f, 0f, 0f,1f);
        tc.ResetToBeginning();
        tc.Play(true);
 
        // Waits for the black fade plus one more second before typing the text.
        yield return new WaitForSeconds (tc.duration + 1f);
 
        // write white text
        labeltc.value = new Color(1f,1f,1f,1f);
        labeltc.duration = 2f;
        yield return StartCoroutine(hud.TypeDialog(string.Format(after30DaysDialogue, PlayerInfo.Name)));
 
        // fade it out
        labeltc.from = new Color(1f, 1f, 1f, 1f);
        // Fades the text to transparent black over labeltc.duration, which was set to two seconds
        // above.
        labeltc.to = new Color (0f, 0f, 0f, 0f);
        labeltc.ResetToBeginning();
        labeltc.Play(true);
        yield return new WaitForSeconds(labeltc.duration);
        
        // A static field, so it keeps its value across the scene load below.
        FailureScreen.CauseOfDeath = "Took too long\nto save\n the world";
 
        Application.LoadLevel("FailureScene");
        
        yield return false;
    }
    
    /// <summary>
    /// Named by string in the fade calls; renaming it breaks those callbacks.
    /// </summary>
    void FadeOutDone() {
        if (verbose) Debug.Log("Fade Out is done now!", gameObject);
    }
}
