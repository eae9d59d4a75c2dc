/*
 * How TimesMgrItemInfo writes a remaining time as text; kColonNoDayAddZero is hours, minutes and
 * seconds with colons and two digits each, such as 01:05:09.
 */
public enum TimesFormatType
{
    kColonNoDayAddZero = 0,
}
