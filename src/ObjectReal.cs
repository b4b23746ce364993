/*
 * Runs one rotation-matching puzzle: the object and a shadow object get different quarter-turn
 * orientations, and the player turns the object in 90-degree world-axis steps until it matches the
 * shadow. Update drives a state machine: STARTMODE grows the shadow and then the object, PRESSMODE
 * reads axes, buttons, keys and swipes, ANIMODE turns toward m_Target, and ENDANIMODE scales both
 * away and raises s_EndObject. Start and the animations read shadowObject and m_StartScale, which
 * only vSetShadow sets, so vSetShadow has to run first. Score, bonus, streak, clock and speed mode
 * are shared through StaticConstanc statics.
 */
using UnityEngine;

public class ObjectReal : MonoBehaviour {
	/// <summary>
	/// States of the Update state machine, held in m_State.
	/// </summary>
	private const int PRESSMODE = 0;
	private const int ANIMODE = 1;
	private const int ENDANIMODE = 2;
	private const int STARTMODE = 3;
	/// <summary>
	/// Move codes for m_Move, where NONE means no input this frame; LEFT to DOWN also index the
	/// four columns of the touch table in iCalTouchMove.
	/// </summary>
	private const int NONE = -1;
	private const int LEFT = 0;
	private const int RIGHT = 1;
	private const int UP = 2;
	private const int DOWN = 3;
	private const int BACK = 4;
	private const int FORWARD = 5;
	private const int PO_X = 0;
	private const int NE_X = 1;
	private const int PO_Y = 2;
	private const int NE_Y = 3;
	private const int PO_Z = 4;
	private const int NE_Z = 5;
	/// <summary>
	/// Axis picks for the random shadow turns, matched against Random.Range(0, 3).
	/// </summary>
	private const int AXIS_X = 0;
	private const int AXIS_Y = 1;
	private const int AXIS_Z = 2;
	/// <summary>
	/// Degrees per second for Quaternion.RotateTowards, so one 90-degree step takes 0.3 s.
	/// </summary>
	private const int SPEED = 300;
	private const int ADDANGLE = 90;
	/// <summary>
	/// Scales deltaTime into animation counter units: vEndAni drops 600 per second, so its 320
	/// lasts about 0.53 s, and vStartAni adds 300 per second toward 160.
	/// </summary>
	private const float MINLISEC = 60.0f;
	/// <summary>
	/// Set when the end animation finishes; vAniMode does nothing while it is true.
	/// </summary>
	public static bool s_EndObject;
	/// <summary>
	/// PRESSMODE reads input only while this is true.
	/// </summary>
	public static bool s_CanPress;


	/// <summary>
	/// Counter value at which each half of the start animation, shadow then object, is done.
	/// </summary>
	private const float MAX_TIME_END = 160f;

	private GameObject shadowObject;

	private int[] m_PosAxis = new int[6];
	private int m_State;
	private int m_Move;
	private int m_Type;
	private int m_Axis;
	/// <summary>
	/// Moves made this puzzle, compared with m_MiniMove to decide the bonus.
	/// </summary>
	private int m_CountMove;
	/// <summary>
	/// How many quarter turns, 1 to 3, took the shadow away from the object; it is the par and a
	/// score factor.
	/// </summary>
	private int m_MiniMove;
	/// <summary>
	/// Counts 320 down in vEndAni and 0 up to MAX_TIME_END in vStartAni.
	/// </summary>
	private float m_CountEnd;
	private float m_CountEndObject;
	/// <summary>
	/// Per-puzzle countdown in seconds; exactly zero marks a timeout for vAniMode.
	/// </summary>
	private float m_CountTimeEnd;
	/// <summary>
	/// Euler step for the current move; reset to zero after each step lands, since vCalRotate adds
	/// to it.
	/// </summary>
	private Vector3 m_Rotate;
	private Vector3 m_LastRotate;
	private Vector3 m_StartScale;
	/// <summary>
	/// Rotation the object turns toward in ANIMODE and STARTMODE.
	/// </summary>
	private Quaternion m_Target;
	private Vector2 m_Screen;
	private Vector2 m_PosPress;
	private Vector2 m_PosMove;
	private Vector2 m_PosRelease;
	private Vector3 m_RotateObj;
	private bool m_StartGame;
	private bool m_TouchPress;

	// Use this for initialization
	void Start () {
		
			// Picks a random quarter-turn orientation for the object, retrying while it already
			// matches the shadow.
			do {
				m_Rotate = new Vector3(Random.Range(0, 4) * ADDANGLE, Random.Range(0, 4) * ADDANGLE, Random.Range(0, 4) * ADDANGLE);
				this.transform.rotation = Quaternion.Euler(m_Rotate);
				m_RotateObj = m_Rotate;
				Debug.Log("=" + m_Rotate);
			} while (bCheckEqual(this.transform.localEulerAngles, shadowObject.transform.localEulerAngles));
		
		// Rebuilds the shadow from the object's orientation with one to three local 90-degree
		// turns, at most two per axis, retrying until the two differ.
		do {
			shadowObject.transform.rotation = this.transform.rotation;
			print ( "ShadowAngle=" + shadowObject.transform.localEulerAngles );
			
			int iRanShadow = Random.Range(1, 4);
			int[] iCountRotate = new int[3]{0, 0, 0};
			for (int i=0; i<iRanShadow; i++) {
				int nDiv = Random.Range(0, 3);
				iCountRotate[nDiv]++;
				// A third pick on one axis is moved to another axis; with at most three turns some
				// other axis always has room.
				while (iCountRotate[nDiv] > 2) {
					iCountRotate[nDiv]--;
					nDiv = Random.Range(0, 3);
					iCountRotate[nDiv]++;
				}
				switch (nDiv) {
				case AXIS_X:
					shadowObject.transform.Rotate(ADDANGLE, 0f, 0f);
					break;
					
				case AXIS_Y:
					shadowObject.transform.Rotate(0f, ADDANGLE, 0f);
					break;
					
				case AXIS_Z:
					shadowObject.transform.Rotate(0f, 0f, ADDANGLE);
					break;
				}
			}
			m_MiniMove = iRanShadow;
			print("m_MiniMove=" + m_MiniMove);
		}  while (bCheckEqual(this.transform.localEulerAngles, shadowObject.transform.localEulerAngles));
		
		// The object is put back to identity and m_Target becomes its random orientation, so
		// vStartAni turns it into place after it grows in.
		m_Target = Quaternion.identity;
		this.transform.rotation = m_Target;
		m_Target = Quaternion.Euler(m_Rotate) * this.transform.rotation;
		
		s_CanPress = true;
		m_Type = 2;
		for(int i=0; i<6; i++)  {
			m_PosAxis[i] = i;
		}
		s_EndObject = false;
		m_State = STARTMODE;
		StaticConstanc.s_PlayTransition = true;
		m_CountEnd = 0;
		m_CountEndObject = 0;
		m_CountMove = 0;
		m_CountTimeEnd = StaticConstanc.TIME_CHANGE[StaticConstanc.s_SpeedMode];
		print ("2 m_CountTimeEnd=" + m_CountTimeEnd);
		// Screen size for the swipe threshold and the touch grid.
		m_Screen = new Vector2 (Screen.width, Screen.height);
		m_StartGame = true;
		m_TouchPress = false;
	}
	
	// Update is called once per frame
	void Update () {
		// Pausing freezes the states, the per-puzzle clock and the shake.
		if (StaticConstanc.s_PauseMode)
			return;
		
		switch (m_State)
		{
		case PRESSMODE:
			if (s_CanPress == true)
				vInputMode();
			break;
			
		case ANIMODE:
			vAniMode();
			break;
			
		case ENDANIMODE:
			vEndAni();
			break;
			
		case STARTMODE:
			vStartAni();
			break;
		}
		
		// The per-puzzle timer does not run in TIMETRIAL. When it expires without a match,
		// the bonus and streak reset, and entering ANIMODE with the target equal to the current
		// rotation makes vAniMode finish at once and go to the end animation.
		if (m_CountTimeEnd > 0f && StaticConstanc.s_GameMode != (int)enumModeGame.TIMETRIAL) {
			m_CountTimeEnd -= Time.deltaTime;
			if (m_CountTimeEnd <= 0f && !bCheckEqual(this.transform.localEulerAngles, shadowObject.transform.localEulerAngles)) {
				m_CountTimeEnd = 0f;
				StaticConstanc.s_Bonus = 1;
				StaticConstanc.s_CountAnswer = 0;
				StaticConstanc.s_PlaySfxFail = true;
				m_State = ANIMODE;
				m_Target = this.transform.rotation;
				print("m_CountTimeEnd=0.0f");
			}
		}
		
		// Shakes the object by 0 or 0.2 on each axis every frame once less than a third of the
		// time is left, else holds it at its home position; if TIME_CHANGE were 9, shaking starts
		// below 3 s.
		if (StaticConstanc.s_TimeGame > 0f) {
			if (m_CountTimeEnd > 0f && StaticConstanc.s_GameMode != (int)enumModeGame.TIMETRIAL) {
				if (m_CountTimeEnd > 0f && m_CountTimeEnd < StaticConstanc.TIME_CHANGE[StaticConstanc.s_SpeedMode] / 3) {
					this.transform.localPosition = new Vector3(0f + Random.Range(0,2) * 0.2f, 2.3f + Random.Range(0,2) * 0.2f, 15.3f + Random.Range(0,2) * 0.2f);
				} else {
					this.transform.localPosition = new Vector3(0f, 2.3f, 15.3f);
				}
			} else if (StaticConstanc.s_TimeGame < StaticConstanc.TIME_CHANGE[StaticConstanc.s_SpeedMode] / 3 && StaticConstanc.s_GameMode == (int)enumModeGame.TIMETRIAL) {
				if (StaticConstanc.s_TimeGame > 0f && StaticConstanc.s_TimeGame < StaticConstanc.TIME_CHANGE[StaticConstanc.s_SpeedMode] / 3) {
					this.transform.localPosition = new Vector3(0f + Random.Range(0,2) * 0.2f, 2.3f + Random.Range(0,2) * 0.2f, 15.3f + Random.Range(0,2) * 0.2f);
				} else {
					this.transform.localPosition = new Vector3(0f, 2.3f, 15.3f);
				}
			}
		}
	}
	
	void vInputMode()
	{
		m_Move = NONE;
		// Only the stronger stick axis counts, with a 0.1 dead zone; a tie goes to vertical.
		if (Mathf.Abs(Input.GetAxis("Vertical")) >= Mathf.Abs(Input.GetAxis("Horizontal"))) {
			if (Input.GetAxis("Vertical") <= -0.1) {
				m_Move = DOWN;
			}
			else if (Input.GetAxis("Vertical") >= 0.1) {
				m_Move = UP;
			}
		} else {
			if (Input.GetAxis("Horizontal") >= 0.1) {
				m_Move = RIGHT;
			}
			else if (Input.GetAxis("Horizontal") <= -0.1) {
				m_Move = LEFT;
			}
		}
		
		// Stick input wins over the held Right and Left buttons, which act on every PRESSMODE
		// frame, and those win over e and q, which act once per key press.
		if (m_Move != NONE) {
		}
		else if (Input.GetButton("Right")) {
			m_Move = BACK;
		}
		else if (Input.GetButton("Left")) {
			m_Move = FORWARD;
		}
		
		//Keyboard --------
		else if (Input.GetKeyDown("e")) {
			m_Move = BACK;
		}
		else if (Input.GetKeyDown("q")) {
			m_Move = FORWARD;
		}
		
		// A finished swipe replaces whatever move the other inputs chose.
		vTouchScreen();
		if (m_TouchPress == true)
			m_Move = iCalTouchMove(m_Move);
		if (m_Move != NONE) {
			StaticConstanc.s_PlayRotate = true;
			m_CountMove++;
			vCalRotate();
			
			// Multiplying on the left applies the step about world axes, after the object's
			// current rotation.
			m_Target = Quaternion.Euler(m_Rotate) * this.transform.rotation;
		}
	}
	
	void vTouchScreen()
	{
		// Began starts a swipe, Moved updates its end point, and Ended clears it.
		for(int i = 0; i < Input.touchCount; i++)
		{
			Touch myTouch = Input.GetTouch(i);
			
			switch(myTouch.phase)
			{
			case TouchPhase.Began:
				vTouchPress(myTouch.position);
				break;
				
			case TouchPhase.Moved:
				vTouchMove(myTouch.position);
				break;
				
			case TouchPhase.Stationary:
				print("Touch index " + myTouch.fingerId + " is stationary at position " + myTouch.position);
				break;
				
			case TouchPhase.Ended:
				vTouchRelease(myTouch.position);
				break;
				
			case TouchPhase.Canceled :
				print("Touch index " + myTouch.fingerId + " cancelled");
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
		// The press point goes to the last moved point, so a later swipe measures from there.
		m_PosPress = m_PosMove;
		m_TouchPress = false;
	}
	
	int iCalTouchMove(int move)
	{
		// A swipe counts once it spans 12% of the screen height, such as 129.6 px on a
		// 1080-pixel-high screen; shorter drags keep m_TouchPress set and are checked again next
		// frame.
		if (Vector2.Distance(m_PosPress, m_PosMove) >= m_Screen.y * 12f/100f) { // 12%
			// Column 0 to 2 of a 3-wide grid from the press x; a press exactly at the right edge
			// counts in column 2.
			int idirX = Mathf.Min((int)((m_PosPress.x * 100f/m_Screen.x) / 33.33f), 2);
			
			int dirPos;
			
			// The press y in quarters of the screen, 0 to 3; the two middle quarters both become
			// row 1, so the rows are the bottom quarter, the middle half and the top quarter, which
			// also takes a press exactly at the top edge.
			int ytmp = (int)((m_PosPress.y * 100f/m_Screen.y) / 25f);
			if (ytmp > 1) {
				ytmp = Mathf.Min(ytmp - 1, 2);
			}
			
			// Grid cell 0 to 8 from the press point; a press at (1500, 200) on 1920x1080 gives
			// column 2 and row 0, so cell 2, and an upward swipe there reads Position[2, UP],
			// which is FORWARD.
			dirPos = ytmp*3 + idirX;
			
			int dirPress;
			
			// Touch y grows upward, so a press above the current point is a downward drag; the
			// longer drag axis decides, and a tie goes to vertical.
			if (m_PosPress.y > m_PosMove.y) {	//Down
				if (Mathf.Abs(m_PosPress.x - m_PosMove.x) > Mathf.Abs(m_PosPress.y - m_PosMove.y)) {
					if (m_PosPress.x < m_PosMove.x) {
						dirPress = RIGHT;
					} else {
						dirPress = LEFT;
					}
				} else {
					dirPress = DOWN;
				}
			} else {	// Up
				if (Mathf.Abs(m_PosPress.x - m_PosMove.x) > Mathf.Abs(m_PosPress.y - m_PosMove.y)) {
					if (m_PosPress.x < m_PosMove.x) {
						dirPress = RIGHT;
					} else {
						dirPress = LEFT;
					}
				} else {
					dirPress = UP;
				}
			}
			
			// In the middle cell swipes turn directly; in side columns vertical swipes become z
			// turns, in the top and bottom rows horizontal swipes become z turns, with senses
			// flipped on opposite edges.
			int [,] Position = { /*idirY*/ // Left	Right.   Up	Down
				{BACK, FORWARD, BACK, FORWARD}/*0*/, {BACK, FORWARD, UP, DOWN}/*0*/, {BACK, FORWARD, FORWARD, BACK}/*0*/,
				{LEFT, RIGHT, BACK, FORWARD}/*1*/, {LEFT, RIGHT, UP, DOWN}/*1*/, {LEFT, RIGHT, FORWARD, BACK}/*1*/,
				{FORWARD, BACK, BACK, FORWARD}/*2*/, {FORWARD, BACK, UP, DOWN}/*2*/, {FORWARD, BACK, FORWARD, BACK}/*2*/
				
			};
			
			move = Position[dirPos, dirPress];
			// Clearing the press makes one swipe give one move; a new touch has to begin for the
			// next.
			m_TouchPress = false;
		}
		if (move != NONE) {
			m_PosPress = m_PosMove;
		}
		return move;
	}
	
	void vAniMode()
	{
		// The object stays put while the finished puzzle waits for the next one.
		if (s_EndObject)
			return;
		this.transform.rotation = Quaternion.RotateTowards(this.transform.rotation, m_Target, Time.deltaTime * SPEED);
		
		if (this.transform.rotation == m_Target) {
			m_Rotate = Vector3.zero;
			m_State = PRESSMODE;
			// A match, or a timeout that set m_CountTimeEnd to zero, ends the puzzle.
			if (bCheckEqual(this.transform.localEulerAngles, shadowObject.transform.localEulerAngles) || m_CountTimeEnd == 0f) {
				m_State = ENDANIMODE;
				m_CountEnd = 320f;
				m_StartScale = this.transform.localScale;
				// Marks the shadow yellow on its own and child renderers; vSetShadow paints it
				// black again.
				if (shadowObject.GetComponent<Renderer>() != null) {
					foreach (Material mat in shadowObject.renderer.materials) {
						mat.color = Color.yellow;
						mat.SetColor("_OutlineColor", Color.yellow);
					}
				}
				if (shadowObject.GetComponentsInChildren<Renderer>() != null) {
					foreach (Renderer rendChild in shadowObject.GetComponentsInChildren<Renderer>()) {
						if (rendChild.materials != null) {
							foreach (Material mat in rendChild.materials) {
								mat.color = Color.yellow;
								mat.SetColor("_OutlineColor", Color.yellow);
							}
						}
					}
				}
				
				// Counts every finished puzzle, timeouts included: 1 to 20 is BEGINNER, 21 to 50
				// AMATEUR, more EXPERT.
				StaticConstanc.s_CountChangeMode++;
				if (StaticConstanc.s_CountChangeMode <= 20) {
					StaticConstanc.s_SpeedMode = (int)enumSpeedMode.BEGINNER;
				} else if (StaticConstanc.s_CountChangeMode <= 50) {
					StaticConstanc.s_SpeedMode = (int)enumSpeedMode.AMATEUR;
				} else {
					StaticConstanc.s_SpeedMode = (int)enumSpeedMode.EXPERT;
				}
				print("s_CountChangeMode=" + StaticConstanc.s_CountChangeMode + "," + StaticConstanc.s_SpeedMode);
				// Only a match made before the clock ran out scores and earns time.
				if (bCheckEqual(this.transform.localEulerAngles, shadowObject.transform.localEulerAngles) && m_CountTimeEnd > 0f) {
					if (StaticConstanc.s_GameMode == (int)enumModeGame.ARCADE) {
						// Bonus 2 with a par of 3 gives 600 points.
						StaticConstanc.s_Score += StaticConstanc.s_Bonus * 100 * m_MiniMove;
						StaticConstanc.s_ShowScore = StaticConstanc.s_Bonus * 100 * m_MiniMove;
					} else {
						// In TIMETRIAL the score is scaled by 1 plus the fraction of time left; a
						// full clock doubles it.
						float fplus = (1f + StaticConstanc.s_TimeGame / StaticConstanc.s_MaxTime) * 100f;
						
						// With 30 of 60 s left fplus is 150, so bonus 1 and par 2 give 200 * 150 =
						// 30000, divided by 100 gives 300.
						StaticConstanc.s_Score += (int)(StaticConstanc.s_Bonus * 100 * m_MiniMove * fplus) / 100;
						StaticConstanc.s_ShowScore = (int)(StaticConstanc.s_Bonus * 100 * m_MiniMove * fplus) / 100;
					}
					StaticConstanc.s_BeginShowScore = 0f;
					StaticConstanc.s_Puzzle++;
					
					if (StaticConstanc.s_CountReduct < 100)
					  	StaticConstanc.s_CountReduct++;
					// Each solved puzzle trims the time reward by 1% of TIME_BONUS, up to 100; at
					// s_CountReduct 30 it adds 70% of TIME_BONUS.
					StaticConstanc.s_TimeGame += StaticConstanc.TIME_BONUS[StaticConstanc.s_SpeedMode] - StaticConstanc.s_CountReduct * StaticConstanc.TIME_BONUS[StaticConstanc.s_SpeedMode]/100;
					// The streak wraps after 5, so it counts 1 to 5 before restarting.
					if (StaticConstanc.s_CountAnswer >= 5) {
						StaticConstanc.s_CountAnswer = 0;
					}
					// Solving within par raises the bonus and the streak; going over par resets
					// the streak but keeps the bonus.
					if (m_CountMove <= m_MiniMove) {
						StaticConstanc.s_Bonus++;
						StaticConstanc.s_CountAnswer++;
						StaticConstanc.s_ComboAnswer++;
						StaticConstanc.s_BeginAnswer = 0f;
					} else {
						StaticConstanc.s_CountAnswer = 0;
						StaticConstanc.s_ComboAnswer = 0;
						StaticConstanc.s_PlayMatch = true;
					}
					if (StaticConstanc.s_TimeGame > StaticConstanc.s_MaxTime)
						StaticConstanc.s_TimeGame = StaticConstanc.s_MaxTime;
					m_CountMove = 0;
					// TIMETRIAL refills the clock after each match.
					if (StaticConstanc.s_GameMode == (int)enumModeGame.TIMETRIAL) {
						StaticConstanc.s_TimeGame = StaticConstanc.s_MaxTime;
					}
				}
			}
		}
	}
	
	/// <summary>
	/// Adds plus or minus 90 degrees about one axis to the step and to the running total, then
	/// starts the turn.
	/// </summary>
	void vCalRotate()
	{
		switch (m_Move)
		{
		case LEFT:
			m_Rotate.y += ADDANGLE;
			m_RotateObj.y += ADDANGLE;
			break;
			
		case RIGHT:
			m_Rotate.y -= ADDANGLE;
			m_RotateObj.y -= ADDANGLE;
			break;
			
		case UP:
			m_Rotate.x += ADDANGLE;
			m_RotateObj.x += ADDANGLE;
			break;
			
		case DOWN:
			m_Rotate.x -= ADDANGLE;
			m_RotateObj.x -= ADDANGLE;
			break;
			
		case BACK:
			m_Rotate.z -= ADDANGLE;
			m_RotateObj.z -= ADDANGLE;
			break;
			
		case FORWARD:
			m_Rotate.z += ADDANGLE;
			m_RotateObj.z += ADDANGLE;
			break;
		}
		m_State = ANIMODE;
	}
	
	/// <summary>
	/// m_CountEnd falls from 320 at 600 per second; above 210 the ratio is (420 - count) / 100,
	/// rising from 1.0 to 2.1, then count / 100 shrinks it to 0, so the shadow swells and vanishes.
	/// </summary>
	void vEndAni()
	{
		float ratio = 1f;
		if (m_CountEnd >= 0f) {
			m_CountEnd -= Time.deltaTime * MINLISEC * 10f;
			if (m_CountEnd > 210f) {
				ratio = (210f + (210f - m_CountEnd)) / 100f;
			} else {
				ratio = m_CountEnd / 100f;
			}
			if (ratio < 1f) {
				// The object only shrinks away when the streak is 0 or 5; mid-streak it stays at
				// full size into the next puzzle.
				if (StaticConstanc.s_CountAnswer == 0 || StaticConstanc.s_CountAnswer >= 5) {
					this.transform.localScale = m_StartScale * ratio;
				}
				
			}
			shadowObject.transform.localScale = m_StartScale * ratio;
			if (m_CountEnd <= 0f) {
				// s_EndObject stops vAniMode and is the signal for the next puzzle; its handling
				// is outside this class.
				s_EndObject = true;
				m_State = STARTMODE;
				StaticConstanc.s_PlayTransition = true;
				m_CountEnd = 0f;
			}
		}
	}
	
	/// <summary>
	/// The shadow's counter rises at 300 per second; the ratio is count / 100 up to 130, then (260
	/// - count) / 100, so it grows to 1.3 and settles to 1.0 at 160.
	/// </summary>
	void vStartAni()
	{
		float ratio = 1f;
		if (m_CountEnd <= MAX_TIME_END) {
			m_CountEnd += Time.deltaTime * MINLISEC * 5f;
			if (m_CountEnd > 130f) {
				ratio = (130f + (130f - m_CountEnd)) / 100f;
			} else {
				ratio = m_CountEnd / 100f;
			}
			
			shadowObject.transform.localScale = m_StartScale * ratio;
		} else if (m_CountEnd >= MAX_TIME_END) {
			// The object then grows on the same curve with its own counter while turning into its
			// puzzle orientation.
			if (m_CountEndObject <= MAX_TIME_END) {
				m_CountEndObject += Time.deltaTime * MINLISEC * 5f;
				if (m_CountEndObject > 130f) {
					ratio = (130f + (130f - m_CountEndObject)) / 100f;
				} else {
					ratio = m_CountEndObject / 100f;
				}
				if (StaticConstanc.s_CountAnswer == 0 || StaticConstanc.s_CountAnswer >= 5) {
					this.transform.localScale = m_StartScale * ratio;
				}
				
			}
			if (StaticConstanc.s_CountAnswer == 0 || StaticConstanc.s_CountAnswer >= 5) {
				Quaternion prevRotation = this.transform.rotation;
				this.transform.rotation = Quaternion.RotateTowards(this.transform.rotation, m_Target, Time.deltaTime * SPEED);
				// The turn is done when it reaches the target or stops changing; input opens only
				// once the grow is also done.
				if (this.transform.rotation == m_Target || prevRotation == this.transform.rotation) {
					if (m_CountEndObject >= MAX_TIME_END) {
						m_State = PRESSMODE;
						m_Rotate = Vector3.zero;
					}
				}
			} else if (m_CountEndObject >= MAX_TIME_END) {
				m_State = PRESSMODE;
				m_Rotate = Vector3.zero;
			}
		}
	}
	
	/// <summary>
	/// Compares two Euler rotations: the same orientation is equal whatever its Euler triple, since
	/// at an x of 90 or 270 the y and z can split one turn in more than one way. Otherwise each
	/// axis is compared by quarter-turn bucket; the +5 lets angles a little below a multiple of 90
	/// land in the right bucket, so 359.9 becomes 364.9 % 360 = 4.9, which is bucket 0, the same
	/// as 0.
	/// </summary>
	bool bCheckEqual(Vector3 cal1, Vector3 cal2)
	{
		if (Quaternion.Angle(Quaternion.Euler(cal1), Quaternion.Euler(cal2)) < 5f)
			return true;
		
		int iCal1x = (int)((cal1.x + 5f) % 360f / 90f);
		int iCal2x = (int)((cal2.x + 5f) % 360f / 90f);
		if (iCal1x != iCal2x)
			return false;
		
		int iCal1y = (int)((cal1.y + 5f) % 360f / 90f);
		int iCal2y = (int)((cal2.y + 5f) % 360f / 90f);
		if (iCal1y != iCal2y)
			return false;

		int iCal1z = (int)((cal1.z + 5f) % 360f / 90f);
		int iCal2z = (int)((cal2.z + 5f) % 360f / 90f);
		if (iCal1z != iCal2z)
			return false;

		return true;
		
	}
	
	/// <summary>
	/// Per-axis difference in quarter turns, with 270 folded to 1 as one turn the other way;
	/// (0,0,0) against (90,270,0) sums to 2 and returns false, and the result is true only for a
	/// sum of 0 or above 3.
	/// </summary>
	public bool bCheckDiff(Vector3 cal1, Vector3 cal2)
	{
		int iCal1x = (int)((Mathf.Abs(cal1.x - cal2.x) + 5f) / 90f);
		if (iCal1x == 3)
			iCal1x = 1;
		int iCal1y = (int)((Mathf.Abs(cal1.y - cal2.y) + 5f) / 90f);
		if (iCal1y == 3)
			iCal1y = 1;
		int iCal1z = (int)((Mathf.Abs(cal1.z - cal2.z) + 5f) / 90f);
		if (iCal1z == 3)
			iCal1z = 1;
		int iNumDiff = iCal1x + iCal1y + iCal1z;
		if (iNumDiff == 0 || iNumDiff > 3)
			return true;
		return false;
	}
	
	/// <summary>
	/// Sums the per-axis quarter-turn differences like bCheckDiff, but one quarter turn on all
	/// three axes counts as one move, so (90,90,90) against zero gives 1.
	/// </summary>
	public int iCalMiniMove(Vector3 cal1, Vector3 cal2)
	{
		int iCal1x = (int)((Mathf.Abs(cal1.x - cal2.x) + 5f) / 90f);
		if (iCal1x == 3)
			iCal1x = 1;
		int iCal1y = (int)((Mathf.Abs(cal1.y - cal2.y) + 5f) / 90f);
		if (iCal1y == 3)
			iCal1y = 1;
		int iCal1z = (int)((Mathf.Abs(cal1.z - cal2.z) + 5f) / 90f);
		if (iCal1z == 3)
			iCal1z = 1;
		int iNumDiff = iCal1x + iCal1y + iCal1z;
		if (iCal1x == 1 && iCal1y == 1 && iCal1z == 1)
			iNumDiff = 1;
		print("numDiff=" + iCal1x + "+" + iCal1y + "+" + iCal1z + "=" + iNumDiff + "/" + cal1 + "/" + cal2);
		return iNumDiff;
	}
	
	public void vSetShadow(GameObject objshadow)
	{
		shadowObject = objshadow;
		
		// Randomizes the shadow from the object's current rotation, the same way Start does, until
		// they differ.
		do {
				shadowObject.transform.rotation = this.transform.rotation;
			
				int iRanShadow = Random.Range(1, 4);
				int[] iCountRotate = new int[3]{0, 0, 0};
				for (int i=0; i<iRanShadow; i++) {
					int nDiv = Random.Range(0, 3);
					iCountRotate[nDiv]++;
					while (iCountRotate[nDiv] > 2) {
						iCountRotate[nDiv]--;
						nDiv = Random.Range(0, 3);
						iCountRotate[nDiv]++;
					}
					switch (nDiv) {
					case AXIS_X:
						shadowObject.transform.Rotate(ADDANGLE, 0f, 0f);
						break;
						
					case AXIS_Y:
						shadowObject.transform.Rotate(0f, ADDANGLE, 0f);
						break;
						
					case AXIS_Z:
						shadowObject.transform.Rotate(0f, 0f, ADDANGLE);
						break;
					}
				}
				m_MiniMove = iRanShadow;
				print("m_MiniMove=" + m_MiniMove);
				print("ShadowAngle=" + this.transform.localEulerAngles + "," + shadowObject.transform.localEulerAngles + "," + iRanShadow + "," + iCountRotate[0] + "," + iCountRotate[1] + "," + iCountRotate[2]);
			}  while (bCheckEqual(this.transform.localEulerAngles, shadowObject.transform.localEulerAngles));
		
		// Paints the unsolved shadow black on its own and child renderers.
		if (shadowObject.GetComponent<Renderer>() != null) {
			foreach (Material mat in shadowObject.renderer.materials) {
				mat.color = Color.black;
				mat.SetColor("_OutlineColor", Color.black);
			}
		}
		if (shadowObject.GetComponentsInChildren<Renderer>() != null) {
			foreach (Renderer rendChild in shadowObject.GetComponentsInChildren<Renderer>()) {
				if (rendChild.materials != null) {
					foreach (Material mat in rendChild.materials) {
						mat.color = Color.black;
						mat.SetColor("_OutlineColor", Color.black);
					}
				}
			}
		}
		
		
		// The full scale is saved before shrinking, since both animations scale back up to it.
		m_StartScale  = this.transform.localScale;
		if (StaticConstanc.s_CountAnswer == 0 || StaticConstanc.s_CountAnswer >= 5) {
			this.transform.localScale = new Vector3(0.001f, 0.001f, 0.001f);
		} else {
			this.transform.localScale = m_StartScale;
		}
		// Both start tiny for vStartAni; mid-streak the object keeps its size.
		shadowObject.transform.localScale = new Vector3(0.001f, 0.001f, 0.001f);
		
		
		m_CountMove = 0;
		// Restarts the per-puzzle clock for the current speed mode.
		m_CountTimeEnd = StaticConstanc.TIME_CHANGE[StaticConstanc.s_SpeedMode];
		print ("1 m_CountTimeEnd=" + m_CountTimeEnd);
	}
}
