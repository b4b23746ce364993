/*
 * Runs a help screen that fades in from an opaque overlay, waits for a back or submit input from
 * keyboard, gamepad or a touch on a button, then plays a sound, fades the overlay back to opaque
 * and loads the main menu. Update drives a state machine held in m_State, and HowToPlayClick is
 * where both Update and touch release turn input into an action. A Submit press only arms the
 * choice, and the action fires on the matching Submit release. The music position is written to
 * StaticConstanc every frame, and Start resumes playback from it.
 */
using UnityEngine;
using System;
using System.Globalization;
using UnityEngine.UI;
using UnityEngine.EventSystems;
public class HowToPlay : MonoBehaviour
{

   // constants
   const int BUTTON_BACK = 0;

   const int FADEINMODE = 0;
   const int FADEOUTMODE = 1;

   const int PLAYMODE = 2;
   const int PRESSUPMODE = 3;

   /// <summary>
   /// Touch hit-testing loops to this count, so only m_Button[0] can be pressed by touch.
   /// </summary>
   const int MAXSELECT = 1;
  // public variable
   //state
   int m_State;
   int m_NumPress;
   public GameObject[] m_Button;
   public GameObject m_FadeFG;
   public AudioSource m_Music;
   public AudioSource m_SfxClick;
   public AudioSource m_SfxBack;
   public AudioSource m_SfxTyping;
   public GameObject m_TextCheck;
   public GameObject m_TextCheckEnd;

   //private variable

   //toppress
   SpriteState m_SaveSpriteState;
   Vector2 m_PosPress;
   Vector2 m_PosMove;
   Vector2 m_PosRelease;
   bool m_TouchPress;
   int m_Selection;
   int m_NumPressTouch;
   int m_CheckBtPress;
   float m_PressTime;
   float m_StartTime;
   float m_SelectTime;
   void Start()
   {
      // init variable
      m_State = FADEINMODE;
      // The overlay starts fully opaque so the fade-in has something to fade from.
      Color Alp = m_FadeFG.GetComponent<Image>().color;
      Alp.a = 1;
      m_FadeFG.GetComponent<Image>().color = Alp;
      m_Music.time = StaticConstanc.s_TimeMusic;
      m_Music.volume = StaticConstanc.s_VolumeMusic;
      m_SfxClick.volume = StaticConstanc.s_VolumeSound;
      m_SfxBack.volume = StaticConstanc.s_VolumeSound;
      m_SfxTyping.volume = StaticConstanc.s_VolumeSound;
      m_Music.Play();
      m_StartTime = 0.0f;
      m_SelectTime = 100.0f;
      m_PressTime = 100.0f;
      m_Selection = 0;
      // A value of -1 means no button is held by a touch, and vTouchRelease checks for it.
      m_NumPressTouch = -1;
   }

   // Update is called once per frame
   void Update()
   {
      bool bGOFade = true;
      // Focus is forced onto m_Selection every frame, so gamepad or keyboard navigation cannot
      // move it elsewhere.
      EventSystem.current.SetSelectedGameObject(m_Button[m_Selection]);
      Color Alp;

      // With the invariant culture the '/' separator is literal, so the split yields day, month
      // and year, which are only printed.
      string datez = System.DateTime.Now.ToString("dd/MM/yyyy", CultureInfo.InvariantCulture);
      string[] szDatez = datez.Split('/');
      int[] iDatez = new int[szDatez.Length];
      for (int i = 0; i < szDatez.Length; ++i)
      {
         iDatez[i] = int.Parse(szDatez[i]);
      }
      print("time=" + iDatez[0] + "," + iDatez[1] + "," + iDatez[2]);

      m_TextCheck.SetActive(false);
      m_TextCheckEnd.SetActive(false);
      // Touches are handled before the switch, so a release in PLAYMODE can start the fade-out in
      // the same frame.
      vTouchScreen();
      switch (m_State)
      {
         case FADEINMODE:
            Alp = m_FadeFG.GetComponent<Image>().color;
            if (Alp.a > 0.0f)
            {
               // At 4 alpha per second a full fade takes about 0.25 s, so at 60 fps each frame
               // subtracts about 0.067 and the fade lasts about 15 frames.
               Alp.a -= Time.deltaTime * 4.0f;
               bGOFade = false;
            }
            if (Alp.a <= 0.0f)
            {
               Alp.a = 0.0f;
            }
            m_FadeFG.GetComponent<Image>().color = Alp;
            // This stays true only when alpha was already zero at the start of the frame, so the
            // state switch comes one frame after the fade ends.
            if (bGOFade)
            {
               m_State = PLAYMODE;
               m_FadeFG.SetActive(false);
            }
            break;
         case PLAYMODE:
            // Back inputs arrive without a Submit press, so HowToPlayClick goes straight to the
            // fade-out.
            if (Input.GetKeyUp(KeyCode.Escape) || Input.GetKeyUp(KeyCode.JoystickButton0) || Input.GetButtonUp("Back"))
            {
               HowToPlayClick(BUTTON_BACK);
            }
            // HowToPlayClick sees Submit held down here and only arms PRESSUPMODE.
            if (Input.GetButtonDown("Submit") && m_Selection > -1)
            {
               HowToPlayClick(m_Selection);
            }
            break;
         case FADEOUTMODE:
            Alp = m_FadeFG.GetComponent<Image>().color;
            if (Alp.a < 1.0f)
            {
               Alp.a += Time.deltaTime * 4.0f;
               bGOFade = false;
            }
            if (Alp.a >= 1.0f)
            {
               Alp.a = 1.0f;
            }
            m_FadeFG.GetComponent<Image>().color = Alp;
            if (bGOFade)
            {
               Application.LoadLevel("MainMenu");
            }
            break;
         case PRESSUPMODE:
            if (Input.GetButtonUp("Submit"))
            {
               // PLAYMODE is restored before the call so HowToPlayClick's state check passes, and
               // on release Submit is not down, so the fade-out branch runs.
               m_State = PLAYMODE;
               if (m_Selection > -1 && m_CheckBtPress == m_Selection)
               {
                  HowToPlayClick(m_Selection);
               }
            }
            break;

      }
      StaticConstanc.s_TimeMusic = m_Music.time;
      m_StartTime += Time.deltaTime;
   }

   public void HowToPlayClick(int num)
   {
      // This guard stops a second click from restarting a fade that is already running.
      if (m_State != PLAYMODE)
         return;
      if (Input.GetButtonDown("Submit"))
      {
         m_State = PRESSUPMODE;
         m_CheckBtPress = num;
         m_Selection = num;
      }
      else
      {
         if (num != BUTTON_BACK)
            m_SfxClick.Play();
         else
            m_SfxBack.Play();
         m_State = FADEOUTMODE;
         m_FadeFG.SetActive(true);
         m_NumPress = num;
      }

   }

   void vTouchScreen()
   {
      for (int i = 0; i < Input.touchCount; ++i)
      {

         Touch myTouch = Input.GetTouch(i);
         switch (myTouch.phase)
         {
            case TouchPhase.Began:
               vTouchPress(myTouch.position);
               break;
            case TouchPhase.Moved:
               vTouchMove(myTouch.position);
               break;
            case TouchPhase.Stationary:
               break;
            case TouchPhase.Ended:
               vTouchRelease(myTouch.position);
               break;
            case TouchPhase.Canceled:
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
      for (int i = 0; i < MAXSELECT; ++i)
      {
         if (m_State == PLAYMODE)
         {

            //find button
            RectTransform rect = m_Button[i].GetComponent<RectTransform>();
            Rect butRect = StaticConstanc.GetScreenRect(rect);
            if (StaticConstanc.IsInRect(position, butRect))
            {
               // The original sprite state is saved, and the pressed sprite is shown as
               // highlighted while the touch is held; vTouchRelease puts the saved state back.
               m_SaveSpriteState = m_Button[i].GetComponent<Button>().spriteState;
               SpriteState sp = m_Button[i].GetComponent<Button>().spriteState;
               sp.highlightedSprite = m_SaveSpriteState.pressedSprite;
               m_Button[i].GetComponent<Button>().spriteState = sp;
               m_NumPressTouch = i;
               m_Selection = i;

               // Other buttons are disabled so only the touched one reacts, which with MAXSELECT
               // of 1 touches no button.
               for (int a = 0; a < MAXSELECT; ++a)
               {
                  if (a != i)
                  {
                     m_Button[a].GetComponent<Button>().interactable = false;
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

   void vTouchRelease(Vector2 position)
   {
      print("vTouchRelease=" + position);
      m_PosRelease = position;
      m_PosPress = m_PosMove;
      // The saved sprite state is restored before any click, so the button never stays in its
      // pressed look.
      if (m_NumPressTouch > -1)
         m_Button[m_NumPressTouch].GetComponent<Button>().spriteState = m_SaveSpriteState;
      m_TouchPress = false;
      if (m_NumPressTouch > -1)
      {
         //find button
         RectTransform rect = m_Button[m_NumPressTouch].GetComponent<RectTransform>();
         Rect butRect = StaticConstanc.GetScreenRect(rect);
         // A release counts as a click only inside the same button's screen rect, so dragging off
         // the button cancels it.
         if (StaticConstanc.IsInRect(position, butRect))
         {
            HowToPlayClick(m_NumPressTouch);
         }
      }
      print(position);
      m_NumPressTouch = -1;
      m_PressTime = 0.0f;
   }
}
