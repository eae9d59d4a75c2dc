/*
 * Opens the chapter-unlock dialog for one chapter with its text and its price: the stars that
 * unlock it for free, or the diamonds that unlock it without them.
 */
public class UnlockPanelMgr : ISingleton<UnlockPanelMgr>
{
    public int nCID;
    public string strContent = string.Empty;
    public int nNeedStar;
    public int nNeedDiamond;

    public UnlockPanelMgr()
    { }

    public void ShowUnlockPanel(int nChapterID, string content, int nStar, int nDiamond)
    {
        nCID = nChapterID;
        strContent = content;
        nNeedStar = nStar;
        nNeedDiamond = nDiamond;
        ISingleton<UIWindowManager>.Instance().AddShowWindow(UIWindowID.EN_UIWID_UNLOCK_PANEL, 0, true);
    }
}
