/*
 * Drives the roadside exit sign for the current camp and the truck's departure from the driving
 * level. RightColliderDetection calls DeploySign when the truck enters an exit zone, which fills
 * the sign from the camp data and slides it in; UnDeploySign slides it back to where it stood at
 * Start. A touch, or the sign for camp 18, calls ExitDrivingLevel, which runs once, banks the held
 * supplies and starts TakeThisExit to steer the truck along a waypoint chain. The scene does not
 * load until ExitWaypathFinalNodeCollider sends LoadCampSite.
 */
using UnityEngine;
using System.Collections;
public class ExitSignsController : MonoBehaviour
{
    public bool verbose;

    public UILabel CampName;
    public UILabel Exit;

    public iTween.EaseType deployEaseType;
    public iTween.EaseType unDeployEaseType;

    public Transform roadSignsDeployedPosition;

    GameObject centerCity;
    GameObject centerCamp;

    Vector3 startingPosition;

    GameSkeleton skeleton;

    /// <summary>
    /// Assigned in Start, so it refers to the most recently started controller.
    /// </summary>
    public static ExitSignsController instance;

    [HideInInspector]
    internal Waypoint TruckExitPathStart;


    /// <summary>
    /// Latch so the supplies are banked and the exit coroutine started only once per controller.
    /// </summary>
    bool triggered = false;


    /// <summary>
    /// Camp shown on the sign and written to PlayerInfo.CampSite on exit; stays 1 until DeploySign
    /// sets it.
    /// </summary>
    int campNumber = 1;
    Waypoint currentWaypoint;
    /// <summary>
    /// Guard so repeated messages from the final node load the camp scene only once.
    /// </summary>
    bool campsiteLoadTriggered = false;

    void Start()
    {
        instance = this;
        skeleton = GameSkeleton.instance;
        // Both sign variants are looked up by child path; UpdateSign toggles between them, so both
        // must exist under RoadSigns.
        centerCity = transform.FindChild("RoadSigns/centerCity").gameObject;
        centerCamp = transform.FindChild("RoadSigns/centerCamp").gameObject;
        // Captured once, so UnDeploySign can tween back to this spot.
        startingPosition = transform.position;
        // Keeps the sign text in step with camp changes; OnDisable removes the handler.
        PlayerInfo.CampSiteChanged += HandlePlayerInfoCampSiteChanged;
    }

    void OnDisable()
    {
        PlayerInfo.CampSiteChanged -= HandlePlayerInfoCampSiteChanged;
    }

    void HandlePlayerInfoCampSiteChanged(object sender, System.EventArgs e)
    {
        UpdateSign();
    }


    /// <summary>
    /// iTween oncomplete target for both tweens; it only logs the value passed.
    /// </summary>
    void SetDeployed(bool newDeployed)
    {
        if (verbose)
            Debug.Log("Setting Deployed to: " + newDeployed);
    }

    public void DeploySign(int CampNumber)
    {
        // On the end-game level the sign never moves, but the camp is still taken, and the tutorial
        // and the camp 18 check below still run.
        campNumber = CampNumber;
        if (Application.loadedLevelName != "DrivingLevel_EndGame")
        {
            UpdateSign();
            // iTween moves the sign to the deployed marker over one second, then sends
            // SetDeployed(true) as the oncomplete message.
            Hashtable hash = new Hashtable();
            hash.Add("position", roadSignsDeployedPosition.transform.position);
            hash.Add("time", 1f);
            hash.Add("easetype", deployEaseType);
            hash.Add("oncomplete", "SetDeployed");
            hash.Add("oncompleteparams", true);
            iTween.MoveTo(this.gameObject, hash);
        }
        if (PlayerInfo.FirstExit)
        {
            PlayerInfo.FirstExit = false;
            StartCoroutine(ShowFirstExitTutorial());
        }
        // At camp 18's exit the level is left straight away, with no touch needed.
        if (CampNumber == 18)
        {
            ExitDrivingLevel();
        }
    }

    IEnumerator ShowFirstExitTutorial()
    {
        if (verbose)
            Debug.Log("Initializing Driving Exit Tutorial");
        // The game is paused while the one-off dialog plays and resumes when it ends.
        PauseSystem.Pause();
        yield return StartCoroutine(PlayerDialog.Say("Oh I better get in the exit lane if I want to get off the road!", true, true));
        PauseSystem.UnPause();
        yield return false;
    }

    public void UnDeploySign()
    {
        UpdateSign();
        Hashtable hash = new Hashtable();
        hash.Add("position", startingPosition);
        hash.Add("time", 1f);
        hash.Add("easetype", unDeployEaseType);
        hash.Add("oncomplete", "SetDeployed");
        hash.Add("oncompleteparams", false);
        iTween.MoveTo(this.gameObject, hash);

    }

    /// <summary>
    /// Forest and Desert camps show the camp sign and City camps the city sign; any other type
    /// leaves both as they were. For camp 5 the label reads "Take Exit 5".
    /// </summary>
    private void UpdateSign()
    {
        string campType = skeleton.GetCampType(campNumber);
        string campName = skeleton.GetCampName(campNumber);

        if (campType == "Forest" || campType == "Desert")
        {
            centerCity.SetActive(false);
            centerCamp.SetActive(true);
        }
        else if (campType == "City")
        {
            centerCity.SetActive(true);
            centerCamp.SetActive(false);
        }

        CampName.text = campName;

        Exit.text = "Take Exit " + campNumber;
    }

    internal void On_TouchStart(Gesture gesture)
    {
        DrivingLevelCarDetector detector = FindObjectOfType<DrivingLevelCarDetector>();
        TruckExitPathStart = detector.TruckExitPathStart;
        if (verbose)
            Debug.Log("DrivingLevelCarDetector is detected as: " + detector.gameObject.name, detector.gameObject);
        ExitDrivingLevel();
    }

    internal void ExitDrivingLevel()
    {
        // Only the first call does anything, even if both a touch and camp 18 reach it.
        if (!triggered)
        {
            triggered = true;
            PlayerInfo.CampSite = campNumber;

            // Held supplies move into the camp stash and the carried counts reset; for example
            // GasHeld 3 becomes CampGasHeld 3 and GasHeld 0.
            PlayerInfo.CampGasHeld = PlayerInfo.GasHeld;
            PlayerInfo.CampMedsHeld = PlayerInfo.MedsHeld;
            PlayerInfo.CampFoodHeld = PlayerInfo.FoodHeld;
            PlayerInfo.CampPartsHeld = PlayerInfo.PartsHeld;

            PlayerInfo.GasHeld = 0;
            PlayerInfo.MedsHeld = 0;
            PlayerInfo.FoodHeld = 0;
            PlayerInfo.PartsHeld = 0;

            StartCoroutine(TakeThisExit());
        }
    }

    IEnumerator TakeThisExit()
    {

        if (verbose)
            Debug.Log("Starting to Take This Exit!");
        // Input stays off until LoadCampSite turns it back on.
        PauseSystem.DisablePlayerInput = true;
        TruckLocomotion loco = FindObjectOfType<TruckLocomotion>();
        Transform truck = loco.transform;
        loco.isExiting = true;

        // The locomotion target is moved to the first waypoint and detached from its parent, so it
        // keeps that world position instead of moving with the parent.
        loco.target.position = TruckExitPathStart.transform.position;
        loco.target.parent = null;
        // Widening the joint's angular Y limit to 170 degrees lets the jointed body rotate much
        // further around Y during the exit.
        SoftJointLimit yLimit = loco.cJoint.angularYLimit;
        yLimit.limit = 170;
        loco.cJoint.angularYLimit = yLimit;


        currentWaypoint = TruckExitPathStart;

        //wait for the truck to pass the starting waypoint...
        while (truck.position.z < currentWaypoint.transform.position.z - 2)
        {
            yield return false;
        }

        // Once the truck is within 2 units of the first waypoint's z, the sign retracts and the
        // speed starts easing down.
        UnDeploySign();

        StartCoroutine(BringDownTruckSpeed(loco));

        // The rig's PointConstraint is disabled and MoveBetweenTwo removed, so neither keeps
        // positioning the camera; the camera is then nudged 1 unit along z over one second.
        Camera.main.transform.parent.gameObject.GetComponent<PointConstraint>().enabled = false;

        Destroy(Camera.main.gameObject.GetComponent<MoveBetweenTwo>());

        GameObject cam = Camera.main.gameObject;

        iTweenExtensions.MoveTo(cam, cam.transform.position + new Vector3(0, 0, 1), 1, 0, EaseType.easeOutSine);

        bool following = true;
        while (following)
        {
            // A waypoint counts as reached within 1 unit, and the target then jumps to the next
            // one. The loop ends at a waypoint with no NextWaypoint, which leaves the target on
            // the last node.
            while (Vector3.Distance(truck.position, currentWaypoint.transform.position) > 1f)
            {

                yield return false;
            }


            if (currentWaypoint.NextWaypoint != null)
            {
                currentWaypoint = currentWaypoint.NextWaypoint;
                loco.target.position = currentWaypoint.transform.position;

            }
            else
            {
                following = false;
            }

            yield return false;
        }

        yield return false;
    }

    /// <summary>
    /// Sent by message from the final exit node; it re-enables the input that TakeThisExit turned
    /// off.
    /// </summary>
    void LoadCampSite()
    {
        if (!campsiteLoadTriggered)
        {
            PlayerInfo.CampSite = campNumber;
            campsiteLoadTriggered = true;
            GameSkeleton.LoadScene("CampSite");
            PauseSystem.DisablePlayerInput = false;
        }
    }

    /// <summary>
    /// Lerps GameplaySpeed from its current value to 5 over half a second; starting from 20, after
    /// 0.25 s it is 12.5. Lerp clamps t at 1, so the last frame lands on exactly 5 even though
    /// elapsed time can pass the duration.
    /// </summary>
    private IEnumerator BringDownTruckSpeed(TruckLocomotion loco)
    {
        float startSpeed = loco.GameplaySpeed;
        float duration = .5f;
        float targetSpeed = 5;
        float elapsedTime = 0;
        while (elapsedTime <= duration)
        {
            elapsedTime += Time.deltaTime;
            loco.GameplaySpeed = Mathf.Lerp(startSpeed, targetSpeed, elapsedTime / duration);
            yield return true;
        }
    }
}
