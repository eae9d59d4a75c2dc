// Stand-in for UnityEngine.Application and RuntimePlatform: a desktop player whose folders come from the host
// (EngineHost.Init); Quit asks the host to stop (EngineHost.QuitRequested).
namespace UnityEngine
{
	public enum RuntimePlatform
	{
		OSXEditor = 0,
		OSXPlayer = 1,
		WindowsPlayer = 2,
		WindowsEditor = 7,
		IPhonePlayer = 8,
		Android = 11,
		LinuxPlayer = 13
	}

	public static class Application
	{
		internal static string s_DataPath;
		internal static string s_PersistentDataPath;

		public static RuntimePlatform platform { get { return RuntimePlatform.LinuxPlayer; } }
		public static string dataPath { get { return s_DataPath; } }
		public static string persistentDataPath { get { return s_PersistentDataPath; } }
		public static bool isPlaying { get { return true; } }
		public static int targetFrameRate { get; set; } = -1;

		public static void Quit() { EngineHost.QuitRequested = true; }
	}
}
