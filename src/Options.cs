/*
 * Runs the options screen: it fades in, lets the player move between a music slider, a sound
 * slider, a sign-in button, a credits button and a back button, and fades out to the main menu.
 * Update drives everything through the m_State switch, with one state for each fade, popup
 * animation, credits run and sign-in wait. Keyboard and gamepad input is read inside the states,
 * while touch input is handled first each frame by vTouchScreen and the press, move and release
 * handlers, which share m_NumPressTouch, m_Selection and the saved sprite state. Every button
 * action goes through OptionClick. Volumes live in StaticConstanc, are applied to the four audio
 * sources, and are written to PlayerPrefs when the screen is left.
 */
using UnityEngine;
using UnityEngine.UI;

public class Options : MonoBehaviour
{
    /// <summary>
    /// Local x range of the two slider knobs. Volume 0 maps to -150 and volume 1 to 233, a span of
    /// 383, so a volume of 0.5 puts the knob at -150 + 0.5 * 383 = 41.5.
    /// </summary>
    public const float POS_BUTTON_START = -150f;
    public const float POS_BUTTON_END = 233f;
    /// <summary>
    /// Seconds the credits run before closing on their own. Each line gets 3 seconds, so 27 seconds
    /// show nine lines: at t = 26.9 the index is (int)(26.9 / 3) * 2 + 1 = 17.
    /// </summary>
    public const float MAX_COUNT_CREDITS = 27f;

    /// <summary>
    /// Indices into m_Button and values of m_Selection. Indices 0 to 4 belong to the main screen
    /// and 5 to 6 to the sign-in retry popup.
    /// </summary>
    public const int BUTTON_MUSIC = 0;
    public const int BUTTON_SOUND = 1;
    public const int BUTTON_SIGNIN = 2;
    public const int BUTTON_CREDITS = 3;
    public const int BUTTON_BACK = 4;
    public const int BUTTON_OK = 5;
    public const int BUTTON_CANCEL = 6;

    /// <summary>
    /// Number of buttons that the interactable loops and touch hit tests walk over (BUTTON_CANCEL +
    /// 1). m_Button must hold at least this many entries, and M_BarPress must hold entries 0 and 1.
    /// </summary>
    private const int MAXSELECT = 7;

    /// <summary>
    /// Values of m_State, which picks the branch Update runs each frame. PLAYMODE is the idle menu,
    /// and the other states are transitions that end in PLAYMODE or in loading the main menu.
    /// </summary>
    private const int FADEINMODE = 0;
    private const int FADEOUTMODE = 1;
    private const int PLAYMODE = 2;
    private const int CREDITSMODE = 3;
    private const int BACKMODE = 4;
    private const int QUITINMODE = 5;
    private const int QUITOUTMODE = 6;
    private const int QUITMODE = 7;
    private const int SIGNINMODE = 8;
    private const int PRESSUPMODE = 9;
    /// <summary>
    /// Resource name of the text asset that holds the credits lines.
    /// </summary>
    private const string FILE_PATH = "text_en";

    public GameObject m_Cursor;
    public GameObject[] m_Button;
    /// <summary>
    /// Touch areas for the two sliders, indexed by BUTTON_MUSIC and BUTTON_SOUND, so a touch
    /// anywhere on a bar grabs its knob.
    /// </summary>
    public GameObject[] M_BarPress;
    public GameObject m_FadeFG;
    public GameObject m_PopUpCredits;
    public GameObject m_TextGObjCredits;
    public AudioSource m_Music;
    public AudioSource m_SfxClick;
    public AudioSource m_SfxBack;
    public AudioSource m_SfxTyping;
    public GameObject m_TextCheck;
    public GameObject m_TextCheckEnd;
    public GameObject m_LoadingScreen;
    public GameObject m_PopUpQuit;
    public GameObject m_PopUpQuit_Image;
    public GameObject m_PopUpQuit_Text;
    /// <summary>
    /// Sprite state of the touched button as it was before the press highlight was swapped in. It
    /// is restored on release, or whenever the finger slides off the button.
    /// </summary>
    SpriteState m_SaveSpriteState;

    /// <summary>
    /// Screen positions of the current touch. Update hit-tests m_PosMove against the held button to
    /// decide whether to keep the pressed look.
    /// </summary>
    Vector2 m_PosPress, m_PosMove, m_PosRelease;

    /// <summary>
    /// True from a touch Began until its Ended.
    /// </summary>
    bool m_TouchPress;
    int m_State;
    /// <summary>
    /// Index of the button held by a touch, or -1 when none is held. While it is -1, PLAYMODE and
    /// QUITMODE keep only m_Selection interactable.
    /// </summary>
    int m_NumPressTouch;
    /// <summary>
    /// Currently selected button index. It indexes m_Button every frame, so it must stay within 0
    /// to 6.
    /// </summary>
    int m_Selection;
    /// <summary>
    /// Button recorded when Submit went down. PRESSUPMODE acts only if the selection is still this
    /// button when Submit comes up.
    /// </summary>
    int m_CheckBtPress;
    bool m_CanSetSelect;
    /// <summary>
    /// Seconds since the last axis step. Steps need more than 0.3 s, which limits a held stick to
    /// about three steps a second.
    /// </summary>
    float m_SelectTime;
    bool m_BackSelect;
    float m_PressTime;
    /// <summary>
    /// Last button handled by OptionClick past its Submit check. FADEOUTMODE loads the main menu
    /// only when this is BUTTON_BACK.
    /// </summary>
    int m_NumPress;
    string[] m_TextCredits;
    /// <summary>
    /// Seconds since the credits opened.
    /// </summary>
    float m_CountCredits;
    /// <summary>
    /// Whether the credits popup was open when Back was pressed. BACKMODE uses it to choose between
    /// closing the credits and leaving the screen.
    /// </summary>
    bool m_CreditMode;
    /// <summary>
    /// Volume step for the next axis press. It grows by 0.02 with each step while the axis is held
    /// and resets when it is released.
    /// </summary>
    float m_SpeedVolume;
    bool m_ShowCheckSignIn;
    /// <summary>
    /// Selection held before the retry popup opened. It is only stored for indices below BUTTON_OK.
    /// </summary>
    int m_LastSelectFromQuit;

    // Use this for initialization
    void Start()
    {
        // Places both knobs from the stored volumes, using the same formula as the axis handlers,
        // so the sliders start where the last session left them.
        Vector2 pos = m_Button[Options.BUTTON_MUSIC].transform.localPosition;
        Vector2 pos2 = m_Button[Options.BUTTON_SOUND].transform.localPosition;

        pos.x = POS_BUTTON_START + (StaticConstanc.s_VolumeMusic * Mathf.Abs(POS_BUTTON_START - POS_BUTTON_END));
        m_Button[Options.BUTTON_MUSIC].transform.localPosition = pos;

        pos2.x = POS_BUTTON_START + (StaticConstanc.s_VolumeSound * Mathf.Abs(POS_BUTTON_START - POS_BUTTON_END));
        m_Button[Options.BUTTON_SOUND].transform.localPosition = pos2;
        m_Music.volume = StaticConstanc.s_VolumeMusic;
        m_SfxClick.volume = StaticConstanc.s_VolumeSound;
        m_SfxBack.volume = StaticConstanc.s_VolumeSound;
        m_SfxTyping.volume = StaticConstanc.s_VolumeSound;
        print(string.Empty + StaticConstanc.s_VolumeMusic + "," + StaticConstanc.s_VolumeSound);
        // Makes the fade overlay fully opaque so FADEINMODE can fade it out.
        Color color = m_FadeFG.GetComponent<Image>().color;
        color.a = 1f;
        m_FadeFG.GetComponent<Image>().color = color;
        m_State = FADEINMODE;
        m_Selection = BUTTON_MUSIC;
        m_NumPressTouch = -1;
        m_NumPress = -1;
        TextAsset ta = Resources.Load(FILE_PATH) as TextAsset;
        // Splits the credits into lines, then rebuilds each line with a newline after every
        // '+'-separated part. For example, "A+B" becomes "A\nB\n", and a line without '+' just
        // gains a trailing newline.
        m_TextCredits = ta.text.Split('\n');
        for (int i = 0; i < m_TextCredits.Length; i++)
        {
            string[] subStrings = m_TextCredits[i].Split('+');
            m_TextCredits[i] = string.Empty;
            for (int j = 0; j < subStrings.Length; j++)
            {
                m_TextCredits[i] += subStrings[j];
                m_TextCredits[i] += "\n";
            }
        }
        m_CountCredits = 0;
        // Playback resumes at StaticConstanc.s_TimeMusic, which the end of Update refreshes every
        // frame. The time is set after Play is called.
        m_Music.Play();
        m_Music.time = StaticConstanc.s_TimeMusic;
        m_CreditMode = false;
        m_SpeedVolume = 0.02f;
        m_LoadingScreen.SetActive(false);
        m_PopUpQuit_Text.GetComponent<Text>().text = "Cannot sign in. Try again?";
        m_Button[BUTTON_SIGNIN].SetActive(true);
    }

    // Update is called once per frame
    void Update()
    {
        // Stays true unless an animating state still had work to do this frame. The fade and popup
        // states switch state only when it is still true.
        bool check;
        check = true;
        // Touch handling runs first so that changes it makes to m_Selection and m_NumPressTouch
        // are seen by the state logic in the same frame.
        vTouchScreen();
        m_SelectTime += Time.deltaTime;
        m_PressTime += Time.deltaTime;

        m_TextCheck.SetActive(false);
        m_TextCheckEnd.SetActive(false);

        // The sign-in button's label tracks the authentication status every frame.
        if (GameConfig.Instance.Authenticated)
        {
            m_Button[Options.BUTTON_SIGNIN].GetComponent<Text>().text = "Connected";
        }
        else
        {
            m_Button[Options.BUTTON_SIGNIN].GetComponent<Text>().text = "Disconnected";
        }

        // Select button when input by keyboard
        UnityEngine.EventSystems.EventSystem.current.SetSelectedGameObject(m_Button[m_Selection]);

        switch (m_State)
        {
            case FADEINMODE:
                // Alpha drops by 4 per second, so a fade from 1 takes 0.25 s. The switch to
                // PLAYMODE comes on the frame after alpha reaches 0. For example, from 0.05 with a
                // 0.016 s frame, alpha goes to -0.014, is clamped to 0 and check is false; on the
                // next frame alpha is already 0, so the overlay is hidden.
                Color color = m_FadeFG.GetComponent<Image>().color;
                if (color.a > 0f)
                {
                    color.a -= Time.deltaTime * 4f;
                    check = false;
                }

                if (color.a <= 0)
                {
                    color.a = 0;
                }

                m_FadeFG.GetComponent<Image>().color = color;

                if (check)
                {
                    m_State = PLAYMODE;
                    m_FadeFG.SetActive(false);
                }
                break;

            case PLAYMODE:
                // Starts sign-in when s_StartGame was set (by the sign-in button or by OK in the
                // retry popup) and the user is not authenticated. s_CheckSignin is raised before
                // Authenticate, and SIGNINMODE waits for it to drop. Clearing s_StartGame makes
                // this fire only once.
                if (!GameConfig.Instance.Authenticated && StaticConstanc.s_StartGame)
                {
                    GameConfig.s_CheckSignin = true;
                    m_State = SIGNINMODE;
                    GameConfig.Instance.Authenticate();
                    StaticConstanc.s_StartGame = false;
                }

                // A negative vertical axis moves to the next index and wraps from BUTTON_BACK to
                // BUTTON_MUSIC, while a positive one moves back and wraps the other way. Only
                // indices 0 to 4 can be reached here.
                if (Input.GetAxis("Vertical") <= -0.1)
                {
                    if (m_SelectTime > 0.3f)
                    {
                        if (m_Selection < BUTTON_BACK)
                        {
                            m_Selection += 1;
                        }
                        else
                        {
                            m_Selection = BUTTON_MUSIC;
                        }
                        m_SelectTime = 0f;
                        m_SfxTyping.Play();
                        print("-1 m_Selection=" + m_Selection);
                    }
                }
                else if (Input.GetAxis("Vertical") >= 0.1)
                {
                    if (m_SelectTime > 0.3f)
                    {
                        if (m_Selection > BUTTON_MUSIC)
                        {
                            m_Selection -= 1;
                        }
                        else
                        {
                            m_Selection = BUTTON_BACK;
                        }
                        m_SelectTime = 0f;
                        m_SfxTyping.Play();
                        print("1 m_Selection=" + m_Selection);
                    }
                }
                else if (Input.GetAxis("Horizontal") <= -0.1)
                {
                    // Left lowers the selected slider's volume by a growing step. From 0.5, three
                    // held steps of 0.02, 0.04 and 0.06 give 0.38. The result is clamped at 0 and
                    // the knob is moved to match. At 0 no step is taken and no sound plays.
                    if (m_SelectTime > 0.3f)
                    {
                        if (m_Selection == BUTTON_MUSIC && StaticConstanc.s_VolumeMusic > 0)
                        {
                            StaticConstanc.s_VolumeMusic -= m_SpeedVolume;
                            m_SpeedVolume += 0.02f;
                            if (StaticConstanc.s_VolumeMusic < 0)
                            {
                                StaticConstanc.s_VolumeMusic = 0;
                            }
                            m_Music.volume = StaticConstanc.s_VolumeMusic;

                            m_SelectTime = 0f;
                            m_SfxTyping.Play();

                            Vector2 pos = m_Button[m_Selection].transform.localPosition;
                            pos.x = POS_BUTTON_START + (StaticConstanc.s_VolumeMusic * Mathf.Abs(POS_BUTTON_START - POS_BUTTON_END));
                            m_Button[m_Selection].transform.localPosition = pos;
                        }
                        else if (m_Selection == BUTTON_SOUND && StaticConstanc.s_VolumeSound > 0)
                        {
                            StaticConstanc.s_VolumeSound -= m_SpeedVolume;
                            m_SpeedVolume += 0.02f;
                            if (StaticConstanc.s_VolumeSound < 0)
                            {
                                StaticConstanc.s_VolumeSound = 0;
                            }
                            m_SfxClick.volume = StaticConstanc.s_VolumeSound;
                            m_SfxBack.volume = StaticConstanc.s_VolumeSound;
                            m_SfxTyping.volume = StaticConstanc.s_VolumeSound;
                            m_SelectTime = 0f;
                            m_SfxTyping.Play();

                            Vector2 pos = m_Button[m_Selection].transform.localPosition;
                            pos.x = POS_BUTTON_START + (StaticConstanc.s_VolumeSound * Mathf.Abs(POS_BUTTON_START - POS_BUTTON_END));
                            m_Button[m_Selection].transform.localPosition = pos;
                        }
                    }
                }
                else if (Input.GetAxis("Horizontal") >= 0.1)
                {
                    // Right mirrors the left branch, raising the volume and clamping it at 1.
                    if (m_SelectTime > 0.3f)
                    {
                        if (m_Selection == BUTTON_MUSIC && StaticConstanc.s_VolumeMusic < 1)
                        {
                            StaticConstanc.s_VolumeMusic += m_SpeedVolume;
                            m_SpeedVolume += 0.02f;
                            if (StaticConstanc.s_VolumeMusic > 1)
                            {
                                StaticConstanc.s_VolumeMusic = 1;
                            }
                            m_Music.volume = StaticConstanc.s_VolumeMusic;

                            m_SelectTime = 0f;
                            m_SfxTyping.Play();

                            Vector2 pos = m_Button[m_Selection].transform.localPosition;
                            pos.x = POS_BUTTON_START + (StaticConstanc.s_VolumeMusic * Mathf.Abs(POS_BUTTON_START - POS_BUTTON_END));
                            m_Button[m_Selection].transform.localPosition = pos;
                        }
                        else if (m_Selection == BUTTON_SOUND && StaticConstanc.s_VolumeSound < 1)
                        {
                            StaticConstanc.s_VolumeSound += m_SpeedVolume;
                            m_SpeedVolume += 0.02f;
                            if (StaticConstanc.s_VolumeSound > 1)
                            {
                                StaticConstanc.s_VolumeSound = 1;
                            }
                            m_SfxClick.volume = StaticConstanc.s_VolumeSound;
                            m_SfxBack.volume = StaticConstanc.s_VolumeSound;
                            m_SfxTyping.volume = StaticConstanc.s_VolumeSound;
                            m_SelectTime = 0f;
                            m_SfxTyping.Play();

                            Vector2 pos = m_Button[m_Selection].transform.localPosition;
                            pos.x = POS_BUTTON_START + (StaticConstanc.s_VolumeSound * Mathf.Abs(POS_BUTTON_START - POS_BUTTON_END));
                            m_Button[m_Selection].transform.localPosition = pos;
                        }
                    }
                }
                else
                {
                    // With no axis input, the step returns to its starting size.
                    m_SpeedVolume = 0.02f;
                }

                // Applied every frame because touch dragging in vTouchMove only writes the
                // StaticConstanc volumes, not the audio sources.
                m_Music.volume = StaticConstanc.s_VolumeMusic;
                m_SfxClick.volume = StaticConstanc.s_VolumeSound;
                m_SfxBack.volume = StaticConstanc.s_VolumeSound;
                m_SfxTyping.volume = StaticConstanc.s_VolumeSound;

                // Cursor y for rows 0 to 3. The cursor is hidden when Back is selected.
                if (m_Selection < BUTTON_BACK)
                {
                    int[] pos = new int[BUTTON_BACK] { 100, 30, -40, -110 };
                    Vector2 pos2 = m_Cursor.transform.localPosition;
                    pos2.y = pos[m_Selection];
                    m_Cursor.transform.localPosition = pos2;
                    m_Cursor.SetActive(true);
                }
                else
                {
                    m_Cursor.SetActive(false);
                }

                // While a touch holds a button, the pressed sprite shows only while the finger is
                // over it.
                if (m_TouchPress && m_NumPressTouch > -1)
                {
                    RectTransform _rect = m_Button[m_NumPressTouch].GetComponent<RectTransform>();
                    Rect _screenRect = StaticConstanc.GetScreenRect(_rect);

                    if (StaticConstanc.IsInRect(m_PosMove, _screenRect))
                    {
                        SpriteState _state = m_Button[m_NumPressTouch].GetComponent<Button>().spriteState;
                        _state.highlightedSprite = m_SaveSpriteState.pressedSprite;
                        m_Button[m_NumPressTouch].GetComponent<Button>().spriteState = _state;
                    }
                    else
                    {
                        m_Button[m_NumPressTouch].GetComponent<Button>().spriteState = m_SaveSpriteState;
                    }
                }
                else if (m_NumPressTouch == -1)
                {
                    for (int i = 0; i < MAXSELECT; i++)
                    {
                        if (i == m_Selection)
                        {
                            m_Button[i].GetComponent<Button>().interactable = true;
                        }
                        else
                        {
                            m_Button[i].GetComponent<Button>().interactable = false;
                        }
                    }
                }

                // Back
                if (Input.GetKeyUp(KeyCode.Escape) || Input.GetKeyUp(KeyCode.Home) || Input.GetButtonUp("Back"))
                {
                    OptionClick(BUTTON_BACK);
                }
                // Because Submit is down this frame, OptionClick only records the press and
                // switches to PRESSUPMODE. The action happens on release.
                if (Input.GetButtonDown("Submit") && m_Selection > -1)
                {
                    OptionClick(m_Selection);
                }
                break;

            case CREDITSMODE:
                if (m_CountCredits < MAX_COUNT_CREDITS)
                {
                    m_CountCredits += Time.deltaTime;
                    float alpha = 1;
                    if ((int)m_CountCredits % 3 == 0)
                    {
                        alpha = m_CountCredits % 1;
                    }
                    else if ((int)m_CountCredits % 3 == 2)
                    {
                        alpha = 1 - (m_CountCredits % 1);
                    }

                    int num = (int)(m_CountCredits / 3);
                    num *= 2;
                    num += 1;
                    if (num <= 17)
                    {
                        m_TextGObjCredits.GetComponent<Text>().text = m_TextCredits[num];
                        Color color1 = m_TextGObjCredits.GetComponent<Text>().color;
                        color1.a = alpha;
                        m_TextGObjCredits.GetComponent<Text>().color = color1;
                    }
                }
                else
                {
                    // After 27 seconds the credits close as if Back were pressed.
                    OptionClick(BUTTON_BACK);
                }
                // Back
                if (Input.GetKeyUp(KeyCode.Escape) || Input.GetKeyUp(KeyCode.Home) || Input.GetButtonUp("Back"))
                {
                    OptionClick(BUTTON_BACK);
                }
                // m_Selection was set to BUTTON_BACK when the credits opened, and touch can pick
                // only Back here, so Submit also closes the credits.
                if (Input.GetButtonDown("Submit") && m_Selection > -1)
                {
                    OptionClick(m_Selection);
                }
                print("m_Selection=" + m_Selection);
                break;

            // Runs for a single frame. With the credits open it closes them and selects Credits
            // again. Otherwise it saves both volumes under the VolumeMusic and VolumeSound
            // PlayerPrefs keys and starts the fade-out.
            case BACKMODE:
                print("m_CreditMode=" + m_CreditMode);
                if (m_CreditMode)
                {
                    m_State = PLAYMODE;
                    m_PopUpCredits.SetActive(false);
                    m_CreditMode = false;
                    m_Selection = BUTTON_CREDITS;
                }
                else
                {
                    m_State = FADEOUTMODE;
                    m_FadeFG.SetActive(true);

                    PlayerPrefs.SetFloat("VolumeMusic", StaticConstanc.s_VolumeMusic);
                    PlayerPrefs.SetFloat("VolumeSound", StaticConstanc.s_VolumeSound);
                    PlayerPrefs.Save();

                    print(string.Empty + StaticConstanc.s_VolumeMusic + "," + StaticConstanc.s_VolumeSound);
                }
                break;

            // Alpha rises by 4 per second. Once it is full and the last action was Back, the
            // MainMenu scene is loaded.
            case FADEOUTMODE:
                Color color2 = m_FadeFG.GetComponent<Image>().color;
                if (color2.a < 1f)
                {
                    color2.a += Time.deltaTime * 4f;
                    check = false;
                }

                if (color2.a >= 1)
                {
                    color2.a = 1;
                }

                m_FadeFG.GetComponent<Image>().color = color2;
                if (check && m_NumPress == BUTTON_BACK)
                {
                    Application.LoadLevel("MainMenu");
                }
                break;

            case QUITINMODE:
                // Grows the popup by 8 per second on both axes, which takes 0.125 s from 0, then
                // hands control to QUITMODE. Both axes are clamped separately.
                Vector3 scale = m_PopUpQuit_Image.transform.localScale;
                if (scale.x < 1)
                {
                    scale.x += Time.deltaTime * 8;
                    scale.y += Time.deltaTime * 8;
                    check = false;
                }

                if (scale.x >= 1)
                {
                    scale.x = 1;
                }

                if (scale.y >= 1)
                {
                    scale.y = 1;
                }

                m_PopUpQuit_Image.transform.localScale = scale;
                if (check)
                {
                    m_State = QUITMODE;
                }
                break;

            case QUITOUTMODE:
                // Shrinks the popup to 0. When it is done, a selection of OK sets s_StartGame so
                // that PLAYMODE retries sign-in on the next frame. Either way the selection moves
                // to the sign-in button.
                scale = m_PopUpQuit_Image.transform.localScale;
                if (scale.x > 0)
                {
                    scale.x -= Time.deltaTime * 8;
                    scale.y -= Time.deltaTime * 8;
                    check = false;
                }

                if (scale.x <= 0)
                {
                    scale.x = 0;
                }

                if (scale.y <= 0)
                {
                    scale.y = 0;
                }

                m_PopUpQuit_Image.transform.localScale = scale;
                if (check)
                {
                    if (m_Selection == BUTTON_OK)
                    {
                        StaticConstanc.s_StartGame = true;
                    }
                    m_State = PLAYMODE;
                    m_Selection = BUTTON_SIGNIN;
                    m_PopUpQuit.SetActive(false);
                }
                break;

            case QUITMODE:
                // In the popup, left and right both just toggle between OK and Cancel.
                if (Input.GetAxis("Horizontal") <= -0.1)
                {
                    if (m_SelectTime > 0.3f)
                    {
                        if (m_Selection == BUTTON_OK)
                        {
                            m_Selection = BUTTON_CANCEL;
                        }
                        else
                        {
                            m_Selection = BUTTON_OK;
                        }
                        m_SelectTime = 0f;
                        m_SfxTyping.Play();
                    }
                }
                else if (Input.GetAxis("Horizontal") >= 0.1)
                {
                    if (m_SelectTime > 0.3f)
                    {
                        if (m_Selection == BUTTON_OK)
                        {
                            m_Selection = BUTTON_CANCEL;
                        }
                        else
                        {
                            m_Selection = BUTTON_OK;
                        }
                        m_SelectTime = 0f;
                        m_SfxTyping.Play();
                    }
                }

                if (m_TouchPress && m_NumPressTouch > -1)
                {
                    RectTransform _rect = m_Button[m_NumPressTouch].GetComponent<RectTransform>();
                    Rect _screenRect = StaticConstanc.GetScreenRect(_rect);

                    if (StaticConstanc.IsInRect(m_PosMove, _screenRect))
                    {
                        SpriteState _state = m_Button[m_NumPressTouch].GetComponent<Button>().spriteState;
                        _state.highlightedSprite = m_SaveSpriteState.pressedSprite;
                        m_Button[m_NumPressTouch].GetComponent<Button>().spriteState = _state;
                    }
                    else
                    {
                        m_Button[m_NumPressTouch].GetComponent<Button>().spriteState = m_SaveSpriteState;
                    }
                }
                else if (m_NumPressTouch == -1)
                {
                    for (int i = 0; i < MAXSELECT; i++)
                    {
                        if (i == m_Selection)
                        {
                            m_Button[i].GetComponent<Button>().interactable = true;
                        }
                        else
                        {
                            m_Button[i].GetComponent<Button>().interactable = false;
                        }
                    }
                }

                // Back
                if (Input.GetKeyUp(KeyCode.Escape) || Input.GetKeyUp(KeyCode.Home) || Input.GetButtonUp("Back"))
                {
                    // The back keys act as Cancel in the popup.
                    OptionClick(BUTTON_CANCEL);
                }
                if (Input.GetButtonDown("Submit") && m_Selection > -1)
                {
                    OptionClick(m_Selection);
                }
                break;

            case SIGNINMODE:
                // While GameConfig.s_CheckSignin stays true, the overlay is held at half alpha
                // under the loading screen. Once it drops, the overlay and loading screen are
                // hidden. If the user is still not authenticated, the retry popup opens with
                // Cancel preselected, and the earlier main-screen selection is remembered.
                m_FadeFG.SetActive(true);
                m_LoadingScreen.SetActive(true);

                m_ShowCheckSignIn = false;
                color = m_FadeFG.GetComponent<Image>().color;
                if (GameConfig.s_CheckSignin)
                {
                    color.a = 0.5f;
                }
                else
                {
                    color.a = 1;
                }
                m_FadeFG.GetComponent<Image>().color = color;
                if (!GameConfig.s_CheckSignin)
                {
                    m_FadeFG.SetActive(false);
                    m_State = PLAYMODE;
                    m_LoadingScreen.SetActive(false);
                    if (!GameConfig.Instance.Authenticated)
                    {
                        m_State = QUITINMODE;
                        if (m_Selection < BUTTON_OK)
                        {
                            m_LastSelectFromQuit = m_Selection;
                        }
                        m_Selection = BUTTON_CANCEL;
                        m_SfxClick.Play();
                        m_PopUpQuit.SetActive(true);
                        m_ShowCheckSignIn = true;
                        m_PopUpQuit_Text.GetComponent<Text>().text = "Cannot sign in. Try again?";
                    }
                }

                // Every button is disabled while the loading screen is visible and enabled again
                // once it is hidden. This walks the whole m_Button array.
                for (int i = 0; i < m_Button.Length; i++)
                {
                    m_Button[i].GetComponent<Button>().interactable = !m_LoadingScreen.activeSelf;
                }
                break;

            case PRESSUPMODE:
                // Waits for Submit to be released. The state is reset to PLAYMODE before the call,
                // so a state set by OptionClick (credits, back, popup close) wins. Nothing happens
                // if the selection changed since the press.
                if (Input.GetButtonUp("Submit"))
                {
                    m_State = PLAYMODE;
                    if (m_Selection > -1 && m_CheckBtPress == m_Selection)
                    {
                        OptionClick(m_Selection);
                    }
                    print(string.Empty + m_CheckBtPress + "," + m_Selection);
                }
                break;
        }
        // Stores the playback position every frame so that Start can resume from it.
        StaticConstanc.s_TimeMusic = m_Music.time;
    }

    /// <summary>
    /// Adds Speed to the shared music volume and caps it at 1, then applies it to m_Music. It
    /// restarts the 0.3 s step timer and moves the button at m_Selection to the matching knob x.
    /// </summary>
    public void vMoveBtVolume(int numBt, int Speed)
    {
        StaticConstanc.s_VolumeMusic += Speed;
        if (StaticConstanc.s_VolumeMusic > 1)
        {
            StaticConstanc.s_VolumeMusic = 1;
        }
        m_Music.volume = StaticConstanc.s_VolumeMusic;

        m_SelectTime = 0f;
        m_SfxTyping.Play();

        Vector2 pos = m_Button[m_Selection].transform.localPosition;
        pos.x = POS_BUTTON_START + (StaticConstanc.s_VolumeMusic * Mathf.Abs(POS_BUTTON_START - POS_BUTTON_END));
        m_Button[m_Selection].transform.localPosition = pos;
    }

    /// <summary>
    /// Single handler for button actions, reached from Update's key checks and from touch release.
    /// It does nothing during the fades. When Submit went down this frame it only records the
    /// button and defers the action to PRESSUPMODE; otherwise it plays a sound, records m_NumPress
    /// and acts on the button.
    /// </summary>
    public void OptionClick(int num)
    {
        print("OptionClick=" + num);
        if (m_State == FADEOUTMODE || m_State == FADEINMODE)
        {
            return;
        }

        if (Input.GetButtonDown("Submit"))
        {
            m_State = PRESSUPMODE;
            m_CheckBtPress = num;
            m_Selection = num;
            return;
        }

        if (num != BUTTON_BACK)
        {
            m_SfxClick.Play();
        }
        else
        {
            m_SfxBack.Play();
        }

        m_NumPress = num;
        switch (num)
        {
            // The slider buttons have no click action, since their volume changes happen while
            // dragging or on the axes.
            case BUTTON_MUSIC:
                break;

            case BUTTON_SOUND:
                break;

            // When signed out, this sets the flag that PLAYMODE reads on the next frame to enter
            // SIGNINMODE. When signed in, it signs out instead.
            case BUTTON_SIGNIN:
                if (!GameConfig.Instance.Authenticated)
                {
                    StaticConstanc.s_StartGame = true;
                }
                else
                {
                    GameConfig.Instance.SignOut();
                }
                break;

            case BUTTON_CREDITS:
                // Back is selected and made interactable directly because the CREDITSMODE branch
                // never runs the interactable loop.
                m_State = CREDITSMODE;
                m_CountCredits = 0;
                m_Selection = BUTTON_BACK;
                m_Button[m_Selection].GetComponent<Button>().interactable = true;
                m_PopUpCredits.SetActive(true);
                break;

            case BUTTON_BACK:
                // The guard keeps a second Back during BACKMODE from capturing m_CreditMode again.
                if (m_State != BACKMODE)
                {
                    m_CreditMode = m_PopUpCredits.activeSelf;
                    m_State = BACKMODE;
                    print("BUTTON_BACK " + m_CreditMode);
                }
                break;

            // OK and Cancel both start the shrink animation and lock the popup buttons.
            // QUITOUTMODE reads m_Selection to decide whether to retry.
            case BUTTON_OK:
                m_State = QUITOUTMODE;
                m_Button[BUTTON_OK].GetComponent<Button>().interactable = false;
                m_Button[BUTTON_CANCEL].GetComponent<Button>().interactable = false;
                break;

            case BUTTON_CANCEL:
                m_State = QUITOUTMODE;
                m_Button[BUTTON_OK].GetComponent<Button>().interactable = false;
                m_Button[BUTTON_CANCEL].GetComponent<Button>().interactable = false;
                break;
        }
    }

    void vTouchScreen()
    {
        // Each touch is passed to the handler for its phase, in order. All touches share the same
        // fields, and the Stationary and Canceled phases change nothing.
        for (int i = 0; i < Input.touchCount; i++)
        {
            Touch _touch = Input.GetTouch(i);
            switch (_touch.phase)
            {
                case TouchPhase.Began:
                    vTouchPress(_touch.position);
                    break;

                case TouchPhase.Moved:
                    vTouchMove(_touch.position);
                    break;

                case TouchPhase.Stationary:
                    break;

                case TouchPhase.Ended:
                    vTouchRelease(_touch.position);
                    break;

                case TouchPhase.Canceled:
                    break;

            }
        }
    }

    // Touch screen

    void vTouchPress(Vector2 position)
    {
        // Hit-tests the indices 0 to 6 in order and grabs the first one that is allowed. The
        // sliders are tested against their bar rects, and the other buttons against their own
        // rects. m_TouchPress is set even when nothing is hit.
        print("vTouchPress=" + position);
        m_PosPress = position;
        m_PosMove = m_PosPress;

        m_TouchPress = true;
        for (int i = 0; i < MAXSELECT; i++)
        {
            RectTransform _rect;
            if (i == BUTTON_MUSIC || i == BUTTON_SOUND)
            {
                _rect = M_BarPress[i].GetComponent<RectTransform>();
            }
            else
            {
                _rect = m_Button[i].GetComponent<RectTransform>();
            }
            Rect _screenRect = StaticConstanc.GetScreenRect(_rect);

            if (StaticConstanc.IsInRect(position, _screenRect))
            {
                // While the credits are showing, only the Back button reacts to touch; while the
                // popup is up, only its OK and Cancel, and nothing while signing in.
                if ((m_State != CREDITSMODE || i == BUTTON_BACK) && m_State != SIGNINMODE && (i >= BUTTON_OK) == m_PopUpQuit.activeSelf)
                {
                    // Saves the sprite state, then shows the pressed sprite as the highlighted one
                    // as press feedback.
                    m_SaveSpriteState = m_Button[i].GetComponent<Button>().spriteState;
                    SpriteState _state = m_Button[i].GetComponent<Button>().spriteState;
                    _state.highlightedSprite = m_SaveSpriteState.pressedSprite;
                    m_Button[i].GetComponent<Button>().spriteState = _state;

                    m_NumPressTouch = i;
                    m_Selection = i;

                    // Only the touched button stays interactable while it is held.
                    for (int j = 0; j < MAXSELECT; j++)
                    {
                        if (j != i)
                        {
                            m_Button[j].GetComponent<Button>().interactable = false;
                        }
                    }

                    m_Button[i].GetComponent<Button>().interactable = true;

                    // Touching a slider bar moves its knob straight to the finger.
                    if (i == BUTTON_MUSIC || i == BUTTON_SOUND)
                    {
                        vTouchMove(position);
                    }

                    return;
                }
            }
        }

    }

    void vTouchMove(Vector2 position)
    {
        // For a held slider, the screen x is turned into knob local x by taking the screen centre
        // as 0 with one pixel per unit. The result is clamped to the knob range and turned into a
        // volume: a touch 41.5 px right of centre gives (41.5 + 150) / 383 = 0.5. The audio
        // sources pick the new volume up in PLAYMODE.
        print("vTouchMove=" + position);
        m_PosMove = position;
        if (m_NumPressTouch == BUTTON_MUSIC || m_NumPressTouch == BUTTON_SOUND)
        {
            Vector2 pos = m_Button[m_NumPressTouch].transform.localPosition;
            pos.x = position.x - Screen.width / 2;

            if (pos.x < POS_BUTTON_START)
            {
                pos.x = POS_BUTTON_START;
            }
            else if (pos.x > POS_BUTTON_END)
            {
                pos.x = POS_BUTTON_END;
            }

            m_Button[m_NumPressTouch].transform.localPosition = pos;

            if (m_NumPressTouch == BUTTON_MUSIC)
            {
                StaticConstanc.s_VolumeMusic = (pos.x - POS_BUTTON_START) / Mathf.Abs(POS_BUTTON_START - POS_BUTTON_END);
            }
            else if (m_NumPressTouch == BUTTON_SOUND)
            {
                StaticConstanc.s_VolumeSound = (pos.x - POS_BUTTON_START) / Mathf.Abs(POS_BUTTON_START - POS_BUTTON_END);
            }
        }
    }

    void vTouchRelease(Vector2 position)
    {
        // Restores the sprite and ends the hold. The button fires only if the finger lifted inside
        // its rect, except for sliders, which always pass. Setting m_NumPressTouch back to -1 lets
        // Update return to keyboard-driven interactable handling.
        print("vTouchRelease=" + position);
        m_PosRelease = position;
        m_PosPress = m_PosMove;

        // A release without a grabbed button only clears the touch flag and timer.
        if (m_NumPressTouch < 0)
        {
            m_TouchPress = false;
            m_PressTime = 0f;
            return;
        }

        m_Button[m_NumPressTouch].GetComponent<Button>().spriteState = m_SaveSpriteState;

        m_TouchPress = false;
        RectTransform _rect = m_Button[m_NumPressTouch].GetComponent<RectTransform>();
        Rect _screenRect = StaticConstanc.GetScreenRect(_rect);

        if (StaticConstanc.IsInRect(position, _screenRect) || m_NumPressTouch == BUTTON_MUSIC || m_NumPressTouch == BUTTON_SOUND)
        {
            OptionClick(m_NumPressTouch);
        }
        print(position);

        m_NumPressTouch = -1;
        m_PressTime = 0f;
    }
}
