// The example host: plays Unity's part for the game's scripts. It builds each scene as Unity would
// load it, runs frames at a fixed frame time, feeds the player's commands from standard input, one a
// line, and prints what the player sees after each command. The scripts' own log goes to stderr.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Reflection;
using UnityEngine;
using UnityEngine.Advertisements;
using UnityEngine.EventSystems;
using UnityEngine.UI;

public static class Host
{
	/// <summary>
	/// Seconds that each simulated frame advances; wait and axis durations become whole frame
	/// counts through it.
	/// </summary>
	public const float FRAME_TIME = 0.02f;

	// The build list: index 0 is where the program starts, and 5..14 are the puzzle levels.
	public static readonly string[] s_Levels = { "MainMenu", "MainMenuHowToPlay", "MainMenuOptions", "MainMenuClassic", "Practice",
		"Level05", "Level06", "Level07", "Level08", "Level09", "Level10", "Level11", "Level12", "Level13", "Level14" };

	/// <summary>
	/// Maps each non-puzzle scene name to the script type that Build attaches. A name in neither
	/// this table nor the Level prefix makes the lookup in Build throw KeyNotFoundException.
	/// </summary>
	static readonly Dictionary<string, Type> s_Scripts = new Dictionary<string, Type>
	{
		{ "MainMenu", typeof(MainMenu) }, { "MainMenuHowToPlay", typeof(HowToPlay) }, { "MainMenuOptions", typeof(Options) },
		{ "MainMenuClassic", typeof(MainMenuClassic) }, { "Practice", typeof(Practice) }
	};

	// As many of each array as the script indexes.
	static readonly Dictionary<string, int> s_ArrayLength = new Dictionary<string, int>
	{
		{ "MainMenu.m_Button", 8 }, { "Options.m_Button", 7 }, { "Options.M_BarPress", 2 }, { "GameControl.m_Button", 8 },
		{ "GameControl.m_Sfx", 11 }, { "GameControl.objects01", 20 }, { "GameControl.shadows01", 20 },
		{ "HowToPlay.m_Button", 1 }, { "MainMenuClassic.m_Button", 7 }
	};

	// Where a UI element hangs when not straight on the canvas: popups hold their buttons.
	static readonly Dictionary<string, string> s_Parent = new Dictionary<string, string>
	{
		{ "m_PopUpQuit_Image", "m_PopUpQuit" }, { "m_PopUpQuit_Text", "m_PopUpQuit" }, { "m_TextGObjCredits", "m_PopUpCredits" },
		{ "MainMenu.m_Button[6]", "m_PopUpQuit_Image" }, { "MainMenu.m_Button[7]", "m_PopUpQuit_Image" },
		{ "Options.m_Button[5]", "m_PopUpQuit_Image" }, { "Options.m_Button[6]", "m_PopUpQuit_Image" },
		{ "GameControl.m_Button[0]", "m_AllMenu" }, { "GameControl.m_Button[1]", "m_AllMenu" }, { "GameControl.m_Button[2]", "m_AllMenu" },
		{ "GameControl.m_Button[4]", "m_AllBtAd" }, { "GameControl.m_Button[5]", "m_AllBtAd" },
		{ "GameControl.m_Button[6]", "m_PopUpQuit_Image" }, { "GameControl.m_Button[7]", "m_PopUpQuit_Image" }
	};

	/// <summary>
	/// Extra plain UI children, keyed as in Build's ui dictionary. The badge names under m_FastTime
	/// also appear in s_Pictures, so Show reports them.
	/// </summary>
	static readonly Dictionary<string, string[]> s_Children = new Dictionary<string, string[]>
	{
		{ "m_FastTime", new[] { "Awesome", "SuperAwesome" } }, { "m_PopUpQuit", new[] { "Shadow" } }
	};

	/// <summary>
	/// Keys in Build's ui dictionary that start inactive; every other UI element, buttons included,
	/// is set active.
	/// </summary>
	static readonly string[] s_Hidden = { "m_PopUpQuit", "m_PopUpCredits" };

	// The pictures the screen names while they show: the time-up image and the badges.
	static readonly string[] s_Pictures = { "m_TimeUp", "Awesome", "SuperAwesome" };

	// GameControl's full time bar length, its x scale at the whole time.
	const float BAR_LENGTH = 32.6f;

	/// <summary>
	/// The script of the scene built last. Build replaces it on every load, including a load a
	/// script requests mid-frame, and Buttons, Click and Submit reflect over it.
	/// </summary>
	public static MonoBehaviour s_Script;

	/// <summary>
	/// Every input line is followed by exactly one screen, and one screen is printed after the
	/// start scene loads.
	/// </summary>
	public static void Main(string[] args)
	{
		string seed = Environment.GetEnvironmentVariable("RANDOM_SEED");
		// The generator is seeded only when RANDOM_SEED is set; a value that isn't an integer
		// makes int.Parse throw before any scene loads.
		if (seed != null)
		{
			UnityEngine.Random.InitState(int.Parse(seed));
		}
		Start(args.Length > 0 ? args[0] : s_Levels[0]);
		Show();
		string line;
		// s_Quit is tested before reading, so once a script calls Application.Quit the remaining
		// input lines are left unread.
		while (!Engine.s_Quit && (line = Console.ReadLine()) != null)
		{
			Run(line);
			Show();
		}
		PlayerPrefs.Save();
	}

	/// <summary>
	/// Hooks the engine to this build list and builder before the first load. An argument that
	/// parses as an integer is a build index, so "7" loads Level07; an index past 14 throws.
	/// </summary>
	public static void Start(string scene)
	{
		int iIndex;
		Engine.s_Levels = s_Levels;
		Engine.s_BuildScene = Build;
		Engine.s_Quit = false;
		Engine.LoadLevel(int.TryParse(scene, out iIndex) ? s_Levels[iIndex] : scene);
	}

	// A GameObject holding the scene's script, and for each public field the objects it needs.
	public static void Build(string scene)
	{
		// Every scene whose name starts with Level shares GameControl.
		Type type = scene.StartsWith("Level") ? typeof(GameControl) : s_Scripts[scene];
		// GetComponent<MonoBehaviour> finds the script because the transform, the first component,
		// is not a MonoBehaviour.
		s_Script = new GameObject(type.Name, type).GetComponent<MonoBehaviour>();
		GameObject canvas = new GameObject("Canvas", typeof(RectTransform));
		// The canvas is centred on the screen, at (640, 360) for 1280 by 720. UI offsets are
		// therefore in screen pixels, which is what GetScreenRect reports.
		canvas.transform.position = new Vector3(Screen.width / 2f, Screen.height / 2f, 0f);
		Dictionary<string, GameObject> ui = new Dictionary<string, GameObject>();
		// Only public instance fields are filled, chosen by field type. An array not listed in
		// s_ArrayLength gets length 0, and fields of other types are left unset.
		foreach (FieldInfo field in type.GetFields(BindingFlags.Public | BindingFlags.Instance))
		{
			string key = type.Name + "." + field.Name;
			int iLength;
			s_ArrayLength.TryGetValue(key, out iLength);
			if (field.FieldType == typeof(GameObject))
			{
				// A single GameObject field becomes a zero-sized element keyed by the bare field
				// name. Because it has no size, Show gives it no touch line.
				field.SetValue(s_Script, ui[field.Name] = Ui(field.Name, new Vector2(0f, 0f), new Vector2(0f, 0f)));
			}
			else if (field.FieldType == typeof(GameObject[]))
			{
				GameObject[] items = new GameObject[iLength];
				for (int i = 0; i < iLength; i++)
				{
					string name = field.Name + "[" + i + "]";
					// The object and shadow pools are templates. Engine.Prefab takes them out of
					// the scene, so they never update and only their clones appear.
					if (field.Name == "objects01" || field.Name == "shadows01")
					{
						items[i] = field.Name == "objects01" ? new GameObject("Object" + i, typeof(ObjectReal), typeof(Renderer)) : new GameObject("Shadow" + i, typeof(Renderer));
						Engine.Prefab(items[i]);
					}
					else if (field.Name == "M_BarPress")
					{
						// The bars are keyed without the type prefix and get no Button. They sit
						// 70 pixels apart from y 250, so bar 1 is at y 180.
						items[i] = ui[name] = Ui(name, new Vector2(41.5f, 250f - 70f * i), new Vector2(440f, 50f));
					}
					else
					{
						// Button i sits at y 250 - 70 * i relative to its parent, so button 7 is
						// at -240. Its key carries the type prefix that s_Parent uses.
						items[i] = ui[type.Name + "." + name] = Ui(name, new Vector2(0f, 250f - 70f * i), new Vector2(160f, 50f), typeof(Button));
					}
				}
				field.SetValue(s_Script, items);
			}
			else if (field.FieldType == typeof(AudioSource[]))
			{
				AudioSource[] sources = new AudioSource[iLength];
				for (int i = 0; i < iLength; i++)
				{
					sources[i] = new GameObject(field.Name + "[" + i + "]", typeof(AudioSource)).GetComponent<AudioSource>();
				}
				field.SetValue(s_Script, sources);
			}
			else if (field.FieldType == typeof(AudioSource) || field.FieldType == typeof(Camera))
			{
				field.SetValue(s_Script, new GameObject(field.Name).AddComponent(field.FieldType));
			}
			else if (field.FieldType == typeof(Transform))
			{
				field.SetValue(s_Script, new GameObject(field.Name).transform);
			}
		}
		// Parenting waits until every field is built, since a parent named in s_Parent may come
		// from a later field.
		foreach (KeyValuePair<string, GameObject> item in ui)
		{
			string parent;
			Transform transform = s_Parent.TryGetValue(item.Key, out parent) ? ui[parent].transform : canvas.transform;
			// worldPositionStays is false, so the positions given to Ui become offsets from the
			// parent.
			item.Value.transform.SetParent(transform, false);
			string[] children;
			if (s_Children.TryGetValue(item.Key, out children))
			{
				foreach (string child in children)
				{
					// Extra children aren't added to ui, so s_Parent and s_Hidden never apply to
					// them; they show while their parent is active.
					Ui(child, new Vector2(0f, 0f), new Vector2(0f, 0f)).transform.SetParent(item.Value.transform, false);
				}
			}
			item.Value.SetActive(Array.IndexOf(s_Hidden, item.Key) < 0);
		}
	}

	/// <summary>
	/// The RectTransform in the list makes the GameObject constructor use it as the transform,
	/// which the cast below relies on.
	/// </summary>
	static GameObject Ui(string name, Vector2 position, Vector2 size, params Type[] more)
	{
		List<Type> types = new List<Type> { typeof(RectTransform), typeof(Image), typeof(Text), typeof(Animation) };
		types.AddRange(more);
		GameObject gameObject = new GameObject(name, types.ToArray());
		gameObject.transform.localPosition = position;
		((RectTransform)gameObject.transform).sizeDelta = size;
		return gameObject;
	}

	/// <summary>
	/// Only the one-frame input is cleared here; held names and axes stay until their own commands
	/// remove them.
	/// </summary>
	static void Frame()
	{
		if (!Engine.s_Quit)
		{
			Engine.Frame(FRAME_TIME);
		}
		Input.s_Down.Clear();
		Input.s_Up.Clear();
		Input.s_Touches.Clear();
	}

	/// <summary>
	/// A press spans two frames. The first frame sees the name held and down; the second sees it up
	/// and no longer held. GetButtonDown and GetButtonUp therefore each fire in one frame only.
	/// </summary>
	static void Press(string name)
	{
		Input.s_Down.Add(name);
		Input.s_Held.Add(name);
		// The click happens before the frame runs, ahead of that frame's Start and Update calls.
		if (name == "Submit")
		{
			Submit();
		}
		Frame();
		Input.s_Held.Remove(name);
		Input.s_Up.Add(name);
		Frame();
	}

	/// <summary>
	/// Each phase gets its own frame. Coordinates are screen pixels parsed with the invariant
	/// culture.
	/// </summary>
	static void Touch(TouchPhase phase, string x, string y)
	{
		Input.s_Touches.Add(new Touch { phase = phase, position = new Vector2(Number(x), Number(y)) });
		Frame();
	}

	static float Number(string text)
	{
		return float.Parse(text, CultureInfo.InvariantCulture);
	}

	static GameObject[] Buttons()
	{
		FieldInfo field = s_Script.GetType().GetField("m_Button");
		return field == null ? new GameObject[0] : (GameObject[])field.GetValue(s_Script);
	}

	// What Unity's event system does when Submit goes down: the selected button, when it is shown
	// and interactable, gets its On Click.
	static void Submit()
	{
		GameObject selected = EventSystem.current.currentSelectedGameObject;
		// IndexOf gives -1 when nothing is selected or the selection isn't one of the script's
		// buttons, and then nothing happens.
		int num = Array.IndexOf(Buttons(), selected);
		if (num >= 0 && selected.activeInHierarchy && selected.GetComponent<Button>().interactable)
		{
			Click(num);
		}
	}

	// What button N's On Click does: the scene script's public Click method with N. A hidden
	// button can't be clicked.
	static void Click(int num)
	{
		GameObject[] buttons = Buttons();
		// The hidden check applies only to numbers inside the button array; larger numbers still
		// reach the script.
		if (num < buttons.Length && !buttons[num].activeInHierarchy)
		{
			Console.WriteLine("button " + num + " is hidden");
			return;
		}
		// Every public method whose name ends in Click and that takes one int is invoked with the
		// number.
		foreach (MethodInfo method in s_Script.GetType().GetMethods())
		{
			ParameterInfo[] parameters = method.GetParameters();
			if (method.Name.EndsWith("Click") && parameters.Length == 1 && parameters[0].ParameterType == typeof(int))
			{
				method.Invoke(s_Script, new object[] { num });
			}
		}
	}

	public static void Run(string line)
	{
		// A missing argument word makes the indexing below throw IndexOutOfRangeException.
		string[] words = line.Split(' ', StringSplitOptions.RemoveEmptyEntries);
		switch (words.Length > 0 ? words[0] : string.Empty)
		{
			case "wait":
				// "wait 1" runs Math.Round(1 / 0.02) = 50 frames; "wait 0.01" rounds 0.5 to 0 and
				// runs none.
				for (int i = (int)Math.Round(Number(words[1]) / FRAME_TIME); i > 0; i--)
				{
					Frame();
				}
				break;
			case "key":
			case "button":
				Press(words[1]);
				break;
			case "axis":
				Input.s_Axes[words[1]] = Number(words[2]);
				// The axis holds its value for the given seconds, or for one frame when none is
				// given. Then every axis is cleared and one more frame runs at 0.
				for (int i = words.Length > 3 ? (int)Math.Round(Number(words[3]) / FRAME_TIME) : 1; i > 0; i--)
				{
					Frame();
				}
				Input.s_Axes.Clear();
				Frame();
				break;
			case "touch":
				// A tap is a Began frame followed by an Ended frame at the same point.
				Touch(TouchPhase.Began, words[1], words[2]);
				Touch(TouchPhase.Ended, words[1], words[2]);
				break;
			case "swipe":
				// A swipe begins at the first point, then moves to and ends at the second, over
				// three frames.
				Touch(TouchPhase.Began, words[1], words[2]);
				Touch(TouchPhase.Moved, words[3], words[4]);
				Touch(TouchPhase.Ended, words[3], words[4]);
				break;
			case "click":
				// Skips the selection and interactable checks that Submit makes, then runs one
				// frame.
				Click(int.Parse(words[1]));
				Frame();
				break;
			case "net":
				// Any word other than "on" makes the network unreachable, so in the stubs ads stop
				// being ready and sign-in fails.
				Application.internetReachability = words[1] == "on" ? NetworkReachability.ReachableViaLocalAreaNetwork : NetworkReachability.NotReachable;
				Frame();
				break;
			case "ad":
				// The result is matched ignoring case, and its callback runs before the next
				// frame. A word that isn't a ShowResult name throws.
				Advertisement.End((ShowResult)Enum.Parse(typeof(ShowResult), words[1], true));
				Frame();
				break;
			case "":
				break;
			default:
				Console.WriteLine("unknown command: " + line);
				break;
		}
	}

	// What the player can see: not scaled to nothing and not fully transparent.
	static bool Seen(GameObject gameObject, float alpha)
	{
		Vector3 vScale = gameObject.transform.lossyScale;
		return vScale.x != 0f && vScale.y != 0f && alpha > 0f;
	}

	// One short screen: the scene, the selected button, the texts shown, the rectangles that a touch
	// can hit, the pictures and the time bar shown, and the puzzle object's and its shadow's rotations.
	public static void Show()
	{
		Console.WriteLine("== " + (Engine.s_Quit ? "quit" : Engine.s_LoadedLevel) + (Advertisement.isShowing ? ", an ad is showing" : string.Empty));
		GameObject selected = EventSystem.current.currentSelectedGameObject;
		Console.WriteLine("selected: " + (selected != null ? selected.name : "none"));
		// Templates taken out by Engine.Prefab and destroyed objects are no longer in the scene
		// and never print.
		foreach (GameObject gameObject in Engine.Objects)
		{
			Text text = gameObject.GetComponent<Text>();
			RectTransform rect = gameObject.GetComponent<RectTransform>();
			ObjectReal objectReal = gameObject.GetComponent<ObjectReal>();
			Image image = gameObject.GetComponent<Image>();
			if (!gameObject.activeInHierarchy)
			{
				continue;
			}
			// Text is checked before the image, so a text on an element with a transparent image
			// still prints.
			if (text != null && text.text != string.Empty && Seen(gameObject, text.color.a))
			{
				Console.WriteLine("text " + gameObject.name + ": " + text.text.Trim().Replace("\n", " / "));
			}
			// An element whose Image is transparent or scaled to nothing gets no touch, picture,
			// time-bar or object line.
			if (image != null && !Seen(gameObject, image.color.a))
			{
				continue;
			}
			if (rect != null && rect.sizeDelta.x > 0f)
			{
				Console.WriteLine("touch " + gameObject.name + " " + StaticConstanc.GetScreenRect(rect));
			}
			if (Array.IndexOf(s_Pictures, gameObject.name) >= 0)
			{
				Console.WriteLine("image " + gameObject.name);
			}
			if (gameObject.name == "m_BarTime")
			{
				// Turns the x scale back into seconds: a scale of 16.3 with s_MaxTime 60 gives
				// 16.3 / 32.6 * 60 = 30.0 s.
				Console.WriteLine(FormattableString.Invariant($"time bar: {gameObject.transform.localScale.x / BAR_LENGTH * StaticConstanc.s_MaxTime:F1} s"));
			}
			if (objectReal != null)
			{
				// shadowObject is a private field of ObjectReal, read by reflection.
				GameObject shadow = (GameObject)typeof(ObjectReal).GetField("shadowObject", BindingFlags.NonPublic | BindingFlags.Instance).GetValue(objectReal);
				Console.WriteLine("object " + gameObject.transform.localEulerAngles + ", shadow " + shadow.transform.localEulerAngles);
			}
			if (gameObject.name == "m_Selection")
			{
				Console.WriteLine("marker " + gameObject.transform.position);
			}
		}
	}
}
