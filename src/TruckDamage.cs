/*
 * Shows the truck's damage level and reacts to lost health, using PlayerInfo.TruckHealth as the
 * source. Each change event compares that value with the cached Health and plays a crash sound on
 * a drop. It then swaps between the pristine, dinged and damaged models and the two effect lists
 * for levels 4 to 1. At zero it records the cause of death and asks the truck to stop; OnDestroy
 * removes the handler when the component removes itself.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class TruckDamage : MonoBehaviour {

    public GameObject Truck_Pristine;
    public GameObject Truck_Dinged;
    public GameObject Truck_Damaged;

    public List<GameObject> lowDamageFX;
    public List<GameObject> highDamageFX;
    public List<AudioClip> crashSounds;

    public int Health = 4;

    WarningLightScript warningLight;
    void Start()
    {
        // Cached first, so the initial call below sees no drop and plays no crash sound.
        Health = PlayerInfo.TruckHealth;
        PlayerInfo.TruckHealthChanged += UpdateTruckHealth;
        UpdateTruckHealth(null, null);
        CheckForSpecialName();
        if (warningLight == null)
            warningLight = FindObjectOfType<WarningLightScript>();
        if (Application.loadedLevelName == "DrivingLevel_EndGame")
        {
            // On the end-game level the component removes itself, so damage is no longer shown
            // there.
            Destroy(this);
        }
    }

    void CheckForSpecialName()
    {
        if (PlayerInfo.Name.StartsWith(" Jordan_God"))
        {
            Debug.Log("God moooode!");
            Destroy(this);
        }
    }

    void OnDestroy()
    {
        PlayerInfo.TruckHealthChanged -= UpdateTruckHealth;
    }

    IEnumerator ShowFirstTruckDamageTutorial()
    {
        PauseSystem.Pause();
        yield return StartCoroutine(PlayerDialog.Say("Oops! I can repair that with the toolboxes I find!", true, true));
        PauseSystem.UnPause();
    }

    void UpdateTruckHealth(object sender, System.EventArgs e)
    {
        if (PlayerInfo.TruckHealth < Health)
        {
            NGUITools.PlaySound(crashSounds.Random(), .5f);
        }
        Health = PlayerInfo.TruckHealth;
        if (Health == 4)
        {
            Truck_Pristine.SetActive(true);

            Truck_Dinged.SetActive(false);
            Truck_Damaged.SetActive(false);

            lowDamageFX.SetActive(false);
            highDamageFX.SetActive(false);

        }
        else if (Health == 3)
        {
            Truck_Pristine.SetActive(false);

            Truck_Dinged.SetActive(true);

            Truck_Damaged.SetActive(false);

            lowDamageFX.SetActive(false);
            highDamageFX.SetActive(false);
        }
        else if (Health == 2)
        {
            // The first time health reaches 2, the game pauses for a one-off tip.
            if (PlayerInfo.FirstTruckDamage)
            {
                PlayerInfo.FirstTruckDamage = false;
                StartCoroutine(ShowFirstTruckDamageTutorial());
            }
            Truck_Pristine.SetActive(false);
            Truck_Dinged.SetActive(false);
            Truck_Damaged.SetActive(true);

            lowDamageFX.SetActive(true);
            highDamageFX.SetActive(false);
        }
        else if (Health == 1)
        {

            Truck_Pristine.SetActive(false);
            Truck_Dinged.SetActive(false);
            Truck_Damaged.SetActive(true);


            lowDamageFX.SetActive(false);
            highDamageFX.SetActive(true);
        }

        // The cap is applied after the model branches, which match only 1 to 4.
        if (Health > 4)
        {
            Health = 4;
        }
        else if(Health <= 0)
        {
            // StopTruck goes to this object, with no receiver required.
            FailureScreen.CauseOfDeath = "Died in\na wreck";
            SendMessage("StopTruck", SendMessageOptions.DontRequireReceiver);
            Health = 0;
        }
        // The warning light gets the capped value.
        if (warningLight != null)
        {
            warningLight.WarningLightHealth = Health;
        }
    }
}
