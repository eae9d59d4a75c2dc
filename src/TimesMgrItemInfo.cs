/*
 * One countdown run by TimesMgr: the time left in milliseconds and the callback told of it, once
 * a second with bFinish false while it runs and once with bFinish true when it ends.
 * TimeToString writes the time left, rounded up to whole seconds, in one of the TimesFormatType
 * forms.
 */
public class TimesMgrItemInfo
{
    public long lLeftTime;
    public System.Action<TimesMgrItemInfo, bool> callback;

    public TimesMgrItemInfo(long lTime, System.Action<TimesMgrItemInfo, bool> cb)
    {
        lLeftTime = lTime;
        callback = cb;
    }

    /// <summary>
    /// 剩余的整秒数
    /// </summary>
    public long LeftSeconds
    {
        get { return lLeftTime <= 0 ? 0 : (lLeftTime + 999) / 1000; }
    }

    public string TimeToString(TimesFormatType type)
    {
        long nSeconds = LeftSeconds;
        long nHour = nSeconds / 3600;
        long nMinute = nSeconds % 3600 / 60;
        long nSecond = nSeconds % 60;
        switch (type)
        {
            case TimesFormatType.kColonNoDayAddZero:
            default:
                return ISingleton<LocalizationMgr>.Instance().GetString("TimesMgr_TimeToString_Colon_NoDay",
                    nHour.ToString("00"), nMinute.ToString("00"), nSecond.ToString("00"));
        }
    }
}
