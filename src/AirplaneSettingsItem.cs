/*
 * Shows one aircraft's four upgradeable stats as pairs of fill bars, one for the base stats and
 * one for the current stats, and sells single-step upgrades for points. UpdateMeters reads the
 * plane type from the attached Link, reloads the saved stats from Persistent, and redraws the bars
 * and buttons. OnButton prices the next step from how many steps the stat already sits above base,
 * then asks through a ConfirmDialog. On Yes it raises the stat, charges the points, saves and
 * redraws. The static HidePlanes flag is true while such a dialog is open.
 */
using System;
using UnityEngine;
using UnityEngine.UI;

[RequireComponent(typeof(Link))]
public class AirplaneSettingsItem : MonoBehaviour
{
    /// <summary>
    /// UpdateMeters fills this, and it stays null until then, so UpdateMeters must run before
    /// anything reads it.
    /// </summary>
    private AirplaneData data;
    public Text Description;
    public Image WaterCapacityImg;
    public Image MoveSpeedImg;
    public Image SpreadImg;
    public Image RefillRateImg;
    public Image WaterCapacityImg2;
    public Image MoveSpeedImg2;
    public Image SpreadImg2;
    public Image RefillRateImg2;
    public Button WaterCapacityBtn;
    public Button MoveSpeedBtn;
    public Button SpreadBtn;
    public Button RefillRateBtn;
    public GameObject ConfirmDialogPrefab;

    void Start()
    {
        // This runs first because the next line reads data.Type, which UpdateMeters sets.
        UpdateMeters();
        GetComponentInChildren<AirplaneGraphicsInstationator>().PlaneType = data.Type;
        WaterCapacityBtn.onClick.AddListener(delegate() { OnButton(WaterCapacityBtn); });
        MoveSpeedBtn.onClick.AddListener(delegate() { OnButton(MoveSpeedBtn); });
        SpreadBtn.onClick.AddListener(delegate() { OnButton(SpreadBtn); });
        RefillRateBtn.onClick.AddListener(delegate() { OnButton(RefillRateBtn); });
    }

    /// <summary>
    /// Set while an upgrade dialog is open and cleared when it answers. It is static, so every
    /// instance shares it.
    /// </summary>
    public static bool HidePlanes { get; private set; }

    void OnButton(Button btn)
    {
        var pers = Dependencies.Get<Persistent>();
        var baseData = AirplaneData.GetBaseStats(data.Type);

        // The number of steps already bought comes from the stat itself: (current - base) /
        // increment, rounded. With base water 10, increment 2 and current 14, this gives 2.
        var numUpgrades = 0;
        string stat = null;
        if (btn == WaterCapacityBtn)
        {
            var delta = data.WaterCapacity - baseData.WaterCapacity;
            numUpgrades = Mathf.RoundToInt(delta/data.WaterCapacityIncrement);
            stat = "water_capacity";
        }
        else if (btn == MoveSpeedBtn)
        {
            var delta = data.MoveSpeed - baseData.MoveSpeed;
            numUpgrades = Mathf.RoundToInt(delta / data.MoveSpeedIncrement);
            stat = "speed";
        }
        else if (btn == SpreadBtn)
        {
            var delta = data.RadiusOfEffect - baseData.RadiusOfEffect;
            numUpgrades = Mathf.RoundToInt(delta / data.RadiusOfEffectIncrement);
            stat = "spread";
        }
        else if (btn == RefillRateBtn)
        {
            var delta = data.WaterRefillRate - baseData.WaterRefillRate;
            numUpgrades = Mathf.RoundToInt(delta / data.WaterRefillRateIncrement);
            stat = "refill_rate";
        }
        // The price doubles with each step as 2^(steps+1). The first upgrade costs 2, the second
        // 4, and with 2 steps bought the next costs 8.
        var cost = Mathf.RoundToInt(Mathf.Pow(2f, numUpgrades+1));
        Debug.Log("cost "+cost);

        var dialogGo = Instantiate(ConfirmDialogPrefab) as GameObject;
        dialogGo.transform.SetParent(GetComponentInParent<Canvas>().transform, false);
        string questionText;
        // When the points don't cover the price, the dialog opens in close-only mode. It can then
        // answer only Close, and nothing is bought.
        if (cost > pers.GetPointsLeft())
        {
            questionText = Localization.Get("upgrade_too_expensive", cost, pers.GetPointsLeft());
        }
        else
        {
            questionText = Localization.Get("confirm_upgrade", cost, Localization.Get(stat));
        }
        HidePlanes = true;
        var promise = dialogGo.GetComponent<ConfirmDialog>().Init(questionText, cost > pers.GetPointsLeft());
        // Runs when a dialog button is pressed; only Yes changes anything.
        promise.Done(response =>
        {
            HidePlanes = false;
            if (response == ConfirmDialog.Responses.Yes)
            {
                if (btn == WaterCapacityBtn)
                {
                    data.WaterCapacity += data.WaterCapacityIncrement;
                }
                else if (btn == MoveSpeedBtn)
                {
                    data.MoveSpeed += data.MoveSpeedIncrement;
                }
                else if (btn == SpreadBtn)
                {
                    data.RadiusOfEffect += data.RadiusOfEffectIncrement;
                }
                else if (btn == RefillRateBtn)
                {
                    data.WaterRefillRate += data.WaterRefillRateIncrement;
                }
                else
                {
                    Debug.LogWarning("unknown button!");
                    return;
                }
                // Charges the price computed when the dialog opened, then saves the new stats and
                // redraws the bars.
                pers.SetPointsSpent(pers.GetPointsSpent() + cost);
                pers.UpdateAirplaneData(data);
                UpdateMeters();
            }
        });
    }

    void UpdateMeters()
    {
        // The linked data supplies only the plane type. The stats shown come from Persistent a few
        // lines below, so saved upgrades replace whatever was linked.
        if (GetComponent<Link>().Has<AirplaneData>())
        {
            data = GetComponent<Link>().Get<AirplaneData>();
        }
        else
        {
            Debug.LogWarning("Missing link data, fallback to base object");
            data = new AirplaneData();
        }
        var pers = Dependencies.Get<Persistent>();
        data = pers.GetAirplaneData(data.Type);

        Description.text = Localization.Get("airplane_descr_"+data.Type);
        var baseData = AirplaneData.GetBaseStats(data.Type);

        // The first set of bars shows the type's base stats and the second set the current
        // upgraded ones, so the gap between them is what has been bought.
        WaterCapacityImg.fillAmount = baseData.WaterCapacityPerc;
        MoveSpeedImg.fillAmount = baseData.MoveSpeedPerc;
        SpreadImg.fillAmount = baseData.RadiusOfEffectPerc;
        RefillRateImg.fillAmount = baseData.WaterRefillRatePerc;

        WaterCapacityImg2.fillAmount = data.WaterCapacityPerc;
        MoveSpeedImg2.fillAmount = data.MoveSpeedPerc;
        SpreadImg2.fillAmount = data.RadiusOfEffectPerc;
        RefillRateImg2.fillAmount = data.WaterRefillRatePerc;

        // A stat at or past 100% locks its button. Nothing here turns it back on.
        if (data.WaterCapacityPerc >= 1f)
        {
            WaterCapacityBtn.interactable = false;
        }
        if (data.MoveSpeedPerc >= 1f)
        {
            MoveSpeedBtn.interactable = false;
        }
        if (data.RadiusOfEffectPerc >= 1f)
        {
            SpreadBtn.interactable = false;
        }
        if (data.WaterRefillRatePerc >= 1f)
        {
            RefillRateBtn.interactable = false;
        }
    }
}
