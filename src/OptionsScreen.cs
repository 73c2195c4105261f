/*
 * An options screen with a depth-of-field toggle, stored as the Persistent int "dof", and a reset
 * of all aircraft upgrades behind a confirmation dialog.
 */
using Promises;
using System;
using UnityEngine;
using UnityEngine.UI;

public class OptionsScreen : MonoBehaviour
{
    public Button DOFToggleButton;
    public Button ResetAircraftButton;
    public GameObject ConfirmDialogPrefab;

	void Start ()
	{
	    DOFToggleButton.onClick.AddListener(delegate {OnToggleButton();});
	    ResetAircraftButton.onClick.AddListener(delegate { OnResetAircraftButton(); });
	    UpdateToggleButton();
	}

    void UpdateToggleButton()
    {
        var pers = Dependencies.Get<Persistent>();
        // A missing "dof" key counts as on, the same test OnToggleButton uses.
        if (pers.GetInt("dof") == 1 || !pers.HasKey("dof"))
        {
            DOFToggleButton.GetComponentInChildren<Text>().text = Localization.Get("on");
        }
        else
        {
            DOFToggleButton.GetComponentInChildren<Text>().text = Localization.Get("off");
        }
    }

    void OnToggleButton()
    {
        var pers = Dependencies.Get<Persistent>();
        // Flips the value between 1 and 0, treating a missing key as 1. The change is saved at
        // once and the button is relabelled.
        if (pers.GetInt("dof") == 1 || !pers.HasKey("dof"))
        {
            pers.SetInt("dof", 0);
        }
        else
        {
            pers.SetInt("dof", 1);
        }
        pers.Save();
        UpdateToggleButton();
    }

    void OnResetAircraftButton()
    {
        var dialogGo = Instantiate(ConfirmDialogPrefab) as GameObject;
        dialogGo.transform.SetParent(GetComponentInParent<Canvas>().transform, false);
        // The dialog is shown with Yes and No, not close-only.
        var promise = dialogGo.GetComponent<ConfirmDialog>().Init(Localization.Get("confirm_aircraft_reset"), false);
        promise.Done(response =>
        {
            // Only Yes resets: spent points go back to 0 and every plane type's stats are
            // overwritten with its base stats.
            if (response == ConfirmDialog.Responses.Yes)
            {
                var pers = Dependencies.Get<Persistent>();
                pers.SetPointsSpent(0);
                foreach (AirplaneData.PlaneType type in Enum.GetValues(typeof(AirplaneData.PlaneType)))
                {
                    var baseData = AirplaneData.GetBaseStats(type);
                    pers.UpdateAirplaneData(baseData);
                }
            }
        });
    }
}
