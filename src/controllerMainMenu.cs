/*
 * Runs the main menu. A consent panel holds everything back until the PlayerPrefs key accepted
 * holds 1; after that a loading panel with a six-second bar plays, with audio paused, while an
 * AdMob interstitial is shown once it is ready. Closing the ad ends loading early and shows a
 * native banner tagged MainMenu, which playStart removes before loading the car selection scene.
 * The interstitial handler is attached in Start and detached in OnDestroy.
 */
using UnityEngine;
using admob;
using UnityEngine.UI;

public class controllerMainMenu : MonoBehaviour {

    //ACCEPT NOT ACCEPT PANEL
    public GameObject ppPanel, declineText;
    /// <summary>
    /// Mirrors the stored consent every frame, and while it is true the loading and ad logic is
    /// skipped.
    /// </summary>
    bool awaitingConsent = false;

    //AD LOADING
    public GameObject loadingPanel;
    public Image loadingBar;
    public bool isLoading = true;
    public float loadingTimer = 0;
    public bool adBool = true;

    public GameObject infoPanel, settingsPanel;
	// Use this for initialization
	void Start () {
        // Restores normal time flow on entering the menu, whatever scale an earlier scene left.
        Time.timeScale = 1f;
        infoPanel.gameObject.SetActive(false);
        settingsPanel.gameObject.SetActive(false);

        // GetInt returns 0 for a missing key, so a first launch shows the consent panel.
        if (PlayerPrefs.GetInt("accepted") == 0) {
            ppPanel.gameObject.SetActive(true);
            awaitingConsent = true;
        }
        else if (PlayerPrefs.GetInt("accepted") == 1)
        {
            ppPanel.gameObject.SetActive(false);
            awaitingConsent = false;
        }

        declineText.gameObject.SetActive(false);

        Admob.Instance().interstitialEventHandler += onInterstitialEvent;
        Admob.Instance().initAdmob("BannerId", "YOUR_INTERSTITIAL_AD_UNIT_ID");
        Admob.Instance().loadInterstitial();
    }
	
	// Update is called once per frame
	void Update () {

        // Holding L clears consent, and the check below reopens the panel in the same frame.
        if (Input.GetKey(KeyCode.L))
        {
            PlayerPrefs.SetInt("accepted", 0);
        }

        if (PlayerPrefs.GetInt("accepted") == 0)
        {
            ppPanel.gameObject.SetActive(true);
            awaitingConsent = true;
        }
        else if (PlayerPrefs.GetInt("accepted") == 1)
        {
            ppPanel.gameObject.SetActive(false);
            awaitingConsent = false;
        }

        if (!awaitingConsent)
        {
            if (isLoading)
            {
                loadingPanel.SetActive(true);
                AudioListener.pause = true;
                // The timer counts up until it passes 6 seconds; for example, at 3 s the bar below
                // fills to 0.5.
                if (loadingTimer <= 6)
                {
                    loadingTimer += Time.deltaTime;
                    // showInterstitial is attempted on each frame where adBool is set and the ad
                    // reports ready, for as long as loading lasts.
                    if (adBool && Admob.Instance().isInterstitialReady())
                    {
                        Admob.Instance().showInterstitial();
                    }
                    if (loadingTimer > 6f)
                    {
                        isLoading = false;
                    }

                }
                loadingBar.fillAmount = (loadingTimer / 6f);
            }
            if (!isLoading)
            {
                loadingPanel.SetActive(false);
                AudioListener.pause = false;
            }
        }

    }

    public void playStart(){
        Admob.Instance().removeNativeBanner("MainMenu");
        Application.LoadLevel("carSelection");
    }

    public void share()
    {
        Application.OpenURL("https://play.google.com/store/apps/developer?id=Example+Game+Studio");
    }

    public void rateUs()
    {
        Application.OpenURL("https://play.google.com/store/apps/details?id=com.example.citybussimulator");
    }

    public void info()
    {
        infoPanel.gameObject.SetActive(true);
    }

    public void settings()
    {
        settingsPanel.gameObject.SetActive(true);
    }

    public void cancel()
    {
        settingsPanel.gameObject.SetActive(false);
        infoPanel.gameObject.SetActive(false);
    }
    public void accept() {
        PlayerPrefs.SetInt("accepted", 1);
    }

    public void decline() {
        declineText.gameObject.SetActive(true);
    }

    public void ppLink() {
        Application.OpenURL("http://www.studio.example/privacypolicy.php");
    }

    void onInterstitialEvent(string eventName, string msg)
    {
        if (eventName == AdmobEvent.onAdClosed)
        {
            // Closing the ad ends loading before the 6 seconds run out.
            isLoading = false;
            Admob.Instance().showNativeBannerRelative(new AdSize(360, 132), AdPosition.TOP_RIGHT, 0,  "YOUR_NATIVE_BANNER_AD_UNIT_ID", "MainMenu");
        }
    }

    void OnDestroy()
    {
        // Detaching stops the long-lived Admob instance from calling back into this destroyed
        // menu.
        Admob.Instance().interstitialEventHandler -= onInterstitialEvent;
    }
}
