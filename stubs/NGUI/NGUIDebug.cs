// Stand-in for NGUI's NGUIDebug: on-screen debug lines; here they go to the log.
using UnityEngine;

public class NGUIDebug : MonoBehaviour
{
	public static void Log(params object[] objs)
	{
		Debug.Log(string.Join(", ", objs));
	}
}
