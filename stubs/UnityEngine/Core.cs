// Engine stand-in (not the engine): time, screen, input, application, log, camera, physics and the
// components that the game's scripts use, with the members they call.
using System;
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine
{
	public static class Time
	{
		public static float deltaTime;
		public static float time;
	}

	public static class Screen
	{
		private static int _width = 1024, _height = 640;

		public static int width { get { return _width; } }

		public static int height { get { return _height; } }

		public static void SetResolution(int width, int height, bool fullscreen)
		{
			_width = width;
			_height = height;
		}
	}

	public enum KeyCode { Escape }

	public enum TouchPhase { Began, Moved, Stationary, Ended, Canceled }

	public struct Touch
	{
		public Vector2 position;
		public TouchPhase phase;
	}

	/// <summary>What the host set for this frame: mouse button 0, one touch, keys down.</summary>
	public static class Input
	{
		internal static bool down, up;
		internal static HashSet<KeyCode> keys = new HashSet<KeyCode>();

		public static Vector3 mousePosition;

		public static Touch[] touches = new Touch[0];

		public static int touchCount { get { return touches.Length; } }

		public static bool GetMouseButtonDown(int button) { return button == 0 && down; }

		public static bool GetMouseButtonUp(int button) { return button == 0 && up; }

		public static bool GetKeyDown(KeyCode key) { return keys.Contains(key); }

		internal static void EndFrame()
		{
			down = up = false;
			touches = new Touch[0];
			keys.Clear();
		}
	}

	public enum RuntimePlatform { WindowsEditor, Android }

	public enum LogType { Error, Assert, Warning, Log, Exception }

	public static class Application
	{
		public delegate void LogCallback(string condition, string stackTrace, LogType type);

		private static LogCallback _logCallback;

		public static string loadedLevelName;

		public static RuntimePlatform platform { get { return RuntimePlatform.Android; } }

		/// <summary>Loads the scene at the end of the frame; the last level asked for wins.</summary>
		public static void LoadLevel(string name) { Engine.pendingLevel = name; }

		public static void OpenURL(string url) { Console.WriteLine("[open] " + url); }

		public static void Quit() { Engine.quit = true; }

		public static void RegisterLogCallback(LogCallback handler) { _logCallback = handler; }

		internal static void Log(string text, string trace, LogType type)
		{
			if (_logCallback != null)
				_logCallback(text, trace, type);
		}
	}

	public static class Debug
	{
		public static void Log(object message) { Write(message.ToString(), Environment.StackTrace, LogType.Log); }

		public static void LogError(object message) { Write(message.ToString(), Environment.StackTrace, LogType.Error); }

		internal static void Write(string text, string trace, LogType type)
		{
			Console.WriteLine(type == LogType.Exception ? text + "\n" + trace : text);
			Application.Log(text, trace, type);
		}
	}

	public struct Ray
	{
		public Vector3 origin, direction;
	}

	public struct RaycastHit
	{
		public Transform transform;
	}

	public static class Physics
	{
		/// <summary>Hits the active object nearest the camera (lowest z) whose BoxCollider holds the ray's x and y.</summary>
		public static bool Raycast(Ray ray, out RaycastHit hit)
		{
			BoxCollider box = Engine.objects.ToArray().Where(go => go.activeInHierarchy)
				.Select(go => go.GetComponent<BoxCollider>()).Where(b => b != null && b.Holds(ray.origin))
				.OrderBy(b => b.transform.position.z).FirstOrDefault();
			hit = new RaycastHit { transform = box == null ? null : box.transform };
			return box != null;
		}
	}

	public class BoxCollider : Component
	{
		public Vector3 center;
		public Vector3 size = Vector3.one;

		internal bool Holds(Vector3 point)
		{
			Vector3 c = transform.position + center, s = transform.lossyScale;
			return Math.Abs(point.x - c.x) <= size.x * Math.Abs(s.x) / 2 && Math.Abs(point.y - c.y) <= size.y * Math.Abs(s.y) / 2;
		}
	}

	public class Camera : Behaviour
	{
		public float orthographicSize = 5;

		/// <summary>The first enabled camera of an active object.</summary>
		public static Camera main
		{
			get
			{
				return Engine.objects.Where(go => go.activeInHierarchy).Select(go => go.GetComponent<Camera>())
					.FirstOrDefault(c => c != null && c.enabled);
			}
		}

		private float UnitsPerPixel { get { return orthographicSize * 2 / Screen.height; } }

		public Ray ScreenPointToRay(Vector3 position)
		{
			Vector3 p = transform.position;
			Vector3 origin = new Vector3(p.x + (position.x - Screen.width / 2f) * UnitsPerPixel, p.y + (position.y - Screen.height / 2f) * UnitsPerPixel, p.z);
			return new Ray { origin = origin, direction = new Vector3(0, 0, 1) };
		}

		public Vector3 WorldToScreenPoint(Vector3 position)
		{
			Vector3 p = transform.position;
			return new Vector3((position.x - p.x) / UnitsPerPixel + Screen.width / 2f, (position.y - p.y) / UnitsPerPixel + Screen.height / 2f, position.z - p.z);
		}

		internal bool InView(Vector3 position)
		{
			Vector3 s = WorldToScreenPoint(position);
			return s.x >= 0 && s.x <= Screen.width && s.y >= 0 && s.y <= Screen.height;
		}
	}

	/// <summary>A component that draws: objects that have one get OnBecameVisible and OnBecameInvisible.</summary>
	public class Renderer : MonoBehaviour
	{
	}

	public class Animation : Behaviour
	{
		/// <summary>The last clip played.</summary>
		public string clip;

		public bool Play(string animation)
		{
			clip = animation;
			return true;
		}
	}

	public class ParticleSystem : Component
	{
		public void Play() { }
	}

	/// <summary>A blank placeholder for a sound: only its name.</summary>
	public class AudioClip : Object
	{
		public float length { get { return 0; } }
	}

	/// <summary>The stand-in's speaker: playing prints a line naming the clip, and a playing loop that is destroyed prints that it stops.</summary>
	public class AudioSource : Behaviour
	{
		public AudioClip clip;
		public bool loop;
		public bool isPlaying { get; private set; }

		public void Play()
		{
			isPlaying = true;
			Console.WriteLine("[sound] " + clip.name + (loop ? " (loop)" : string.Empty));
		}

		private void OnDestroy()
		{
			if (isPlaying && loop)
				Console.WriteLine("[sound] " + clip.name + " stops");
		}
	}

	/// <summary>Assets are not shipped: each load gives a blank placeholder named after the path's last part.</summary>
	public static class Resources
	{
		public static Object Load(string path, Type type)
		{
			Object asset = (Object)Activator.CreateInstance(type, true);
			asset.name = path.Split('/').Last();
			return asset;
		}
	}

	/// <summary>The on-screen keyboard; the host types into the one that is open.</summary>
	public class TouchScreenKeyboard
	{
		public static TouchScreenKeyboard visible;

		public string text;
		public bool done;
		public bool wasCanceled;

		public static TouchScreenKeyboard Open(string text)
		{
			Console.WriteLine("[keyboard] open");
			return visible = new TouchScreenKeyboard { text = text };
		}
	}

	public enum DeviceType { Unknown, Handheld, Console, Desktop }

	/// <summary>This machine's values where .NET has them, plain constants elsewhere.</summary>
	public static class SystemInfo
	{
		public static string deviceUniqueIdentifier { get { return Convert.ToHexString(System.Security.Cryptography.SHA1.HashData(System.Text.Encoding.UTF8.GetBytes(Environment.MachineName + Environment.UserName))).ToLowerInvariant(); } }
		public static string deviceModel { get { return "Stand-in"; } }
		public static string deviceName { get { return Environment.MachineName; } }
		public static DeviceType deviceType { get { return DeviceType.Desktop; } }
		public static int graphicsDeviceID { get { return 0; } }
		public static string graphicsDeviceName { get { return "None"; } }
		public static string graphicsDeviceVendor { get { return "None"; } }
		public static int graphicsDeviceVendorID { get { return 0; } }
		public static string graphicsDeviceVersion { get { return "None"; } }
		public static int graphicsMemorySize { get { return 0; } }
		public static int graphicsPixelFillrate { get { return 0; } }
		public static int graphicsShaderLevel { get { return 0; } }
		public static string operatingSystem { get { return Environment.OSVersion.ToString(); } }
		public static int processorCount { get { return Environment.ProcessorCount; } }
		public static string processorType { get { return System.Runtime.InteropServices.RuntimeInformation.ProcessArchitecture.ToString(); } }
		public static int supportedRenderTargetCount { get { return 0; } }
		public static bool supports3DTextures { get { return false; } }
		public static bool supportsAccelerometer { get { return false; } }
		public static bool supportsComputeShaders { get { return false; } }
		public static bool supportsGyroscope { get { return false; } }
		public static bool supportsImageEffects { get { return false; } }
		public static bool supportsInstancing { get { return false; } }
		public static bool supportsLocationService { get { return false; } }
		public static bool supportsRenderTextures { get { return false; } }
		public static bool supportsShadows { get { return false; } }
		public static bool supportsVertexPrograms { get { return false; } }
		public static bool supportsVibration { get { return false; } }
		public static int systemMemorySize { get { return (int)(GC.GetGCMemoryInfo().TotalAvailableMemoryBytes >> 20); } }
	}
}
