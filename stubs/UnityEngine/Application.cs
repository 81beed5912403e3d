// Stand-in for the engine's Application, Resources, Screen, SystemInfo and Debug.
using System;
using System.IO;
using System.Security.Cryptography;
using System.Text;

namespace UnityEngine {
	public static class Application {
		public static int loadedLevel { get; internal set; }

		// The level loads at the end of the frame.
		public static void LoadLevel(int _index) {
			Engine.RequestLevel(_index);
		}

		public static void OpenURL(string _url) {
			Console.Out.WriteLine("OpenURL: " + _url);
		}

		// The program ends with code 0 after the frame (PlayerPrefs are written on every set).
		public static void Quit() {
			Console.Out.WriteLine("Quit");
			Engine.quitting = true;
		}
	}

	// Prefabs come from Engine.PrefabProvider; art and sound are blank placeholders named after their path.
	public static class Resources {
		public static Object Load(string _path) {
			return Engine.LoadAsset(_path, typeof(Object));
		}

		public static Object Load(string _path, Type _type) {
			return Engine.LoadAsset(_path, _type);
		}

		public static T Load<T>(string _path) where T : Object {
			return Engine.LoadAsset(_path, typeof(T)) as T;
		}

		public static AsyncOperation UnloadUnusedAssets() {
			return new AsyncOperation();
		}
	}

	// What UnloadUnusedAssets gives back; the stand-in has nothing to wait for.
	public class AsyncOperation {
	}

	public static class Screen {
		public static int width {
			get { return 1280; }
		}

		public static int height {
			get { return 720; }
		}
	}

	public static class SystemInfo {
		static string id;

		// An md5 hex of the machine id (or of the machine name): stable per machine.
		public static string deviceUniqueIdentifier {
			get {
				if (id == null) {
					string seed = Environment.MachineName;
					try {
						if (File.Exists("/etc/machine-id")) {
							seed = File.ReadAllText("/etc/machine-id").Trim();
						}
					} catch (IOException) {
					} catch (UnauthorizedAccessException) {
					}
					id = Convert.ToHexString(MD5.HashData(Encoding.UTF8.GetBytes(seed))).ToLowerInvariant();
				}
				return id;
			}
		}
	}

	// Writes to the program's output.
	public static class Debug {
		public static void Log(object _message) {
			Console.Out.WriteLine(_message);
		}

		internal static void LogError(object _message) {
			Console.Error.WriteLine(_message);
		}

		// A script's exception is reported and the frame goes on, as in the engine.
		internal static void ReportException(Exception _e, string _where) {
			Console.Error.WriteLine("Exception in " + _where + ": " + _e);
		}
	}
}
