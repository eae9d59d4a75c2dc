/*
 * The game's text and picture language, set on GameMain. Chinese is also written CHINESE; both
 * names are the same value, and it is the default.
 */
public enum LanguageType
{
    Chinese = 0,
    CHINESE = Chinese,
    English,
}
