// Stand-in for the Unity engine: time, camera, screen, animation, input, application and GUI.
using System;
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine {

	// A fixed frame step.
	public static class Time {
		internal static int frameCount;
		public static float time => frameCount * deltaTime;
		public static float deltaTime => 0.02f;
	}

	// A perspective camera; screen points are pixels from the bottom left, z the depth from the camera.
	public class Camera : Behaviour {
		public float fieldOfView = 60f;
		public float nearClipPlane = 0.3f;
		public float farClipPlane = 1000f;

		/// <summary>
		/// Any object with a Camera counts here; Unity takes the first enabled camera tagged
		/// MainCamera.
		/// </summary>
		public static Camera main => Engine.scene.Select(o => o.GetComponent<Camera>()).FirstOrDefault(c => c != null);

		float pixelsPerUnit => Screen.height / 2f / (float)Math.Tan(fieldOfView * Math.PI / 360);

		public Vector3 WorldToScreenPoint(Vector3 position) {
			Vector3 local = Quaternion.Inverse(transform.rotation) * (position - transform.position);
			return new Vector3(Screen.width / 2f + local.x / local.z * pixelsPerUnit, Screen.height / 2f + local.y / local.z * pixelsPerUnit, local.z);
		}

		public Vector3 ScreenToWorldPoint(Vector3 position) {
			float x = (position.x - Screen.width / 2f) / pixelsPerUnit, y = (position.y - Screen.height / 2f) / pixelsPerUnit;
			return transform.position + transform.rotation * (new Vector3(x, y, 1) * position.z);
		}
	}

	public static class Screen {
		/// <summary>
		/// Fixed here; Unity reads the screen size from the display or window at run time.
		/// </summary>
		public const int width = 1280;
		public const int height = 960;
		public static int sleepTimeout;
	}

	public static class SleepTimeout {
		public const int NeverSleep = -1;
	}

	// The clip played last is the one playing.
	public class Animation : Behaviour {
		public string playing;

		public void Play(string animation) {
			playing = animation;
		}

		/// <summary>
		/// A clip stays playing until another is played; in Unity a clip that does not loop stops
		/// at its end.
		/// </summary>
		public bool IsPlaying(string animation) => playing == animation;
	}

	public enum KeyCode { Space, Escape }

	public enum TouchPhase { Began, Ended }

	public struct Touch {
		public Vector2 position;
		public TouchPhase phase;
	}

	// The host gives each frame its input; it is cleared after the frame, but mousePosition stays.
	public static class Input {
		public static Vector3 mousePosition;
		static bool mouseDown;
		static readonly HashSet<KeyCode> keys = new HashSet<KeyCode>();
		static readonly List<Touch> touches = new List<Touch>();

		public static bool GetMouseButtonDown(int button) => button == 0 && mouseDown;
		public static bool GetKeyDown(KeyCode key) => keys.Contains(key);
		/// <summary>
		/// True only on the frame Space is pressed; Unity's GetButton stays true while the key is
		/// held.
		/// </summary>
		public static bool GetButton(string buttonName) => buttonName == "Jump" && keys.Contains(KeyCode.Space);
		public static int touchCount => touches.Count;
		public static Touch GetTouch(int index) => touches[index];

		public static void Click(float x, float y) {
			mousePosition = new Vector3(x, y, 0);
			mouseDown = true;
		}

		// On the phone the mouse follows the touch.
		public static void AddTouch(float x, float y, TouchPhase phase) {
			touches.Add(new Touch { position = new Vector2(x, y), phase = phase });
			mousePosition = new Vector3(x, y, 0);
			mouseDown = phase == TouchPhase.Began;
		}

		public static void Press(KeyCode key) {
			keys.Add(key);
		}

		internal static void Clear() {
			mouseDown = false;
			keys.Clear();
			touches.Clear();
		}
	}

	public enum RuntimePlatform { LinuxPlayer, IPhonePlayer }

	public static class Application {
		public static RuntimePlatform platform = RuntimePlatform.LinuxPlayer;

		public static void Quit() {
			Engine.quit = true;
		}

		public static void LoadLevel(int index) {
			Engine.levelToLoad = index;
		}
	}

	public class GUIStyle {
		public bool richText;
	}

	// A blank placeholder.
	public class Texture2D : Object {
		public Texture2D(int width, int height) {
		}
	}

	// Records what each frame's OnGUI draws, in screen rectangles clipped by their groups.
	public static class GUI {
		public struct Drawn {
			public string kind;
			public Rect rect;
			public string content;
		}

		public static readonly List<Drawn> drawn = new List<Drawn>();
		static readonly Stack<(float x, float y, Rect clip)> groups = new Stack<(float, float, Rect)>();

		internal static void Begin() {
			drawn.Clear();
			groups.Clear();
			groups.Push((0, 0, new Rect(0, 0, Screen.width, Screen.height)));
		}

		static (float x, float y, Rect clip) Place(Rect position) {
			var group = groups.Peek();
			float x = group.x + position.x, y = group.y + position.y;
			float left = Math.Max(x, group.clip.x), top = Math.Max(y, group.clip.y);
			float right = Math.Min(x + position.width, group.clip.x + group.clip.width), bottom = Math.Min(y + position.height, group.clip.y + group.clip.height);
			return (x, y, new Rect(left, top, right - left, bottom - top));
		}

		static Rect Draw(string kind, Rect position, string content) {
			Rect rect = Place(position).clip;
			drawn.Add(new Drawn { kind = kind, rect = rect, content = content });
			return rect;
		}

		public static void Label(Rect position, string text, GUIStyle style) => Draw("Label", position, text);
		public static void Box(Rect position, string text) => Draw("Box", position, text);
		public static void Box(Rect position, Texture2D image, GUIStyle style) => Draw("Box", position, image?.name);

		// True on the frame of a click inside it.
		public static bool Button(Rect position, string text) {
			Rect rect = Draw("Button", position, text);
			// True on the frame the mouse goes down; Unity's GUI.Button fires when the mouse is
			// released over it.
			return Input.GetMouseButtonDown(0) && rect.Contains(new Vector2(Input.mousePosition.x, Screen.height - Input.mousePosition.y));
		}

		public static void BeginGroup(Rect position, GUIStyle style) => groups.Push(Place(position));
		public static void EndGroup() => groups.Pop();
	}
}
