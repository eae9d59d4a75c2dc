// Stand-in for Unity's Android Java bridge (AndroidJavaObject, AndroidJavaClass) and for the Java side behind it: the
// UnityPlayer activity of the channel build (its Lenovo, MiGu, HuaWei and generic store calls, the generic SDK's
// sign-in), the DataEye tracking class and java.util.HashMap. Each call on the activity is written to the log. There is
// no store here: it answers as a store that is never paid, one answer a request, and lists the products of the game's
// diamond table (Assets/Resources/Data/BuyDiamondConfig.txt, product "100" + nID). Answers go back the way Java sends
// them, by GameObject and method name on the next frame (UnitySendMessage), to "AllScene" for SDKController and to
// "RootManager" for the order flow. The native "sfunityoffline" library answers through the same queue.
using System;
using System.Collections.Generic;
using System.Runtime.InteropServices;

namespace UnityEngine
{
	public class AndroidJavaObject : IDisposable
	{
		// The channel whose store answers onPay (Lenovo, MiGu, HuaWei or SDK), set by the host from the scene's channel.
		public static string PayChannel = "Lenovo";

		protected string className;
		Dictionary<string, object> fields = new Dictionary<string, object>();

		public AndroidJavaObject(string className, params object[] args)
		{
			this.className = className;
		}

		public T GetStatic<T>(string fieldName)
		{
			if (className == "com.unity3d.player.UnityPlayer" && fieldName == "currentActivity")
				return (T)(object)new AndroidJavaObject("com.unity3d.player.UnityPlayerActivity");
			return default(T);
		}

		public void Call(string methodName, params object[] args)
		{
			if (className == "java.util.HashMap" && methodName == "put")
			{
				fields[(string)args[0]] = args[1];
				return;
			}
			if (className != "com.unity3d.player.UnityPlayerActivity")
				return;
			Debug.Log("[Java] " + className + "." + methodName + "(" + string.Join(", ", args) + ")");
			switch (methodName)
			{
			case "onPay":
				// The channel's pay result: "1" is failure.
				UnitySendMessage.Send("AllScene", "on" + PayChannel + "PayResult", "1");
				break;
			case "MyPayStart":
				UnitySendMessage.Send("RootManager", "OnPayFaled", "1");
				break;
			case "MyQueryPayment":
				// The order was never paid.
				UnitySendMessage.Send("RootManager", "OnQueryPaySuccessed", "0");
				break;
			case "GetPayInfo":
				UnitySendMessage.Send("RootManager", "OnPayInfo", Products());
				break;
			case "onExit":
			case "onExitGame":
				// The channel's exit dialog: no dialog here; the player is taken to have confirmed it.
				UnitySendMessage.Send("AllScene", "OnExitCallBack", "exit");
				break;
			}
		}

		// The generic SDK's sign-in once the activity has started: the player's age goes to SDKController.
		public static void SignIn(int age)
		{
			UnitySendMessage.Send("AllScene", "OnSDKLoginCallBack", age.ToString());
		}

		// The store's products, a line each: id;price;amount;currency;title;description.
		static string Products()
		{
			List<string> products = new List<string>();
			string[] rows = Resources.Load<TextAsset>("Data/BuyDiamondConfig").text.Split('\n');
			for (int i = 2; i < rows.Length; i++)
			{
				string[] cells = rows[i].Trim().Split(',');
				if (cells.Length > 4)
					products.Add("100" + cells[0] + ";" + cells[3] + ";" + cells[3] + ";CNY;" + cells[4] + ";" + cells[4]);
			}
			return string.Join("\n", products);
		}

		public T Call<T>(string methodName, params object[] args)
		{
			// hasExitWindow: this activity has no exit window of its own.
			return default(T);
		}

		public void CallStatic(string methodName, params object[] args)
		{
			Debug.Log("[Java] " + className + "." + methodName + "(" + string.Join(", ", args) + ")");
		}

		public IntPtr GetRawObject()
		{
			UnitySendMessage.RegisterNative();
			return IntPtr.Zero;
		}

		public void Dispose() { }

		public override string ToString()
		{
			return className;
		}
	}

	public class AndroidJavaClass : AndroidJavaObject
	{
		public AndroidJavaClass(string className) : base(className) { }
	}

	// Messages from the Java and native side, delivered on the next frame as Unity does.
	static class UnitySendMessage
	{
		delegate void SendFn(string gameObject, string method, string message);

		[DllImport("sfunityoffline")]
		static extern void sfstub_set_sender(SendFn sender);

		static SendFn nativeSender = Send;
		static bool registered;
		static List<string[]> queue = new List<string[]>();
		static GameObject runner;

		public static void RegisterNative()
		{
			if (registered)
				return;
			registered = true;
			sfstub_set_sender(nativeSender);
		}

		public static void Send(string gameObject, string method, string message)
		{
			if (runner == null)
			{
				// No runner: the first message, or the world was cleared for a new start (EngineHost.Init), whose
				// process would not get the answers meant for the last one.
				queue.Clear();
				runner = new GameObject("AndroidBridge");
				Object.DontDestroyOnLoad(runner);
				runner.AddComponent<UnitySendMessageRunner>();
			}
			queue.Add(new string[] { gameObject, method, message });
		}

		public static void Deliver()
		{
			string[][] pending = queue.ToArray();
			queue.Clear();
			foreach (string[] m in pending)
			{
				GameObject go = GameObject.Find(m[0]);
				if (go != null)
					go.SendMessage(m[1], m[2], SendMessageOptions.DontRequireReceiver);
			}
		}
	}

	class UnitySendMessageRunner : MonoBehaviour
	{
		void Update()
		{
			UnitySendMessage.Deliver();
		}
	}
}
