/*
 * Runs one game scene as a per-frame state machine held in m_State. The states cover fading in,
 * play, pause with a confirmation popup, time-up, an offer to watch an ad for more time, and
 * fading out to the main menu or another level. Touch input (vTouchScreen, vTouchPress,
 * vTouchRelease) and controller input (axes, Submit, Back) both end in the same click handlers,
 * and those handlers mostly just change m_State and m_Selection for Update to act on. Score, time
 * left, answer counts and sound requests live in static fields of StaticConstanc and ObjectReal,
 * shared with other scripts. This class counts the timer down, refreshes the HUD, plays the
 * requested sounds, and swaps the shown object and shadow when ObjectReal.s_EndObject is set;
 * GameConfig handles ad setup, display and results.
 */
using System;
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.Advertisements;

public class GameControl : MonoBehaviour
{
	//Hash Mode
	const int FADEINMODE = 0;
	/// <summary>
	/// Values of m_State; they are only compared for equality in the switch in Update and the touch
	/// checks.
	/// </summary>
	const int FADEOUTMODE = 1;
	const int STARTMODE = 2;
	const int ENDMODE = 3;
	const int PLAYMODE = 4;
	const int PAUSEMODE = 5;
	const int TIMEUPMODE = 6;
	const int QUITINMODE = 7;
	const int QUITOUTMODE = 8;
	const int QUITMODE = 9;
	const int FADEINADMODE = 10;
	const int FADEOUTADMODE = 11;
	const int ADMODE = 12;
	const int WAITADMODE = 13;
	const int PRESSUPMODE = 14;
	/// <summary>
	/// Number of object/shadow prefabs in play. It is the exclusive upper bound of Random.Range and
	/// the length of m_CheckItem, so objects01 and shadows01 need at least this many entries.
	/// </summary>
	const int SUM_OBJECT = 20;
	/// <summary>
	/// The answer and score popups at the end of Update animate only while their counters are below
	/// this value, so setting a counter to 3 stops its popup.
	/// </summary>
	const int MAX_ANSWER_TIME = 3;
	/// <summary>
	/// Indices into m_Button. The order matters: vTouchPress treats every index below BUTTON_HOME
	/// as a pause-menu button, pause navigation wraps from RESUME to MAINMENU, and OK/CANCEL and
	/// AD/BACKMENU are checked as contiguous ranges.
	/// </summary>
	const int BUTTON_RESUME = 0;
	const int BUTTON_RESTART = 1;
	const int BUTTON_MAINMENU = 2;
	const int BUTTON_HOME = 3;
	const int BUTTON_AD = 4;
	const int BUTTON_BACKMENU = 5;
	const int BUTTON_OK = 6;
	const int BUTTON_CANCEL = 7;
	const int SUM_BUTTON = 8;
	/// <summary>
	/// Loops use MAXSELECT, MAXSELECT + 1 and MAXSELECT + 2 as bounds, so they cover indices 0-5,
	/// 0-6 and 0-7 of m_Button.
	/// </summary>
	const int MAXSELECT = 6;
	/// <summary>
	/// Alpha change per second for every fade. At 4, a full fade from 1 to 0 takes about 0.25 s.
	/// </summary>
	const float SPEED = 4f;
	/// <summary>
	/// Seconds the time-up banner waits before it accepts input or offers the ad.
	/// </summary>
	const float MAX_COUNT_TIME_UP = 3f;
	/// <summary>
	/// Seconds WAITADMODE waits for an ad to become ready before showing the failure popup.
	/// </summary>
	const float MAX_COUNT_DISCONNECT = 30f;

	const string TEXT_MAINMENU_QUIT = "Do you want to quit the game?";
	const string TEXT_RESTART_QUIT = "Do you want to restart the game?";

	const string TEXT_AD_FAILED = "The ad failed to be shown.";

	const string TEXT_AD_SKIP = "The ad was skipped.";

	/// <summary>
	/// Spawn point shared by each object clone and its shadow clone.
	/// </summary>
	public Transform Position;//position create objects

	//private
	private int m_State;
	/// <summary>
	/// Only used in Start to set the popup root's scale to 1.
	/// </summary>
	private float m_QuitScale;

	//public
	public int m_NumObject;
	/// <summary>
	/// Counts object swaps in which the new index differs from the old one. At 6, PLAYMODE loads
	/// another level.
	/// </summary>
	public int m_NumChange;
	public int m_NumState;
	public GameObject[] objects01;//Objects
	public GameObject[] shadows01;//Shadows
	/// <summary>
	/// Marks object indices already used in this scene so the picker in PLAYMODE skips them.
	/// </summary>
	public bool[] m_CheckItem;

	//private Game - Object
	private GameObject currentObj;//Current Objects
	private GameObject currentshadows;//Current shadows

	//Public HUD
	public GameObject m_BarTime;
	public GameObject m_TextScore;//Show Score
	public GameObject m_TextPuzzle;
	public GameObject m_TextBonus;
	public GameObject m_AllMenu;
	public GameObject m_TextShowScore;
	public GameObject[] m_Button;
	public GameObject m_FadeFG;
	public GameObject m_FastTime;
	public GameObject m_TimeUp;
	public AudioSource[] m_Sfx;
	public AudioSource m_Music;
	public GameObject m_TextCheck;
	public GameObject m_TextCheckEnd;
	public GameObject m_PopUpQuit;
	public GameObject m_PopUpQuit_Image;
	public GameObject m_PopUpQuit_Text;
	public GameObject m_AllBtAd;
	public GameObject m_ScreenLoading;

	//private HUD
	private GameObject m_LastSelect;
	private Text m_SetTextScore;
	private Text m_SetTextPuzzle;
	private Text m_SetTextBonus;
	private Text m_SetTextShowScore;
	private bool m_ShowMenu;
	private Vector3 m_ScaleBartime;
	private float m_CountAnswer; //Count Answer
	private bool m_CanSetSelect;
	private float m_StartTime;
	/// <summary>
	/// Seconds since the time-up banner became opaque, capped at MAX_COUNT_TIME_UP.
	/// </summary>
	private float m_CountTimeUp;
	private bool m_CalShadow;
	/// <summary>
	/// Time since the last axis step. A step is accepted only after 0.3 s, which limits a held
	/// stick to about three moves per second.
	/// </summary>
	private float m_SelectTime;
	private bool m_BackSelect;
	private float m_PressTime;
	/// <summary>
	/// Seconds spent in WAITADMODE, compared with MAX_COUNT_DISCONNECT.
	/// </summary>
	private float m_CountDisconnect;
	private Vector3 m_SizeText;
	private Vector2 m_PosPress;
	private Vector2 m_PosMove;
	private Vector2 m_PosRelease;
	private bool m_TouchPress;
	/// <summary>
	/// Request set by AdClick and cleared once vShowAdvertisement is called, so each click shows
	/// the ad at most once.
	/// </summary>
	private bool m_SetShowAds;
	/// <summary>
	/// Index of the highlighted button in m_Button. Submit is handled only while it is above -1.
	/// </summary>
	private int m_Selection;
	/// <summary>
	/// Button held by the current touch, or -1 when no touch started on a valid button.
	/// </summary>
	private int m_NumPressTouch;
	/// <summary>
	/// Button chosen on the Submit-down frame. PRESSUPMODE fires it on release only if the
	/// selection still matches.
	/// </summary>
	private int m_CheckBtPress;
	/// <summary>
	/// Sprite state of the touched button before its highlight was swapped to the pressed sprite;
	/// restored on release or when the finger drags off.
	/// </summary>
	private SpriteState m_SaveSpriteState;
	/// <summary>
	/// Selection when the popup opened. MenuOk uses it to pick the action (main menu, restart or
	/// failed ad), and MenuCancel restores it.
	/// </summary>
	private int m_LastSelectFromQuit;
	// Use this for initialization
	void Start ()
	{
		// Random.Range with int arguments excludes the upper bound, so the first object index is
		// 0-19.
		int num = UnityEngine.Random.Range(0,SUM_OBJECT);
		m_NumObject = num;
		// A fresh array on each scene load, with only the first object marked as used.
		m_CheckItem = new bool[SUM_OBJECT];
		for(int i = 0;i<SUM_OBJECT;i++) {
			m_CheckItem[i] = false;
		}
		m_CheckItem[num] = true;
		//initial Shadows
		currentshadows = Instantiate(shadows01[num],Position.position,Position.rotation) as GameObject;
		currentObj = Instantiate(objects01[num], Position.position, Position.rotation) as GameObject;//Clone Object
		ObjectReal currentop = currentObj.GetComponent<ObjectReal>();
		m_CalShadow = true;
		if(currentop != null) {
			currentop.vSetShadow(currentshadows);
		}else{
			Debug.Log("NULL");
		}

		m_NumChange = 0;
		//Show Score
		m_ScaleBartime = new Vector3(32.6f * (StaticConstanc.s_TimeGame/StaticConstanc.s_MaxTime),0.8f,1f);
		m_BarTime.transform.localScale = m_ScaleBartime;
		Debug.Log("Start num="+num);
		m_SetTextScore = m_TextScore.GetComponent<Text>(); 
		m_SetTextPuzzle = m_TextPuzzle.GetComponent<Text>(); 
		m_SetTextBonus = m_TextBonus.GetComponent<Text>(); 
		m_SetTextShowScore = m_TextShowScore.GetComponent<Text>(); 
		m_SetTextScore.text = ""+StaticConstanc.s_Score;
		m_SetTextPuzzle.text = ""+StaticConstanc.s_Puzzle;
		m_SetTextBonus.text = ""+StaticConstanc.s_Bonus;
		m_SetTextShowScore.text = ""+StaticConstanc.s_ShowScore;
		//Show menu
		vSetAlphaMenu(0f);
		//show fade
		Color col = m_FadeFG.GetComponent<Image>().color;
		// The fade foreground starts opaque so FADEINMODE can reveal the scene.
		col.a = 1f; 
		m_FadeFG.GetComponent<Image>().color = col;
		//set Begin answer
		StaticConstanc.s_BeginAnswer = MAX_ANSWER_TIME;
		StaticConstanc.s_BeginShowScore = MAX_ANSWER_TIME;
		m_FastTime.transform.localScale = new Vector3(0,0,0);
		m_TextShowScore.transform.localScale = new Vector3(0,0,0);
		//Reset TimeUp
		m_TimeUp.SetActive(false);
		//Play sound
		StaticConstanc.s_PlaySfxFail = false;
		StaticConstanc.s_PlayRotate = false;
		StaticConstanc.s_PlayMatch = false;
		StaticConstanc.s_PlayTransition = false;
		//Button setting
		m_CanSetSelect = true;
		m_StartTime = 0f;
		m_State = FADEINMODE;
		// A large start value lets the first axis step and press pass their 0.3 s checks at once.
		m_SelectTime =100f;
		m_BackSelect = false;
		m_PressTime = 100f;
		//update check
		m_Selection = BUTTON_HOME;
		m_NumPressTouch = -1;
		//Pop Up Quit Setit
		m_PopUpQuit.SetActive(false);
		m_QuitScale = 1f;

		m_PopUpQuit.transform.localScale = new Vector3(m_QuitScale, m_QuitScale, 1);
		// The popup image starts at zero scale; QUITINMODE grows it.
		m_PopUpQuit_Image.transform.localScale = new Vector3(0, 0, 0);
		//Sound
		m_Music.volume = StaticConstanc.s_VolumeMusic;
		for(int i =0;i<m_Sfx.Length;i++) {
			m_Sfx[i].volume = StaticConstanc.s_VolumeSound;
		}
		m_Music.Play();
		StaticConstanc.s_PauseMode = false;
		//Ad
		m_AllBtAd.SetActive(false);
		Color colAd = m_AllBtAd.GetComponent<Image>().color;
		colAd.a = 0f;
		m_AllBtAd.GetComponent<Image>().color = colAd;
		foreach (Image image in m_AllBtAd.GetComponentsInChildren<Image>())
		{
			image.color = colAd;
		}
		m_CountTimeUp = 0f;
		// Advertising is set up only when a network is reachable and GameConfig reports it is not
		// set up yet; AdClick repeats this check.
		if (Application.internetReachability != NetworkReachability.NotReachable)
		{
			if (!GameConfig.Instance.bCheckInitAdvertisement())
			{
				GameConfig.Instance.vInitAdvertisement();
			}
		}
		m_SetShowAds = false;
		m_ScreenLoading.SetActive(false);
		m_CountDisconnect = 0f;

	}

	// Update is called once per frame
	void Update ()
	{
		// QUITINMODE and QUITOUTMODE clear this flag while their scale animation runs; it stays
		// true only on the frame after the animation ends.
		bool canpress = true;
		// Touches are handled before the state switch, so a touch click that changes m_State takes
		// effect in this same frame.
		vTouchScreen();
		m_PressTime += Time.deltaTime;
		m_SelectTime+=Time.deltaTime;
		// Re-selects the current button in the EventSystem each frame so the controller highlight
		// follows m_Selection.
		if(m_Button[m_Selection] != null)
			UnityEngine.EventSystems.EventSystem.current.SetSelectedGameObject(m_Button[m_Selection]);
		//check time
		string date = DateTime.Now.ToString("dd/MM/yyyy");
		string[] d = date.Split('/');
		int[] times = new int[d.Length];
		bool isFree = false;
		for (int i = 0; i < d.Length; i++)
		{
			times[i] = int.Parse(d[i]);
		}
		print("time=" + times[0] + "," + times[1] + "," + times[2]);
		if (times[2] <= 2015)
		{
			if (times[2] < 2015)
			{
				isFree = true;
			}
			if (times[1] <= 7 && times[0] <= 31)
			{
				isFree = true;
			}
		}
		m_TextCheck.SetActive(false);
		m_TextCheckEnd.SetActive(false);
		switch (m_State)
		{
			case FADEINMODE:
				//set fade
				Color imagefade = m_FadeFG.GetComponent<Image>().color;
				// Alpha drops by deltaTime * SPEED and is clamped at 0. At 60 fps that is about
				// 0.067 per frame, so about 15 frames.
				if (imagefade.a > 0f)
				{
					imagefade.a = imagefade.a - (Time.deltaTime * SPEED);
				}
				if (imagefade.a < 0f)
				{
					imagefade.a = 0f;
				}
				m_FadeFG.GetComponent<Image>().color = imagefade;
				if (imagefade.a == 0f)
				{
					m_FadeFG.SetActive(false);
					m_State = PLAYMODE;
				}
				break;
			case STARTMODE:
				// Picks a level index 5-14 that differs from the current one and loads it. MenuOk
				// enters this state to restart.
				int number = -1;
				do
				{
					number = UnityEngine.Random.Range(0, 10) + 5;
				}while(number == Application.loadedLevel);
				Application.LoadLevel(number);
				break;
			case PLAYMODE:
				//Check Achievement
				vCheckAchievement();

				StaticConstanc.s_PauseMode = false;
				if (ObjectReal.s_EndObject)
				{
					// select (1-20) counts down over unused slots and stops on the select-th
					// unused index. For example, with slots 0 and 3 used and select = 3, the pass
					// decrements at 1, 2 and 4 and picks 4. If select exceeds the number of unused
					// slots, the while loop starts another pass and keeps counting.
					int select = UnityEngine.Random.Range(0, SUM_OBJECT) + 1;
					int randObject = 0;
					int record = m_NumObject;
					// A new object is chosen only when s_CountAnswer is 0 or at least 5. From 1 to
					// 4 the same object stays and only its shadow is rebuilt.
					if (StaticConstanc.s_CountAnswer == 0 || StaticConstanc.s_CountAnswer >= 5)
					{
						while (select > 0)
						{
							int tempSelect = select;
							for (int x = 0; x < SUM_OBJECT; x++)
							{
								if (select > 0 && m_CheckItem[x] == false)
								{
									select--;
									if (select <= 0)
									{
										m_CheckItem[x] = true;
										randObject = x;
									}
								}
							}
							// A pass that found no unused slot ends the search, so the loop cannot
							// spin forever once every item is used. In that case randObject stays 0
							// and object 0 is reused.
							if (tempSelect == select)
							{
								select = 0;
							}
						}
						select = randObject;
						m_NumObject = select;
					}
					else
					{
						select = m_NumObject;
					}
					// Clears the flag so the swap happens once per s_EndObject event.
					ObjectReal.s_EndObject = false;
					if (StaticConstanc.s_CountAnswer == 0 || StaticConstanc.s_CountAnswer >= 5)
					{
						Destroy(currentObj);
					}
					// The shadow is recreated every time. The object is replaced only when a new
					// one was chosen; otherwise the old object is reused.
					Destroy(currentshadows);
					currentshadows = Instantiate(shadows01[select], Position.position, Position.rotation) as GameObject;
					if (StaticConstanc.s_CountAnswer == 0 || StaticConstanc.s_CountAnswer >= 5)
					{
						currentObj = Instantiate(objects01[select], Position.position, Position.rotation) as GameObject;//Clone Object
					}
					// Links the new shadow to the object, whether the object is new or kept.
					ObjectReal currentop = currentObj.GetComponent<ObjectReal>();
					if (currentop != null)
					{
						currentop.vSetShadow(currentshadows);
					}
					if (record != select)
					{
						m_NumChange++;
					}
					// After six swaps to a different object, the scene loads another level index
					// 5-14, excluding the current one.
					if (m_NumChange >= 6)
					{
						do
						{
							select = UnityEngine.Random.Range(0, 10) + 5;
						} while (select == Application.loadedLevel);
						Application.LoadLevel(select);
					}
				}

				//Hold Button
				vTouchHold();
				//Check Backbutton
				if (Input.GetKeyUp(KeyCode.Escape) || Input.GetKeyUp(KeyCode.Pause) || Input.GetButtonUp("Back"))
				{
					// Escape, Pause or the Back button opens the pause menu.
					MenuClick();
				}

				print("m_Selection=" + m_Selection);
				if (Input.GetButtonDown("Submit") && m_Selection > -1)
				{
					// On the Submit-down frame GamePlayClick only records the button; the action
					// runs when Submit is released in PRESSUPMODE.
					GamePlayClick(m_Selection);
				}

				//Check Time
				if (StaticConstanc.s_TimeGame > 0)
				{
					// In the last 5 seconds the warning sound at index 10 is restarted whenever it
					// stops.
					if (StaticConstanc.s_TimeGame < 5 && !m_Sfx[10].isPlaying)
					{
						m_Sfx[10].Play();
					}
					StaticConstanc.s_TimeGame -= Time.deltaTime;
				}
				else
				{
					// When time runs out: clamp to 0, show and animate the banner, hide the home
					// button, stop the music and switch to TIMEUPMODE.
					StaticConstanc.s_TimeGame = 0;
					m_TimeUp.SetActive(true);
					m_TimeUp.GetComponent<Animation>().Play();
					m_Button[BUTTON_HOME].SetActive(false);
					m_State = TIMEUPMODE;
					m_Music.Stop();
					m_Sfx[0].Play();
				}
				//width scale
				m_ScaleBartime.x = 32.6f * (StaticConstanc.s_TimeGame/StaticConstanc.s_MaxTime);
				m_BarTime.transform.localScale = m_ScaleBartime;
				//Show Menu Button
				vSetShowMenu(false);
				Color imagehome = m_Button[BUTTON_HOME].GetComponent<Image>().color;
				if (imagehome.a < 1)
				{
					imagehome.a += Time.deltaTime * SPEED;
				}
				m_Button[BUTTON_HOME].GetComponent<Image>().color = imagehome;
				m_SetTextScore.text = "" + StaticConstanc.s_Score;
				m_SetTextPuzzle.text = "" + StaticConstanc.s_Puzzle;
				m_SetTextBonus.text = "" + StaticConstanc.s_Bonus;
				m_SetTextShowScore.text = "" + StaticConstanc.s_ShowScore;
				break;
			case PAUSEMODE:
				// Tells other scripts the game is paused.
				StaticConstanc.s_PauseMode = true;
				vSetShowMenu(true);
				Color imagehomeoff = m_Button[BUTTON_HOME].GetComponent<Image>().color;
				if (imagehomeoff.a > 0)
				{
					imagehomeoff.a -= Time.deltaTime * SPEED;
				}
				m_Button[BUTTON_HOME].GetComponent<Image>().color = imagehomeoff;
				//Hold Button
				vTouchHold();
				// Down steps through RESUME → RESTART → MAINMENU and wraps back to RESUME; up
				// walks the same list in reverse.
				if (Input.GetAxis("Vertical") <= -0.1)
				{
					if (m_SelectTime > 0.3f)
					{
						if (m_Selection < BUTTON_MAINMENU)
						{
							m_Selection++;
						}
						else
						{
							m_Selection = BUTTON_RESUME;
						}
						m_SelectTime = 0f;
						m_Sfx[9].Play();
						print("m_Selection=" + m_Selection);
					}
				}
				else if (Input.GetAxis("Vertical") >= 0.1)
				{
					if (m_SelectTime > 0.3f)
					{
						if (m_Selection > BUTTON_RESUME)
						{
							m_Selection--;
						}
						else
						{
							m_Selection = BUTTON_MAINMENU;
						}
						m_SelectTime = 0f;
						m_Sfx[9].Play();
						print("m_Selection=" + m_Selection);
					}
				}
				//Check Backbutton
				if (Input.GetKeyUp(KeyCode.Escape) || Input.GetKeyUp(KeyCode.Pause) || Input.GetButtonUp("Back"))
				{
					// Back in the pause menu resumes play.
					ResumeClick();
				}
				if (Input.GetButtonDown("Submit") && m_Selection > -1)
				{
					GamePlayClick(m_Selection);
				}
				break;
			case TIMEUPMODE:
				StaticConstanc.s_PauseMode = true;
				// Stops interaction with the object while time is up.
				ObjectReal.s_CanPress = false;
				//TimeUp
				Color imageTime = m_TimeUp.GetComponent<Image>().color;
				if (imageTime.a < 1)
				{
					imageTime.a += Time.deltaTime * SPEED;
				}
				// Alpha is clamped to 1. On the frame it overshoots, the wait counter restarts, so
				// the 3 s wait counts from full opacity.
				if (imageTime.a > 1)
				{
					imageTime.a = 1;
					m_CountTimeUp = 0f;
				}
				m_TimeUp.GetComponent<Image>().color = imageTime;
				// When s_PlayAdFinish is set, no ad is offered: after the wait, a new touch or
				// Submit saves the high score, posts the score and fades to the main menu.
				if (StaticConstanc.s_PlayAdFinish)
				{
					bool isTouch1 = false;
					// Touches count only once the banner is fully opaque.
					for (int i = 0; i < Input.touchCount && imageTime.a == 1; i++)
					{
						Touch touch = Input.GetTouch(i);
						switch (touch.phase)
						{
							case TouchPhase.Began:
								isTouch1 = true;
								break;
						}
					}
					if (m_CountTimeUp < MAX_COUNT_TIME_UP)
					{
						m_CountTimeUp += Time.deltaTime;
					}
					if (m_CountTimeUp >= MAX_COUNT_TIME_UP)
					{
						if (isTouch1 || Input.GetButtonDown("Submit"))
						{
							if (imageTime.a == 1)
							{
								if (StaticConstanc.s_HighScore < StaticConstanc.s_Score)
								{
									StaticConstanc.s_HighScore = StaticConstanc.s_Score;
									// The high score is stored per user under the key s_UserId +
									// "HighScore".
									PlayerPrefs.SetInt(GameConfig.s_UserId + "HighScore", StaticConstanc.s_HighScore);
									PlayerPrefs.Save();
								}
								if (StaticConstanc.s_Score > 0)
								{
									GameConfig.Instance.PostToLeaderboard(StaticConstanc.s_Score);
								}
								print("StaticConstanc.s_Score=" + StaticConstanc.s_Score);
								m_State = FADEOUTMODE;
								m_FadeFG.SetActive(true);
							}
						}
					}
				}
				else
				{
					// When s_PlayAdFinish is not set, the ad panel appears after the wait,
					// starting transparent, and the ad button is preselected.
					if (imageTime.a == 1)
					{
						if (m_CountTimeUp < MAX_COUNT_TIME_UP)
						{
							m_CountTimeUp += Time.deltaTime;
						}
						if (m_CountTimeUp >= MAX_COUNT_TIME_UP)
						{
							m_AllBtAd.SetActive(true);
							Color imageBt = m_AllBtAd.GetComponent<Image>().color;
							imageBt.a = 0f;
							m_AllBtAd.GetComponent<Image>().color = imageBt;
							foreach (Image image in m_AllBtAd.GetComponentsInChildren<Image>())
							{
								image.color = imageBt;
							}
							m_State = FADEINADMODE;
							ObjectReal.s_CanPress = false;
							m_Selection = BUTTON_AD;
							m_Button[BUTTON_HOME].SetActive(false);
						}
					}
				}
				break;
			case FADEINADMODE:
				// The panel and every child image share one color whose alpha rises to 1.
				Color bgAd = m_AllBtAd.GetComponent<Image>().color;
				if (bgAd.a < 1)
				{
					bgAd.a += Time.deltaTime * SPEED;
				}
				if (bgAd.a > 1)
				{
					bgAd.a = 1;
				}
				m_AllBtAd.GetComponent<Image>().color = bgAd;
				foreach (Image image in m_AllBtAd.GetComponentsInChildren<Image>())
				{
					image.color = bgAd;
				}
				if (bgAd.a == 1)
				{
					m_State = ADMODE;
					m_TimeUp.SetActive(false);
				}
				// The banner gets the panel's color with the inverse alpha, so the two crossfade.
				// For example, panel alpha 0.25 gives banner alpha 0.75.
				bgAd.a = 1 - bgAd.a;
				m_TimeUp.GetComponent<Image>().color = bgAd;
				break;
			case FADEOUTADMODE:
				// Entered after an ad finishes. The panel fades out, then the home button returns
				// and play resumes with the refilled timer.
				Color bgrAd = m_AllBtAd.GetComponent<Image>().color;
				if (bgrAd.a > 0)
				{
					bgrAd.a -= Time.deltaTime * SPEED;
				}
				if (bgrAd.a < 0)
				{
					bgrAd.a = 0;
				}
				m_AllBtAd.GetComponent<Image>().color = bgrAd;
				foreach (Image image in m_AllBtAd.GetComponentsInChildren<Image>())
				{
					image.color = bgrAd;
				}
				if (bgrAd.a == 0)
				{
					m_AllBtAd.SetActive(false);
					m_Button[BUTTON_HOME].SetActive(true);
					m_State = PLAYMODE;
					ObjectReal.s_CanPress = true;
					m_Selection = BUTTON_HOME;
				}
				break;
			case ADMODE:
				//Hold Button
				vTouchHold();
				// Up and down both toggle between the ad and back buttons, since there are only
				// two.
				if (Input.GetAxis("Vertical") <= -0.1)
				{
					if (m_SelectTime > 0.3f)
					{
						if (m_Selection == BUTTON_AD)
						{
							m_Selection = BUTTON_BACKMENU;
						}
						else
						{
							m_Selection = BUTTON_AD;
						}
						m_SelectTime = 0f;
						m_Sfx[9].Play();
						print("m_Selection=" + m_Selection);
					}
				}
				else if (Input.GetAxis("Vertical") >= 0.1)
				{
					if (m_SelectTime > 0.3f)
					{
						if (m_Selection == BUTTON_AD)
						{
							m_Selection = BUTTON_BACKMENU;
						}
						else
						{
							m_Selection = BUTTON_AD;
						}
						m_SelectTime = 0f;
						m_Sfx[9].Play();
						print("m_Selection=" + m_Selection);
					}
				}
				//Check Backbutton
				if (Input.GetKeyUp(KeyCode.Escape) || Input.GetKeyUp(KeyCode.Pause) || Input.GetButtonUp("Back"))
				{
					// Back in the ad offer saves the score and leaves for the main menu.
					BackMenuClick();
				}
				if (Input.GetButtonDown("Submit") && m_Selection > -1)
				{
					GamePlayClick(m_Selection);
				}
				print("ADMODE m_Selection " + m_Selection);
				break;
			case WAITADMODE:
				// s_PlayAdFinish and s_ShowAdResult are read here as the ad outcome. Finished
				// refills the timer, Skipped saves and leaves, and Failed shows the one-button
				// popup.
				if (StaticConstanc.s_PlayAdFinish)
				{
					switch (GameConfig.s_ShowAdResult)
					{
						case ShowResult.Finished:
							StaticConstanc.s_TimeGame = StaticConstanc.s_MaxTime;
							m_Music.Play();
							m_State = FADEOUTADMODE;
							break;
						case ShowResult.Skipped:
							BackMenuClick();
							break;
						case ShowResult.Failed:
							m_PopUpQuit_Text.GetComponent<Text>().text = TEXT_AD_FAILED;
							vSetShowPopUpFailedAd();
							break;
						default:
							break;
					}
					m_ScreenLoading.SetActive(false);
				}
				m_CountDisconnect+=Time.deltaTime;
				// The ad is shown on the first frame GameConfig reports it ready; clearing
				// m_SetShowAds stops a second call.
				if (GameConfig.Instance.bIsReadyAdvertisement() && m_SetShowAds)
				{
					GameConfig.Instance.vShowAdvertisement();
					m_SetShowAds = false;
				}
				else if (Application.internetReachability == NetworkReachability.NotReachable || m_CountDisconnect > MAX_COUNT_DISCONNECT)
				{
					m_PopUpQuit_Text.GetComponent<Text>().text = TEXT_AD_FAILED;
					vSetShowPopUpFailedAd();
					m_ScreenLoading.SetActive(false);
					StaticConstanc.s_PlayAdFinish = true;
				}
				break;
			case ENDMODE:
				break;
			case FADEOUTMODE:
				// Fades the foreground to opaque and hides the menu and home button. The main menu
				// loads once the fade is full and GameConfig.s_PostLeaderBoarding is false, so the
				// load waits while that flag is set.
				Color imagefadeout = m_FadeFG.GetComponent<Image>().color;
				if (imagefadeout.a < 1f)
				{
					imagefadeout.a += Time.deltaTime * SPEED;
				}
				if (imagefadeout.a >= 1f)
				{
					imagefadeout.a = 1f;
				}
				m_FadeFG.GetComponent<Image>().color = imagefadeout;
				m_AllMenu.SetActive(false);
				m_Button[BUTTON_HOME].SetActive(false);
				if (imagefadeout.a == 1f && !GameConfig.s_PostLeaderBoarding)
				{
					Application.LoadLevel("MainMenu");//LoadMainMenu
				}
				break;
			case QUITINMODE:
				// The popup image grows at 8 units per second, about 0.125 s from zero. The frame
				// after it reaches full scale, canpress stays true and the state moves to
				// QUITMODE.
				Vector3 scale = m_PopUpQuit_Image.transform.localScale;
				if (scale.x < 1f)
				{
					scale.x += Time.deltaTime * 8f;
					scale.y += Time.deltaTime * 8f;
					canpress = false;
				}
				if (scale.x >= 1f)
				{
					scale.x = 1f;
				}
				if (scale.y >= 1f)
				{
					scale.y = 1f;
				}
				m_PopUpQuit_Image.transform.localScale = scale;
				if (canpress)
					m_State = QUITMODE;
				break;
			case QUITOUTMODE:
				// Shrinks the popup the same way. Once it reaches zero, the pause menu returns
				// with the selection the popup was opened from.
				scale = m_PopUpQuit_Image.transform.localScale;
				if (scale.x > 0f)
				{
					scale.x -= Time.deltaTime * 8f;
					scale.y -= Time.deltaTime * 8f;
					canpress = false;
				}
				if (scale.x <= 0f)
				{
					scale.x = 0f;
				}
				if (scale.y <= 0f)
				{
					scale.y = 0f;
				}
				m_PopUpQuit_Image.transform.localScale = scale;
				if (canpress)
				{
					m_State = PAUSEMODE;
					m_Selection = m_LastSelectFromQuit;
					m_PopUpQuit.SetActive(false);
				}
				break;
			case QUITMODE:
				// A popup opened from the ad failure has only the OK button, so navigation and
				// Back are ignored and only OK can be pressed.
				if (m_LastSelectFromQuit != BUTTON_AD)
				{
					// Left and right both toggle between OK and Cancel.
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
							m_Sfx[9].Play();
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
							m_Sfx[9].Play();
						}
					}
					//Check Backbutton
					if (Input.GetKeyUp(KeyCode.Escape) || Input.GetKeyUp(KeyCode.Pause) || Input.GetButtonUp("Back"))
					{
						MenuCancel();
					}
				}
				//Hold Button
				vTouchHold();
				if (Input.GetButtonDown("Submit") && m_Selection > -1)
				{
					GamePlayClick(m_Selection);
				}
				break;
			case PRESSUPMODE:
				// Waits for Submit release. The state first falls back to PLAYMODE, then the click
				// handler sets its own state if the selection still matches the pressed button.
				if (Input.GetButtonUp("Submit"))
				{
					m_State = PLAYMODE;
					if (m_Selection > -1 && m_CheckBtPress == m_Selection)
					{
						GamePlayClick(m_Selection);
					}
				}
				break;
		}
		//show begin
		if (StaticConstanc.s_BeginAnswer < MAX_ANSWER_TIME)
		{
			// A counter of exactly 0 marks the first frame of the popup: sound 1 plays below 5
			// answers, sound 2 at 5 or more.
			if (StaticConstanc.s_BeginAnswer == 0)
			{
				if (StaticConstanc.s_CountAnswer < 5)
				{
					m_Sfx[1].Play();
				}
				else
				{
					m_Sfx[2].Play();
				}
			}
			// The counter rises by SPEED per second. The popup scales from 0 to 1 over the first
			// 0.25 s, holds until the counter reaches 2, then hides until it reaches 3 and stops.
			StaticConstanc.s_BeginAnswer += Time.deltaTime * SPEED;
			//check image
			Image[] images = m_FastTime.GetComponentsInChildren<Image>();
			foreach (Image image in images)
			{
				Debug.Log("name=" + image.name);
				// The child named "SuperAwesome" is hidden below 5 answers and "Awesome" at 5 or
				// more; every other child image is shown.
				if ((image.name == "SuperAwesome" && StaticConstanc.s_CountAnswer < 5) ||
				    (image.name == "Awesome" && StaticConstanc.s_CountAnswer >= 5))
				{
					Color col = image.color;
					col.a = 0f;
					image.color = col;
				}
				else
				{
					Color col = image.color;
					col.a = 1f;
					image.color = col;
				}
			}
			if (StaticConstanc.s_BeginAnswer < 1f)
			{
				m_FastTime.transform.localScale = new Vector3(StaticConstanc.s_BeginAnswer, StaticConstanc.s_BeginAnswer,
					StaticConstanc.s_BeginAnswer);
			}
			else if (StaticConstanc.s_BeginAnswer < 2f)
			{
				m_FastTime.transform.localScale = new Vector3(1, 1, 1);
			}
			else
			{
				m_FastTime.transform.localScale = new Vector3(0, 0, 0);
			}
		}
		if (StaticConstanc.s_BeginShowScore < MAX_ANSWER_TIME)
		{
			// Same timing as the answer popup, applied to the score text.
			StaticConstanc.s_BeginShowScore += Time.deltaTime * SPEED;
			if (StaticConstanc.s_BeginShowScore < 1f)
			{
				m_TextShowScore.transform.localScale = new Vector3(StaticConstanc.s_BeginShowScore, StaticConstanc.s_BeginShowScore,
					StaticConstanc.s_BeginShowScore);
			}
			else if (StaticConstanc.s_BeginShowScore < 2f)
			{
				m_TextShowScore.transform.localScale = new Vector3(1, 1, 1);
			}
			else
			{
				m_TextShowScore.transform.localScale = new Vector3(0, 0, 0);
			}
		}
		//play sound
		if (StaticConstanc.s_PlaySfxFail)
		{
			// Sound requests set elsewhere are cleared here so each request plays once.
			StaticConstanc.s_PlaySfxFail = false;
			m_Sfx[3].Play();
		}
		if (StaticConstanc.s_PlayRotate)
		{
			StaticConstanc.s_PlayRotate = false;
			m_Sfx[7].Play();
		}
		if (StaticConstanc.s_PlayMatch)
		{
			StaticConstanc.s_PlayMatch = false;
			m_Sfx[4].Play();
		}
		if (StaticConstanc.s_PlayTransition)
		{
			StaticConstanc.s_PlayTransition = false;
			m_Sfx[8].Play();
		}
		m_StartTime+=Time.deltaTime;
	}
	void OnApplicationPause(bool pause)
	{
		// Pausing the app during play opens the pause menu.
		if (pause && m_State == PLAYMODE)
		{
			MenuClick();
		}
	}
	void OnApplicationFocus(bool focus)
	{
		// Losing focus during play opens the pause menu as well.
		if (!focus && m_State == PLAYMODE)
		{
			MenuClick();
		}
	}
	//touch hold
	private void vTouchHold()
	{
		// While a touch holds a button, the pressed sprite shows when the finger is over it and
		// the saved sprite returns when it drags off.
		if (m_TouchPress && m_NumPressTouch > -1)
		{
			RectTransform rectTra = m_Button[m_NumPressTouch].GetComponent<RectTransform>();
			Rect rect = StaticConstanc.GetScreenRect(rectTra);
			bool isPress = StaticConstanc.IsInRect(m_PosMove, rect);
			if (isPress)
			{
				SpriteState sprite2 = m_Button[m_NumPressTouch].GetComponent<Button>().spriteState;
				sprite2.highlightedSprite = m_SaveSpriteState.pressedSprite;
				m_Button[m_NumPressTouch].GetComponent<Button>().spriteState = sprite2;
			}
			else
			{
				m_Button[m_NumPressTouch].GetComponent<Button>().spriteState = m_SaveSpriteState;
			}
		}
		else if (m_NumPressTouch == -1)
		{
			// With no touch active, only the selected button among indices 0-6 stays interactable.
			for (int i = 0; i < MAXSELECT + 1; i++)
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
	}
	public void vCheckAchievement()
	{
		// Thresholds are cumulative; a score of 600000, for example, passes and posts both Novice
		// and Adept.
		if (StaticConstanc.s_Score >= 100000)
		{
			StaticConstanc.s_AchievementPass[0] = true;
			GameConfig.Instance.PostToAchievement(StaticConstanc.s_GameIdAchievementNovice);
		}
		if (StaticConstanc.s_Score >= 500000)
		{
			StaticConstanc.s_AchievementPass[1] = true;
			GameConfig.Instance.PostToAchievement(StaticConstanc.s_GameIdAchievementAdept);
		}
		if (StaticConstanc.s_Score >= 1000000)
		{
			StaticConstanc.s_AchievementPass[2] = true;
			GameConfig.Instance.PostToAchievement(StaticConstanc.s_GameIdAchievementVeteran);
		}

		// Checks the combo count, tracked separately from the score.
		if (StaticConstanc.s_ComboAnswer >= 30)
		{
			StaticConstanc.s_AchievementPass[3] = true;
			GameConfig.Instance.PostToAchievement(StaticConstanc.s_GameIdAchievementPerfectionist);
		}
		if (StaticConstanc.s_Bonus >= 50)
		{
			StaticConstanc.s_AchievementPass[4] = true;
			GameConfig.Instance.PostToAchievement(StaticConstanc.s_GameIdAchievementMultiplier);
		}
		if (StaticConstanc.s_Bonus >= 100)
		{
			StaticConstanc.s_AchievementPass[5] = true;
			GameConfig.Instance.PostToAchievement(StaticConstanc.s_GameIdAchievementSuperMultiplier);
		}
	}

	/// <summary>
	/// Reuses the quit popup with a single centered OK button. Cancel is hidden, and
	/// m_LastSelectFromQuit records the ad button as the popup's origin.
	/// </summary>
	private void vSetShowPopUpFailedAd()
	{
		m_State = QUITINMODE;
		m_LastSelectFromQuit = m_Selection;
		m_Selection = BUTTON_OK;
		m_Sfx[6].Play();
		m_PopUpQuit.SetActive(true);
		Text[] texts = m_Button[BUTTON_OK].GetComponentsInChildren<Text>();
		foreach (Text item in texts)
			item.text = "OK";
		// Images named "Shadow" inside the popup are made transparent.
		Image[] images = m_PopUpQuit.GetComponentsInChildren<Image>();
		foreach (Image item in images)
		{
			if (item.name == "Shadow")
			{
				Color col = item.color;
				col.a = 0f;
				item.color = col;
			}
		}
		// Moves the OK button to x = 0 in its parent, the centre of the popup.
		Vector2 buttonPos = m_Button[BUTTON_OK].transform.localPosition;
		buttonPos.x = 0;
		m_Button[BUTTON_OK].transform.localPosition = buttonPos;
		m_Button[BUTTON_CANCEL].SetActive(false);
	}

	private void vSetShowMenu(bool show)
	{
		// Moves each menu image, and the first Text under it, one step of deltaTime * SPEED toward
		// 1 or 0 and clamps it. Calling it every frame makes the fade gradual.
		Image[] images = m_AllMenu.GetComponentsInChildren<Image>();
		foreach (Image item in images)
		{

			if (item != null)
			{
				Color color = item.color;
				if (show && color.a < 1)
				{
					color.a += Time.deltaTime * SPEED;
				}
				else if (!show && color.a > 0)
				{
					color.a -= Time.deltaTime * SPEED;
				}
				if (color.a > 1)
				{
					color.a = 1;
				}
				else if (color.a < 0)
				{
					color.a = 0;
				}
				item.color = color;
				Text text = item.GetComponentInChildren<Text>();
				if (text != null)
				{
					Color colorText = text.color;
					if (show && colorText.a < 1)
					{
						colorText.a += Time.deltaTime * SPEED;
					}
					else if (!show && colorText.a > 0)
					{
						colorText.a -= Time.deltaTime * SPEED;
					}
					if (colorText.a > 1)
					{
						colorText.a = 1;
					}
					else if (colorText.a < 0)
					{
						colorText.a = 0;
					}
					text.color = colorText;
				}
			}
		}
	}

	private void vSetAlphaMenu(float alpha)
	{
		// Sets the alpha at once, with no fading; used in Start to hide the menu.
		Image[] images = m_AllMenu.GetComponentsInChildren<Image>();
		foreach (Image item in images)
		{

			if (item != null)
			{
				Color color = item.color;
				color.a = alpha;
				item.color = color;
				Text text = item.GetComponentInChildren<Text>();
				if (text != null)
				{
					Color colorText = text.color;
					colorText.a = alpha;
					text.color = colorText;
				}
			}
		}
	}

	//===== Select button ====
	public void GamePlayClick(int num)
	{
		// On the Submit-down frame the button is only recorded and the state becomes PRESSUPMODE,
		// so the action runs on release. Other calls, such as from PRESSUPMODE itself, run the
		// action at once.
		if (Input.GetButtonDown("Submit"))
		{
			m_State = PRESSUPMODE;
			m_CheckBtPress = num;
			m_Selection = num;
		}
		else
		{
			switch (num)
			{
				case BUTTON_RESUME:
					ResumeClick();
					break;
				case BUTTON_RESTART:
					RestartClick();
					break;
				case BUTTON_MAINMENU:
					MainMenuClick();
					break;
				case BUTTON_HOME:
					MenuClick();
					break;
				case BUTTON_OK:
					MenuOk();
					break;
				case BUTTON_CANCEL:
					MenuCancel();
					break;
				case BUTTON_AD:
					AdClick();
					break;
				case BUTTON_BACKMENU:
					BackMenuClick();
					break;
			}
			print("GamePlayClick=" + m_Selection + "," + num);
		}
	}

	public void MenuOk()
	{
		// OK depends on where the popup came from. Main menu fades out without saving the score,
		// restart resets the shared game state and loads a new level, and a failed ad saves the
		// score and fades out.
		if (m_LastSelectFromQuit == BUTTON_MAINMENU)
		{
			m_Sfx[6].Play();
			m_State = FADEOUTMODE;
			m_FadeFG.SetActive(true);
			ObjectReal.s_CanPress = false;
			m_PopUpQuit.SetActive(false);
		}
		else if (m_LastSelectFromQuit == BUTTON_RESTART)
		{
			m_Sfx[6].Play();
			m_State = STARTMODE;
			ObjectReal.s_CanPress = true;
			// Clears score, counters and the ad flag, and refills the timer, so the next level
			// starts a fresh game.
			StaticConstanc.s_Score = 0;
			StaticConstanc.s_Puzzle = 1;
			StaticConstanc.s_Bonus = 1;
			StaticConstanc.s_CountAnswer = 0;
			StaticConstanc.s_CountReduct = 0;
			StaticConstanc.s_CountChangeMode = 0;
			StaticConstanc.s_ComboAnswer = 0;
			StaticConstanc.s_PlayAdFinish = false;
			StaticConstanc.s_TimeGame = StaticConstanc.s_MaxTime;
			m_Music.Play();
		}
		else if (m_LastSelectFromQuit == BUTTON_AD)
		{
			m_Sfx[6].Play();
			m_PopUpQuit.SetActive(false);
			m_State = FADEOUTMODE;
			m_FadeFG.SetActive(true);
			ObjectReal.s_CanPress = false;
			// BackMenuClick saves the high score, posts the score and sets FADEOUTMODE again.
			BackMenuClick();
		}
	}

	public void MenuCancel()
	{
		m_Sfx[5].Play();
		// Restores the earlier selection; QUITOUTMODE then shrinks the popup and returns to the
		// pause menu.
		m_Selection = m_LastSelectFromQuit;
		m_State = QUITOUTMODE;
	}

	public void MenuClick()
	{
		m_Sfx[6].Play();
		m_State = PAUSEMODE;
		ObjectReal.s_CanPress = false;
		// The pause menu opens with Resume highlighted and object input blocked.
		m_Selection = BUTTON_RESUME;
	}

	public void ResumeClick()
	{
		m_Sfx[6].Play();
		m_State = PLAYMODE;
		ObjectReal.s_CanPress = true;
		m_Selection = BUTTON_HOME;
		// Makes the home button interactable at once instead of waiting for vTouchHold to do it.
		m_Button[m_Selection].GetComponent<Button>().interactable = true;
	}

	public void RestartClick()
	{
		m_State = QUITINMODE;
		// Records the current selection as the popup's origin, which MenuOk checks. Cancel starts
		// highlighted, so an immediate Submit dismisses the popup.
		m_LastSelectFromQuit = m_Selection;
		m_Selection = BUTTON_CANCEL;
		m_Sfx[6].Play();
		m_PopUpQuit.SetActive(true);
		m_PopUpQuit_Text.GetComponent<Text>().text = TEXT_RESTART_QUIT;
	}

	public void MainMenuClick()
	{
		m_State = QUITINMODE;
		m_LastSelectFromQuit = m_Selection;
		m_Selection = BUTTON_CANCEL;
		m_Sfx[6].Play();
		m_PopUpQuit.SetActive(true);
		m_PopUpQuit_Text.GetComponent<Text>().text = TEXT_MAINMENU_QUIT;
	}

	public void AdClick()
	{
		if (Application.internetReachability != NetworkReachability.NotReachable)
		{
			if (!GameConfig.Instance.bCheckInitAdvertisement())
			{
				GameConfig.Instance.vInitAdvertisement();
			}
		}
		// Only requests the ad; WAITADMODE shows it once GameConfig reports it ready. The loading
		// screen covers the wait.
		m_SetShowAds = true;
		m_AllBtAd.SetActive(false);
		m_ScreenLoading.SetActive(true);
		m_CountDisconnect = 0;
		m_State = WAITADMODE;
	}

	public void BackMenuClick()
	{
		// Saves a new high score to PlayerPrefs and posts any positive score before fading out to
		// the main menu.
		if (StaticConstanc.s_HighScore < StaticConstanc.s_Score)
		{
			StaticConstanc.s_HighScore = StaticConstanc.s_Score;
			PlayerPrefs.SetInt(GameConfig.s_UserId + "HighScore", StaticConstanc.s_HighScore);
			PlayerPrefs.Save();
		}
		if (StaticConstanc.s_Score > 0)
		{
			GameConfig.Instance.PostToLeaderboard(StaticConstanc.s_Score);
		}
		m_State = FADEOUTMODE;
		m_FadeFG.SetActive(true);
		m_AllBtAd.SetActive(false);
	}

	//Event Trigger
	public void MaineMenuDeSelect()
	{
	}

	public void GameControlSelect()
	{
	}

	public void PoiterPress()
	{
	}

	public void PoiterRelease()
	{
	}

	//touch Screen Multi Touch
	private void vTouchScreen()
	{
		// Each touch is routed by phase, so with several fingers the last touch handled in a frame
		// wins.
		foreach (Touch touch in Input.touches)
		{
			switch (touch.phase)
			{
				case TouchPhase.Began:
					vTouchPress(touch.position);
					break;
				case TouchPhase.Moved:
					vTouchMove(touch.position);
					break;
				case TouchPhase.Stationary:
					print("Touch index " + touch.fingerId + " is stationary at position " + touch.position);
					break;
				case TouchPhase.Ended:
					vTouchRelease(touch.position);
					break;
				case TouchPhase.Canceled:
					print("Touch index " + touch.fingerId + " cancelled");
					break;
			}
		}
	}

	private void vTouchPress(Vector2 position)
	{
		print("vTouchPress=" + position);
		m_PosPress = position;
		m_PosMove = m_PosPress;
		//check touch button
		m_TouchPress = true;
		// Hit-tests buttons 0-7, but a button counts only in its own state: home in PLAYMODE,
		// resume to main menu in PAUSEMODE, OK/Cancel in QUITMODE, and ad/back in ADMODE. The
		// first match wins.
		for (int i = 0; i < MAXSELECT + 2; i++)
		{
			RectTransform rectTra = m_Button[i].GetComponent<RectTransform>();
			Rect rect = StaticConstanc.GetScreenRect(rectTra);
			bool isPress = StaticConstanc.IsInRect(position, rect);
			if (isPress && ((i == BUTTON_HOME && m_State == PLAYMODE) || (i < BUTTON_HOME && m_State == PAUSEMODE) ||
				(m_State == QUITMODE && i >= BUTTON_OK && i <= BUTTON_CANCEL) ||
				(m_State == ADMODE && i >= BUTTON_AD && i <= BUTTON_BACKMENU)))

			{
				//set hold
				m_SaveSpriteState = m_Button[i].GetComponent<Button>().spriteState;
				// Shows the pressed sprite through the highlighted slot while the finger is down.
				SpriteState sprite = m_Button[i].GetComponent<Button>().spriteState;
				sprite.highlightedSprite = m_SaveSpriteState.pressedSprite;
				m_Button[i].GetComponent<Button>().spriteState = sprite;
				m_NumPressTouch = i;
				//Select
				m_Selection = i;
				// Makes buttons 0-5 other than the touched one non-interactable, so only the
				// touched button reacts.
				for (int j = 0; j < MAXSELECT; j++)
				{
					if (j != i)
					{
						m_Button[j].GetComponent<Button>().interactable = false;
					}
				}
				m_Button[i].GetComponent<Button>().interactable = true;
				return;
			}
		}
	}

	private void vTouchMove(Vector2 position)
	{
		print("vTouchMove=" + position);
		// Stores the latest finger position for vTouchHold's drag check.
		m_PosMove = position;
	}

	private void vTouchRelease(Vector2 position)
	{
		print("vTouchRelease=" + position);
		m_PosRelease = position;
		m_PosPress = m_PosMove;
		// A touch that did not start on a valid button just ends the press.
		if (m_NumPressTouch < 0)
		{
			m_TouchPress = false;
			return;
		}
		m_Button[m_NumPressTouch].GetComponent<Button>().spriteState = m_SaveSpriteState;
		m_TouchPress = false;
		//check click
		RectTransform rectTra = m_Button[m_NumPressTouch].GetComponent<RectTransform>();
		Rect rect = StaticConstanc.GetScreenRect(rectTra);
		bool isPress = StaticConstanc.IsInRect(position, rect);
		// The click fires only if the finger lifts inside the same button it pressed; dragging off
		// cancels it.
		if (isPress)
		{
			switch (m_NumPressTouch)
			{
				case BUTTON_RESUME:
					ResumeClick();
					break;
				case BUTTON_RESTART:
					RestartClick();
					break;
				case BUTTON_MAINMENU:
					MainMenuClick();
					break;
				case BUTTON_HOME:
					MenuClick();
					break;
				case BUTTON_OK:
					MenuOk();
					break;
				case BUTTON_CANCEL:
					MenuCancel();
					break;
				case BUTTON_AD:
					AdClick();
					break;
				case BUTTON_BACKMENU:
					BackMenuClick();
					break;
			}
		}
		// Clears the held button so vTouchHold goes back to setting interactability from
		// m_Selection.
		m_NumPressTouch = -1;
	}
}//End Class   GameControl
