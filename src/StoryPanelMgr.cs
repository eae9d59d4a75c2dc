/*
 * Opens the story dialogue window (StoryUIPanel) with the lines of one level, in table order.
 * The window ends by showing the battle panel.
 */
using System.Collections.Generic;

public class StoryPanelMgr : ISingleton<StoryPanelMgr>
{
    private List<DialogueConfig> _listDialogue;

    public StoryPanelMgr()
    { }

    public List<DialogueConfig> ListDialogue
    {
        get { return _listDialogue; }
    }

    public void ShowStoryPanel(List<DialogueConfig> list)
    {
        _listDialogue = list;
        ISingleton<UIWindowManager>.Instance().ShowWindow(UIWindowID.EN_UIWID_STORY_PANEL);
    }
}
