/*
 * Runs the title menu scene as a frame-driven state machine held in m_State. Start makes a
 * full-screen overlay opaque and resumes the music. Update then fades the overlay out and routes
 * axis input, the Submit and Back buttons, and raw touches to a selection index into m_Button.
 * Every activation goes through MaineMenuClick, which may start a fade-out that loads a scene or
 * quits, close the quit popup, toggle the slide-out of the achievement and leaderboard buttons, or
 * ask GameConfig to authenticate and wait in a sign-in state. Touches track one held button in
 * m_NumPressTouch and click only when the finger lifts inside it. The last menu choice, the music
 * position and new-game values pass between scenes through StaticConstanc statics.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.EventSystems;
using System;
using System.Globalization;

public class MainMenu : MonoBehaviour {
	
	// Use this for initialization
	void Start () {
    // Starts in FADEINMODE with the overlay fully opaque, so Update can fade it out to reveal the
    // menu.
    m_State = FADEINMODE;
    Color zColor = m_FadeFG.GetComponent<Image>().color;
    zColor.a = 1.0f;

    m_FadeFG.GetComponent<Image>().color = zColor;

    // Both volumes default to 1 when PlayerPrefs has no entry, and both sound-effect sources share
    // the sound volume.
    StaticConstanc.s_VolumeMusic = PlayerPrefs.GetFloat("VolumeMusic", 1.0f);
    StaticConstanc.s_VolumeSound = PlayerPrefs.GetFloat("VolumeSound", 1.0f);

    print(StaticConstanc.s_VolumeMusic + "," + StaticConstanc.s_VolumeSound);

    m_Music.volume = StaticConstanc.s_VolumeMusic;
    m_Sfx.volume = StaticConstanc.s_VolumeSound;
    m_Sfx_Typing.volume = StaticConstanc.s_VolumeSound;

    // Resumes the track at the position held in s_TimeMusic, which Update overwrites every frame
    // with the current playback time.
    m_Music.Play();
    m_Music.time = StaticConstanc.s_TimeMusic;
		
    m_StartTime = 0.0f;

    m_CanSetSelect = true;
    
    // Large starting timers make the first axis input respond at once, since navigation waits
    // until m_SelectTime exceeds 0.3 seconds.
    m_SelectTime = 100.0f;
    m_BackSelect = false;
    m_PressTime = 100.0f;
    
    m_TestPress = 0;
    m_SumPress = 0;
    m_TestRelease = 0;
    m_TestOnDrag = 0;
    m_SetNotPlay = true;
    m_TouchPress = false;
    
    m_Test.x = -1000;
    m_Test.y = -1000;

    // Restores the button saved by FADEOUTMODE on the last exit. It must be a valid m_Button
    // index, because Update selects m_Button[m_Selection] every frame. An m_NumPressTouch of -1
    // means no touch is holding a button.
    m_Selection = StaticConstanc.s_LastSelectMenu;
    m_NumPressTouch = - 1;
    
    // The quit popup starts hidden at zero scale, and QUITINMODE grows it to 1.
    m_PopUpQuit.SetActive(false);
    m_PopUpQuit_Image.transform.localScale = new Vector3(0.0f, 0.0f, 0.0f);
    
     m_OpenGameCenter = false;

    m_CountGameCenter = 0;
    
    // Keeps the original sprite set of each main button (indices 0 to SUMBT-1), so SetSpriteBt can
    // put them back after touch feedback has swapped sprites.
    m_SaveSpriteButtons = new SpriteState[SUMBT];

    for(int i = 0;i < SUMBT; i++)
    {
        m_SaveSpriteButtons[i] = m_Button[i].GetComponent<Button>().spriteState;
    }
    
    m_CountStart = 0.0f;
    
    m_ShowCheckSignIn = false;

    m_LoadingScreen.SetActive(false);

    m_PressNewScreen = false;

    m_SetDelayButton = 0.0f;
    // Advertisements are initialised only when the network is reachable and GameConfig reports
    // them as not yet initialised, so loading the menu again does not repeat the step.
    if ((Application.internetReachability != NetworkReachability.NotReachable) && (!GameConfig.Instance.bCheckInitAdvertisement()))
    {
		    GameConfig.Instance.vInitAdvertisement();
	  }

    // All three buttons start visible, and Update hides achievement and leaderboard again once the
    // slide-out counter is back at 0.
    m_Button[BUTTON_ACHIEVEMENT].SetActive(true);
    m_Button[BUTTON_LEADERBOARD].SetActive(true);
    m_Button[BUTTON_GAMECENTER].SetActive(true);
	}

  /// <summary>
  /// Each frame it processes touches, forces the EventSystem selection to m_Selection, advances the
  /// timers, refreshes interactability and the slide-out, and then runs the current state.
  /// zChangeScreen starts true, and a fading or scaling state clears it while its value is still
  /// moving. The state switch therefore happens on the frame after the value reaches its bound.
  /// </summary>
  void Update () {

    bool zChangeScreen = true;

    vTouchScreen();

    // Re-applied every frame, so m_Selection always overrides whatever the EventSystem selected.
    // This also undoes, one frame later, the Cancel selection made in vTouchRelease.
    UnityEngine.EventSystems.EventSystem.current.SetSelectedGameObject(m_Button[m_Selection]);

    // Both timers count seconds, from the last navigation step and from the last touch release.
    m_SelectTime += Time.deltaTime;
    m_PressTime += Time.deltaTime;

    string zDate = DateTime.Now.ToString("dd/MM/yyyy", CultureInfo.InvariantCulture);
    
    string[] days = zDate.Split('/');
    int[] zDay = new int[days.Length];
    
    bool zShowBonus = false;
    
    for(int i =0; i < days.Length; i++)
    {
        zDay[i] = int.Parse(days[i]);
    }
    
    if (zDay[2] <= 2015)
    {
      if (zDay[2] < 2015)
      {
        zShowBonus = true;
      }

      if ((zDay[1] <= 7)&&(zDay[0] <= 31))
      {
        zShowBonus = true;
      }
    }
    
    m_TextCheck.SetActive(false);
    m_TextCheckEnd.SetActive(false);

    // While a finger holds a tracked button, the button uses its pressed sprite as the highlighted
    // one only while the latest finger position is inside its screen rect. Sliding off restores
    // the sprites saved at press time.
    if ((m_TouchPress)&&(m_NumPressTouch > -1))
    {
            RectTransform zRectBt = m_Button[m_NumPressTouch].GetComponent<RectTransform>();
            Rect zRect = StaticConstanc.GetScreenRect(zRectBt);

            if (StaticConstanc.IsInRect(m_PosMove, zRect))
            {
                SpriteState sp = m_Button[m_NumPressTouch].GetComponent<Button>().spriteState;

                sp.highlightedSprite = m_SaveSpriteState.pressedSprite;

                m_Button[m_NumPressTouch].GetComponent<Button>().spriteState = sp;
            }
            else
            {
                m_Button[m_NumPressTouch].GetComponent<Button>().spriteState = m_SaveSpriteState;
            }
    }
    else if (m_NumPressTouch == -1)
    {
        // With no touch in progress, only the selected button is interactable, popup buttons SUMBT
        // and SUMBT+1 included, so m_Button needs SUMBT+2 entries.
        for(int i = 0; i < SUMBT + 2; i++)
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

    // Losing authentication forces the slide-out closed.
    if (!GameConfig.Instance.Authenticated)
    {
        m_OpenGameCenter = false;
    }

    // m_CountGameCenter moves between 0 and MAX_COUNT_GAME_CENTER at one unit per second, so
    // opening or closing takes 0.2 seconds. It is clamped to land exactly on the bounds, which the
    // hide check below and vTouchPress compare with ==.
    if (m_OpenGameCenter)
    {		
        if (m_CountGameCenter < MAX_COUNT_GAME_CENTER)
        {
            m_CountGameCenter += Time.deltaTime;
        }
        
        if (m_CountGameCenter > MAX_COUNT_GAME_CENTER)
        {
            m_CountGameCenter = MAX_COUNT_GAME_CENTER;
        }
        if (m_NumPressTouch == -1)
        {
            m_Button[BUTTON_ACHIEVEMENT].GetComponent<Button>().interactable = true;
            m_Button[BUTTON_LEADERBOARD].GetComponent<Button>().interactable = true;
        }
        m_Button[BUTTON_ACHIEVEMENT].SetActive(true);
        m_Button[BUTTON_LEADERBOARD].SetActive(true);
    }
    else
    {
			if (m_CountGameCenter > 0.0f)
        {
            m_CountGameCenter -= Time.deltaTime;
        }
        
        if (m_CountGameCenter < 0.0f)
        {
            m_CountGameCenter = 0.0f;
        }
        
        if (m_NumPressTouch == -1)
        {
            m_Button[BUTTON_ACHIEVEMENT].GetComponent<Button>().interactable = false;
            m_Button[BUTTON_LEADERBOARD].GetComponent<Button>().interactable = false;
        }

        // Achievement and leaderboard are deactivated only after the closing slide has fully
        // finished.
        if (m_CountGameCenter == 0)
        {
        m_Button[BUTTON_ACHIEVEMENT].SetActive(false);
        m_Button[BUTTON_LEADERBOARD].SetActive(false);
      }
    }
    
    // Places achievement and leaderboard above the game-center button in proportion to the
    // counter. At 0.1 of 0.2, achievement sits 68 units and leaderboard 36.5 units above it; fully
    // open, the offsets are 136 and 73.
    Vector2 zPos = m_Button[BUTTON_ACHIEVEMENT].transform.localPosition;
			zPos.y = m_Button[BUTTON_GAMECENTER].transform.localPosition.y + (136 * m_CountGameCenter / MAX_COUNT_GAME_CENTER);
    m_Button[BUTTON_ACHIEVEMENT].transform.localPosition = zPos;
    
    zPos = m_Button[BUTTON_LEADERBOARD].transform.localPosition;
			zPos.y = m_Button[BUTTON_GAMECENTER].transform.localPosition.y + (73 * m_CountGameCenter / MAX_COUNT_GAME_CENTER);
    m_Button[BUTTON_LEADERBOARD].transform.localPosition = zPos;

      switch (m_State)
      {
        // Alpha drops by 4 per second, about a quarter second from opaque. Once it has reached 0
        // on an earlier frame, the overlay is disabled and PLAYMODE takes input.
        case FADEINMODE:
          Color zColorFade = m_FadeFG.GetComponent<Image>().color;

          if (zColorFade.a > 0.0f)
          {
            zColorFade.a -= Time.deltaTime * 4;
            zChangeScreen = false;
          }
          
          if (zColorFade.a <= 0.0f)
          {
            zColorFade.a = 0.0f;
          }
          
          m_FadeFG.GetComponent<Image>().color = zColorFade;

          if (zChangeScreen)
          {
            m_State = PLAYMODE;
            m_FadeFG.SetActive(false);
          }
          break;
        case PLAYMODE:
        {			

            // The automatic sign-in runs when s_StartGame is set and the player is not
            // authenticated. Setting s_CheckSignin true makes SIGNINMODE wait, half-dimmed, until
            // the flag reads false, and clearing s_StartGame stops a repeat.
            if ((!GameConfig.Instance.Authenticated)&&(StaticConstanc.s_StartGame))
            {
                GameConfig.s_CheckSignin = true;
                m_State = SIGNINMODE;
                GameConfig.Instance.Authenticate();
                StaticConstanc.s_StartGame = false;
            }

                // Vertical steps happen at most every 0.3 seconds. Down with the slide-out closed
                // walks 0, 1, 2 and wraps to 0; 5 also goes to 0. With it open, 5 goes to 3, then
                // 3 to 4 to 5, and 2 wraps to 0.
                if (Input.GetAxis("Vertical") <= -0.1f)
                {
                    if (m_SelectTime > 0.3f)
                    {
                        if ((!m_OpenGameCenter)&&(m_Selection == BUTTON_GAMECENTER))
                        {
                            m_Selection = BUTTON_PLAY;
                        }
                        else if ((m_OpenGameCenter)&&(m_Selection > 2)&&(m_Selection < 5))
                        {
                            m_Selection ++;
                        }
                        else if ((m_OpenGameCenter)&&(m_Selection == BUTTON_GAMECENTER))
                        {
                            m_Selection = BUTTON_ACHIEVEMENT;
                        }
                        else if ( m_Selection < 2 ) {
                            m_Selection ++;
                        }
                        else {
                            m_Selection = BUTTON_PLAY;
                        }
                        m_SelectTime = 0.0f;
                        m_Sfx_Typing.Play();
                        print("-1 m_Selection=" + m_Selection);
                    }
                }
                else if (Input.GetAxis("Vertical") >= 0.1f)
                {
                    // Up mirrors this. Closed, it walks 2, 1, 0, wraps to 2, and 5 goes to 1.
                    // Open, it runs 5 to 4 to 3 and back to 5, and 0 wraps to 2.
                    if (m_SelectTime > 0.3f)
                    {
                        if ((!m_OpenGameCenter)&&(m_Selection == BUTTON_GAMECENTER))
                        {
                            m_Selection = BUTTON_HOWTOPLAY;
                        }
                        else if ((m_OpenGameCenter)&&(m_Selection > 3))
                        {
                            m_Selection --;
                        }
                        else if ((m_OpenGameCenter)&&(m_Selection == BUTTON_ACHIEVEMENT))
                        {
                            m_Selection = BUTTON_GAMECENTER;
                        }
                        else if (m_Selection > 0)
                        {
                            m_Selection --;
                        }
                        else
                        {
                            m_Selection = BUTTON_OPTION;
                        }
                        m_SelectTime = 0.0f;
                        m_Sfx_Typing.Play();
                        print("1 m_Selection=" + m_Selection);
                    }
                }
                else if ((Input.GetAxis("Horizontal") <= -0.1f)||(Input.GetAxis("Horizontal") >= 0.1f))
                {
                    // Either horizontal direction switches columns. Open, 0 to 2 map to 3 to 5 and
                    // back (1 to 4, 4 to 1). Closed, any left-column button goes to game center,
                    // and game center goes to OPTION.
                    if (m_SelectTime > 0.3f)
                    {
                      if (m_OpenGameCenter)
                      {
                        if (m_Selection < 3)//0,1,2
                        {
                         m_Selection += 3;
                       }
                       else//3,4
                       {
                         m_Selection -= 3;
                       }
                      }
                      else
                      {
                        if (m_Selection < 5)
                        {
                          m_Selection = BUTTON_GAMECENTER;
                        }
                        else
                        {
                          m_Selection = BUTTON_OPTION;
                        }
                      }
                      m_SelectTime = 0.0f;
                        m_Sfx_Typing.Play();
                    }
                }

                // Back opens the quit popup, remembers the current button for restoring on close,
                // and selects Cancel (SUMBT+1) as the default.
                if (Input.GetKeyUp(KeyCode.Escape)||Input.GetKeyUp(KeyCode.Pause)||Input.GetButtonUp("Back"))
                {
                    m_State = QUITINMODE;

                    m_LastSelectFromQuit = m_Selection;
                    m_Selection = SUMBT + 1;

                    m_Sfx.Play();
                    m_PopUpQuit.SetActive(true);
                    m_PopUpQuit_Text.GetComponent<Text>().text = "Do you want to quit the game?";
                }

                // Submit on its key-down frame reaches MaineMenuClick, which switches to
                // PRESSUPMODE, so the action runs only on release.
                if (Input.GetButtonDown("Submit"))
                {
                  if (m_Selection > -1)
                  {
                    MaineMenuClick(m_Selection);
                  }
                }
        }
        break;
        
        // Overlay alpha rises by 4 per second. On the frame after it reaches 1, the selection is
        // saved for the next visit and the action in m_NumPress runs.
        case FADEOUTMODE:
          Color zColorFadeIn = m_FadeFG.GetComponent<Image>().color;
			
          if (zColorFadeIn.a < 1.0f)
          {
            zColorFadeIn.a += Time.deltaTime * 4;
            zChangeScreen = false;
          }
          if (zColorFadeIn.a >= 1.0f)
          {
            zColorFadeIn.a = 1.0f;
          }
          
          m_FadeFG.GetComponent<Image>().color = zColorFadeIn;
          
          if (zChangeScreen)
          {
            print("m_NumPress=" + m_NumPress);

            StaticConstanc.s_LastSelectMenu = m_Selection;
            
            // A new game resets the shared session values and loads a random build index from 5 to
            // 14, because Random.Range with int bounds excludes its upper bound.
            if (m_NumPress == BUTTON_PLAY)
            {
                StaticConstanc.s_Score = 0;
                StaticConstanc.s_Puzzle = 1;
                StaticConstanc.s_Bonus = 1;

                StaticConstanc.s_CountAnswer = 0;
                StaticConstanc.s_CountReduct = 0;
                StaticConstanc.s_CountChangeMode = 0;
                StaticConstanc.s_PlayAdFinish = false;
                StaticConstanc.s_SpeedMode = (int)enumSpeedMode.BEGINNER;

                StaticConstanc.s_TimeGame = 60;
                StaticConstanc.s_MaxTime = 60;
                
                int zRanMap = UnityEngine.Random.Range(0, 10) + 5;

                Application.LoadLevel(zRanMap);
            }
            else if (m_NumPress == BUTTON_HOWTOPLAY)
            {
              Application.LoadLevel("MainMenuHowToPlay");
            }
            else if (m_NumPress == BUTTON_OPTION)
            {
              Application.LoadLevel("MainMenuOptions");
            }
            else if (m_NumPress == EXIT_GAME)
            {
              Application.Quit();
            }
          }
          break;

        // Scales the popup up by 8 per second, about 0.125 seconds from 0, then waits for a choice
        // in QUITMODE.
        case QUITINMODE:
          Vector3 zVector = m_PopUpQuit_Image.transform.localScale;
          
          if (zVector.x < 1.0f)
          {
            zVector.x += Time.deltaTime * 8;
            zVector.y += Time.deltaTime * 8;
            
            zChangeScreen = false;
          }
          
          if (zVector.x >= 1.0f)
          {
            zVector.x = 1.0f;
          }
          
          if (zVector.y >= 1.0f)
          {
            zVector.y = 1.0f;
          }
          
          m_PopUpQuit_Image.transform.localScale = zVector;

          if (zChangeScreen)
          {
            m_State = QUITMODE;
          }
        break;
        
        // Shrinks the popup back to 0, then returns to PLAYMODE and restores the selection saved
        // when the popup opened.
        case QUITOUTMODE:
          Vector3 zVectorQuit = m_PopUpQuit_Image.transform.localScale;
          
          if (zVectorQuit.x > 0.0f)
          {
            zVectorQuit.x -= Time.deltaTime * 8;
            zVectorQuit.y -= Time.deltaTime * 8;
            zChangeScreen = false;
          }
          if (zVectorQuit.x <= 0.0f)
          {
            zVectorQuit.x = 0.0f;
          }
          if (zVectorQuit.y <= 0.0f)
          {
            zVectorQuit.y = 0.0f;
          }
          
          m_PopUpQuit_Image.transform.localScale = zVectorQuit;

          if (zChangeScreen)
          {
            m_State = PLAYMODE;

            // If the popup was the sign-in retry prompt and OK was chosen, s_StartGame makes
            // PLAYMODE run the automatic sign-in again on the next frame.
            if (m_ShowCheckSignIn)
            {
            	if (m_Selection == SUMBT)
            	{
			            StaticConstanc.s_StartGame = true;
            	}
            }

            m_ShowCheckSignIn = false;

            m_Selection = m_LastSelectFromQuit;
            m_PopUpQuit.SetActive(false);

			m_ShowCheckSignIn = false;
          }
        break;

        case QUITMODE:
            // Both horizontal directions toggle between OK (SUMBT) and Cancel (SUMBT+1).
            if (Input.GetAxis("Horizontal") <= -0.1f)
            {
                if (m_SelectTime > 0.3f)
                {
                    if (m_Selection == SUMBT)
                    {
                        m_Selection = SUMBT + 1;
                    }
                    else
                    {
                        m_Selection = SUMBT;
                    }
                    m_SelectTime = 0.0f;
                    m_Sfx_Typing.Play();
                }
            }
            else if (Input.GetAxis("Horizontal") >= 0.1)
            {
                if (m_SelectTime > 0.3f)
                {
                    if (m_Selection == SUMBT)
                    {
                        m_Selection = SUMBT + 1;
                    }
                    else
                    {
                        m_Selection = SUMBT;
                    }
                    m_SelectTime = 0.0f;
                    m_Sfx_Typing.Play();
                }
            }

            // Back inside the popup acts as Cancel.
            if (Input.GetKeyUp(KeyCode.Escape) || Input.GetKeyUp(KeyCode.Pause) || Input.GetButtonUp("Back"))
            {
                MaineMenuClick(SUMBT + 1);
            }
            if (Input.GetButtonDown("Submit"))
            {
                if (m_Selection > -1)
                {
                    MaineMenuClick(m_Selection);
                }
            }
            break;

        // Lasts one frame: it flips the slide-out and returns to PLAYMODE, after which the counter
        // above animates the change.
        case GAMECENTERMODE:
            m_OpenGameCenter = !m_OpenGameCenter;
            m_State = PLAYMODE;
            break;
        // Shows the overlay and the loading screen, dimmed to 0.5 alpha while s_CheckSignin is
        // true. When the flag reads false, both are hidden. If authentication failed, the popup
        // reopens as a retry prompt, and m_ShowCheckSignIn is set so that OK retries instead of
        // quitting.
        case SIGNINMODE:
            m_FadeFG.SetActive(true);
            m_LoadingScreen.SetActive(true);
            m_ShowCheckSignIn = false;
            Color zColorP = m_FadeFG.GetComponent<Image>().color;
            
            if (GameConfig.s_CheckSignin)
            {
                zColorP.a = 0.5f;
            }
            else
            {
                zColorP.a = 1.0f;
                
            }
            m_FadeFG.GetComponent<Image>().color = zColorP;
            if (GameConfig.s_CheckSignin == false)
            {
                m_FadeFG.SetActive(false);
                m_State = PLAYMODE;
                m_LoadingScreen.SetActive(false);
                if (!GameConfig.Instance.Authenticated)
                {
                    m_State = QUITINMODE;

                    // The remembered selection is stored only when m_Selection is a main button,
                    // so a popup index is never saved as the place to return to.
                    if (m_Selection < SUMBT)
                    {
                        m_LastSelectFromQuit = m_Selection;
                    }

                    m_Selection = SUMBT + 1;

                    m_Sfx.Play();
                    m_PopUpQuit.SetActive(true);
                    m_ShowCheckSignIn = true;
                    m_PopUpQuit_Text.GetComponent<Text>().text = "Cannot sign in. Try again?";
                }
            }
            
            // Every button, popup ones included, is disabled while the loading screen is up and
            // enabled again once it closes.
            for (int i = 0; i < m_Button.Length; i++)
            {
                m_Button[i].GetComponent<Button>().interactable = !m_LoadingScreen.activeSelf;
            }
            break;
            
      // Waits for Submit to be released, and clicks only if the selection still matches the button
      // pressed. m_State is set to PLAYMODE first so that the state check in MaineMenuClick lets
      // the call through.
      case PRESSUPMODE:
          if (Input.GetButtonUp("Submit"))
          {
            m_State = PLAYMODE;

            if (m_Selection > -1)
            {
              if (m_CheckBtPress == m_Selection)
              {
                MaineMenuClick(m_Selection);
              }
            }
            
            print("" + m_CheckBtPress + "," + m_Selection);
          }
        break;
      }

      // Stores the playback position for Start to resume from on the next load.
      StaticConstanc.s_TimeMusic = m_Music.time;
      
      m_StartTime += Time.deltaTime;
  }

	/// <summary>
	/// Gives the same touch feedback as Update. With no touch in progress, it also restores every
	/// main button's original sprites from m_SaveSpriteButtons before limiting interactability to
	/// the selected button.
	/// </summary>
	void SetSpriteBt()
	{
        if ((m_TouchPress)&&(m_NumPressTouch > -1))
        {
                RectTransform zRectBt = m_Button[m_NumPressTouch].GetComponent<RectTransform>();
                Rect zRect = StaticConstanc.GetScreenRect(zRectBt);

                if (StaticConstanc.IsInRect(m_PosMove, zRect))
                {
                    SpriteState sp = m_Button[m_NumPressTouch].GetComponent<Button>().spriteState;

                    sp.highlightedSprite = m_SaveSpriteState.pressedSprite;

                    m_Button[m_NumPressTouch].GetComponent<Button>().spriteState = sp;
                }
                else
                {
                    m_Button[m_NumPressTouch].GetComponent<Button>().spriteState = m_SaveSpriteState;
                }
        }
        else if (m_NumPressTouch == -1)
        {
          for (int i = 0; i < SUMBT + 2; i++)
                {
                    if (i < SUMBT)
                    {
                       m_Button[i].GetComponent<Button>().spriteState = m_SaveSpriteButtons[i];
                    }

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


    /// <summary>
    /// Single entry point for activating a button index, called from Submit, touch release, the
    /// popup and PRESSUPMODE. Clicks are ignored outside PLAYMODE and QUITMODE. A call made on the
    /// frame Submit goes down is deferred: it records the button, switches to PRESSUPMODE, and is
    /// called again on release.
    /// </summary>
    public void MaineMenuClick(int num)
    {
        m_TestPress = 0;
        m_SumPress ++;
        if ((m_State != PLAYMODE)&&(m_State != QUITMODE))
        {
           m_TestPress = 1;
           return;
		  }
        if (Input.GetButtonDown("Submit"))
        {
                m_State = PRESSUPMODE;
                m_CheckBtPress = num;
                m_Selection = num;
                m_TestPress = 2;
                return;
        }

        // From here the click takes effect: the sound plays and the clicked button becomes the
        // selection.
        m_Sfx.Play();

        m_Selection = num;
        
        if (num == 0)
        {
          string zDate = DateTime.Now.ToString("dd/MM/yyyy", CultureInfo.InvariantCulture);
          
          string[] days = zDate.Split('/');
          int[] zDay = new int[days.Length];
          
          bool zCheckEnd = false;
          
          for(int i =0; i < days.Length; i++)
          {
            zDay[i] = int.Parse(days[i]);
          }

          print("time=" + zDay[0] + "," + zDay[1] + "," + zDay[2]);

          if (zDay[2] <= 2015)
          {
					  if (zDay[2] < 2015)
					  {
					    zCheckEnd = true;
					  }
  
					  if ((zDay[1] <= 7) && (zDay[0] <= 31))
					  {
					    zCheckEnd = true;
					  }
          }
        }

        print("num=" + num);

      switch(num)
      {
        // Scene-changing buttons only record the target in m_NumPress and start the fade, and
        // FADEOUTMODE performs the load or quit.
        case BUTTON_PLAY:

          StaticConstanc.s_GameMode = (int)enumModeGame.ARCADE;
	        m_NumPress = BUTTON_PLAY;
	        m_FadeFG.SetActive(true);
	        m_State = FADEOUTMODE;
        break;

        case BUTTON_HOWTOPLAY:
          m_NumPress = BUTTON_HOWTOPLAY;
          m_FadeFG.SetActive(true);
          m_State = FADEOUTMODE;
        break;

        case BUTTON_OPTION:
          m_NumPress = BUTTON_OPTION;
          m_FadeFG.SetActive(true);
          m_State = FADEOUTMODE;
        break;

        // Without authentication, achievement starts a sign-in and sets GameConfig's matching wait
        // flag. s_CheckSignin is set false here, unlike in the automatic sign-in, so SIGNINMODE
        // ends on its first frame unless the flag becomes true before then.
        case BUTTON_ACHIEVEMENT:
           if (!GameConfig.Instance.Authenticated)
           {
                GameConfig.s_CheckSignin = false;
               m_State = SIGNINMODE;
    		    GameConfig.s_WaitShowAchievement = true;

                GameConfig.Instance.Authenticate();
            }
            else
            {
                GameConfig.Instance.ShowAchievementsUI();
            }
           break;

        case BUTTON_LEADERBOARD:
            if (!GameConfig.Instance.Authenticated)
            {
                GameConfig.s_CheckSignin = false;
                m_State = SIGNINMODE;
                GameConfig.s_WaitShowLeaderBoard = true;

                GameConfig.Instance.Authenticate();
            }
            else
            {
                GameConfig.Instance.ShowLeaderboardUI();
            }
					
        break;
          
		    // When authenticated, game center toggles the slide-out through GAMECENTERMODE;
		    // otherwise it only starts a sign-in.
		    case BUTTON_GAMECENTER:
            if (!GameConfig.Instance.Authenticated)
            {
                GameConfig.s_CheckSignin = false;
                m_State = SIGNINMODE;
                
                GameConfig.Instance.Authenticate();
            }
            else
	            {
	            m_State = GAMECENTERMODE;
	            m_NumPress = BUTTON_GAMECENTER;
        }
        break;
          
      // OK quits through a fade-out. The exception is the sign-in retry prompt, where OK closes
      // the popup and QUITOUTMODE triggers the retry.
      case BUTTON_OK:
          if (!m_ShowCheckSignIn) 
          {
		        m_NumPress = EXIT_GAME;
		        m_FadeFG.SetActive(true);
		        m_State = FADEOUTMODE;
          }
          else
          {
            m_State = QUITOUTMODE;
          }
      break;

		  // Cancel only closes the popup.
		  case BUTTON_CANCEL:
        m_State = QUITOUTMODE;
        break;
      }
    }

	public void MaineMenuDeSelect(int num)
	{
	}

	public void MainMenuSelect(int num)
	{
	}

    public void PoiterPress(GameObject bt)
    {
    }
    
    public void PoiterRelease()
    {
    }
    
    public void OnDrag()
    {
     
        m_TestOnDrag ++;
    }

    /// <summary>
    /// Dispatches each active touch by phase: Began picks a button, Moved updates the finger
    /// position and Ended attempts the click. All touches write to the same fields.
    /// </summary>
    void vTouchScreen()
    {
        for (int i = 0; i < Input.touchCount; i++)
        {
            Touch nCurTouch = Input.GetTouch(i);
            switch (nCurTouch.phase)
            {
                case TouchPhase.Began:
                    {
                        vTouchPress(nCurTouch.position);
                    }
                    break;

                case TouchPhase.Moved:
                    {
                        vTouchMove(nCurTouch.position);
                    }
                    break;

                case TouchPhase.Stationary:
                    break;

                case TouchPhase.Ended:
                    {
                        vTouchRelease(nCurTouch.position);
                        // Keeps the id of the last finger processed as ended.
                        m_TouchID = nCurTouch.fingerId;
                    }
                    break;

                case TouchPhase.Canceled:
                    break;
            }
        }
    }

    /// <summary>
    /// Picks the first eligible button whose screen rect contains the touch. In PLAYMODE that means
    /// the main buttons, with achievement and leaderboard only once the slide-out is fully open; in
    /// QUITMODE, only OK and Cancel. In other states, or on inactive buttons, m_NumPressTouch stays
    /// unchanged.
    /// </summary>
    void vTouchPress(Vector2 position)
    {
        print("vTouchPress=" + position);
        
        m_PosPress = position;
        m_PosMove = m_PosPress;
        
        m_TouchPress = true;
        
        for (int i = 0; i < SUMBT + 2; i++)
        {
            if (((m_State == PLAYMODE)&&(i < SUMBT)&&(i != BUTTON_ACHIEVEMENT)&&(i != BUTTON_LEADERBOARD)) || ((m_State == QUITMODE)&&(i >= SUMBT)) || ((m_State == PLAYMODE)&&(i>=BUTTON_ACHIEVEMENT)&&(i<=BUTTON_LEADERBOARD)&&(m_CountGameCenter == MAX_COUNT_GAME_CENTER)))
            {
                RectTransform zRectBt = m_Button[i].GetComponent<RectTransform>();
                Rect zRect = StaticConstanc.GetScreenRect(zRectBt);

                if ((StaticConstanc.IsInRect(position, zRect)) && (m_Button[i].activeSelf))
                {
                    // The original sprites are saved before the highlighted sprite is swapped for
                    // the pressed one, so a release or a slide-off can put them back.
                    m_SaveSpriteState = m_Button[i].GetComponent<Button>().spriteState;

                    SpriteState sp = m_Button[i].GetComponent<Button>().spriteState;

                    sp.highlightedSprite = m_SaveSpriteState.pressedSprite;

                    m_Button[i].GetComponent<Button>().spriteState = sp;

                    m_NumPressTouch = i;
                    m_Selection = i;

                    // Only the touched button stays interactable while held, so it is the one that
                    // shows the highlight.
                    for (int k = 0; k < SUMBT + 2; k++)
                    {
                        if (k != i)
                        {
                            m_Button[k].GetComponent<Button>().interactable = false;
                        }
                    }

                    m_Button[i].GetComponent<Button>().interactable = true;
                    
                    return;
                }
            }
        }
    }

    void vTouchMove(Vector2 position)
    {
        print("vTouchMove=" + position);

        m_PosMove = position;
    }

    /// <summary>
    /// Ends a tracked touch by restoring the saved sprites, and clicks only if the finger lifts
    /// inside the same button's rect, so sliding off cancels. A release with no tracked button only
    /// clears m_TouchPress.
    /// </summary>
    void vTouchRelease(Vector2 position)
    {
        print("vTouchRelease=" + position);

        m_PosRelease = position;
        
        m_PosPress = m_PosMove;

        if (m_NumPressTouch < 0)
        {
            m_TouchPress = false;
            return;
        }

        m_Button[m_NumPressTouch].GetComponent<Button>().spriteState = m_SaveSpriteState;
 
        m_TouchPress = false;
        RectTransform zRectBt = m_Button[m_NumPressTouch].GetComponent<RectTransform>();
        Rect zRect = StaticConstanc.GetScreenRect(zRectBt);

        if (StaticConstanc.IsInRect(position, zRect))
        {
            MaineMenuClick(m_NumPressTouch);
        }

      // For main buttons, toggling the object resets its visual state and moves the EventSystem
      // selection to Cancel for this frame. Update selects m_Button[m_Selection] again on the next
      // frame.
      if (m_NumPressTouch < SUMBT)
      {
        m_Button[m_NumPressTouch].SetActive(false);
        m_Button[m_NumPressTouch].SetActive(true);
        UnityEngine.EventSystems.EventSystem.current.SetSelectedGameObject(m_Button[SUMBT + 1]);
      }

        print(position);

        // -1 ends tracking, and Update goes back to limiting interactability to the selection.
        m_NumPressTouch = -1;

        m_PressTime = 0.0f;
    }


	/// <summary>
	/// An m_NumPress value rather than a button index; FADEOUTMODE quits the application on it.
	/// </summary>
	private const int EXIT_GAME = -1;
	
	/// <summary>
	/// Indices into m_Button, whose order must match: six main buttons, then the popup's OK and
	/// Cancel.
	/// </summary>
	private const int BUTTON_PLAY = 0;
	private const int BUTTON_HOWTOPLAY = 1;
	private const int BUTTON_OPTION = 2;
	private const int BUTTON_ACHIEVEMENT = 3;
	private const int BUTTON_LEADERBOARD = 4;
	private const int BUTTON_GAMECENTER = 5;
	private const int BUTTON_OK = 6;
	private const int BUTTON_CANCEL = 7;

	
	/// <summary>
	/// Values of m_State, handled by the switch in Update.
	/// </summary>
	private const int FADEINMODE = 0;
	private const int FADEOUTMODE = 1;
	private const int PLAYMODE = 2;
	private const int QUITINMODE = 3;
	private const int QUITOUTMODE = 4;
	private const int QUITMODE = 5;
    private const int GAMECENTERMODE = 6;
    private const int SIGNINMODE = 7;
    private const int PRESSUPMODE = 8;


    private const int MAXSELECT = BUTTON_CANCEL;
    /// <summary>
    /// SUMBT is the number of main buttons (6), so OK is SUMBT and Cancel is SUMBT+1, and loops up
    /// to SUMBT+2 cover all eight.
    /// </summary>
    private const int SUMBT = BUTTON_GAMECENTER + 1;

    /// <summary>
    /// Slide-out duration in seconds, and the full value of m_CountGameCenter.
    /// </summary>
    private const float MAX_COUNT_GAME_CENTER = 0.2f;
    
    private const float COUNT_DELAY_BUTTON = 0.5f;

	/// <summary>
	/// Full-screen overlay whose Image alpha drives the fade-in, the fade-out and the sign-in
	/// dimming.
	/// </summary>
	public GameObject m_FadeFG;

	public AudioSource m_Sfx;
	public AudioSource m_Sfx_Typing;

	public AudioSource m_Music;

	public GameObject m_TextCheck;

	public GameObject m_TextCheckEnd;

    /// <summary>
    /// Must hold at least SUMBT+2 buttons, in the order of the BUTTON_ constants.
    /// </summary>
    public GameObject[] m_Button;
    
    public GameObject m_PopUpQuit;
    public GameObject m_PopUpQuit_Image;
    public GameObject m_PopUpQuit_Text;

    public GameObject m_LoadingScreen;

    GameObject m_Buttons;
	
	public Camera m_MainMamera;

    public bool m_PressNewScreen;
    
    /// <summary>
    /// Current mode, one of the MODE constants.
    /// </summary>
    int m_State;
    
    /// <summary>
    /// Action FADEOUTMODE runs when the fade ends: a BUTTON_ index or EXIT_GAME.
    /// </summary>
    int m_NumPress;

    /// <summary>
    /// Index of the button held by a touch, or -1 when none is held.
    /// </summary>
    int m_NumPressTouch;

    /// <summary>
    /// Button pressed on the Submit key-down frame; PRESSUPMODE clicks only if the selection still
    /// matches it on release.
    /// </summary>
    int m_CheckBtPress;

    /// <summary>
    /// Selected button index, handed to the EventSystem every frame, so it must stay within 0 to
    /// SUMBT+1.
    /// </summary>
    int m_Selection;

    GameObject m_LastSelect;

    /// <summary>
    /// Sprites the touched button had before the press feedback.
    /// </summary>
    SpriteState m_SaveSpriteState;

    SpriteState[] m_SaveSpriteButtons;

    float m_StartTime;

    bool m_CanSetSelect;

	/// <summary>
	/// Seconds since the last axis step; a new step needs more than 0.3.
	/// </summary>
	float m_SelectTime;

	bool m_BackSelect;
	
	float m_PressTime;

	float m_CountStart;

    float m_SetDelayButton;

    bool m_SetNotPlay;

	/// <summary>
	/// True while the quit popup serves as the sign-in retry prompt, which changes what OK does.
	/// </summary>
	bool m_ShowCheckSignIn;

	int m_TestPress;
	int m_TestRelease;
	int m_TestOnDrag;
    int m_SumPress;

    Vector2 m_PosPress;
    /// <summary>
    /// Latest finger position, tested against the held button's rect in Update.
    /// </summary>
    Vector2 m_PosMove;
    Vector2 m_PosRelease;

    bool m_TouchPress;

    Vector2 m_Test;
    /// <summary>
    /// Whether the achievement and leaderboard slide-out is open. GAMECENTERMODE flips it, and
    /// losing authentication clears it.
    /// </summary>
    bool m_OpenGameCenter;

    /// <summary>
    /// Slide-out progress, from 0 to MAX_COUNT_GAME_CENTER.
    /// </summary>
    float m_CountGameCenter;
    
    int m_TouchID;
    /// <summary>
    /// Selection to restore when the popup closes.
    /// </summary>
    int m_LastSelectFromQuit;
}
