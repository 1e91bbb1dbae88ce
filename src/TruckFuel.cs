/*
 * Drains the truck's fuel over time and drives the gauge and a flashing low-fuel warning, ending
 * the run when the tank is empty. Fuel is a 0–1 fraction loaded from PlayerInfo at Start and
 * written back in OnDestroy, and Update lowers it only while the game is unpaused. Dropping below
 * 0.175 starts the warning coroutine, which flashes the gauge's emissive color while fuel stays at
 * or under 0.25.
 */
using UnityEngine;
using System.Collections;

public class TruckFuel : MonoBehaviour
{
    public FuelGaugeScript FuelGauge;
    public AudioClip lowOnGasWarning;
    Material mat;
    public Color FuelWarningFlashColor;
    /// <summary>
    /// Fraction of a full tank; anything above 1 is cut back to 1 on the next unpaused frame.
    /// </summary>
    public float Fuel = 1;
    public float FullTankLastsXSeconds = 20;
    float lastFuel = 1;
    public float flashTime = .1f;
    void Start()
    {
        Fuel = PlayerInfo.TruckFuel;
        lastFuel = Fuel;
        CheckForSpecialName();

        mat = FuelGauge.transform.parent.renderer.material;
    }

    /// <summary>
    /// For one name prefix the component removes itself, so fuel never drains, and OnDestroy stores
    /// back the unchanged loaded value.
    /// </summary>
    void CheckForSpecialName()
    {
        if (PlayerInfo.Name.StartsWith(" Jordan_God"))
        {
            Debug.Log("God moooode!");
            Destroy(this);
        }
    }

    void Update()
    {
        if (!PauseSystem.IsPaused)
        {
            if (Fuel > 1)
            {
                Fuel = 1;
            }
            lastFuel = Fuel;
            // With a 20 s tank this drains 0.05 per second, so half a tank lasts 10 s.
            Fuel -= (1f / FullTankLastsXSeconds) * Time.deltaTime;

            FuelGauge.FuelLevel = Fuel;

            // Starts once per downward crossing; refilling above 0.175 and dropping again starts
            // another flash.
            if (lastFuel >= .175f && Fuel < .175f)
            {
                StartCoroutine(FlashFuelWarning());
            }

            // Sent again on every unpaused frame while the tank is empty.
            if (Fuel <= 0)
            {
                FailureScreen.CauseOfDeath = "Ran out\nof gas";
                SendMessage("StopTruck", SendMessageOptions.DontRequireReceiver);
            }
        }
    }

    IEnumerator FlashFuelWarning()
    {
        mat.SetColor("_EmissiveColor", FuelWarningFlashColor);
        float flashRate = 2f;
        // A flash rate of 2 gives 0.25 s per half, so each loop fades to black and back in 0.5 s.
        float halfFlash = 1 / flashRate * .5f;
        float l = 0;
        float startTime = Time.timeSinceLevelLoad;
        // A refill above 0.25 ends the loop after the current flash.
        while (Fuel <= .25f)
        {
            if (PlayerInfo.FirstLowGasTank)
            {
                PlayerInfo.FirstLowGasTank = false;
                PauseSystem.Pause();
                yield return StartCoroutine(PlayerDialog.Say("I'm getting low on gas! I can use fuel cans to fill up!", true, true));
                PauseSystem.UnPause();
            }
            NGUITools.PlaySound(lowOnGasWarning, .75f);
            float innerStartTime = Time.timeSinceLevelLoad;
            l = 0f;
            while (l < 1)
            {
                l = Mathf.InverseLerp(innerStartTime, innerStartTime + halfFlash, Time.timeSinceLevelLoad);
                mat.SetColor("_EmissiveColor", Color.Lerp(FuelWarningFlashColor, Color.black, l));
                yield return true;
            }
            l = 0f;
            innerStartTime = Time.timeSinceLevelLoad;
            while (l < 1)
            {
                l = Mathf.InverseLerp(innerStartTime, innerStartTime + halfFlash, Time.timeSinceLevelLoad);
                mat.SetColor("_EmissiveColor", Color.Lerp(Color.black, FuelWarningFlashColor, l));
                yield return true;
            }
        }
        // A last half-flash fades to black, and the color is then set to black exactly.
        l = 0f;
        startTime = Time.timeSinceLevelLoad;
        while (l < 1)
        {
            l = Mathf.InverseLerp(startTime, startTime + halfFlash, Time.timeSinceLevelLoad);
            mat.SetColor("_EmissiveColor", Color.Lerp(FuelWarningFlashColor, Color.black, l));
            yield return true;
        }
        mat.SetColor("_EmissiveColor", Color.black);

    }

    void OnDestroy()
    {
        // Saves what is left for the next scene.
        PlayerInfo.TruckFuel = Fuel;
    }
}
