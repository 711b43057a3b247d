/*
 * Reads touches on on-screen GUITexture buttons and the device tilt, and publishes them through
 * static fields that other scripts can read as steering, throttle, handbrake, boost, gear-shift,
 * camera and respawn inputs. Start loads the game mode and the control scheme from PlayerPrefs,
 * sizes every button from Screen.width, and shows only the buttons that suit that mode and scheme.
 * FixedUpdate writes steering and Update writes the other button values. LateUpdate takes the car
 * from the HUD, applies the stored suspension and camber settings to its wheels, keeps drift and
 * jump records, and switches the car's indicator, stop and reverse lights. The three blink
 * coroutines share signalTime and the blinking flag with Update and LateUpdate, so the state of
 * the indicators carries across frames and calls.
 */
using System;
using System.Collections;
using Boo.Lang.Runtime;
using UnityEngine;
using Object = UnityEngine.Object;
using Random = UnityEngine.Random;

[Serializable]
public class GasScript : MonoBehaviour
{
    /// <summary>
    /// Read once in Start from the "isDrag" key. When true, the shift buttons replace steering and
    /// handbrake buttons, steering comes from tilt relative to the pose at Start, and LateUpdate
    /// limits the car to 4 gears and a maxDrive of 40.
    /// </summary>
    private bool isDrag;

    private bool isRace;

    /// <summary>
    /// Screen buttons assigned in the inspector. Start sizes them from Screen.width, and Update or
    /// FixedUpdate hit-test touch positions against the ones that act in this class.
    /// </summary>
    public GUITexture home;

    public GUITexture settings;

    public GUITexture gasPedal;

    /// <summary>
    /// A touch resting or moving on this pedal sets gasAxisStatic and accelAxisStatic to -1.
    /// </summary>
    public GUITexture frenPedal;

    /// <summary>
    /// Handbrake button for the button and tilt-wheel schemes. Update swaps its image between
    /// handBrake1 (released) and handBrake2 (pressed).
    /// </summary>
    public GUITexture handBrakeTexture;

    /// <summary>
    /// Handbrake button for the accelerometer scheme. Update swaps its image between handBrakeleft1
    /// (released) and handBrakeleft2 (pressed).
    /// </summary>
    public GUITexture handBrakeLeft;

    public GUITexture boostButton;

    /// <summary>
    /// A touch that begins on this button plays the horn through PlayHorn.
    /// </summary>
    public GUITexture restart;

    /// <summary>
    /// Start does not resize this button. A touch that begins on it sets respawnButtonStatic for
    /// that frame.
    /// </summary>
    public GUITexture reSpawn;

    public GUITexture shiftUp;

    public GUITexture shiftDown;

    public GUITexture cameraTexture;

    /// <summary>
    /// Held look-back button. lookBackButtonStatic is set when a touch begins on it and cleared
    /// when a touch ends on it.
    /// </summary>
    public GUITexture mirror;

    public GUITexture f1;

    public GUITexture left;

    public GUITexture right;

    public Texture2D handBrake1;

    public Texture2D handBrake2;

    public Texture2D handBrakeleft1;

    public Texture2D handBrakeleft2;

    /// <summary>
    /// Hidden in Start by setting alpha to 0. ShowBest shows it for five seconds.
    /// </summary>
    public UILabel bestScore;

    /// <summary>
    /// Reloaded from PlayerPrefs on every LateUpdate and divided by 3 into each WheelCollider's
    /// suspensionDistance, so a stored 0.6 gives 0.2.
    /// </summary>
    private float helezon;

    /// <summary>
    /// Reloaded on every LateUpdate and multiplied by 20 into each wheel's camberFactor, so a
    /// stored 0.5 gives 10.
    /// </summary>
    private float camber;

    /// <summary>
    /// Stored as a float in PlayerPrefs and truncated to int on every LateUpdate, so a stored 2.9
    /// gives 2.
    /// </summary>
    private int suspensionType;

    private object acceleration;

    public HUDScript hud;

    /// <summary>
    /// Null until the first LateUpdate copies hud.targetScript. The drag branch of FixedUpdate does
    /// nothing until then.
    /// </summary>
    private VehicleParent car;

    private bool DAMAGE;

    private CarDamage damageFalse;

    public CameraScript cameraScript;

    /// <summary>
    /// Filled from the car's children on LateUpdate only while empty. Components assigned in the
    /// inspector are kept as they are.
    /// </summary>
    public Component[] wheels;

    public Component[] wheelColliders;

    private float quality;

    /// <summary>
    /// When true, LateUpdate skips the light lookups and all switching of indicator, stop and
    /// reverse lights, and no blink coroutine is started.
    /// </summary>
    public bool noLight;

    /// <summary>
    /// This and the other car lights below are found by name under the car's "Light" child. Each
    /// one is looked up only while it is still unset.
    /// </summary>
    private Light RSignal;

    private Light LSignal;

    private Light RFrontSignal;

    private Light LFrontSignal;

    private Light RBackSignal;

    private Light LBackSignal;

    private Light RStop;

    private Light LStop;

    public float range = 20f;

    public float spotAngle = 60f;

    public float intensity = 1f;

    /// <summary>
    /// If not assigned, Start takes whatever Light FindObjectOfType returns. At night it is
    /// switched off only when it is directional.
    /// </summary>
    private Light sceneLight;

    public bool night;

    public Material nightSkyBox;

    /// <summary>
    /// Countdown shared by all three blink coroutines. At or below zero, the next blink call
    /// switches its lamps on. Above zero, each call takes one frame's deltaTime from it and
    /// switches the lamps off.
    /// </summary>
    private float signalTime;

    /// <summary>
    /// Set by BlinkSignal when the hazard blink starts. While it is true, LateUpdate does not run
    /// the left or right indicator. Update clears it when a touch lands on a pedal, and LateUpdate
    /// clears it when the car is idle and noLight is set.
    /// </summary>
    private bool blinking;

    public TextMesh stuntScore;

    public TextMesh smallStuntScore;

    /// <summary>
    /// Drift and jump records, re-read from PlayerPrefs on every LateUpdate before they are
    /// compared with the current scores.
    /// </summary>
    private float maxDrift;

    private float maxJump;

    /// <summary>
    /// Snapshot of "MaxScore1", taken at Start and on each drifting frame. carScore is added to it
    /// when the drift ends.
    /// </summary>
    private float maxScore;

    private float carScore;

    private float driftScore;

    private float jumpScore;

    /// <summary>
    /// Static, so any script reads the latest input without a reference to this component. Axes lie
    /// in -1..1, and float buttons are 0 or 1.
    /// </summary>
    [NonSerialized]
    public static float accelAxisStatic;

    [NonSerialized]
    public static float gasAxisStatic;

    [NonSerialized]
    public static float flipAxisStatic;

    [NonSerialized]
    public static float brakeAxisStatic;

    [NonSerialized]
    public static float steerAxisStatic;

    [NonSerialized]
    public static float changeCamModeButtonStatic;

    [NonSerialized]
    public static float rollAxisStatic;

    [NonSerialized]
    public static float changeCamPosButtonStatic;

    [NonSerialized]
    public static float respawnButtonStatic;

    [NonSerialized]
    public static float resetButtonStatic;

    [NonSerialized]
    public static float upShiftButtonStatic;

    [NonSerialized]
    public static float downShiftButtonStatic;

    [NonSerialized]
    public static bool lookBackButtonStatic;

    [NonSerialized]
    public static bool boostButtonStatic;

    [NonSerialized]
    public static bool ebrakeButtonStatic;

    /// <summary>
    /// Integer mirror of ebrakeButtonStatic: 1 while the handbrake is held and 0 after release.
    /// LateUpdate uses it to light the stop lamps.
    /// </summary>
    [NonSerialized]
    public static int ebrakeButtonStaticF;

    /// <summary>
    /// Start sets the three scheme flags from "_control": 0 selects buttons, 1 the accelerometer
    /// and 2 direction. Any other value leaves all three false, so FixedUpdate writes no steering
    /// outside drag mode.
    /// </summary>
    public bool directionControl;

    public bool buttonsControl;

    public bool isAcceleration;

    /// <summary>
    /// Accelerometer reading taken at Start. In drag mode, steering is the x tilt relative to it: a
    /// start x of 0.2 and a current x of 0.5 give 0.3.
    /// </summary>
    private Vector3 ilkPozisyon;

    /// <summary>
    /// Enabled only for the direction scheme outside drag mode. FixedUpdate reads the static
    /// mobileDirection._egim, negated, as steering.
    /// </summary>
    public mobileDirection direction;

    public AudioSource horn;

    public AudioClip hornClip;

    public virtual void PlayHorn()
    {
        // The clip starts only when the source is silent, so quick repeated taps do not stack horn
        // sounds.
        if (!horn.isPlaying)
        {
            horn.PlayOneShot(hornClip);
        }
    }

    

    // Use this for initialization
    public virtual void Start()
    {
        // Defaults to 0 when the key has never been written.
        maxScore = PlayerPrefs.GetFloat("MaxScore1");
        bestScore.alpha = 0;

        try
        {
            // bool.Parse accepts only true or false text in any letter case. Any other stored text
            // throws, and the catch leaves the flag false.
            isDrag = bool.Parse(PlayerPrefs.GetString("isDrag"));
        }
        catch (Exception)
        {
            isDrag = false;
        }

        try
        {
            isRace = bool.Parse(PlayerPrefs.GetString("isRace"));
        }
        catch (Exception)
        {
            isRace = false;
        }

        try
        {
            DAMAGE = bool.Parse(PlayerPrefs.GetString("DAMAGE"));
        }
        catch (Exception)
        {
            DAMAGE = false;
        }


        try
        {
            // Each flag compares the same stored int, so at most one of the three ends up true.
            buttonsControl = PlayerPrefs.GetInt("_control") == 0;
            isAcceleration = PlayerPrefs.GetInt("_control") == 1;
            directionControl = PlayerPrefs.GetInt("_control") == 2;
        }
        catch (Exception)
        {
            this.buttonsControl = true;
            isAcceleration = false;
            directionControl = false;
        }

        // Baseline for drag-mode steering. It is taken once, so tilting the device before the
        // scene starts sets the neutral pose.
        this.ilkPozisyon = Input.acceleration;

        // Every size below is a fraction of Screen.width, so the layout scales with the screen
        // width only. Screen.width is an int, so "/ 10" and "/ 5" are integer divisions. Only the
        // 7.5f, 3.75f and 2.5f divisors give fractions. Example at 1280 px: 1280 / 10 = 128, and
        // 1280 / 7.5f / 2 = 85.33.
        // pixelInset is a Rect struct. It must be copied, changed and assigned back, because
        // editing the copy alone changes nothing on screen.
        Rect gasPedalInset = gasPedal.guiTexture.pixelInset;
        gasPedalInset.width = Screen.width / 10;
        gasPedal.guiTexture.pixelInset = gasPedalInset;

        gasPedalInset = gasPedal.guiTexture.pixelInset;
        // At 1280 px the gas pedal gets width 128, x -128, height 256 and y -85.33. An offset of
        // minus half the size would centre the inset on the object's position, and this x offset
        // is the full width.
        gasPedalInset.x = -(Screen.width / 5 / 2);
        gasPedal.guiTexture.pixelInset = gasPedalInset;

        gasPedalInset = gasPedal.guiTexture.pixelInset;
        gasPedalInset.height = Screen.width / 5;
        gasPedal.guiTexture.pixelInset = gasPedalInset;

        gasPedalInset = gasPedal.guiTexture.pixelInset;
        gasPedalInset.y = -(Screen.width / 7.5f / 2);
        gasPedal.guiTexture.pixelInset = gasPedalInset;


        Rect frenPedalInset = frenPedal.guiTexture.pixelInset;
        // At 1280 px: width 256, x -128, height 170.67 and y -85.33, so the inset is centred on
        // both axes.
        frenPedalInset.width = Screen.width / 5;
        frenPedal.guiTexture.pixelInset = frenPedalInset;

        frenPedalInset = frenPedal.guiTexture.pixelInset;
        frenPedalInset.x = -(Screen.width / 5 / 2);
        frenPedal.guiTexture.pixelInset = frenPedalInset;

        frenPedalInset = frenPedal.guiTexture.pixelInset;
        frenPedalInset.height = Screen.width / 7.5f;
        frenPedal.guiTexture.pixelInset = frenPedalInset;

        frenPedalInset = frenPedal.guiTexture.pixelInset;
        frenPedalInset.y = -(Screen.width / 7.5f / 2);
        frenPedal.guiTexture.pixelInset = frenPedalInset;



        Rect handBrakeTextureInset = handBrakeTexture.guiTexture.pixelInset;
        // All four values use integer division, so at 1285 px 1285 / 5 gives 257, not 257.0 with a
        // fraction, and 257 / 2 gives 128.
        handBrakeTextureInset.width = Screen.width / 5;
        handBrakeTexture.guiTexture.pixelInset = handBrakeTextureInset;

        handBrakeTextureInset = handBrakeTexture.guiTexture.pixelInset;
        handBrakeTextureInset.x = -(Screen.width / 5 / 2);
        handBrakeTexture.guiTexture.pixelInset = handBrakeTextureInset;

        handBrakeTextureInset = handBrakeTexture.guiTexture.pixelInset;
        handBrakeTextureInset.height = Screen.width / 5;
        handBrakeTexture.guiTexture.pixelInset = handBrakeTextureInset;

        handBrakeTextureInset = handBrakeTexture.guiTexture.pixelInset;
        handBrakeTextureInset.y = -(Screen.width / 5 / 2);
        handBrakeTexture.guiTexture.pixelInset = handBrakeTextureInset;


        Rect boostButtonInset = boostButton.guiTexture.pixelInset;
        // At 1280 px: width 170.67, x -85.33, height 85.33 and y -42.67, so the inset is centred.
        boostButtonInset.width = Screen.width / 3.75f / 2;
        boostButton.guiTexture.pixelInset = boostButtonInset;

        boostButtonInset = boostButton.guiTexture.pixelInset;
        boostButtonInset.x = -(Screen.width / 7.5f / 2);
        boostButton.guiTexture.pixelInset = boostButtonInset;


        boostButtonInset = boostButton.guiTexture.pixelInset;
        boostButtonInset.height = Screen.width / 7.5f / 2;
        boostButton.guiTexture.pixelInset = boostButtonInset;

        boostButtonInset = boostButton.guiTexture.pixelInset;
        boostButtonInset.y = -(Screen.width / 7.5f / 4);
        boostButton.guiTexture.pixelInset = boostButtonInset;



        Rect cameraTextureInset = cameraTexture.guiTexture.pixelInset;
        cameraTextureInset.width = Screen.width / 10;
        cameraTexture.guiTexture.pixelInset = cameraTextureInset;

        cameraTextureInset = cameraTexture.guiTexture.pixelInset;
        cameraTextureInset.x = -(Screen.width / 10 / 2);
        cameraTexture.guiTexture.pixelInset = cameraTextureInset;

        cameraTextureInset = cameraTexture.guiTexture.pixelInset;
        cameraTextureInset.height = Screen.width / 10;
        cameraTexture.guiTexture.pixelInset = cameraTextureInset;

        cameraTextureInset = cameraTexture.guiTexture.pixelInset;
        cameraTextureInset.y = -(Screen.width / 10 / 2);
        cameraTexture.guiTexture.pixelInset = cameraTextureInset;



        Rect settingsInset = settings.guiTexture.pixelInset;
        settingsInset.width = Screen.width / 10;
        settings.guiTexture.pixelInset = settingsInset;

        settingsInset = settings.guiTexture.pixelInset;
        settingsInset.x = -(Screen.width / 10 / 2);
        settings.guiTexture.pixelInset = settingsInset;

        settingsInset = settings.guiTexture.pixelInset;
        settingsInset.height = Screen.width / 10;
        settings.guiTexture.pixelInset = settingsInset;

        settingsInset = settings.guiTexture.pixelInset;
        settingsInset.y = -(Screen.width / 10 / 2);
        settings.guiTexture.pixelInset = settingsInset;


        Rect homeInset = home.guiTexture.pixelInset;
        homeInset.width = Screen.width / 10;
        home.guiTexture.pixelInset = homeInset;

        homeInset = home.guiTexture.pixelInset;
        homeInset.x = -(Screen.width / 10 / 2);
        home.guiTexture.pixelInset = homeInset;

        homeInset = home.guiTexture.pixelInset;
        homeInset.height = Screen.width / 10;
        home.guiTexture.pixelInset = homeInset;

        homeInset = home.guiTexture.pixelInset;
        homeInset.y = -(Screen.width / 10 / 2);
        home.guiTexture.pixelInset = homeInset;

        Rect restartInset = restart.guiTexture.pixelInset;
        restartInset.width = Screen.width / 10;
        restart.guiTexture.pixelInset = restartInset;

        restartInset = restart.guiTexture.pixelInset;
        restartInset.x = -(Screen.width / 10 / 2);
        restart.guiTexture.pixelInset = restartInset;

        restartInset = restart.guiTexture.pixelInset;
        restartInset.height = Screen.width / 10;
        restart.guiTexture.pixelInset = restartInset;

        restartInset = restart.guiTexture.pixelInset;
        restartInset.y = -(Screen.width / 10 / 2);
        restart.guiTexture.pixelInset = restartInset;


        Rect rightInset = right.guiTexture.pixelInset;
        rightInset.width = Screen.width / 5;
        right.guiTexture.pixelInset = rightInset;

        rightInset = right.guiTexture.pixelInset;
        rightInset.x = -(Screen.width / 5 / 2);
        right.guiTexture.pixelInset = rightInset;

        rightInset = right.guiTexture.pixelInset;
        rightInset.height = Screen.width / 5;
        right.guiTexture.pixelInset = rightInset;

        rightInset = right.guiTexture.pixelInset;
        rightInset.y = -(Screen.width / 5 / 2);
        right.guiTexture.pixelInset = rightInset;


        Rect leftInset = left.guiTexture.pixelInset;
        leftInset.width = Screen.width / 5;
        left.guiTexture.pixelInset = leftInset;

        leftInset = left.guiTexture.pixelInset;
        leftInset.x = -(Screen.width / 5 / 2);
        left.guiTexture.pixelInset = leftInset;

        leftInset = left.guiTexture.pixelInset;
        leftInset.height = Screen.width / 5;
        left.guiTexture.pixelInset = leftInset;

        leftInset = left.guiTexture.pixelInset;
        leftInset.y = -(Screen.width / 5 / 2);
        left.guiTexture.pixelInset = leftInset;


        Rect handBrakeLeftInset = handBrakeLeft.guiTexture.pixelInset;
        // At 1280 px: width 512, x -256, height 256 and y -128.
        handBrakeLeftInset.width = Screen.width / 2.5f;
        handBrakeLeft.guiTexture.pixelInset = handBrakeLeftInset;

        handBrakeLeftInset = handBrakeLeft.guiTexture.pixelInset;
        handBrakeLeftInset.x = -(Screen.width / 2.5f / 2);
        handBrakeLeft.guiTexture.pixelInset = handBrakeLeftInset;

        handBrakeLeftInset = handBrakeLeft.guiTexture.pixelInset;
        handBrakeLeftInset.height = Screen.width / 2.5f / 2;
        handBrakeLeft.guiTexture.pixelInset = handBrakeLeftInset;

        handBrakeLeftInset = handBrakeLeft.guiTexture.pixelInset;
        handBrakeLeftInset.y = -(Screen.width / 2.5f / 4);
        handBrakeLeft.guiTexture.pixelInset = handBrakeLeftInset;


        Rect f1Inset = f1.guiTexture.pixelInset;
        // At 1280 px: width 64, x -32, height 128 and y -64. At 1000 px: width 50 and x -25.
        f1Inset.width = Screen.width / 10 / 2;
        f1.guiTexture.pixelInset = f1Inset;

        f1Inset = f1.guiTexture.pixelInset;
        f1Inset.x = -(Screen.width / 10 / 4);
        f1.guiTexture.pixelInset = f1Inset;

        f1Inset = f1.guiTexture.pixelInset;
        f1Inset.height = Screen.width / 5 / 2;
        f1.guiTexture.pixelInset = f1Inset;

        f1Inset = f1.guiTexture.pixelInset;
        f1Inset.y = -(Screen.width / 10 / 2);
        f1.guiTexture.pixelInset = f1Inset;


        Rect shiftUpInset = shiftUp.guiTexture.pixelInset;
        // Both shift buttons use the same sizes. At 1280 px they are 170.67 wide and 341.33 tall,
        // centred.
        shiftUpInset.width = Screen.width / 7.5f;
        shiftUp.guiTexture.pixelInset = shiftUpInset;

        shiftUpInset = shiftUp.guiTexture.pixelInset;
        shiftUpInset.x = -(Screen.width / 7.5f / 2);
        shiftUp.guiTexture.pixelInset = shiftUpInset;

        shiftUpInset = shiftUp.guiTexture.pixelInset;
        shiftUpInset.height = Screen.width / 3.75f;
        shiftUp.guiTexture.pixelInset = shiftUpInset;

        shiftUpInset = shiftUp.guiTexture.pixelInset;
        shiftUpInset.y = -(Screen.width / 3.75f / 2);
        shiftUp.guiTexture.pixelInset = shiftUpInset;

        Rect shiftDownInset = shiftDown.guiTexture.pixelInset;
        shiftDownInset.width = Screen.width / 7.5f;
        shiftDown.guiTexture.pixelInset = shiftDownInset;

        shiftDownInset = shiftDown.guiTexture.pixelInset;
        shiftDownInset.x = -(Screen.width / 7.5f / 2);
        shiftDown.guiTexture.pixelInset = shiftDownInset;

        shiftDownInset = shiftDown.guiTexture.pixelInset;
        shiftDownInset.height = Screen.width / 3.75f;
        shiftDown.guiTexture.pixelInset = shiftDownInset;

        shiftDownInset = shiftDown.guiTexture.pixelInset;
        shiftDownInset.y = -(Screen.width / 3.75f / 2);
        shiftDown.guiTexture.pixelInset = shiftDownInset;

        quality = QualitySettings.GetQualityLevel();

        if (!sceneLight)
        {
            sceneLight = (Light) FindObjectOfType(typeof(Light));
        }

        // Only a directional light is switched off. Point or spot lights found here stay on at
        // night.
        if (night && sceneLight && sceneLight.type == LightType.Directional)
        {
            sceneLight.enabled = false;
        }

        if (night)
        {
            RenderSettings.skybox = nightSkyBox;
        }

        // Drag mode steers by tilt and shifts by hand, so the handbrake, boost, steering buttons
        // and direction control are hidden.
        if (isDrag)
        {
            boostButton.guiTexture.enabled = false;
            handBrakeTexture.guiTexture.enabled = false;
            handBrakeLeft.guiTexture.enabled = false;

            f1.gameObject.guiTexture.enabled = false;
            left.gameObject.guiTexture.enabled = false;
            right.gameObject.guiTexture.enabled = false;
            direction.enabled = false;
        }
        else
        {
            // Outside drag mode the shift buttons are hidden, and the scheme flags pick the
            // steering input and which handbrake button is shown.
            shiftUp.guiTexture.enabled = false;
            shiftDown.guiTexture.enabled = false;

            if (this.buttonsControl)
            {
                direction.enabled = false;
                handBrakeLeft.guiTexture.enabled = false;
                handBrakeTexture.guiTexture.enabled = true;
                left.guiTexture.enabled = true;
                right.guiTexture.enabled = true;
            }
            else if (this.directionControl)
            {
                direction.enabled = true;
                handBrakeLeft.guiTexture.enabled = false;
                handBrakeTexture.guiTexture.enabled = true;
                left.guiTexture.enabled = false;
                right.guiTexture.enabled = false;
            }
            else if (isAcceleration)
            {
                // The accelerometer scheme uses handBrakeLeft in place of handBrakeTexture, which
                // matches the button that Update hit-tests for this scheme.
                direction.enabled = false;
                handBrakeLeft.guiTexture.enabled = true;
                handBrakeTexture.guiTexture.enabled = false;

                left.guiTexture.enabled = false;
                right.guiTexture.enabled = false;
            }
        }
    }

    public virtual void FixedUpdate()
    {
        if (!isDrag)
        {
            if (buttonsControl)
            {
                // The last touch that matches decides the value, and touches elsewhere leave it
                // unchanged. With a finger held on left and a later touch ending on right in the
                // same array, the value becomes -1 and then 0.
                Touch[] touches = Input.touches;
                int length = touches.Length;

                for (int i = 0; i < length; i++)
                {
                    var touch = touches[i];
                    // If a touch hits both buttons, left wins because it is tested first.
                    if (left.HitTest(touch.position) && touch.phase != TouchPhase.Ended)
                    {
                        steerAxisStatic = -1;
                    }
                    else if (right.HitTest(touch.position) && touch.phase != TouchPhase.Ended)
                    {
                        steerAxisStatic = 1;
                    }
                    else if (left.HitTest(touch.position) || right.HitTest(touch.position))
                    {
                        if (touch.phase == TouchPhase.Ended)
                        {
                            steerAxisStatic = 0;
                        }
                    }
                }
            }
            else if (directionControl)
            {
                // The value is negated before it is used as steering.
                steerAxisStatic = -mobileDirection._egim;
            }
            else if (isAcceleration)
            {
                // ReSharper disable once Unity.PerformanceCriticalCodeInvocation
                steerAxisStatic = Mathf.Clamp(Input.acceleration.x, -1, 1);
            }
        }
        else
        {
            // ReSharper disable once Unity.PerformanceCriticalCodeInvocation
            steerAxisStatic = Mathf.Clamp(Input.acceleration.x - ilkPozisyon.x, -1, 1);
            // Gears come from the shift buttons in drag mode, so automatic shifting is switched
            // off on every physics step. The step waits until LateUpdate has taken the car.
            if (!car)
            {
                return;
            }
            if (car.autoShift)
            {
                car.autoShift = false;
            }

            // Reaching this line means LateUpdate has already looked up the signal lights that
            // BlinkSignal switches. Since this starts the hazard blink on every step, blinking
            // stays true in drag mode and LateUpdate's left and right indicators do not run.
            if (!noLight)
            {
                StartCoroutine(BlinkSignal(0.5f));
            }
        }
    }

    public virtual void Update()
    {
        if (car)
        {
            // Keeps the horn source at the engine, so the sound is positioned at the car.
            horn.transform.position = car.engine.transform.position;
        }

        Touch touch;
        Touch[] touches = Input.touches;
        int length = touches.Length;

        // One-shot buttons (horn, respawn, camera) are set to 1 only on the touch's Began phase
        // and are 0 on every other frame, so each is true for at most one frame.
        respawnButtonStatic = 0;
        changeCamPosButtonStatic = 0;
        for (int i = 0; i < length; i++)
        {
            touch = touches[i];
            if (restart.HitTest(touch.position) && touch.phase == TouchPhase.Began)
            {
                PlayHorn();
            }

            if (reSpawn.HitTest(touch.position) && touch.phase == TouchPhase.Began)
            {
                respawnButtonStatic = 1;
            }

            // boostButtonStatic carries over between frames. Any touch on the button that has not
            // ended sets it, and it is cleared only when a touch ends on the button.
            if (boostButton.HitTest(touch.position) && touch.phase != TouchPhase.Ended)
            {
                boostButtonStatic = true;
            }
            else if (boostButton.HitTest(touch.position) && touch.phase == TouchPhase.Ended)
            {
                boostButtonStatic = false;
            }

            if (cameraTexture.HitTest(touch.position) && touch.phase == TouchPhase.Began)
            {
                changeCamPosButtonStatic = 1;
            }

            // Only Began sets the look-back flag and only Ended clears it. A touch that slides
            // onto the mirror does not turn it on.
            if (mirror.HitTest(touch.position) && touch.phase == TouchPhase.Began)
            {
                lookBackButtonStatic = true;
            }
            else if (mirror.HitTest(touch.position) && touch.phase == TouchPhase.Ended)
            {
                lookBackButtonStatic = false;
            }

            // Throttle is set while a finger rests or moves on a pedal. Began does not set it, and
            // Ended clears it. If both pedals are hit, gas takes precedence over brake.
            if (gasPedal.HitTest(touch.position) && (touch.phase == TouchPhase.Stationary || touch.phase == TouchPhase.Moved))
            {
                // The chained assignment keeps gasAxisStatic and accelAxisStatic equal.
                gasAxisStatic = accelAxisStatic = 1f;
            }
            else if (frenPedal.HitTest(touch.position) && (touch.phase == TouchPhase.Stationary || touch.phase == TouchPhase.Moved))
            {
                gasAxisStatic = accelAxisStatic = -1f;
            }
            else if (frenPedal.HitTest(touch.position) || gasPedal.HitTest(touch.position))
            {
                if (touch.phase == TouchPhase.Ended)
                {
                    gasAxisStatic = accelAxisStatic = 0;
                }
            }
        }

        if (isDrag)
        {
            // A shift button is 1 only on a frame where a touch begins on it, whatever the other
            // touches do.
            upShiftButtonStatic = 0;
            downShiftButtonStatic = 0;
            for (int i = 0; i < length; i++)
            {
                touch = touches[i];
                if (shiftUp.HitTest(touch.position) && touch.phase == TouchPhase.Began)
                {
                    upShiftButtonStatic = 1;
                }

                if (shiftDown.HitTest(touch.position) && touch.phase == TouchPhase.Began)
                {
                    downShiftButtonStatic = 1;
                }
            }
        }
        else
        {
            for (int i = 0; i < length; i++)
            {
                touch = touches[i];
                // The accelerometer scheme uses handBrakeLeft unless buttonsControl is also true.
                // Because Switch can flip isAcceleration on its own, the direction scheme can end
                // up on handBrakeLeft too.
                if (!isAcceleration || this.buttonsControl)
                {
                    // Unlike the pedals, Began already engages the handbrake, so it acts on the
                    // first frame of the touch.
                    if (handBrakeTexture.HitTest(touch.position) && (touch.phase == TouchPhase.Stationary ||
                                                                     touch.phase == TouchPhase.Began ||
                                                                     touch.phase == TouchPhase.Moved))
                    {
                        handBrakeTexture.texture = handBrake2;
                        ebrakeButtonStaticF = 1;
                        ebrakeButtonStatic = true;
                    }
                    else if (handBrakeTexture.HitTest(touch.position) && touch.phase == TouchPhase.Ended)
                    {
                        handBrakeTexture.texture = handBrake1;
                        ebrakeButtonStaticF = 0;
                        ebrakeButtonStatic = false;
                    }
                }
                else
                {
                    if (handBrakeLeft.HitTest(touch.position) && (touch.phase == TouchPhase.Stationary ||
                                                                  touch.phase == TouchPhase.Began ||
                                                                  touch.phase == TouchPhase.Moved))
                    {
                        handBrakeLeft.texture = handBrakeleft2;
                        ebrakeButtonStaticF = 1;
                        ebrakeButtonStatic = true;
                    }
                    else if (handBrakeLeft.HitTest(touch.position) && touch.phase == TouchPhase.Ended)
                    {
                        handBrakeLeft.texture = handBrakeleft1;
                        ebrakeButtonStaticF = 0;
                        ebrakeButtonStatic = false;
                    }
                }

                // Each touch off both pedals starts the hazard blink and sets blinking, and each
                // touch on a pedal clears it. The last touch in the array decides, and with
                // noLight set an off-pedal touch leaves the flag alone.
                if (!frenPedal.HitTest(touch.position) && !gasPedal.HitTest(touch.position))
                {
                    if (!noLight)
                    {
                        StartCoroutine(BlinkSignal(0.5f));
                    }
                }
                else
                {
                    blinking = false;
                }
            }
        }
    }

    public virtual void LateUpdate()
    {
        // Settings are read on every frame, so changes made on the settings screen take effect on
        // the car without a restart.
        helezon = PlayerPrefs.GetFloat("Helezon");
        camber = PlayerPrefs.GetFloat("Camber");
        suspensionType = (int) PlayerPrefs.GetFloat("SuspensionType");

        if (!car)
        {
            // Later frames keep this reference even if the HUD's target changes, because the copy
            // happens only while car is unset.
            car = hud.targetScript;
        }

        if (!this.noLight)
        {
            // The "Light" child holds every lamp below, and it is switched on before any of them
            // are looked up.
            car.transform.FindChild("Light").gameObject.SetActive(true);

            if (!this.RSignal)
            {
                this.RSignal =
                    (Light) car.transform.FindChild("Light").FindChild("RSignal").GetComponent(typeof(Light));
            }

            if (!LSignal)
            {
                LSignal = (Light) car.transform.FindChild("Light").FindChild("LSignal").GetComponent(typeof(Light));
            }

            if (!RFrontSignal)
            {
                RFrontSignal = (Light) car.transform.FindChild("Light").FindChild("RFrontSignal")
                    .GetComponent(typeof(Light));
            }

            if (!LFrontSignal)
            {
                LFrontSignal = (Light) car.transform.FindChild("Light").FindChild("LFrontSignal")
                    .GetComponent(typeof(Light));
            }

            if (!RBackSignal)
            {
                RBackSignal =
                    (Light) car.transform.FindChild("Light").FindChild("RBackSignal").GetComponent(typeof(Light));
            }

            if (!LBackSignal)
            {
                LBackSignal =
                    (Light) car.transform.FindChild("Light").FindChild("LBackSignal").GetComponent(typeof(Light));
            }

            if (!RStop)
            {
                RStop = (Light) car.transform.FindChild("Light").FindChild("RStop").GetComponent(typeof(Light));
            }

            if (!LStop)
            {
                LStop = (Light) car.transform.FindChild("Light").FindChild("LStop").GetComponent(typeof(Light));
            }
        }

        // Both wheel arrays are filled from the first car only while they are empty.
        if (wheelColliders.Length == 0)
        {
            wheelColliders = car.transform.GetComponentsInChildren(typeof(WheelCollider));
        }

        if (wheels.Length == 0)
        {
            wheels = car.transform.GetComponentsInChildren(typeof(CarWheelScript));
        }

        foreach (var wheelCollider in wheelColliders)
        {
            var w = (WheelCollider) wheelCollider;
            // The same value goes to every wheel, so front and rear suspension always match.
            w.suspensionDistance = helezon / 3;
        }

        foreach (var wheel in wheels)
        {
            var w = (CarWheelScript) wheel;
            w.camberFactor = camber * 20;
            w.suspensionType = suspensionType;
        }


        if (isDrag)
        {
            // Written on every frame, so values the car sets for itself are overwritten while drag
            // mode is on.
            car.maxDrive = 40;
            car.maxGears = 4;
        }

        maxDrift = PlayerPrefs.GetFloat("MaxDrift");
        maxJump = PlayerPrefs.GetFloat("MaxJump");

        driftScore = Mathf.Round(car.driftDist);
        // The jump score is the larger of distance and height: an airDistance of 30.4 and an
        // airHeight of 12 give 30.
        jumpScore = Mathf.Round(Mathf.Max(car.airDistance, car.airHeight));

        // The first tier that matches wins. A drift of 50 with a jump of 150 is yellow, not green,
        // and a scene where both are below 25 is white.
        if ((driftScore >= 25 && driftScore <= 99) || (jumpScore >= 25 && jumpScore <= 99))
        {
            stuntScore.color = Color.yellow;
        }
        else if (driftScore >= 100 || jumpScore >= 100)
        {
            stuntScore.color = Color.green;
        }
        else if (driftScore < 25 || jumpScore < 25)
        {
            stuntScore.color = Color.white;
        }

        // maxDrift is re-read each frame, so ShowBest starts again on every frame where the
        // rounded drift grows past the stored record.
        if (driftScore > maxDrift)
        {
            PlayerPrefs.SetFloat("MaxDrift", driftScore);
            StartCoroutine(ShowBest());
        }

        if (jumpScore > maxJump)
        {
            PlayerPrefs.SetFloat("MaxJump", jumpScore);
        }

        // While the car drifts, carScore follows the drift and maxScore is re-read. Afterwards,
        // "MaxScore1" is written on every frame as maxScore + carScore. Since neither value
        // changes between drifts, the total is not added twice. For example, a stored 500 and a
        // drift of 12 store 1700, and the next drift starts from 1700.
        if (car.drifting)
        {
            maxScore = PlayerPrefs.GetFloat("MaxScore1");
            carScore = driftScore * 100;
        }
        else
        {
            PlayerPrefs.SetFloat("MaxScore1", maxScore + carScore);
            PlayerPrefs.Save();
        }

        // An idle car, with no throttle or steering input, starts the hazard blink. With lights
        // off, the flag is cleared so later steering still counts as not blinking.
        if (Math.Abs(car.accelInput) <= 0 && Math.Abs(car.steerInput) <= 0)
        {
            if (!noLight)
            {
                StartCoroutine(BlinkSignal(0.5f));
            }
            else
            {
                blinking = false;
            }
        }

        if (!noLight)
        {
            if (ebrakeButtonStaticF > 0)
            {
                RStop.gameObject.SetActive(true);
                LStop.gameObject.SetActive(true);
            }
            else
            {
                RStop.gameObject.SetActive(false);
                LStop.gameObject.SetActive(false);
            }

            // Reverse lights the reverse and stop lamps. It runs after the handbrake check, so
            // reversing keeps the stop lamps on even when the handbrake is released.
            if (car.gear < 0)
            {
                RBackSignal.gameObject.SetActive(true);
                LBackSignal.gameObject.SetActive(true);

                RStop.gameObject.SetActive(true);
                LStop.gameObject.SetActive(true);
            }
            else
            {
                RBackSignal.gameObject.SetActive(false);
                LBackSignal.gameObject.SetActive(false);
            }

            // Only one side blinks, and the opposite side's lamps are switched off. The hazard
            // blink (blinking true) suppresses both turn indicators.
            if (steerAxisStatic < 0 && blinking == false)
            {
                StartCoroutine(BlinkLeftSignal(0.35f));

                RSignal.gameObject.SetActive(false);
                RFrontSignal.gameObject.SetActive(false);
            }
            else if (steerAxisStatic > 0 && blinking == false)
            {
                StartCoroutine(BlinkRightSignal(0.35f));

                LSignal.gameObject.SetActive(false);
                LFrontSignal.gameObject.SetActive(false);
            }
            else if (!blinking && !noLight)
            {
                RSignal.gameObject.SetActive(false);
                LSignal.gameObject.SetActive(false);
                RFrontSignal.gameObject.SetActive(false);
                LFrontSignal.gameObject.SetActive(false);
            }
        }
    }

    /// <summary>
    /// The lamps come on, and signalTime is reset only after the fixed 0.5 s wait. So every call
    /// made during the wait also finds it at or below zero and switches the lamps on again. setTime
    /// sets only the length of the off countdown that follows.
    /// </summary>
    public virtual IEnumerator BlinkLeftSignal(float setTime)
    {
        if (signalTime <= 0)
        {
            LSignal.gameObject.SetActive(true);
            LFrontSignal.gameObject.SetActive(true);
            yield return new WaitForSeconds(0.5f);
            signalTime = setTime;
        }
        else
        {
            signalTime -= Time.deltaTime;
            LSignal.gameObject.SetActive(false);
            LFrontSignal.gameObject.SetActive(false);
        }
    }

    public virtual IEnumerator BlinkRightSignal(float setTime)
    {
        // Mirror of BlinkLeftSignal for the right lamps. It shares signalTime, so a left and a
        // right blink advance the same countdown.
        if (signalTime <= 0)
        {
            RSignal.gameObject.SetActive(true);
            RFrontSignal.gameObject.SetActive(true);
            yield return new WaitForSeconds(0.5f);
            signalTime = setTime;
        }
        else
        {
            signalTime -= Time.deltaTime;
            RSignal.gameObject.SetActive(false);
            RFrontSignal.gameObject.SetActive(false);
        }
    }

    public virtual IEnumerator BlinkSignal(float setTime)
    {
        // Set before the first yield, so the caller sees blinking true as soon as StartCoroutine
        // returns.
        blinking = true;
        if (signalTime <= 0)
        {
            RSignal.gameObject.SetActive(true);
            LSignal.gameObject.SetActive(true);
            RFrontSignal.gameObject.SetActive(true);
            LFrontSignal.gameObject.SetActive(true);
            yield return new WaitForSeconds(0.5f);
            signalTime = setTime;
        }
        else
        {
            signalTime -= Time.deltaTime;
            RSignal.gameObject.SetActive(false);
            LSignal.gameObject.SetActive(false);
            RFrontSignal.gameObject.SetActive(false);
            LFrontSignal.gameObject.SetActive(false);
        }
    }

    public virtual void Switch()
    {
        // Only isAcceleration is flipped. FixedUpdate checks buttonsControl and directionControl
        // first, so steering changes only when both are false. The handbrake choice in Update
        // follows this flag, but the buttons that Start showed or hid stay as they were.
        isAcceleration = !isAcceleration;
    }

    public virtual IEnumerator ShowBest()
    {
        bestScore.alpha = 1;
        // The text shows the drift score that was just stored as the new best.
        bestScore.text = "Your Best: +" + driftScore.ToString("n0");
        // WaitForSeconds follows Time.timeScale, so the label stays up for five seconds of game
        // time, and each call hides it five seconds after its own start.
        yield return new WaitForSeconds(5);
        bestScore.alpha = 0;
    }

    public virtual void Main()
    {
    }
}
