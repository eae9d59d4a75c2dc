// Part of the UnityEngine stand-in (no Unity counterpart): the player loop that the host program and the tests drive.
// Init clears the world; Frame runs one frame: pending Start, FixedUpdate + Physics2D.Step (as many fixed steps as
// the scaled time asks), Update (then the host's touch, if any), coroutines, Invoke timers, LateUpdate, end-of-frame
// coroutines, destroys, Input end.
using System;

namespace UnityEngine
{
	public static class EngineHost
	{
		public static bool QuitRequested;
		public static int FrameCount;

		public static void Init(string dataPath, string persistentDataPath)
		{
			World.Clear();
			Coroutines.Clear();
			Invokes.Clear();
			Time.Reset();
			Input.Reset();
			FrameCount = 0;
			QuitRequested = false;
			Application.targetFrameRate = -1;
			Application.s_DataPath = dataPath;
			Application.s_PersistentDataPath = persistentDataPath;
			Resources.ClearCache();
			PlayerPrefs.Load();
		}

		public static void Frame() { Frame(null); }

		// touch: the host's touch on the UI, handled in the Update pass as NGUI's UICamera.Update handles touches (at
		// the pass's end: Unity leaves the order of Update calls between scripts open), so what it destroys goes at
		// this frame's end, before any further FixedUpdate or Update.
		public static void Frame(Action touch)
		{
			FrameCount++;
			Time.Advance();
			World.RunPendingStarts();
			while (Time.s_FixedAccumulator >= Time.fixedDeltaTime - 1e-6)
			{
				Time.s_FixedAccumulator -= Time.fixedDeltaTime;
				Time.s_InFixedUpdate = true;
				try
				{
					World.Tick("FixedUpdate");
					Physics2D.Step(Time.fixedDeltaTime);
				}
				finally { Time.s_InFixedUpdate = false; }
			}
			World.Tick("Update");
			if (touch != null) touch();
			Coroutines.Run("update");
			Invokes.Run();
			World.Tick("LateUpdate");
			Coroutines.Run("end");
			World.ProcessDestroys();
			Input.EndFrame();
		}

		public static void Run(float seconds)
		{
			double end = Time.s_UnscaledTime + seconds;
			while (Time.s_UnscaledTime < end - 1e-6 && !QuitRequested)
				Frame();
		}

		public static void Quit()
		{
			World.SendToAll("OnApplicationQuit", null);
			PlayerPrefs.Save();
		}

		public static void SendPause(bool paused) { World.SendToAll("OnApplicationPause", paused); }

		public static void SendFocus(bool focused) { World.SendToAll("OnApplicationFocus", focused); }
	}
}
