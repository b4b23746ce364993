/*
 * Runs a menu scene that fades in from an opaque overlay, lets the player pick one of four
 * on-screen buttons by vertical input or touch, then fades out and loads either a randomly chosen
 * level or "MainMenu". Update drives a three-state machine (fade in, play, fade out) and first
 * handles touch through vTouchScreen and its press, move and release helpers. ClassicClick is the
 * only place that starts the fade-out: it records the chosen button in m_NumPress and resets and
 * writes round settings into shared StaticConstanc fields. The music position is copied to
 * StaticConstanc every frame.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.EventSystems;

public class MainMenuClassic : MonoBehaviour {

	/// <summary>
	/// Values passed to ClassicClick: 0 to 2 give 60-second rounds, 3 to 5 give 15, 10 and 7
	/// seconds, and 6 goes back to the main menu.
	/// </summary>
	const int BUTTON_BEGINNER_1 = 0;
	const int BUTTON_AMATEUR_1 = 1;
	const int BUTTON_EXPERT_1 = 2;

	const int BUTTON_BEGINNER_2 = 3;
	const int BUTTON_AMATEUR_2 = 4;
	const int BUTTON_EXPERT_2 = 5;

	const int BUTTON_BACK = 6;

	const int FADEINMODE = 0;
	const int FADEOUTMODE = 1;

	const int PLAYMODE = 2;

	/// <summary>
	/// Highest m_Selection, so stick or key navigation cycles through buttons 0 to 3 only.
	/// </summary>
	const int MAXSELECT = 3;

	/// <summary>
	/// ClassicClick acts only while this is PLAYMODE, so input during either fade is ignored.
	/// </summary>
	int		m_State;
	/// <summary>
	/// Read by FADEOUTMODE to choose between a random level and the main menu.
	/// </summary>
	int		m_NumPress;

	GameObject	m_LastSelect;

	public GameObject m_FadeFG;
	public AudioSource m_Music;
	public AudioSource m_SfxClick;
	public AudioSource m_SfxBack;
	public AudioSource m_SfxTyping;

	public GameObject m_TextCheck;
	public GameObject m_TextCheckEnd;

	public GameObject[] m_Button;
	public GameObject m_AniCursor;

	/// <summary>
	/// Sprite state of the touched button before its highlighted sprite was replaced by the pressed
	/// one; restored on release, cancel or when the finger slides off.
	/// </summary>
	SpriteState	m_SaveSpriteState;
	/// <summary>
	/// Seconds since the last selection step; a new step needs more than 0.3 s, which sets the
	/// repeat rate while the stick is held.
	/// </summary>
	float m_SelectTime;
	bool	m_BackSelect;
	float m_PressTime;
	float m_StartTime;
	bool	m_CanSetSelect;

	Vector2 m_PosPress;
	Vector2 m_PosMove;
	Vector2	m_PosRelease;
	bool	m_TouchPress;

	int 	m_Selection;
	/// <summary>
	/// Button under the current touch, or -1 when no touch started on one of the first four
	/// buttons.
	/// </summary>
	int		m_NumPressTouch;

	// Use this for initialization
	void Start () 
	{
		// Start fully covered so FADEINMODE can lower the alpha to reveal the menu.
		m_State = FADEINMODE;

		Color c = m_FadeFG.GetComponent<Image>().color;
		c.a = 1.0f;
		m_FadeFG.GetComponent<Image>().color = c;

		// Volumes and music position come from StaticConstanc so settings and playback carry
		// across scenes; the time is set after Play.
		m_Music.volume = StaticConstanc.s_VolumeMusic;
		m_SfxClick.volume = StaticConstanc.s_VolumeSound;
		m_SfxBack.volume = StaticConstanc.s_VolumeSound;
		m_SfxTyping.volume = StaticConstanc.s_VolumeSound;

		m_Music.Play();
		m_Music.time = StaticConstanc.s_TimeMusic;

		m_StartTime = 0;
		m_CanSetSelect = true;
		// Large start values let the first navigation input act at once instead of waiting 0.3 s.
		m_SelectTime = 100.0f;
		m_BackSelect = false;

		m_PressTime = 100.0f;

		m_Selection = 0;

		m_NumPressTouch = -1;
	}
	
	// Update is called once per frame
	void Update () 
	{
		bool bCanChangeLevel = true;

		// Touch runs before focus is applied, so a press that changes m_Selection is focused in
		// the same frame.
		vTouchScreen();

		if(m_Button[m_Selection] != null) EventSystem.current.SetSelectedGameObject(this.m_Button[m_Selection]);
		
		m_SelectTime += Time.deltaTime;
		m_PressTime += Time.deltaTime;
		Color c;

		string date = System.DateTime.Now.ToString("dd/MM/yyyy", System.Globalization.CultureInfo.InvariantCulture);
		string[] dateStrings = date.Split('/');
		
		int[] dateInt = new int[dateStrings.Length];
		bool bCheckAR = false;
		for(int i =0; i< dateStrings.Length; i++)
		{
			dateInt[i] = int.Parse(dateStrings[i]);	
		}
		print ("time=" + dateInt[0] +","+ dateInt[1] +","+ dateInt[2]);
		
		if(dateInt[2] <= 2015)
		{
			if(dateInt[2] < 2015) bCheckAR = true;
			
			if(dateInt[1] <= 7 && dateInt[0] <= 31)
				bCheckAR = true;
			
		}
		
		m_TextCheck.SetActive(false);
		m_TextCheckEnd.SetActive(false);

		// While a finger holds a button it shows the pressed sprite only while still inside its
		// screen rect, so sliding off shows that release will not click.
		if(m_TouchPress && m_NumPressTouch > -1)
		{
			RectTransform rt = m_Button[m_NumPressTouch].GetComponent<RectTransform>();
			Rect rtRect = StaticConstanc.GetScreenRect(rt);

			if(StaticConstanc.IsInRect(m_PosMove, rtRect))
			{
				SpriteState st = m_Button[m_NumPressTouch].GetComponent<Button>().spriteState;				
				st.highlightedSprite = m_SaveSpriteState.pressedSprite;
				m_Button[m_NumPressTouch].GetComponent<Button>().spriteState = st;	
			}
			else
			{
				m_Button[m_NumPressTouch].GetComponent<Button>().spriteState = m_SaveSpriteState;	
			}

		}
		else if(m_NumPressTouch == -1)
		{
			// With no touch in progress only the focused button among the first four stays
			// interactable.
			for(int i =0; i< 4; i++)
			{
				if(i == m_Selection)
					m_Button[i].GetComponent<Button>().interactable = true;
				else
					m_Button[i].GetComponent<Button>().interactable = false;
			}			
		}

		switch(m_State)
		{
		case FADEINMODE:
			c = m_FadeFG.GetComponent<Image>().color;
			if( c.a > 0)
			{
				// Alpha falls 4 per second, so the fade takes about 0.25 s; the state switches on
				// the first frame that starts at zero.
				c.a -= Time.deltaTime * 4.0f;	
				bCanChangeLevel = false;
			}
			if(c.a <= 0)
			{
				c.a = 0;
			}
			
			m_FadeFG.GetComponent<Image>().color = c;
			
			if(bCanChangeLevel == true)
			{
				m_State = PLAYMODE;
				m_FadeFG.SetActive(false);
			}
			break;
		case PLAYMODE:
			if(Input.GetButton("Back") || Input.GetKeyDown(KeyCode.Escape))
			{
				ClassicClick(BUTTON_BACK);
			}

				// Down (axis at most -0.1) steps forward and wraps 3 to 0; up steps back and wraps
				// 0 to 3. Example: m_Selection 3 with the stick held down becomes 0 once 0.3 s
				// have passed.
				if(Input.GetAxis("Vertical") <= -0.1)
				{
					if(m_SelectTime > 0.3f)
					{
						if(m_Selection < MAXSELECT) 
							m_Selection ++; 
						else	
							m_Selection = 0;
						
						m_SelectTime = 0;
						m_SfxTyping.Play();
						
						print("m_Selection="+m_Selection);
					}				
				}
				else if(Input.GetAxis("Vertical") >= 0.1) 
				{
					if(m_SelectTime > 0.3f)
					{
						if(m_Selection > 0) 
							m_Selection --; 
						else	
							m_Selection = MAXSELECT;
						
						m_SelectTime = 0;
						m_SfxTyping.Play();
						
						print("m_Selection="+m_Selection);
					}
				}
			
			break;
		case FADEOUTMODE:
			c = m_FadeFG.GetComponent<Image>().color;
			if( c.a < 1)
			{
				// Alpha rises 4 per second; the scene loads on the first frame that starts at full
				// alpha, about 0.25 s after the click.
				c.a += Time.deltaTime * 4.0f;	
				bCanChangeLevel = false;
			}
			if(c.a >= 1)
			{
				c.a= 1;
			}
			
			m_FadeFG.GetComponent<Image>().color = c;
			
			if(bCanChangeLevel == true)
			{
				if(m_NumPress != BUTTON_BACK)
				{
					// Random.Range with ints leaves out the upper bound, so iLevel is a build index
					// from 5 to 14.
					int iLevel = Random.Range(0, 10) + 5;
					Application.LoadLevel(iLevel);
				}
				else
				{
					Application.LoadLevel("MainMenu");
				}
			}
			break;
		}

		// Start reads this value, so a later load of this scene resumes the music from here.
		StaticConstanc.s_TimeMusic = m_Music.time;
		
		m_StartTime += Time.deltaTime;
	}
	
	public void ClassicClick(int num)
	{
		// Prevents a second click during a fade from changing the pending choice.
		if(m_State != PLAYMODE) return;

		if(num != BUTTON_BACK)
			m_SfxClick.Play();
		else
			m_SfxBack.Play();
		
		m_State = FADEOUTMODE;
		m_FadeFG.SetActive(true);
		m_NumPress = num;
		
		// These counters are reset for every choice, Back included.
		StaticConstanc.s_Score = 0;
		StaticConstanc.s_Puzzle = 1;
		StaticConstanc.s_Bonus = 1;
		
		StaticConstanc.s_CountAnswer = 0;
		StaticConstanc.s_CountReduct = 0;
		StaticConstanc.s_CountChangeMode = 0;

		// Example: BUTTON_AMATEUR_2 (4) sets AMATEUR speed with 10 s for both s_TimeGame and
		// s_MaxTime.
		switch(num)
		{
			case BUTTON_BEGINNER_1:
				StaticConstanc.s_SpeedMode = (int)enumSpeedMode.BEGINNER;
				StaticConstanc.s_TimeGame = 60.0f;
				StaticConstanc.s_MaxTime = 60.0f;
			break;
			case BUTTON_AMATEUR_1:
				StaticConstanc.s_SpeedMode = (int)enumSpeedMode.AMATEUR;
				StaticConstanc.s_TimeGame = 60.0f;
				StaticConstanc.s_MaxTime = 60.0f;
			break;
			case BUTTON_EXPERT_1:
				StaticConstanc.s_SpeedMode = (int)enumSpeedMode.EXPERT;
				StaticConstanc.s_TimeGame = 60.0f;
				StaticConstanc.s_MaxTime = 60.0f;
			break;

			case BUTTON_BEGINNER_2:
				StaticConstanc.s_SpeedMode = (int)enumSpeedMode.BEGINNER;
				StaticConstanc.s_TimeGame = 15.0f;
				StaticConstanc.s_MaxTime = 15.0f;
			break;
			case BUTTON_AMATEUR_2:
				StaticConstanc.s_SpeedMode = (int)enumSpeedMode.AMATEUR;
				StaticConstanc.s_TimeGame = 10.0f;
				StaticConstanc.s_MaxTime = 10.0f;
			break;
			case BUTTON_EXPERT_2:
				StaticConstanc.s_SpeedMode = (int)enumSpeedMode.EXPERT;
				StaticConstanc.s_TimeGame = 7.0f;
				StaticConstanc.s_MaxTime = 7.0f;
			break;

			case BUTTON_BACK:

			break;
		}
	}
	
	public void ClassicDeSelect(int num)
	{
	}
	
	public void ClassicSelect(int num)
	{
	}

	public void PoiterPress()
	{
	}
	
	public void PoiterRelease()
	{
	}

	void vTouchScreen()
	{
		// All touches of the frame are handled in order, so with several fingers a later touch can
		// overwrite the press state of an earlier one.
		int cnt = Input.touchCount;
		for(int i=0; i < cnt; i++)
		{
			Touch touch = Input.GetTouch(i);
			switch (touch.phase) 
			{
			case TouchPhase.Began :
				vTouchPress(touch.position);
				break;
			case TouchPhase.Moved :
				vTouchMove(touch.position);
				break;
			case TouchPhase.Stationary :
				print("Touch index " + touch.fingerId+" is stationary at position " + touch.position);
				break;
			case TouchPhase.Ended :
				vTouchRelease(touch.position);
				break;
			// A cancelled touch restores the saved sprite and clears the press without clicking.
			case TouchPhase.Canceled :
				print("Touch index " + touch.fingerId+" cancelled");
				if(m_NumPressTouch > -1)	m_Button[m_NumPressTouch].GetComponent<Button>().spriteState = m_SaveSpriteState;
				m_TouchPress = false;
				m_NumPressTouch = -1;
				break;
			}
		}
	}

	void vTouchPress(Vector2 position)
	{
		print("vTouchPress=" + position);
		m_PosPress = position;
		m_PosMove = m_PosPress;

		m_TouchPress = true;

		// Only the first four buttons are tested, and the first whose rect contains the point
		// wins.
		for(int i =0; i< 4; i++)
		{
			RectTransform rt = m_Button[i].GetComponent<RectTransform>();
			Rect rtRect = StaticConstanc.GetScreenRect(rt);
			if(StaticConstanc.IsInRect(position, rtRect))
			{
				m_SaveSpriteState = m_Button[i].GetComponent<Button>().spriteState;
				SpriteState st = m_Button[i].GetComponent<Button>().spriteState;				
				st.highlightedSprite = m_SaveSpriteState.pressedSprite;
				m_Button[i].GetComponent<Button>().spriteState = st;

				m_NumPressTouch = i;
				m_Selection = i;
				for(int j =0; j< 4; j++)
				{
					if(j != i)	m_Button[j].GetComponent<Button>().interactable = false;
				}
				
				m_Button[i].GetComponent<Button>().interactable = true;

				break;
			}
		}

	}

	void vTouchMove(Vector2 position)
	{
		print("vTouchMove=" + position);
		m_PosMove = position;
	}

	void vTouchRelease(Vector2 position)
	{
		print("vTouchRelease=" + position);
		m_PosRelease = position;
		m_PosPress = m_PosMove;
		// A touch that began outside every button only clears the press flag.
		if(m_NumPressTouch < 0)
		{
			m_TouchPress = false;
			return;
		}
		m_Button[m_NumPressTouch].GetComponent<Button>().spriteState = m_SaveSpriteState;
		m_TouchPress = false;

		RectTransform rt = m_Button[m_NumPressTouch].GetComponent<RectTransform>();
		Rect rtRect = StaticConstanc.GetScreenRect(rt);
		if(StaticConstanc.IsInRect(position, rtRect))
		{
			// Maps the touched index to a ClassicClick value: in ARCADE index 3 becomes
			// BUTTON_BACK; in TIMETRIAL adding 3 turns 0 to 2 into the timed buttons 3 to 5 and 3
			// into BUTTON_BACK (6); other modes pass it unchanged. Example: index 1 in TIMETRIAL
			// gives 4, BUTTON_AMATEUR_2.
			if(m_NumPressTouch == BUTTON_BEGINNER_2 && StaticConstanc.s_GameMode == (int)enumModeGame.ARCADE)
			{
				m_NumPressTouch = BUTTON_BACK;
			}
			else if(StaticConstanc.s_GameMode == (int)enumModeGame.TIMETRIAL)
			{
				m_NumPressTouch += 3;
			}
			
			ClassicClick(m_NumPressTouch);
		}

		// All four are re-enabled, and the next Update, seeing -1, leaves only the focused one
		// interactable.
		for(int i =0; i< 4; i++)
			m_Button[i].GetComponent<Button>().interactable = true;

		m_NumPressTouch = -1;
	}
}
