/*
 * Drives the main menu. Awake sets up a top-left banner and preloads three interstitial ads. Start
 * shows the banner, shows an interstitial once btn_play has been used, and grants 200 starting
 * cash on first launch. The buttons switch between the main buttons and the exit or remove-ads
 * dialogues by toggling the same objects. exitActive keeps Escape from reopening the exit dialogue
 * while it is showing.
 */
using UnityEngine;
using UnityEngine.UI;


public class MainMenu : MonoBehaviour 
{
	public GameObject exitDialogue;
    public GameObject removeAdsDialogue;
    public GameObject play;
    public GameObject feedback_btn;
    public GameObject moreapps;
    public GameObject removeAdsYesBtn;
    public GameObject removeAdsBtn;
    public GameObject exitBtn;

    private bool exitActive;
	
    private AudioSource audioSource;
	public AudioClip buttonSound;

    public bool showID;


    public Text appID;
    public Text appSignature;

    public TextMesh RemoveAdText;

    /// <summary>
    /// Static, so it survives scene loads; once btn_play sets it, later returns to this scene show
    /// the interstitial.
    /// </summary>
    static bool isBackToMainMenu = false;
    // Use this for initialization
    void Awake()
	{
        MoPubAds.initBanner(MoPubAds._bannerAdUnitId, MoPubAdPosition.TopLeft);

        MoPubAds.loadAd(MoPubAds._interstitialOnGpEndId);
        MoPubAds.loadAd(MoPubAds._interstitialOnExit);
        MoPubAds.loadAd(MoPubAds._interstitialOnSelectionId);
    }

    void Start ()
	{
        MoPubAds.showBanner();

        if(isBackToMainMenu)
        {
            MoPubAds.showAd(MoPubAds._interstitialOnGpEndId);
        }

        // A missing key reads as 0 and marks a first launch; storing 1 keeps the 200 starting cash
        // from being granted again.
        if (PlayerPrefs.GetInt("InitialState") == 0)
        {
            PlayerPrefs.SetInt("CashPref", 200);
            PlayerPrefs.SetInt("InitialState", 1);
        }
        

		exitActive = false;

		if (GetComponent<AudioSource>())
			audioSource = GetComponent<AudioSource>();
	}

    void Update()
    {
        // Checked every frame, so the label changes as soon as RemoveAdYes saves the flag.
        if (PlayerPrefs.GetInt("AdsRemoved") == 1)
        {
            RemoveAdText.text = "Ads are removed";
        }

        // Check if the back key was pressed
        if (Input.GetKeyDown(KeyCode.Escape)&& !exitActive)
		{
			Exit ();
		}
	}

	
	/// <summary>
	/// Shows the exit interstitial and dialogue and hides the main buttons; btn_no restores the
	/// same set.
	/// </summary>
	public void Exit()
	{
        exitActive = true;
        MoPubAds.showAd(MoPubAds._interstitialOnExit);
        exitBtn.SetActive(false);
        exitDialogue.SetActive(true);
        play.SetActive(false);
        feedback_btn.SetActive(false);
        moreapps.SetActive(false);
    }

    public void feedback()
    {
        // Play the sound attached to the button.
        audioSource.PlayOneShot(buttonSound);
        AGameUtils.SendFeedbackMail();
    }

	public void begin()
	{
		// Play the sound attached to the button.
		audioSource.PlayOneShot(buttonSound);
        Application.LoadLevel("levelSelection");
    }
    public void btn_play()
    {
        isBackToMainMenu = true;
        // Play the sound attached to the button.
        audioSource.PlayOneShot(buttonSound);
        // Loads the scene after this one in the build order.
        Application.LoadLevel(Application.loadedLevel+1);

    }
    public void removeAds()
    {
        // Play the sound attached to the button.
        audioSource.PlayOneShot(buttonSound);
        play.SetActive(false);
        feedback_btn.SetActive(false);
        moreapps.SetActive(false);
        removeAdsDialogue.SetActive(true);


    }
    public void btn_no()
    {
        // Play the sound attached to the button.
        audioSource.PlayOneShot(buttonSound);
        exitActive = false;
        exitBtn.SetActive(true);
        exitDialogue.SetActive(false);
        play.SetActive(true);
        feedback_btn.SetActive(true);
        moreapps.SetActive(true);

    }
    public void more_apps()
    {
        // Play the sound attached to the button.
        audioSource.PlayOneShot(buttonSound);
        // Opens an external store page.
        Application.OpenURL("https://play.google.com/store/apps/developer?id=Sample%20Apps%20Dev&hl=en");
    }
    public void btn_yes()
    {
        // Play the sound attached to the button.
        audioSource.PlayOneShot(buttonSound);
        Application.Quit();
    }


    /// <summary>
    /// Spends 100 Diamonds and saves AdsRemoved as 1, which Update reads to relabel the button.
    /// </summary>
    public void RemoveAdYes()
    {
        // Play the sound attached to the button.
        audioSource.PlayOneShot(buttonSound);

        PlayerPrefs.SetInt("Diamonds", PlayerPrefs.GetInt("Diamonds") - 100);
        PlayerPrefs.SetInt("AdsRemoved", 1);
        removeAdsDialogue.SetActive(false);
        play.SetActive(true);
        feedback_btn.SetActive(true);
        moreapps.SetActive(true);
    }
    public void RemoveAdNo()
    {
        // Play the sound attached to the button.
        audioSource.PlayOneShot(buttonSound);
        removeAdsDialogue.SetActive(false);
        play.SetActive(true);
        feedback_btn.SetActive(true);
        moreapps.SetActive(true);
    }
}
