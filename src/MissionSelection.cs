/*
 * Shows the mission picker. Awake clamps the saved MissionOpen value into 1 to 5, and Start then
 * unlocks that many mission buttons and shows the selection interstitial. ChangeScene parses the
 * mission number from its string argument into the static MissionSelect and opens LevelSelection.
 * GameSetup later reads MissionSelect when a level divisible by 5 is finished.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;
public class MissionSelection : MonoBehaviour
{

    public AudioClip buttonSound;
    public GameObject loading;
    public GameObject bg;
    public GameObject scroll;
    public GameObject btns;
    public GameObject[] levelsContent;

    /// <summary>
    /// Static, so the chosen mission survives the scene loads into the level.
    /// </summary>
    public static int MissionSelect=0;
    public int levelOpen;
    // Use this for initialization
    void Awake()
	{
        Debug.Log("Levlssss" + PlayerPrefs.GetInt("MissionOpen"));

        // Runs in Awake so levelOpen is clamped before Start's unlock loop; a stored 9, for
        // example, becomes 5.
        if (PlayerPrefs.GetInt("MissionOpen") <= 0)
        {
            PlayerPrefs.SetInt("MissionOpen", 1);
        }
        if (PlayerPrefs.GetInt("MissionOpen") >= 6)
        {
            PlayerPrefs.SetInt("MissionOpen", 5);
        }


        levelOpen = PlayerPrefs.GetInt("MissionOpen");

    }
	
	void Start ()
	{
        for (int i = 0; i < levelOpen; i++)
        {
            levelsContent[i].transform.GetComponent<Button>().interactable = true;
            levelsContent[i].transform.GetChild(0).gameObject.SetActive(false);
        }
        MoPubAds.showAd(MoPubAds._interstitialOnSelectionId);
    }

    void Update()
	{
		// Check if the back key was pressed
		if(Input.GetKeyUp(KeyCode.Escape))
		{
            // Play the sound attached to the button.
            this.GetComponent<AudioSource>().PlayOneShot(buttonSound);
            // Check if current platform is Android
            if(Application.platform == RuntimePlatform.Android)
			{
				// Goes back one build index, only on Android.
				Application.LoadLevel(Application.loadedLevel - 1);
			}
		}
	}
    public void OnBtnBack()
    {
        this.GetComponent<AudioSource>().PlayOneShot(buttonSound);
        Application.LoadLevel(Application.loadedLevel - 1);
    }
    public void ChangeScene(string levelName)
	{
        // Play the sound attached to the button.
        this.GetComponent<AudioSource>().PlayOneShot(buttonSound);
        // Skips the first seven characters, e.g. "Mission3" gives 3; the rest must be digits.
        string result = levelName.Substring(7);
        MissionSelect = System.Convert.ToInt32(result);
        Debug.Log("Mission" + MissionSelect);
        Application.LoadLevel("LevelSelection");
	}

    IEnumerator Loading(float timeDelay)
    {
		// Plays loading.mp4 full screen, cancellable by input, then loads LevelSelection after
		// timeDelay seconds.
		Handheld.PlayFullScreenMovie("loading.mp4",Color.black, FullScreenMovieControlMode.CancelOnInput);
		yield return new WaitForSeconds (timeDelay);
		SceneManager.LoadScene ("LevelSelection");
        
    }

    /// <summary>
    /// Shows the loading object and hides the background, scroll list and buttons behind it.
    /// </summary>
    public void OnLoading()
    {
        loading.gameObject.SetActive(true);
        bg.gameObject.SetActive(false);
        scroll.gameObject.SetActive(false);
        btns.gameObject.SetActive(false);
    }
}
