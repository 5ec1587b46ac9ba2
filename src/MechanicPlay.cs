using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

public class MechanicPlay : MonoBehaviour
{
    public GameObject AdvanceCharacter;
    public GameObject TyrePickCharacter;
    public GameObject ToolBoxButton;
    public GameObject JoyStick;
    public GameObject PaintButton;
    public GameObject HeadButton;
    public GameObject BonnetButton;
    public GameObject EngineCheckButton;
    public GameObject OilButton;
    public GameObject TyreButton;
    public GameObject Spotlight;

    public GameObject puncturetyreincar;
    public GameObject puncturetyreinhand;
    public GameObject CompleteTyreinhand;
    public GameObject puncturetyreonfloor;
    public GameObject puncturetyreonfloornearStop;
    public GameObject CompleteTyreNearStop;

    public GameObject TyreDropButton;
    public GameObject TyrePickButton;
    public GameObject TyreFinalDropButton;
    public GameObject Completetyrenearcar;
    public GameObject SpotlightLeft;
    public GameObject SpotlightRight;
    public GameObject SpotlightNext;
    public GameObject Car;
    public GameObject CarBonnet;
    public GameObject oilchangebox;
    public GameObject toolparking;
    public GameObject PaintParkings;
    public GameObject HeadParkings;
    public GameObject Fire;
    public Material HalfCrash;
    public Material CompleteClean;

    /// <summary>
    /// Holds both a TweenScale and a TweenColor component, and the Dumper paint flow switches them
    /// on and off in turn.
    /// </summary>
    public GameObject _TweenScale;
    /// <summary>
    /// A static field, so its value is shared by every instance and lasts across scene loads.
    /// </summary>
    public static bool shouldStopMechanic=false;
    public bool hit;
    AudioSource audioSource;
    public GameObject _arrow;

    Transform RefChild;
    /// <summary>
    /// Counts presses for the paint, head and tyre buttons. All three read this same count, and
    /// nothing here ever resets it.
    /// </summary>
    int times = 0;
    /// <summary>
    /// Starts false and is set true on the first head press, so only that press plays LRStart. No
    /// shown code sets it back.
    /// </summary>
    bool headtoggle = false;
    /// <summary>
    /// Increased only by LightButtonPressedDumper.
    /// </summary>
    public int lightButtonPressdCount = default;

    private void Start()
    {
        hit = false;
        // Widens the CharacterController capsule to these values for this character's scale.
        GetComponent<CharacterController>().radius = 5.45f;
        GetComponent<CharacterController>().height = 24.67f;
        // audioSource stays null when the main camera has no AudioSource.
        if (GameObject.FindGameObjectWithTag("MainCamera").GetComponent<AudioSource>())
        {
            audioSource = GameObject.FindGameObjectWithTag("MainCamera").GetComponent<AudioSource>();
        }
    }


    void Update()
    {
    }

    /// <summary>
    /// Undoes the ragdoll started by a tyre hit or a HitCollider trigger, after timeDelay seconds,
    /// and shows the joystick again.
    /// </summary>
    IEnumerator RagdollToNormal(float timeDelay)
    {
        yield return new WaitForSeconds(timeDelay);
        GetComponent<RagdollEffectHandling>().RagdollEffect(false);
        JoyStick.GetComponent<EasyJoystick>().visible = true;
    }

    /// <summary>
    /// The parameter shadows the field of the same name, so the hit field is not touched here. Each
    /// contact with an object named tyre starts its own recovery coroutine, and each one restores
    /// the character 5 seconds after it started.
    /// </summary>
    void OnControllerColliderHit(ControllerColliderHit hit)
    {
        if (hit.gameObject.name== "tyre")
        {
            Debug.Log("tYREHitted");
            GetComponent<RagdollEffectHandling>().RagdollEffect(true);
            JoyStick.GetComponent<EasyJoystick>().visible = false;
            StartCoroutine(RagdollToNormal(5.0f));
        }
    }

    void OnCollisionEnter(Collision Colinfo)
    {
       
    }


    /// <summary>
    /// The name checks are independent ifs rather than an else chain. Zone objects are matched by
    /// exact GameObject name, so renaming a zone in the scene breaks its station.
    /// </summary>
    void OnTriggerEnter(Collider Colinfo)
    {
        // The collider is deactivated, so it knocks the character down only once. Unlike the tyre
        // hit, the joystick is not hidden here, though RagdollToNormal still sets it visible.
        if (Colinfo.gameObject.name == "HitCollider")
        {
            GetComponent<RagdollEffectHandling>().RagdollEffect(true);
            Colinfo.gameObject.SetActive(false);
            StartCoroutine(RagdollToNormal(5.0f));
        }
        // This zone keeps its BoxCollider enabled, so OnTriggerExit can fire and undo these
        // changes.
        if (Colinfo.gameObject.name == "ToolParking")
        {
            Colinfo.gameObject.GetComponent<MeshRenderer>().enabled = false;
            Colinfo.transform.GetChild(0).gameObject.SetActive(false);
            ToolBoxButton.SetActive(true);
        }
        // Station pattern: hide the marker mesh and collider so it triggers once, and hide child
        // 0. Then turn off joystick input and snap to child 1, so every zone needs at least two
        // children. Last, go to Idle and show the task button.
        if (Colinfo.gameObject.name == "PaintParking")
        {
            GamePlay.reachCount++;
            _arrow.SetActive(false);
            Colinfo.gameObject.GetComponent<MeshRenderer>().enabled = false;
            Colinfo.gameObject.GetComponent<BoxCollider>().enabled = false;
            Colinfo.transform.GetChild(0).gameObject.SetActive(false);
            JoyStick.GetComponent<EasyJoystick>().enabled = false;
            RefChild = Colinfo.transform.GetChild(1);
            transform.position = RefChild.position;
            transform.rotation = RefChild.rotation;
            transform.GetComponent<Animation>().CrossFade("Idle");
            PaintButton.SetActive(true);
        }
        if (Colinfo.gameObject.name == "HeadParking")
        {
            GamePlay.reachCount++;
            _arrow.SetActive(false);
            Colinfo.gameObject.GetComponent<MeshRenderer>().enabled = false;
            Colinfo.gameObject.GetComponent<BoxCollider>().enabled = false;
            Colinfo.transform.GetChild(0).gameObject.SetActive(false);
            JoyStick.GetComponent<EasyJoystick>().enabled = false;
            RefChild = Colinfo.transform.GetChild(1);
            transform.position = RefChild.position;
            transform.rotation = RefChild.rotation;
            // AdvanceCharacter is placed on the same pose so it lines up when the head and light
            // handlers swap it in for this character.
            AdvanceCharacter.transform.position = RefChild.position;
            AdvanceCharacter.transform.rotation = RefChild.rotation;
            transform.GetComponent<Animation>().CrossFade("Idle");
            HeadButton.SetActive(true);
        }
        if (Colinfo.gameObject.name == "OilChangeParking")
        {
            GamePlay.reachCount++;
            _arrow.SetActive(false);
            Colinfo.gameObject.GetComponent<MeshRenderer>().enabled = false;
            Colinfo.gameObject.GetComponent<BoxCollider>().enabled = false;
            Colinfo.transform.GetChild(0).gameObject.SetActive(false);
            JoyStick.GetComponent<EasyJoystick>().enabled = false;
            RefChild = Colinfo.transform.GetChild(1);
            transform.position = RefChild.position;
            transform.rotation = RefChild.rotation;
            AdvanceCharacter.transform.position = RefChild.position;
            AdvanceCharacter.transform.rotation = RefChild.rotation;
            // The oil box prop appears only when this station is reached.
            oilchangebox.SetActive(true);
            transform.GetComponent<Animation>().CrossFade("Idle");
            OilButton.SetActive(true);
        }
        // Unlike the other stations, this one neither increases GamePlay.reachCount nor hides the
        // guide arrow.
        if (Colinfo.gameObject.name == "BonnetParking")
        {
            Colinfo.gameObject.GetComponent<MeshRenderer>().enabled = false;
            Colinfo.gameObject.GetComponent<BoxCollider>().enabled = false;
            Colinfo.transform.GetChild(0).gameObject.SetActive(false);
            JoyStick.GetComponent<EasyJoystick>().enabled = false;
            RefChild = Colinfo.transform.GetChild(1);
            transform.position = RefChild.position;
            transform.rotation = RefChild.rotation;
            AdvanceCharacter.transform.position = RefChild.position;
            AdvanceCharacter.transform.rotation = RefChild.rotation;
            transform.GetComponent<Animation>().CrossFade("Idle");
            BonnetButton.SetActive(true);
        }
        if (Colinfo.gameObject.name == "TyreParking")
        {
            Colinfo.gameObject.GetComponent<MeshRenderer>().enabled = false;
            Colinfo.gameObject.GetComponent<BoxCollider>().enabled = false;
            Colinfo.transform.GetChild(0).gameObject.SetActive(false);
            GamePlay.reachCount++;
            _arrow.SetActive(false);
            JoyStick.GetComponent<EasyJoystick>().enabled = false;
            RefChild = Colinfo.transform.GetChild(1);
            transform.position = RefChild.position;
            transform.rotation = RefChild.rotation;
            // AdvanceCharacter is optional at this station, so its move is guarded.
            if (AdvanceCharacter)
            {
                AdvanceCharacter.transform.position = RefChild.position;
                AdvanceCharacter.transform.rotation = RefChild.rotation;
            }
            transform.GetComponent<Animation>().CrossFade("Idle");
            TyreButton.SetActive(true);
        }
        if (Colinfo.gameObject.name == "TyreDropParking")
        {
            Colinfo.gameObject.GetComponent<MeshRenderer>().enabled = false;
            Colinfo.gameObject.GetComponent<BoxCollider>().enabled = false;
            Colinfo.transform.GetChild(0).gameObject.SetActive(false);
            GamePlay.reachCount++;
            _arrow.SetActive(false);
            JoyStick.GetComponent<EasyJoystick>().enabled = false;
            RefChild = Colinfo.transform.GetChild(1);
            transform.position = RefChild.position;
            transform.rotation = RefChild.rotation;
            // The tyre-carrying stations line up TyrePickCharacter instead of AdvanceCharacter,
            // and idle in the tyre-holding stance.
            TyrePickCharacter.transform.position = RefChild.position;
            TyrePickCharacter.transform.rotation = RefChild.rotation;
            transform.GetComponent<Animation>().CrossFade("TyreIdleStanding");
            TyreDropButton.SetActive(true);
        }
        if (Colinfo.gameObject.name == "TyrePickParking")
        {
            Colinfo.gameObject.GetComponent<MeshRenderer>().enabled = false;
            Colinfo.gameObject.GetComponent<BoxCollider>().enabled = false;
            Colinfo.transform.GetChild(0).gameObject.SetActive(false);
            GamePlay.reachCount++;
            _arrow.SetActive(false);
            JoyStick.GetComponent<EasyJoystick>().enabled = false;
            RefChild = Colinfo.transform.GetChild(1);
            transform.position = RefChild.position;
            transform.rotation = RefChild.rotation;
            TyrePickCharacter.transform.position = RefChild.position;
            TyrePickCharacter.transform.rotation = RefChild.rotation;
            transform.GetComponent<Animation>().CrossFade("TyreIdleStanding");
            TyrePickButton.SetActive(true);
        }
        if (Colinfo.gameObject.name == "TyreFinalDropParking")
        {
            Colinfo.gameObject.GetComponent<MeshRenderer>().enabled = false;
            Colinfo.gameObject.GetComponent<BoxCollider>().enabled = false;
            Colinfo.transform.GetChild(0).gameObject.SetActive(false);
            GamePlay.reachCount++;
            _arrow.SetActive(false);
            JoyStick.GetComponent<EasyJoystick>().enabled = false;
            RefChild = Colinfo.transform.GetChild(1);
            transform.position = RefChild.position;
            transform.rotation = RefChild.rotation;
            TyrePickCharacter.transform.position = RefChild.position;
            TyrePickCharacter.transform.rotation = RefChild.rotation;
            transform.GetComponent<Animation>().CrossFade("TyreIdleStanding");
            TyreFinalDropButton.SetActive(true);
        }
    }

    /// <summary>
    /// Only the tool zone reacts to leaving. It restores the marker and indicator, hides the
    /// toolbox button and clears ToolBoxHandler.Toolkiton.
    /// </summary>
    void OnTriggerExit(Collider Colinfo)
    {
        if (Colinfo.gameObject.name == "ToolParking")
        {
            Colinfo.gameObject.GetComponent<MeshRenderer>().enabled = true;
            Colinfo.transform.GetChild(0).gameObject.SetActive(true);
            ToolBoxButton.SetActive(false);
            ToolBoxHandler.Toolkiton = false;
        }
    }


    /// <summary>
    /// Paint flow with a scale and colour tween. The level ends on the second press.
    /// </summary>
    public void PaintButtonPressedDumper()
    {
        times++;
        PaintButton.SetActive(false);
        transform.GetComponent<Animation>().wrapMode = WrapMode.Once;
        transform.GetComponent<Animation>().CrossFade("Paint");

        // clip is the Animation's default clip, not necessarily Paint. Its length minus 4 sets the
        // base delay.
        StartCoroutine(PaintDelayDumper(transform.GetComponent<Animation>().clip.length - 4.0f));
    }
    /// <summary>
    /// The waits run one after another, each derived from time. For example, with a 10 s default
    /// clip, time is 6. After 3.5 s the sound and scale tween start. After another 5.5 s the sound
    /// stops and the colour tween starts. After another 6 s both tweens stop. That is 15 s in all.
    /// </summary>
    IEnumerator PaintDelayDumper(float time)
    {
        Debug.Log(time);
        yield return new WaitForSeconds(time - 2.5f);
        GameObject.FindGameObjectWithTag("paintsound").GetComponent<AudioSource>().enabled = true;
        _TweenScale.GetComponent<TweenScale>().enabled = true;
        yield return new WaitForSeconds(time - 0.5f);
        GameObject.FindGameObjectWithTag("paintsound").GetComponent<AudioSource>().enabled = false;
        _TweenScale.GetComponent<TweenColor>().enabled = true;
        yield return new WaitForSeconds(time);
        _TweenScale.GetComponent<TweenColor>().enabled = false;
        _TweenScale.GetComponent<TweenScale>().enabled = false;
        // The button is shown first and then hidden again below when this was the second press.
        PaintButton.SetActive(true);
        // times is read when the coroutine resumes, not when it started.
        if (times == 2)
        {
            _TweenScale.SetActive(false);
            PaintButton.SetActive(false);
            JoyStick.GetComponent<EasyJoystick>().enabled = true;
            // Loop mode is restored for walking once the paint animation no longer needs to play
            // once.
            transform.GetComponent<Animation>().wrapMode = WrapMode.Loop;
            GameSetup.isLevelFinish = true;
        }
    }

    /// <summary>
    /// Paint flow that swaps car materials. The second press gives the half-cleaned look and the
    /// fourth finishes the level.
    /// </summary>
    public void PaintButtonPressed()
    {
        times++;
        PaintButton.SetActive(false);
        transform.GetComponent<Animation>().wrapMode = WrapMode.Once;
        transform.GetComponent<Animation>().CrossFade("Paint");

        StartCoroutine(PaintDelay(transform.GetComponent<Animation>().clip.length - 4.0f));
    }
    IEnumerator PaintDelay(float time)
    {
        Debug.Log(time);

        yield return new WaitForSeconds(time - 2.5f);
        GameObject.FindGameObjectWithTag("paintsound").GetComponent<AudioSource>().enabled = true;

        yield return new WaitForSeconds(time - 0.5f);
        GameObject.FindGameObjectWithTag("paintsound").GetComponent<AudioSource>().enabled = false;
        if (times == 2)
        {
            // Renderer.materials returns a copy of the array, so the changed array has to be
            // assigned back for the swap to show.
            Material[] mats = Car.GetComponent<Renderer>().materials;
            // The car named limo1 keeps its body material in slot 0, and other cars keep it in
            // slot 2.
            if (Car.name == "limo1")
            {
                mats[0] = HalfCrash;
            }
            else
            {
                mats[2] = HalfCrash;
            }
            Car.GetComponent<Renderer>().materials = mats;
        }
        if (times == 4)
        {
            Material[] mats = Car.GetComponent<Renderer>().materials;
            if (Car.name == "limo1")
            {
                mats[0] = CompleteClean;

            }
            else
            {
                mats[2] = CompleteClean;

            }
            Car.GetComponent<Renderer>().materials = mats;
        }
        yield return new WaitForSeconds(time);
        PaintButton.SetActive(true);
        // After the second press, movement comes back and the second child of PaintParkings is
        // activated. Presses 3 and 4 then come from that object's zone, which takes the car to
        // CompleteClean.
        if (times == 2)
        {
            PaintButton.SetActive(false);
            JoyStick.GetComponent<EasyJoystick>().enabled = true;
            transform.GetComponent<Animation>().wrapMode = WrapMode.Loop;
            PaintParkings.transform.GetChild(1).gameObject.SetActive(true);
        }
        if (times == 4)
        {
            PaintButton.SetActive(false);
            JoyStick.GetComponent<EasyJoystick>().enabled = true;
            transform.GetComponent<Animation>().wrapMode = WrapMode.Loop;
            GameSetup.isLevelFinish = true;
        }
    }

    /// <summary>
    /// Swaps in AdvanceCharacter for a single light check. This variant turns on all four
    /// spotlights.
    /// </summary>
    public void LightButtonPressedDumper()
    {
        _arrow.SetActive(false);
        lightButtonPressdCount++;
        HeadButton.SetActive(false);
        AdvanceCharacter.SetActive(true);
        // FindGameObjectWithTag only finds active objects, so this lookup works only while the
        // instruments are still shown. Each path here runs it once.
        GameObject.FindGameObjectWithTag("instruments").SetActive(false);
        // Hides this object's second child while AdvanceCharacter stands in. The end-of-task
        // handlers activate it again.
        transform.GetChild(1).gameObject.SetActive(false);
        AdvanceCharacter.transform.GetComponent<Animation>().wrapMode = WrapMode.Once;
        AdvanceCharacter.transform.GetComponent<Animation>().CrossFade("EngineCheck");

        StartCoroutine(HeadDelayDumper(6.0f));
    }


    /// <summary>
    /// Same as the Dumper variant except that HeadDelayExcavator leaves SpotlightNext off and no
    /// count is kept.
    /// </summary>
    public void LightButtonPressed()
    {
        _arrow.SetActive(false);
        HeadButton.SetActive(false);
        AdvanceCharacter.SetActive(true);
        GameObject.FindGameObjectWithTag("instruments").SetActive(false);
        transform.GetChild(1).gameObject.SetActive(false);
        AdvanceCharacter.transform.GetComponent<Animation>().wrapMode = WrapMode.Once;
        AdvanceCharacter.transform.GetComponent<Animation>().CrossFade("EngineCheck");

        StartCoroutine(HeadDelayExcavator(6.0f));
    }

    /// <summary>
    /// Trace: press 1 (times=1) plays LRStart. Presses 2 and 3 play LRepairloop and bring the
    /// button back. Press 4 (times=4) plays LRRepair and leads to the level finish.
    /// </summary>
    public void HeadButtonPressed()
    {
        times++;
        if (!headtoggle)
        {
            headtoggle = true;
            HeadButton.SetActive(false);
            AdvanceCharacter.SetActive(true);
            GameObject.FindGameObjectWithTag("instruments").SetActive(false);
            transform.GetChild(1).gameObject.SetActive(false);
            AdvanceCharacter.transform.GetComponent<Animation>().wrapMode = WrapMode.Once;
            AdvanceCharacter.transform.GetComponent<Animation>().CrossFade("LRStart");

            // The wait uses AdvanceCharacter's default clip length, not the length of the clip
            // just crossfaded.
            StartCoroutine(HeadDelay(AdvanceCharacter.transform.GetComponent<Animation>().clip.length));
        }
        else
        {
            if (times == 4)
            {
                HeadButton.SetActive(false);
                AdvanceCharacter.transform.GetComponent<Animation>().CrossFade("LRRepair");
                StartCoroutine(FinalHeadDelay(AdvanceCharacter.transform.GetComponent<Animation>().clip.length));
            }
            else
            {
                HeadButton.SetActive(false);
                AdvanceCharacter.transform.GetComponent<Animation>().CrossFade("LRepairloop");
                StartCoroutine(FinalHeadDelay(AdvanceCharacter.transform.GetComponent<Animation>().clip.length));
            }
        }
    }

    /// <summary>
    /// After the engine-check animation, lights every spotlight, then ends the level 2.5 s later.
    /// </summary>
    IEnumerator HeadDelayDumper(float time)
    {
        yield return new WaitForSeconds(time);
        Spotlight.SetActive(true);
        SpotlightLeft.SetActive(true);
        SpotlightNext.SetActive(true);
        SpotlightRight.SetActive(true);
        StartCoroutine(FinalHeadDelayExcavator(2.5f));


    }

    IEnumerator HeadDelayExcavator(float time)
    {
        yield return new WaitForSeconds(time);
        Spotlight.SetActive(true);
        SpotlightLeft.SetActive(true);

        SpotlightRight.SetActive(true);

        StartCoroutine(FinalHeadDelayExcavator(2.5f));
    }

    
    IEnumerator HeadDelay(float time)
    {
        yield return new WaitForSeconds(time);
        HeadButton.SetActive(true);
    }
    IEnumerator FinalHeadDelayExcavator(float time)
    {
        yield return new WaitForSeconds(time);
        GameSetup.isLevelFinish = true;
    }

        /// <summary>
        /// For example, with a 4 s clip it waits 2.5 s, then 4 s. On the fourth press the sound and
        /// spotlight turn on after the first wait, and the level ends after a further 6 s, 12.5 s
        /// in all. On other presses the button comes back after 6.5 s.
        /// </summary>
        IEnumerator FinalHeadDelay(float time)
    {
        yield return new WaitForSeconds(time-1.5f);
        if (times == 4)
        {
            GameObject.FindGameObjectWithTag("paintsound").GetComponent<AudioSource>().enabled = true;
            Spotlight.SetActive(true);
        }
        yield return new WaitForSeconds(time);
        if (times == 4)
        {   
            // The final press waits an extra time + 2 seconds so the repair animation and lighting
            // can play out before the level ends.
            yield return new WaitForSeconds(time + 2.0f);
            GameSetup.isLevelFinish = true;
        }
        else
        {
            HeadButton.SetActive(true);
        }
    }



    /// <summary>
    /// Starts the bonnet, engine-check and toolbox chain. Fire is optional and shows only if
    /// assigned.
    /// </summary>
    public void BonnetButtonPressed()
    {
        if (Fire)
        {
            Fire.SetActive(true);

        }
        BonnetButton.SetActive(false);
        AdvanceCharacter.SetActive(true);
        transform.GetChild(1).gameObject.SetActive(false);
        AdvanceCharacter.transform.GetComponent<Animation>().wrapMode = WrapMode.Once;
        AdvanceCharacter.transform.GetComponent<Animation>().CrossFade("BonnetAnim");

        StartCoroutine(BonnetDelay(AdvanceCharacter.transform.GetComponent<Animation>().clip.length));

    }

    /// <summary>
    /// The bonnet tween starts 1.7 s before the first wait would reach the clip length. The
    /// engine-check button appears a full extra clip length after that.
    /// </summary>
    IEnumerator BonnetDelay(float time)
    {

        yield return new WaitForSeconds(time - 1.7f);
        CarBonnet.GetComponent<TweenRotation>().enabled = true;
        yield return new WaitForSeconds(time);
        EngineCheckButton.SetActive(true);
    }

    public void EngineCheckButtonPressed()
    {
        EngineCheckButton.SetActive(false);
        AdvanceCharacter.transform.GetComponent<Animation>().CrossFade("EngineCheck");

        StartCoroutine(EngineCheckDelay(AdvanceCharacter.transform.GetComponent<Animation>().clip.length));
    }

    /// <summary>
    /// Waits the clip length plus 5 s. Then it puts out the fire, restores this character and its
    /// movement, and activates the tool zone, whose trigger shows ToolBoxButton.
    /// </summary>
    IEnumerator EngineCheckDelay (float time)
    {
        yield return new WaitForSeconds(time + 5.0f);
        if (Fire)
        {
            Fire.SetActive(false);
        }
      
        transform.GetChild(1).gameObject.SetActive(true);
        JoyStick.GetComponent<EasyJoystick>().enabled = true;
        AdvanceCharacter.SetActive(false);
        toolparking.SetActive(true);
    }

    /// <summary>
    /// Two timers run side by side. BonnetCrash fires 3.5 s after the press, and the level ends 3 s
    /// after the default clip length.
    /// </summary>
    public void OilButtonPressed()
    {
        OilButton.SetActive(false);
        AdvanceCharacter.SetActive(true);
        transform.GetChild(1).gameObject.SetActive(false);
        AdvanceCharacter.transform.GetComponent<Animation>().wrapMode = WrapMode.Once;
        GameObject.FindGameObjectWithTag("instruments").SetActive(false);
        AdvanceCharacter.transform.GetComponent<Animation>().CrossFade("OilPour");
        // Invoke finds the method by its string name, so renaming BonnetCrash breaks this call
        // without any compile error.
        Invoke("BonnetCrash", 3.5f);

        StartCoroutine(OilButtonDelay(AdvanceCharacter.transform.GetComponent<Animation>().clip.length));

    }
    public void BonnetCrash()

    {
        // Turning on the bonnet's Animation component is what plays the crash.
        CarBonnet.GetComponent<Animation>().enabled = true;
    }

    IEnumerator OilButtonDelay(float time)
    {
        yield return new WaitForSeconds(time + 3.0f);
        GameSetup.isLevelFinish = true;
    }

    /// <summary>
    /// Trace: press 1 (times=1) swaps in AdvanceCharacter sitting at the tyre. Presses 2 to 5 play
    /// TyreOpening with the sound, which is four presses. Press 6 goes to the pick-up.
    /// </summary>
    public void TyreButtonPressed()
    {
        times++;
        if (times == 1)
        {
            TyreButton.SetActive(false);
            if (AdvanceCharacter)
            {
                AdvanceCharacter.SetActive(true);
            }

            transform.GetChild(1).gameObject.SetActive(false);
            GameObject.FindGameObjectWithTag("instruments").SetActive(false);

            if (AdvanceCharacter)
            {
                AdvanceCharacter.transform.GetComponent<Animation>().wrapMode = WrapMode.Once;
                AdvanceCharacter.transform.GetComponent<Animation>().CrossFade("Tyresitting");

            }

            // The re-show delay is AdvanceCharacter's default clip length.
            StartCoroutine(TyreDelay(AdvanceCharacter.transform.GetComponent<Animation>().clip.length));
        }
        else if(times <= 5)
        {
            TyreButton.SetActive(false);
            AdvanceCharacter.transform.GetComponent<Animation>().CrossFade("TyreOpening");
            // The sound turned on here is turned off by TyreDelay when the button comes back.
            GameObject.FindGameObjectWithTag("paintsound").GetComponent<AudioSource>().enabled = true;

            StartCoroutine(TyreDelay(AdvanceCharacter.transform.GetComponent<Animation>().clip.length));
        }
        else
        {
            TyreButton.SetActive(false);
            // The punctured tyre moves from the car to the floor, and TyrePickCharacter takes over
            // to lift it.
            AdvanceCharacter.SetActive(false);
            puncturetyreincar.SetActive(false);
            puncturetyreonfloor.SetActive(true);
            TyrePickCharacter.SetActive(true);
            StartCoroutine(FinalTyrePickDelay(TyrePickCharacter.transform.GetComponent<Animation>().clip.length));

        }
 
    }


    /// <summary>
    /// Ends one tyre press. It silences the shared paintsound source and shows the tyre button
    /// again.
    /// </summary>
    IEnumerator TyreDelay(float time)
    {
       
        yield return new WaitForSeconds(time);
        GameObject.FindGameObjectWithTag("paintsound").GetComponent<AudioSource>().enabled = false;
        TyreButton.SetActive(true);
        
    }

    IEnumerator FinalTyreDelay(float time)
    {

        yield return new WaitForSeconds(time);
        TyreButton.SetActive(true);

    }

    /// <summary>
    /// After time - 2.5 s the floor tyre is swapped for the one in hand, matching the lift in the
    /// animation. After another time seconds the player is marked as carrying it and gets control
    /// back in the tyre-holding stance.
    /// </summary>
    IEnumerator FinalTyrePickDelay(float time)
    {
        yield return new WaitForSeconds(time-2.5f);
        puncturetyreonfloor.SetActive(false);
        puncturetyreinhand.SetActive(true);
        yield return new WaitForSeconds(time);
        // JoyStickHandler.istyreinhand is a static flag, set true here while the punctured tyre is
        // carried.
        JoyStickHandler.istyreinhand = true;
        transform.GetChild(1).gameObject.SetActive(true);
        transform.GetComponent<Animation>().CrossFade("TyreIdleStanding");
        JoyStick.GetComponent<EasyJoystick>().enabled = true;
        TyrePickCharacter.SetActive(false);
        // Shows the guide arrow again now that the character can move.
        _arrow.SetActive(true);
        
    }

    /// <summary>
    /// Plays Tyrelifting backwards as a put-down. Speed -1 with time set to the clip's length
    /// starts the clip at its end and runs it toward the start.
    /// </summary>
    public void TyreDropButtonPressed()
    {
        TyreDropButton.SetActive(false);
        transform.GetChild(1).gameObject.SetActive(false);
        TyrePickCharacter.SetActive(true);
        TyrePickCharacter.GetComponent<Animation>()["Tyrelifting"].speed =-1;
        TyrePickCharacter.GetComponent<Animation>()["Tyrelifting"].time = TyrePickCharacter.GetComponent<Animation>()["Tyrelifting"].length;
        StartCoroutine(FinalTyreDropDelay(TyrePickCharacter.transform.GetComponent<Animation>().clip.length));
    }
  

    /// <summary>
    /// Puts the tyre down near the stop 0.5 s before the first wait reaches the clip length. It
    /// then clears the carry flag and goes back to the empty-handed Idle.
    /// </summary>
    IEnumerator FinalTyreDropDelay(float time)
    {
       
        yield return new WaitForSeconds(time-0.5f);
        puncturetyreonfloornearStop.SetActive(true);
        puncturetyreinhand.SetActive(false);
        yield return new WaitForSeconds(time);
        JoyStickHandler.istyreinhand = false;
        transform.GetChild(1).gameObject.SetActive(true);
        transform.GetComponent<Animation>().CrossFade("Idle");
        JoyStick.GetComponent<EasyJoystick>().enabled = true;
        TyrePickCharacter.SetActive(false);
        _arrow.SetActive(true);
       
    }

    /// <summary>
    /// Speed and time are reset because the earlier drop left the Tyrelifting state reversed and at
    /// its end.
    /// </summary>
    public void TyrePickButtonPressed()
    {
        TyrePickButton.SetActive(false);
        transform.GetChild(1).gameObject.SetActive(false);
        TyrePickCharacter.SetActive(true);
        TyrePickCharacter.GetComponent<Animation>()["Tyrelifting"].speed = 1;
        TyrePickCharacter.GetComponent<Animation>()["Tyrelifting"].time = 0;
        TyrePickCharacter.GetComponent<Animation>().CrossFade("Tyrelifting");
        StartCoroutine(FinalTyrePickDelayNearStop(TyrePickCharacter.transform.GetComponent<Animation>().clip.length));
    }


    /// <summary>
    /// Same timing as FinalTyrePickDelay, but it picks up the complete tyre from near the stop.
    /// </summary>
    IEnumerator FinalTyrePickDelayNearStop(float time)
    {
        yield return new WaitForSeconds(time - 2.5f);
        CompleteTyreNearStop.SetActive(false);
        CompleteTyreinhand.SetActive(true);
        yield return new WaitForSeconds(time);
        JoyStickHandler.istyreinhand = true;
        transform.GetChild(1).gameObject.SetActive(true);
        transform.GetComponent<Animation>().CrossFade("TyreIdleStanding");
        JoyStick.GetComponent<EasyJoystick>().enabled = true;
        TyrePickCharacter.SetActive(false);
        _arrow.SetActive(true);


    }

    /// <summary>
    /// The last drop also reverses Tyrelifting, this time to place the complete tyre at the car.
    /// </summary>
    public void TyreFinalDropButtonPressed()
    {
        TyreFinalDropButton.SetActive(false);
        transform.GetChild(1).gameObject.SetActive(false);
        TyrePickCharacter.SetActive(true);
        TyrePickCharacter.GetComponent<Animation>()["Tyrelifting"].speed = -1;
        TyrePickCharacter.GetComponent<Animation>()["Tyrelifting"].time = TyrePickCharacter.GetComponent<Animation>()["Tyrelifting"].length;
        StartCoroutine(FinalTyreDropButtonDelay(TyrePickCharacter.transform.GetComponent<Animation>().clip.length));
    }

    /// <summary>
    /// The carry flag is cleared at once, before any wait. The tyre then appears by the car, and
    /// the level ends. This character and its movement are not restored on this path.
    /// </summary>
    IEnumerator FinalTyreDropButtonDelay(float time)
    {
        JoyStickHandler.istyreinhand = false;
       
        yield return new WaitForSeconds(time - 1.0f);
        // Both in-hand tyres are hidden, so whichever one is showing disappears.
        puncturetyreinhand.SetActive(false);
        CompleteTyreinhand.SetActive(false);
        Completetyrenearcar.SetActive(true);
        yield return new WaitForSeconds(time);
        GameSetup.isLevelFinish = true;

    }

}
