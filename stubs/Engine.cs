// Stand-in for the game engine (namespaces UnityEngine and UnityEngine.UI): plain objects with the
// members the game's scripts call, and a SendMessage that calls scripts as the engine does. It
// renders nothing; whoever runs the frames (the example) builds the scene and calls Start and Update.
using System;
using System.Buffers.Binary;
using System.Collections;
using System.Collections.Generic;
using System.IO;
using System.Net.Http;
using System.Reflection;

namespace UnityEngine
{
	public class GameObject
	{
		public string name;
		public Transform transform = new Transform ();
		public List<MonoBehaviour> components = new List<MonoBehaviour> ();
		public bool activeSelf { get; private set; } = true;

		public GameObject (string name)
		{
			this.name = name;
		}

		public void SetActive (bool value)
		{
			// Only sets the flag; unlike Unity, child objects and callbacks such as OnDisable are
			// not affected.
			activeSelf = value;
		}

		public T AddComponent<T> () where T : MonoBehaviour, new()
		{
			// Unlike Unity, which calls Awake on the new component at once, no message is sent
			// here.
			T component = new T { gameObject = this };
			components.Add (component);
			return component;
		}

		// Calls the method of that name, public or private, on every component; a method that
		// returns IEnumerator runs as a coroutine to its end. What a script throws is printed.
		public void SendMessage (string methodName, object value = null, SendMessageOptions options = SendMessageOptions.RequireReceiver)
		{
			bool received = false;
			foreach (MonoBehaviour component in components.ToArray ()) {
				MethodInfo method = component.GetType ().GetMethod (methodName, BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.Instance);
				if (method == null)
					continue;
				received = true;
				try {
					object result = method.Invoke (component, method.GetParameters ().Length == 0 ? null : new[] { value });
					if (result is IEnumerator coroutine)
						Run (coroutine);
				} catch (Exception e) {
					Exception thrown = e is TargetInvocationException ? e.InnerException : e;
					Debug.Log ("Exception in " + component.GetType ().Name + "." + methodName + ": " + thrown.GetType ().Name + ": " + thrown.Message);
				}
			}
			if (!received && options == SendMessageOptions.RequireReceiver)
				Debug.Log ("SendMessage " + methodName + " has no receiver on " + name);
		}

		// WWW loads at once, so a coroutine only has to follow nested IEnumerators.
		static void Run (IEnumerator coroutine)
		{
			while (coroutine.MoveNext ())
				if (coroutine.Current is IEnumerator nested)
					Run (nested);
		}
	}

	public enum SendMessageOptions
	{
		RequireReceiver,
		DontRequireReceiver
	}

	public class MonoBehaviour
	{
		public GameObject gameObject { get; internal set; }

		public Transform transform => gameObject.transform;

		public void SendMessage (string methodName, object value)
		{
			gameObject.SendMessage (methodName, value);
		}
	}

	public class Transform
	{
		public Vector3 position;
		/// <summary>
		/// A fixed value, unlike Unity, where forward follows the transform's rotation.
		/// </summary>
		public Vector3 forward = new Vector3 (0, 0, 1);
	}

	public class RectTransform : Transform
	{
		public Vector2 sizeDelta;

		public Rect rect => new Rect (0, 0, sizeDelta.x, sizeDelta.y);
	}

	public struct Vector2
	{
		public float x, y;

		public Vector2 (float x, float y)
		{
			this.x = x;
			this.y = y;
		}
	}

	public struct Vector3
	{
		public float x, y, z;

		public Vector3 (float x, float y, float z)
		{
			this.x = x;
			this.y = y;
			this.z = z;
		}

		public override string ToString () => FormattableString.Invariant ($"({x}, {y}, {z})");
	}

	public struct Rect
	{
		public float x, y, width, height;

		public Rect (float x, float y, float width, float height)
		{
			this.x = x;
			this.y = y;
			this.width = width;
			this.height = height;
		}
	}

	public struct Color
	{
		public float r, g, b, a;

		public Color (float r, float g, float b, float a)
		{
			this.r = r;
			this.g = g;
			this.b = b;
			this.a = a;
		}
	}

	public class Texture2D
	{
		public int width, height;

		public Texture2D (int width, int height)
		{
			this.width = width;
			this.height = height;
		}
	}

	public class Sprite
	{
		public string name = "";
		public Texture2D texture;

		public static Sprite Create (Texture2D texture, Rect rect, Vector2 pivot)
		{
			// Ignores rect and pivot, unlike Unity, which cuts the sprite from that rect of the
			// texture around that pivot.
			return new Sprite { texture = texture };
		}
	}

	// Loads file:// and http(s) URLs at once; the texture's size is read from a PNG's header.
	public class WWW
	{
		static readonly HttpClient client = new HttpClient ();
		public string error;
		public Texture2D texture = new Texture2D (0, 0);

		public WWW (string url)
		{
			try {
				Uri uri = new Uri (url);
				byte[] data = uri.IsFile ? File.ReadAllBytes (uri.LocalPath) : client.GetByteArrayAsync (uri).Result;
				if (data.Length >= 24 && data [1] == 'P' && data [2] == 'N' && data [3] == 'G')
					texture = new Texture2D (BinaryPrimitives.ReadInt32BigEndian (data.AsSpan (16)), BinaryPrimitives.ReadInt32BigEndian (data.AsSpan (20)));
			} catch (Exception e) {
				error = (e.InnerException ?? e).Message;
			}
		}
	}

	public static class Debug
	{
		public static void Log (object message)
		{
			Console.WriteLine (message);
		}
	}

	public static class Application
	{
		public static void Quit ()
		{
			// Only prints, where a Unity player build would close.
			Console.WriteLine ("Application.Quit: the app was asked to quit");
		}
	}

	public static class Random
	{
		static readonly System.Random random = new System.Random ();

		public static float Range (float min, float max)
		{
			return min + (float)random.NextDouble () * (max - min);
		}
	}

	public static class Mathf
	{
		public static float Lerp (float a, float b, float t)
		{
			return a + (b - a) * Math.Clamp (t, 0f, 1f);
		}
	}

	public static class Time
	{
		public static float deltaTime;
	}
}

namespace UnityEngine.UI
{
	public class Image
	{
		public Sprite sprite;
		public Color color;
	}

	public class Text
	{
		public string text = "";
		public Color color;
	}

	public class Button
	{
		public Image image;
	}
}
