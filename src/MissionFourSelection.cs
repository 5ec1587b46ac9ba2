/*
 * Shows the level picker for the fourth mission. Start clamps the saved mission4 progress into 1
 * to 5 and keeps it in levelOpen. Update unlocks that many level buttons each frame by making them
 * interactable and hiding their first child. Each level button shows the loading object and loads
 * one of the scenes level16 to level20; back goes to scene 1.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.SceneManagement;
public class MissionFourSelection : MonoBehaviour
{

    public GameObject loading;
    public AudioClip buttonSound;
    public int levelOpen;

    public GameObject[] levelsContent;
    // Use this for initialization
    void Awake()
    {

    }

	void Start ()
	{
        
        Debug.Log("Open Truck1 Level: " + PlayerPrefs.GetInt("mission4"));
        // Clamping keeps the unlock loop inside the five buttons: a stored 0 becomes 1 and 7
        // becomes 5, so levelsContent needs at least five entries.
        if (PlayerPrefs.GetInt("mission4") <= 0)
        {
            PlayerPrefs.SetInt("mission4", 1);
        }
        if (PlayerPrefs.GetInt("mission4") >= 6)
        {
            PlayerPrefs.SetInt("mission4", 5);
        }

        levelOpen = PlayerPrefs.GetInt("mission4");
        
    }
	  

    void Update()
    {

        // Repeats every frame, though levelOpen changes only in Start.
        for (int i = 0; i < levelOpen; i++)
        {
            levelsContent[i].transform.GetComponent<Button>().interactable = true;
            levelsContent[i].transform.GetChild(0).gameObject.SetActive(false);
        }
        // Check if the back key was pressed
        if (Input.GetKeyUp(KeyCode.Escape))
        {
           
            // Play the sound attached to the button.
            this.GetComponent<AudioSource>().PlayOneShot(buttonSound);
            // Check if current platform is Android
            if (Application.platform == RuntimePlatform.Android)
            {
                // Escape returns to scene 1 only on Android; on other platforms only the sound
                // plays.
                Application.LoadLevel(1);
            }
        }
    }
    public void OnBtnBack()
    {
        this.GetComponent<AudioSource>().PlayOneShot(buttonSound);
        Application.LoadLevel(1);
    }


    public void OnBtnLevel1()
    {
        this.GetComponent<AudioSource>().PlayOneShot(buttonSound);
        OnLoading();
        // Button 1 maps to scene level16, and so on up to level20; GameSetup parses these digits
        // to unlock the next level.
        Application.LoadLevel("level16");
    }

    public void OnBtnLevel2()
    {
        this.GetComponent<AudioSource>().PlayOneShot(buttonSound);
        OnLoading();

        Application.LoadLevel("level17");
    }

    public void OnBtnLevel3()
    {
        this.GetComponent<AudioSource>().PlayOneShot(buttonSound);
        OnLoading();
        Application.LoadLevel("level18");
    }

    public void OnBtnLevel4()
    {
        this.GetComponent<AudioSource>().PlayOneShot(buttonSound);
        OnLoading();
        Application.LoadLevel("level19");
    }

    public void OnBtnLevel5()
    {
        this.GetComponent<AudioSource>().PlayOneShot(buttonSound);
        OnLoading();
        Application.LoadLevel("level20");
    }
    public void OnLoading()
    {
        loading.gameObject.SetActive(true);
    }
}
