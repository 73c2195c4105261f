/*
 * A main menu that shows one sub-screen prefab at a time over itself. It slides the menu buttons,
 * the HideObjects and the Back button in or out to match. Opening is immediate. Closing, from Back
 * or Escape, first plays every Anim in the sub-screen out and waits for all of them to finish. The
 * menu registers itself with Dependencies and opens the upgrades screen on start when
 * AutoLoadSubScreen asks for it.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using fenladex.gui;
using System.Collections;

public class MainMenu : MonoBehaviour
{
    [Header("Button refs")]
    public Button PlayBtn;
    public Button AircraftBtn;
    public Button AchievementsBtn;
    public Button CreditsBtn;
    public Button PurchaseBtn;
    public Button BackBtn;
    [Header("Prefabs")]
    public GameObject LevelSelectionPrefab;
    public GameObject AircraftUpgradePrefab;
    public GameObject AchievementsPrefab;
    public GameObject CreditsPrefab;
    public GameObject PurchasePrefab;
    [Header("Other")]
    public List<GameObject> HideObjects;

    /// <summary>
    /// Read once in Start and then cleared, so a request opens the screen only on the next menu
    /// load.
    /// </summary>
    public static string AutoLoadSubScreen { get; set; }

    private Button[] menuBtns;
    private GameObject subScreen = null;

    void Start()
    {
        Dependencies.Set(this);

        // Resets the time scale to normal on entering the menu.
        Time.timeScale = 1;
        menuBtns = new Button[] { PlayBtn, AircraftBtn, AchievementsBtn, CreditsBtn, PurchaseBtn };
        PlayBtn.onClick.AddListener(delegate { OnButton(PlayBtn); });
        AircraftBtn.onClick.AddListener(delegate { OnButton(AircraftBtn); });
        AchievementsBtn.onClick.AddListener(delegate { OnButton(AchievementsBtn); });
        CreditsBtn.onClick.AddListener(delegate { OnButton(CreditsBtn); });
        PurchaseBtn.onClick.AddListener(delegate { OnButton(PurchaseBtn); });
        BackBtn.onClick.AddListener(OnBackButton);
        BackBtn.gameObject.SetActive(false);

        // With "upgrades", the upgrade screen opens directly and the menu buttons are switched
        // off; HideBtns turns them on again later.
        if (AutoLoadSubScreen == "upgrades")
        {
            OpenSubScreen(AircraftUpgradePrefab);
            foreach (var item in menuBtns)
            {
                item.gameObject.SetActive(false);    
            }
        }
        AutoLoadSubScreen = null;
        GoogleAnalytics.Instance.LogScreen(GoogleAnalytics.ScreenID.MainMenu, -1);
        UpgradePurchaseButtonStatus();
    }

    /// <summary>
    /// Any open sub-screen is destroyed before the new one is made, so only one exists at a time.
    /// </summary>
    void OpenSubScreen(GameObject prefab)
    {
        if (subScreen != null)
        {
            Destroy(subScreen);
        }

        subScreen = Instantiate(prefab) as GameObject;
        subScreen.transform.SetParent(this.transform, false);
        HideBtns(hide:true);
    }

    /// <summary>
    /// Counts Done events against started Out animations and checks once per frame until they
    /// match. With no Anim children the loop ends at once.
    /// </summary>
    IEnumerator CloseSubScreen()
    {
        Anim[] anims = subScreen.GetComponentsInChildren<Anim>();

        var numDone = 0;
        var numWaitingFor = 0;
        foreach (var anim in anims)
        {
            anim.Done += delegate
            {
                numDone++;
            };
            numWaitingFor++;
            anim.StartAnim(Anim.InOut.Out);
        }

        while (numWaitingFor > numDone)
        {
            yield return null;
        }

        if (subScreen != null)
        {
            Destroy(subScreen);
        }
        HideBtns(hide: false);
    }

    public void OnBackButton()
    {
        StartCoroutine(CloseSubScreen());
    }

    void OnButton(Button btn)
    {
        if (btn == PlayBtn)
        {
            OpenSubScreen(LevelSelectionPrefab);
        }
        else if (btn == AircraftBtn)
        {
            OpenSubScreen(AircraftUpgradePrefab);
        }
        else if (btn == AchievementsBtn)
        {
            OpenSubScreen(AchievementsPrefab);
        }
        else if (btn == CreditsBtn)
        {
            OpenSubScreen(CreditsPrefab);
        }
        else if (btn == PurchaseBtn)
        {
            OpenSubScreen(PurchasePrefab);
        }
    }

    void UpgradePurchaseButtonStatus()
    {
        var pers = Dependencies.Get<Persistent>();
        if (!pers.ShowAds())
        {
            PurchaseBtn.gameObject.SetActive(false);
        }
    }

    void HideBtns(bool hide)
    {
        foreach (var btn in menuBtns)
        {
            // Each button is reactivated first, so ones switched off by the auto-load can animate
            // back in.
            btn.gameObject.SetActive(true);
            btn.GetComponent<SlideInOut>().StartAnim(hide ? Anim.InOut.Out : Anim.InOut.In);
        }
        foreach (var go in HideObjects)
        {
            go.GetComponent<SlideInOut>().StartAnim(hide ? Anim.InOut.Out : Anim.InOut.In);
        }
        // Back moves opposite to the menu: in when the menu hides, out when it returns.
        BackBtn.GetComponent<SlideInOut>().StartAnim(!hide ? Anim.InOut.Out : Anim.InOut.In);
        if (hide)
        {
            BackBtn.gameObject.SetActive(true);
        }
        // Kept last among its siblings so it draws above the sub-screen.
        BackBtn.transform.SetAsLastSibling();
        // Needed after the loop above, which reactivated the purchase button, so it is hidden
        // again when ads are off.
        UpgradePurchaseButtonStatus();
    }

    void Update()
    {
        // Escape acts as Back only while a sub-screen is open.
        if (Input.GetKeyDown(KeyCode.Escape))
        {
            if (subScreen != null)
            {
                OnBackButton();
            }
        }
    }
}
