/*
 * Opens the story-animation panel for the animation a ShowStoryAnim trigger names.
 */
public class StoryAnimPanelMgr : ISingleton<StoryAnimPanelMgr>
{
    public StoryAnimType eStoryAnimType;

    public StoryAnimPanelMgr()
    { }

    public void ShowStoryAnimPanel(StoryAnimType type)
    {
        eStoryAnimType = type;
        ISingleton<UIWindowManager>.Instance().AddShowWindow(UIWindowID.EN_UIWID_STORYANIM_PANEL, 0, true);
    }
}
