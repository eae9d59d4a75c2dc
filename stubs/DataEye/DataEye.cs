// Stand-in for the DataEye analytics SDK: each call is written to the log with its arguments.
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Sends nothing to a server: every call only logs its name and its comma-joined arguments in
/// parentheses. So getParameterInt always gives back the default it is passed, and
/// setUpdateCallBack and update only log, so no config-update message comes from them.
/// </summary>
static class DataEyeLog
{
	public static void Write(string call, params object[] args)
	{
		Debug.Log("[DataEye] " + call + "(" + string.Join(", ", args) + ")");
	}
}

public class DCAgent
{
	static DCAgent instance = new DCAgent();

	public static DCAgent getInstance()
	{
		return instance;
	}

	public void initWithAppIdAndChannelId(string appId, string channelId)
	{
		DataEyeLog.Write("DCAgent.initWithAppIdAndChannelId", appId, channelId);
	}

	public static void onKillProcessOrExit()
	{
		DataEyeLog.Write("DCAgent.onKillProcessOrExit");
	}
}

public class DCConfigParams
{
	public static string DATAEYE_CONFIG_PARAMS_UPDATE_COMPLETE = "DATAEYE_CONFIG_PARAMS_UPDATE_COMPLETE";

	public static void setUpdateCallBack(string gameObjectName, string methodName)
	{
		DataEyeLog.Write("DCConfigParams.setUpdateCallBack", gameObjectName, methodName);
	}

	public static void update()
	{
		DataEyeLog.Write("DCConfigParams.update");
	}

	public static int getParameterInt(string key, int defaultValue)
	{
		DataEyeLog.Write("DCConfigParams.getParameterInt", key, defaultValue);
		return defaultValue;
	}
}

public class DCAccount
{
	public static void login(string accountId)
	{
		DataEyeLog.Write("DCAccount.login", accountId);
	}
}

public class DCLevels
{
	public static void begin(string levelId)
	{
		DataEyeLog.Write("DCLevels.begin", levelId);
	}

	public static void complete(string levelId)
	{
		DataEyeLog.Write("DCLevels.complete", levelId);
	}

	public static void fail(string levelId, string failReason)
	{
		DataEyeLog.Write("DCLevels.fail", levelId, failReason);
	}
}

public class DCCoin
{
	public static void setCoinNum(long total, string coinType)
	{
		DataEyeLog.Write("DCCoin.setCoinNum", total, coinType);
	}

	public static void gain(string reason, string coinType, int gain, int left)
	{
		DataEyeLog.Write("DCCoin.gain", reason, coinType, gain, left);
	}

	public static void lost(string reason, string coinType, int lost, int left)
	{
		DataEyeLog.Write("DCCoin.lost", reason, coinType, lost, left);
	}
}

public class DCVirtualCurrency
{
	public static void paymentSuccess(string orderId, string iapId, double currencyAmount, string currencyType, string paymentType)
	{
		DataEyeLog.Write("DCVirtualCurrency.paymentSuccess", orderId, iapId, currencyAmount, currencyType, paymentType);
	}
}

public class DCEvent
{
	public static void onEvent(string eventId)
	{
		DataEyeLog.Write("DCEvent.onEvent", eventId);
	}

	public static AndroidJavaObject dicToMap(Dictionary<string, string> dictionary)
	{
		AndroidJavaObject map = new AndroidJavaObject("java.util.HashMap");
		if (dictionary != null)
		{
			foreach (KeyValuePair<string, string> pair in dictionary)
				map.Call("put", pair.Key, pair.Value);
		}
		return map;
	}
}
