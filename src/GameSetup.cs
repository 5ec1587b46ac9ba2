/*
 * Runs one gameplay level from briefing to result. Start resets the static flags and the
 * countdown, shows the mission briefing and types its text out letter by letter; btn_Play then
 * starts the countdown and shows the gameplay controls. Each frame Update drains the timer,
 * refreshes the goal, cash and time labels, and watches isCrashed, gameOver, isLevelFinish and the
 * timer. When one of these ends the level, it shows a fail or success dialogue, freezes time with
 * timeScale 0, and saves unlocked levels and missions in PlayerPrefs. adShow is a one-shot latch,
 * so the end-of-level handling runs once per level.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

public class GameSetup : MonoBehaviour 
{
	
	public GameObject gamePlayBar;
	public GameObject successDialogue;
    public GameObject timeUpDialogue;
    public GameObject missionStatementDialogue;
    public GameObject pauseButton;
    public GameObject pauseDialogue;
    public GameObject crashDialogue;
    public GameObject gameOverDialogue;

    public GameObject[] GamePlayObjects;
    public TextMesh goalCountText;

    public Text cashText;
    public Text timeText;
    public float maxTime;
    public float timePassed;
    private bool timeUp;
    public int maxGoalCount;
    /// <summary>
    /// Static, so it outlives scene loads; Start must reset it to 0 for each level.
    /// </summary>
    public static int goalAchievedCount;

    public static bool isLevelFinish;
    public static bool isCrashed;
    public static bool gameOver;
    public static bool pauseActive;
    /// <summary>
    /// Latch cleared by whichever end-of-level branch in Update runs first; while it is false
    /// neither branch fires again, so the sound, dialogue and ad happen once per level.
    /// </summary>
    public static bool adShow;

    public int rewardedCash;

    private AudioSource audioSource;
	public AudioClip buttonSound;
    public GameObject swipeSprite;

    public static bool MissionStart = false;

    public float currentHealth;
    public float maxHealth;

    public Image healthProgress;

    public bool isDead;
    public bool isTimeCount;

    public AudioClip levelComplete;
    public AudioClip levelFail;

    public bool shouldShowMissionStatement = true;

    /// <summary>
    /// Revealed one character per PrintMssionStatement tick; it must be non-empty whenever
    /// levelInstruction is set, because the first tick reads statement[0] before checking the
    /// length.
    /// </summary>
    public string statement = string.Empty;
    private bool instructFlag;

    public Text instructionText;
    public Text levelInstruction;

    public GameObject _TimeAlarm;

    /// <summary>
    /// Index of the next statement character to append.
    /// </summary>
    private int currentIndex =0;
	// Use this for initialization
	void Awake()
	{
	}
	void Start () 
	{
        Debug.Log("Player Seecltion Count " + PlayerSelection.SelectCount);
        MoPubAds.hideBanner();

        // Forces the limit to 100 seconds, overriding any Inspector value; btn_Play refills
        // timePassed again when play begins.
        maxTime = 100;
        adShow = true;
        rewardedCash = 100;
        MissionStart = false;
        Time.timeScale = 1;
        timePassed = maxTime;
        // Starting with pauseActive true keeps Escape from opening the pause menu during the
        // briefing; btn_Play clears it.
        pauseActive = true;
        timeUp = false;
        goalAchievedCount = 0;
        GamePlay.reachCount = 0;
        isCrashed = false;
        isLevelFinish = false;
        gameOver = false;
        isDead = false;
        instructFlag = true;
        currentHealth = maxHealth;
        isTimeCount = false;

        levelComplete = Resources.Load<AudioClip>("levelComplete");
        levelFail = Resources.Load<AudioClip>("levelFailed");

        missionStatementDialogue.SetActive(true);
        pauseButton.SetActive(false);


        if (GetComponent<AudioSource>())
            audioSource = GetComponent<AudioSource>();

        if (levelInstruction)
        {
            // First tick after 0.15 s, then one character every 0.05 s, so a 40-character
            // statement finishes at about 2.1 s. The repeat keeps running afterwards, but the flag
            // turns each later tick into a no-op.
            InvokeRepeating("PrintMssionStatement", 0.15f, 0.05f);
        }
	}
    void  PrintMssionStatement()
    { 
        if(shouldShowMissionStatement == true)
        {
            levelInstruction.text = levelInstruction.text.ToString() + statement[currentIndex];
            currentIndex++;
            if (currentIndex >= statement.Length)
            {
                shouldShowMissionStatement = false;
                // After the last character, shows the second child of the label's parent.
                levelInstruction.transform.parent.transform.GetChild(1).gameObject.SetActive(true);
            }
        }
      
    }
	// Update is called once per frame
	void Update () 
	{

        if(gameOver == true)
        {
            missionStatementDialogue.SetActive(false);
        }

        // Pressing S sets isLevelFinish, which the success branch below handles in this same
        // frame.
        if (Input.GetKey(KeyCode.S))
        {
            isLevelFinish = true;
        }

        if (isTimeCount)
        {
            // Counts only after btn_Play sets isTimeCount; the label shows rounded seconds, e.g.
            // 19.6 shows 20.
            timePassed -= Time.deltaTime;
            timeText.text = Mathf.Round(timePassed).ToString();
        }
        
       
        if (goalCountText)
        {        
            goalCountText.text = "[" + goalAchievedCount + "/" + maxGoalCount + "]";
        }
        cashText.text = string.Empty+PlayerPrefs.GetInt("CashPref");
        // Check if the back key was pressed
        if (Input.GetKeyDown(KeyCode.Escape) && !pauseActive)
		{
            Pause();
        }




        // The alarm animation turns on for the last 20 seconds and is turned off only in the fail
        // branch below.
        if (timePassed > 0 && timePassed <= 20)
        {
            _TimeAlarm.GetComponent<Animator>().enabled = true;
        }


        // Fail path: time ran out, a crash, or game over.
        if ((timePassed <= 0 && !timeUp) || isCrashed || gameOver)
        {
            if (adShow)
            {
                _TimeAlarm.GetComponent<Animator>().enabled = false;
                _TimeAlarm.GetComponent<Image>().enabled = false;
                timeUp = true;
                adShow = false;
                pauseActive = true;

                audioSource.PlayOneShot(levelFail);

                Time.timeScale = 0;
                pauseButton.SetActive(false);
                // When several conditions hold in one frame, crash wins over game over, and both
                // win over time-up.
                if (isCrashed)
                {
                    Debug.Log("Crash");
                    crashDialogue.SetActive(true);
                }
                else if (gameOver)
                {
                    Debug.Log("GameOver");
                    gameOverDialogue.SetActive(true);
                }
                else if (timePassed <= 0)
                {
                    Debug.Log("Time is Up");
                    timeUpDialogue.SetActive(true);
                }
                ClearUI();
                Time.timeScale = 0;
                MoPubAds.showAd(MoPubAds._interstitialOnGpEndId);
            }
        }

        // Success path, latched by the same adShow, so a level that already failed cannot also
        // succeed.
        if (isLevelFinish && adShow)
        {
            adShow = false;
            
            PlayerPrefs.SetInt("CashPref", PlayerPrefs.GetInt("CashPref") + rewardedCash);

            audioSource.PlayOneShot(levelComplete);


            pauseActive = true;
            successDialogue.SetActive(true);
            
            ClearUI();
            MoPubAds.showAd(MoPubAds._interstitialOnGpEndId);

            // Takes the level number after the scene name's first five characters, e.g. "level17"
            // gives 17; the rest of the name must be digits for ToInt32.
            string result = Application.loadedLevelName.Substring(5);

            int levelOpen = System.Convert.ToInt32(result);
            // Unlocks the next level without lowering a higher saved value: finishing level 17
            // stores at least 18.
            if (PlayerPrefs.GetInt("LevelOpen") < levelOpen + 1)
            {
                PlayerPrefs.SetInt("LevelOpen", levelOpen + 1);
            }

            // On levels divisible by 5, e.g. 20, the mission after the selected one is unlocked,
            // again without lowering a stored value.
            if (levelOpen % 5 == 0)
            {
                Debug.Log("Entered in mission pref");
                Debug.Log("Mission Selected " + MissionSelection.MissionSelect);
                if (PlayerPrefs.GetInt("MissionOpen") < MissionSelection.MissionSelect + 1)
                {
     
                    PlayerPrefs.SetInt("MissionOpen", MissionSelection.MissionSelect + 1);
                }

            }


            Time.timeScale = 0;
        }
    }

    /// <summary>
    /// Hides the gameplay bar and every GamePlayObjects entry and disables touch input if present;
    /// ShowUI reverses exactly these steps.
    /// </summary>
    public void ClearUI()
    {
        gamePlayBar.SetActive(false);
        if (GetComponent<TouchScreenController>())
        {
            GetComponent<TouchScreenController>().enabled = false;
        }

        for (int i = 0; i < GamePlayObjects.Length; i++)
        {
            GamePlayObjects[i].SetActive(false);
        }

    }
    public void ShowUI()
    {
        gamePlayBar.SetActive(true);
        if (GetComponent<TouchScreenController>())
        {
            GetComponent<TouchScreenController>().enabled = true;
        }

        for (int i = 0; i < GamePlayObjects.Length; i++)
        {
            GamePlayObjects[i].SetActive(true);
        }
    }

    /// <summary>
    /// Shows the banner, hides controls and freezes time; Resume undoes each step.
    /// </summary>
    public void Pause()
    {
        MoPubAds.showBanner();
        // Play the sound attached to the button.
        audioSource.PlayOneShot(buttonSound);
        ClearUI();
        pauseActive = true;
        pauseDialogue.SetActive(true);
        Time.timeScale = 0;
    }

    public void Resume()
    {
        MoPubAds.hideBanner();
        Time.timeScale = 1;
        // Play the sound attached to the button.
        audioSource.PlayOneShot(buttonSound);
        ShowUI();
        pauseActive = false;
        pauseDialogue.SetActive(false);
        
    }
    public void CoinsDeduction(int coinsDeduction)
    {
        PlayerPrefs.SetInt("CashPref", PlayerPrefs.GetInt("CashPref") - coinsDeduction);
    }
    /// <summary>
    /// Starts play from the briefing: refills and starts the countdown, shows the swipe hint for 2
    /// seconds, enables Escape pausing and shows the controls.
    /// </summary>
    public void btn_Play()
	{
        // Play the sound attached to the button.
        audioSource.PlayOneShot(buttonSound);

        if (swipeSprite)
        swipeSprite.SetActive(true);

        isTimeCount = true;
        Time.timeScale = 1;
       
        MissionStart = true;

        StartCoroutine(LevelDelay(2));
        pauseActive = false;
        timePassed = maxTime;
        ShowUI();

        missionStatementDialogue.SetActive(false);
	}
	public void btn_main()
	{
        Time.timeScale = 1;
        // Play the sound attached to the button.
        audioSource.PlayOneShot(buttonSound);
        Application.LoadLevel(0);
	}
	public void btn_next()
	{
		Time.timeScale = 1;
        // Play the sound attached to the button.
        audioSource.PlayOneShot(buttonSound);
		// Raises the static level index along with loading the next build-index scene, so both
		// must stay in the same order.
		LevelSelection.LevelSelect++;
		Application.LoadLevel(Application.loadedLevel + 1);
		
	}
    public void ChangeScene(int sceneNo)
    {
        Time.timeScale = 1;
        // Play the sound attached to the button.
        audioSource.PlayOneShot(buttonSound);
        Application.LoadLevel(sceneNo);
    }
    public void btn_restart()
	{
        MoPubAds.showAd(MoPubAds._interstitialOnGpEndId);
        Time.timeScale = 1;
        // Play the sound attached to the button.
        audioSource.PlayOneShot(buttonSound);
        Application.LoadLevel(Application.loadedLevel);
	}

    /// <summary>
    /// WaitForSeconds uses scaled time, so a pause with timeScale 0 also delays hiding the hint.
    /// </summary>
    IEnumerator LevelDelay(float time)
    {
        yield return new WaitForSeconds(time);

        if (swipeSprite)
        swipeSprite.SetActive(false);
    }

    /// <summary>
    /// Sets isLevelFinish after the delay, so Update's success branch runs on a later frame.
    /// </summary>
    IEnumerator FinishDelay(float time)
    {
        Debug.Log("Finish");
        yield return new WaitForSeconds(time);
        isLevelFinish = true;
        
    }

    /// <summary>
    /// Sets gameOver after the delay, which sends Update down the game-over branch.
    /// </summary>
    IEnumerator GameOverDelay(float time)
    {
        yield return new WaitForSeconds(time);
        isDead = true;
        gameOver = true;
    }

    /// <summary>
    /// After the delay, clears the instruction text and hides the typed-out briefing label.
    /// </summary>
    IEnumerator InstructionDelay(float time)
    {
        yield return new WaitForSeconds(time);
        instructionText.text=string.Empty;
        levelInstruction.gameObject.SetActive(false);
    }
}
