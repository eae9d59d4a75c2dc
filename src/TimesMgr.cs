/*
 * Runs the game's countdowns. AddEvent starts one, either under a CountDownType (a new one
 * replaces the old one of that type) or on its own; AddEventCallback and RemoveEventCallback let
 * a window follow the countdown of a type, whether or not one runs yet. Countdowns go on real
 * time, so a paused game (timeScale 0) does not stop them. Nothing else ticks TimesMgr, so it
 * keeps a hidden object of its own whose Update drives it. GetCurrMillisecond is the clock the
 * saved times use: milliseconds since 1970 on the local calendar, so that a day number
 * (ms / 1000 / 60 / 60 / 24) changes at local midnight.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

public class TimesMgr : ISingleton<TimesMgr>
{
    private Dictionary<CountDownType, TimesMgrItemInfo> _dictEvent = new Dictionary<CountDownType, TimesMgrItemInfo>();
    private Dictionary<CountDownType, List<Action<TimesMgrItemInfo, bool>>> _dictCallback = new Dictionary<CountDownType, List<Action<TimesMgrItemInfo, bool>>>();
    private List<TimesMgrItemInfo> _listEvent = new List<TimesMgrItemInfo>();
    private TimesMgrUpdate _updater;

    private static readonly DateTime _epoch = new DateTime(1970, 1, 1);

    public static long GetCurrMillisecond()
    {
        return (DateTime.Now - _epoch).Ticks / TimeSpan.TicksPerMillisecond;
    }

    public void AddEvent(CountDownType type, TimesMgrItemInfo info)
    {
        _dictEvent[type] = info;
        CheckUpdater();
        SendCallback(type, info, false);
    }

    public void AddEvent(TimesMgrItemInfo info)
    {
        if (!_listEvent.Contains(info))
        {
            _listEvent.Add(info);
        }
        CheckUpdater();
    }

    public void AddEventCallback(CountDownType type, Action<TimesMgrItemInfo, bool> callback)
    {
        if (!_dictCallback.ContainsKey(type))
        {
            _dictCallback.Add(type, new List<Action<TimesMgrItemInfo, bool>>());
        }
        if (_dictCallback[type].Contains(callback))
        {
            return;
        }
        _dictCallback[type].Add(callback);
        CheckUpdater();

        //正在倒计时的话马上告诉它剩余时间
        if (_dictEvent.ContainsKey(type))
        {
            callback(_dictEvent[type], false);
        }
    }

    public void RemoveEventCallback(CountDownType type, Action<TimesMgrItemInfo, bool> callback)
    {
        if (_dictCallback.ContainsKey(type))
        {
            _dictCallback[type].Remove(callback);
        }
    }

    /// <summary>
    /// 推进所有倒计时
    /// </summary>
    public void Update(long lDeltaTime)
    {
        foreach (CountDownType type in new List<CountDownType>(_dictEvent.Keys))
        {
            TimesMgrItemInfo info = _dictEvent[type];
            if (Tick(info, lDeltaTime))
            {
                _dictEvent.Remove(type);
                SendCallback(type, info, true);
            }
            else if (info.LeftSeconds != (info.lLeftTime + lDeltaTime + 999) / 1000)
            {
                SendCallback(type, info, false);
            }
        }

        foreach (TimesMgrItemInfo info in _listEvent.ToArray())
        {
            if (Tick(info, lDeltaTime))
            {
                _listEvent.Remove(info);
                if (info.callback != null)
                {
                    info.callback(info, true);
                }
            }
        }
    }

    // true when the countdown has reached its end
    private bool Tick(TimesMgrItemInfo info, long lDeltaTime)
    {
        info.lLeftTime -= lDeltaTime;
        if (info.lLeftTime <= 0)
        {
            info.lLeftTime = 0;
            return true;
        }
        return false;
    }

    private void SendCallback(CountDownType type, TimesMgrItemInfo info, bool bFinish)
    {
        if (info.callback != null)
        {
            info.callback(info, bFinish);
        }
        if (_dictCallback.ContainsKey(type))
        {
            foreach (Action<TimesMgrItemInfo, bool> callback in _dictCallback[type].ToArray())
            {
                callback(info, bFinish);
            }
        }
    }

    private void CheckUpdater()
    {
        if (_updater == null)
        {
            GameObject go = new GameObject("TimesMgr");
            UnityEngine.Object.DontDestroyOnLoad(go);
            _updater = go.AddComponent<TimesMgrUpdate>();
        }
    }

    /// <summary>
    /// 每帧按真实时间推进TimesMgr
    /// </summary>
    public class TimesMgrUpdate : MonoBehaviour
    {
        private long _lLastTime;

        void Awake()
        {
            _lLastTime = (long)(Time.realtimeSinceStartup * 1000);
        }

        void Update()
        {
            long lNow = (long)(Time.realtimeSinceStartup * 1000);
            if (lNow > _lLastTime)
            {
                TimesMgr.Instance().Update(lNow - _lLastTime);
            }
            _lLastTime = lNow;
        }
    }
}
