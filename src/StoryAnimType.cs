/*
 * Which story animation a ShowStoryAnim trigger asks StoryAnimPanelMgr to play. No kind is named
 * by the code yet; scene data gives it as a number.
 */
public enum StoryAnimType
{
}
