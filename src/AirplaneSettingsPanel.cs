/*
 * Builds one settings item per aircraft type in a horizontal row and keeps the remaining-points
 * label current. Each item receives its saved AirplaneData through its Link, which the item reads
 * when its own Start runs.
 */
using System;
using UnityEngine;
using UnityEngine.UI;

public class AirplaneSettingsPanel : MonoBehaviour
{
    public GameObject SettingsItemPrefab;
    public Text PointsText;
    public Transform ListParent;

    void Start()
    {
        // Items sit 255 units apart starting at -255, so three types land at -255, 0 and 255. The
        // first animation starts at 0.1s and each later one 0.2s after the previous.
        var offX = 255f;
        var posX = -offX;
        float delayIn = 0.1f;
        foreach (AirplaneData.PlaneType type in Enum.GetValues(typeof(AirplaneData.PlaneType)))
        {

            var data = Dependencies.Get<Persistent>().GetAirplaneData(type);
            var settingsItemGo = Instantiate(SettingsItemPrefab) as GameObject;
            settingsItemGo.GetComponent<Link>().Set(data);
            settingsItemGo.transform.SetParent(ListParent, false);
            settingsItemGo.GetComponent<RectTransform>().anchoredPosition = new Vector2(posX, 0);
            settingsItemGo.GetComponent<fenladex.gui.Anim>().Delay = delayIn;
            settingsItemGo.GetComponent<fenladex.gui.Anim>().DelayOut = delayIn;
            posX += offX;
            delayIn += 0.2f;
        }
    }

    /// <summary>
    /// Refreshed every frame, so the label follows points spent in any item.
    /// </summary>
    void Update()
    {
        var pointsLeft = Dependencies.Get<Persistent>().GetPointsLeft();
        PointsText.text = Localization.Get("upgrade_points", pointsLeft.ToString());
    }
}
