// The scene that the engine's editor would hold: the game's scripts on their GameObjects, with
// their public fields wired. Art that no file holds is a blank placeholder sprite with a name.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using System.Reflection;
using JsonOrg;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Each script sits on its own GameObject in objects, keyed by the name given to Add. Start and
/// Frame send "Start" and "Update" to every object stored there. Line turns one text command into a
/// message or a static field value, and Screen reads back the wired fields.
/// </summary>
public class Scene
{
	/// <summary>
	/// Line looks up its target by this key. Adding a second object under the same name replaces
	/// the first here.
	/// </summary>
	public Dictionary<string, GameObject> objects = new Dictionary<string, GameObject> ();
	public CameraControl camera;
	public InputProc keypad;
	public LearnBlackBoard picture;
	public Gradeterm button;
	public ShowBlackBoard board;
	public ShowBlackBoardOfLib libboard;
	public ShowQueofLib quelib;
	public TestObjBody kii;

	/// <summary>
	/// quelib is given libboard's own Image, so whatever quelib puts on its blackboard is what
	/// libboard shows, and the reverse. Each board gets its own pair of named blank sprites.
	/// </summary>
	public Scene ()
	{
		camera = Add<CameraControl> ("camera");
		camera.mainPos = Page (0);
		camera.learnPos = Page (1);
		camera.quelibPos = Page (2);
		camera.storePos = Page (3);
		camera.msgPos = Page (4);
		camera.learnFormLibPos = Page (5);
		keypad = Add<InputProc> ("keypad");
		keypad.myself = new Text ();
		picture = Add<LearnBlackBoard> ("picture");
		picture.showMap = new RectTransform { sizeDelta = new Vector2 (258, 106) };
		button = Add<Gradeterm> ("button");
		button.thisbutton = new Button { image = new Image () };
		button.thistext = new Text ();
		board = Add<ShowBlackBoard> ("board");
		board.blackboard = new Image ();
		board.myself = board.gameObject;
		board.loadimage = Blank ("loadimage");
		board.nullimage = Blank ("nullimage");
		libboard = Add<ShowBlackBoardOfLib> ("libboard");
		libboard.blackboard = new Image ();
		libboard.myself = libboard.gameObject;
		libboard.loadimage = Blank ("loadimage");
		libboard.nullimage = Blank ("nullimage");
		quelib = Add<ShowQueofLib> ("quelib");
		quelib.blackboard = libboard.blackboard;
		quelib.showque = new GameObject ("showque");
		// Both start inactive, so Screen prints "off" for them until a script switches them on.
		quelib.showque.SetActive (false);
		quelib.disableEnter = new GameObject ("disableEnter");
		quelib.disableEnter.SetActive (false);
		quelib.noGolden = Blank ("noGolden");
		quelib.unLegalUser = Blank ("unLegalUser");
		kii = Add<TestObjBody> ("kii");
	}

	/// <summary>
	/// The component returned is what the public fields above hold, so its gameObject is the one
	/// stored under name.
	/// </summary>
	T Add<T> (string name) where T : MonoBehaviour, new()
	{
		objects [name] = new GameObject (name);
		return objects [name].AddComponent<T> ();
	}

	/// <summary>
	/// Page 2, for example, gives position (20, 0, -10) and forward (2, 0, 1).
	/// </summary>
	static Transform Page (int page)
	{
		return new Transform { position = new Vector3 (page * 10, 0, -10), forward = new Vector3 (page, 0, 1) };
	}

	/// <summary>
	/// The name is set so that Shown prints it in place of the 1 x 1 size, which tells placeholders
	/// apart from loaded images.
	/// </summary>
	static Sprite Blank (string name)
	{
		Sprite sprite = Sprite.Create (new Texture2D (1, 1), new Rect (0, 0, 1, 1), new Vector2 (0.5f, 0.5f));
		sprite.name = name;
		return sprite;
	}

	/// <summary>
	/// DontRequireReceiver lets objects whose scripts have no Start pass without error.
	/// </summary>
	public void Start ()
	{
		foreach (GameObject gameObject in objects.Values)
			gameObject.SendMessage ("Start", null, SendMessageOptions.DontRequireReceiver);
	}

	public void Frame ()
	{
		foreach (GameObject gameObject in objects.Values)
			gameObject.SendMessage ("Update", null, SendMessageOptions.DontRequireReceiver);
	}

	// "<object> <method> [<argument>]" sends a message; "<Class>.<field> <value>" sets a static field.
	public void Line (string line)
	{
		// The command splits into at most two parts, so an argument may itself hold spaces.
		string[] words = line.Trim ().Split (' ', 2);
		string rest = words.Length > 1 ? words [1].Trim () : "";
		// A dot at position 0, or no dot at all, falls through to the message path.
		int dot = words [0].IndexOf ('.');
		if (dot > 0) {
			// The type is searched in QueInfo's assembly, and only public static fields match.
			// "QueOfLib.quesId 3" sets quesId to 3. A JsonArray field parses the rest as JSON
			// text, and other types are converted with the invariant culture, so "12.5" reads with
			// a dot.
			FieldInfo field = typeof (QueInfo).Assembly.GetType (words [0].Substring (0, dot))?.GetField (words [0].Substring (dot + 1), BindingFlags.Public | BindingFlags.Static);
			if (field == null)
				Debug.Log ("no such field: " + words [0]);
			else
				field.SetValue (null, field.FieldType == typeof (JsonArray) ? new JsonArray (rest) : Convert.ChangeType (rest, field.FieldType, CultureInfo.InvariantCulture));
			return;
		}
		string[] call = rest.Split (' ', 2);
		// An unknown object or a missing method name is logged, not thrown, so the loop in Program
		// goes on.
		if (!objects.TryGetValue (words [0], out GameObject target) || call [0] == "") {
			Debug.Log ("no such object or no method: " + line);
			return;
		}
		object argument = null;
		if (call.Length > 1) {
			// The argument's type is taken from the first parameter of that method on the first
			// component. If there is no such method or it takes no parameter, the type is string.
			// With no argument word, null is sent.
			MethodInfo method = target.components [0].GetType ().GetMethod (call [0], BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.Instance);
			Type type = method?.GetParameters ().FirstOrDefault ()?.ParameterType ?? typeof (string);
			argument = Convert.ChangeType (call [1], type, CultureInfo.InvariantCulture);
		}
		target.SendMessage (call [0], argument);
	}

	public string Screen ()
	{
		// Invariant formatting keeps decimals printed with a dot in every culture.
		return FormattableString.Invariant ($"screen: camera {camera.transform.position} forward {camera.transform.forward} | keypad \"{keypad.myself.text}\" {InputProc.inputRes} | picture {picture.showMap.rect.width} x {picture.showMap.rect.height} | button alpha {button.thisbutton.image.color.a} label alpha {button.thistext.color.a} | board {Shown (board.blackboard)} | libboard {Shown (libboard.blackboard)} | showque {Active (quelib.showque)} disableEnter {Active (quelib.disableEnter)}");
	}

	public static string Shown (Image image)
	{
		if (image.sprite == null)
			return "none";
		// For an unnamed sprite this gives its texture size, for example "40 x 30", which the
		// tests use to tell downloaded images apart.
		return image.sprite.name != "" ? image.sprite.name : image.sprite.texture.width + " x " + image.sprite.texture.height;
	}

	static string Active (GameObject gameObject) => gameObject.activeSelf ? "on" : "off";
}
