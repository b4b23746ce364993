/*
 * The static constructor takes one snapshot of the settable static fields of StaticConstanc,
 * GameConfig and ObjectReal. Before each test, the constructor writes that snapshot back and
 * resets input, Play Games, the saved-settings file, the random seed and the console. Tests then
 * send command strings to Host and read results back by reflection on the running script. Because
 * these statics are shared, test parallelization is disabled for the whole assembly. Solution and
 * Solve find and play the fewest turns that put the puzzle object onto its shadow.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Reflection;
using GooglePlayGames;
using UnityEngine;
using UnityEngine.Advertisements;
using UnityEngine.EventSystems;
using UnityEngine.UI;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

/// <summary>
/// The base of every test: puts the shared game state back to its start, points the saved settings
/// at the test's own file and seeds the random numbers, then drives the example host as a player.
/// </summary>
public abstract class Play : IDisposable
{
	static readonly Type[] s_StateTypes = { typeof(StaticConstanc), typeof(GameConfig), typeof(ObjectReal) };
	static readonly Dictionary<FieldInfo, object> s_Start = new Dictionary<FieldInfo, object>();
	protected readonly StringWriter m_Out = new StringWriter();
	readonly TextWriter m_Console = Console.Out;

	static Play()
	{
		foreach (FieldInfo field in s_StateTypes.SelectMany(t => t.GetFields(BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.Static)))
		{
			// Constants and readonly fields cannot be set back. Fields of type GameConfig are
			// skipped so the singleton object itself stays, and its private mAuthenticating flag
			// is reset separately in the constructor.
			if (!field.IsLiteral && !field.IsInitOnly && field.FieldType != typeof(GameConfig))
			{
				s_Start[field] = field.GetValue(null);
			}
		}
	}

	protected Play(int seed = 1)
	{
		Advertisement.End(ShowResult.Failed);
		foreach (KeyValuePair<FieldInfo, object> item in s_Start)
		{
			// Arrays are cloned on each restore, so a test that writes into an array element
			// leaves the snapshot unchanged for later tests.
			item.Key.SetValue(null, item.Value is Array array ? array.Clone() : item.Value);
		}
		typeof(GameConfig).GetField("mAuthenticating", BindingFlags.NonPublic | BindingFlags.Instance).SetValue(GameConfig.Instance, false);
		PlayGamesPlatform.Instance.SignOut();
		PlayGamesPlatform.Instance.scores.Clear();
		PlayGamesPlatform.Instance.achievements.Clear();
		Input.s_Held.Clear();
		Input.s_Axes.Clear();
		Application.internetReachability = NetworkReachability.ReachableViaLocalAreaNetwork;
		// A fresh temporary file for each test keeps saved settings from leaking between tests;
		// Dispose deletes it.
		PlayerPrefs.s_FilePath = Path.Combine(Path.GetTempPath(), "shadow-test-" + Guid.NewGuid() + ".txt");
		UnityEngine.Random.InitState(seed);
		Debug.s_Log = TextWriter.Null;
		// Console output goes into m_Out, where tests look for printed text such as the
		// achievements marker.
		Console.SetOut(m_Out);
	}

	public void Dispose()
	{
		Console.SetOut(m_Console);
		File.Delete(PlayerPrefs.s_FilePath);
	}

	protected static void Start(string scene, params string[] commands)
	{
		Host.Start(scene);
		Do(commands);
	}

	protected static void Do(params string[] commands)
	{
		foreach (string command in commands)
		{
			Host.Run(command);
		}
	}

	protected static string Scene { get { return Engine.s_Quit ? "quit" : Engine.s_LoadedLevel; } }

	/// <summary>
	/// Throws if nothing is selected, since the name is read without a null check.
	/// </summary>
	protected static string Selected { get { return EventSystem.current.currentSelectedGameObject.name; } }

	protected static T Script<T>() where T : MonoBehaviour { return (T)Host.s_Script; }

	protected static GameObject Field(string name) { return Field<GameObject>(name); }

	/// <summary>
	/// Reads a public field of the running script by name; an unknown name makes GetField return
	/// null, and this then throws.
	/// </summary>
	protected static T Field<T>(string name) { return (T)Host.s_Script.GetType().GetField(name).GetValue(Host.s_Script); }

	protected static GameObject[] Items(string name) { return (GameObject[])Host.s_Script.GetType().GetField(name).GetValue(Host.s_Script); }

	protected static GameObject Button(int num) { return Items("m_Button")[num]; }

	protected static string Text(string name) { return Field(name).GetComponent<Text>().text; }

	protected static T Private<T>(object target, string name)
	{
		return (T)target.GetType().GetField(name, BindingFlags.NonPublic | BindingFlags.Instance).GetValue(target);
	}

	protected static object Call(object target, string name, params object[] args)
	{
		return target.GetType().GetMethod(name, BindingFlags.NonPublic | BindingFlags.Public | BindingFlags.Instance).Invoke(target, args);
	}

	protected static Rect Rect(GameObject gameObject) { return StaticConstanc.GetScreenRect(gameObject.GetComponent<RectTransform>()); }

	// A tap in the middle of a UI element.
	protected static string Tap(GameObject gameObject)
	{
		Rect rect = Rect(gameObject);
		return FormattableString.Invariant($"touch {rect.x + rect.width / 2f} {rect.y + rect.height / 2f}");
	}

	protected static GameObject Puzzle { get { return Engine.Objects.First(o => o.GetComponent<ObjectReal>() != null); } }

	protected static GameObject Shadow { get { return Private<GameObject>(Puzzle.GetComponent<ObjectReal>(), "shadowObject"); } }

	// The player's commands that turn the object onto its shadow, fewest first, each with the
	// quarter turn in world axes that it makes.
	static readonly (string command, Vector3 turn)[] s_Moves =
	{
		("axis Horizontal -1", new Vector3(0f, 90f, 0f)), ("axis Horizontal 1", new Vector3(0f, -90f, 0f)),
		("axis Vertical 1", new Vector3(90f, 0f, 0f)), ("axis Vertical -1", new Vector3(-90f, 0f, 0f)),
		("key e", new Vector3(0f, 0f, -90f)), ("key q", new Vector3(0f, 0f, 90f))
	};

	/// <summary>
	/// Breadth-first search over the six world-axis turns. Levels of 0, 1, 2 and 3 moves (1, 6, 36
	/// and 216 poses) are checked in order, so the first match has the fewest turns; a pose needing
	/// four or more turns throws.
	/// </summary>
	protected static List<string> Solution()
	{
		Quaternion target = Shadow.transform.rotation;
		List<(Quaternion rotation, List<string> commands)> level = new List<(Quaternion, List<string>)> { (Puzzle.transform.rotation, new List<string>()) };
		for (int depth = 0; depth < 4; depth++)
		{
			foreach ((Quaternion rotation, List<string> commands) in level)
			{
				if (Same(rotation, target))
				{
					return commands;
				}
			}
			// Multiplying the turn on the left applies it in world axes, and each branch gets its
			// own copied command list.
			level = level.SelectMany(l => s_Moves.Select(m => (Quaternion.Euler(m.turn) * l.rotation, l.commands.Append(m.command).ToList()))).ToList();
		}
		throw new InvalidOperationException("no solution");
	}

	protected static bool Same(Quaternion a, Quaternion b)
	{
		// q and -q are the same rotation, so the absolute dot product is compared. A value near 1
		// counts as equal despite float drift from repeated turns.
		return Math.Abs(a.x * b.x + a.y * b.y + a.z * b.z + a.w * b.w) > 0.9999f;
	}

	// Turns the object onto its shadow, each turn given time to end.
	protected static void Solve()
	{
		foreach (string command in Solution())
		{
			Do(command, "wait 0.4");
		}
	}
}
