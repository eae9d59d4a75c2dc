/// <summary>
/// Keeps a per-type on/off flag for each tutorial guide, records which guide is current, and opens
/// or closes the tutorial window through UIWindowManager. The panel reads eCurrNewbieGuide when it
/// is enabled, so ShowNewbieGuide sets it before the window opens.
/// </summary>
public class NewbieGuidePanelMgr : ISingleton<NewbieGuidePanelMgr>
{
    public NewbieGuideType eCurrNewbieGuide;

    /// <summary>
    /// Indexed by the int value of NewbieGuideType, so any type value of 12 or more throws
    /// IndexOutOfRangeException.
    /// </summary>
    private bool[] _bNewbieGuideActiveArray = new bool[12];


    public bool GetNewbieGuideActive(NewbieGuideType type)
    {
        return _bNewbieGuideActiveArray[(int)type];
    }

    public void SetNewbieGuideActive(NewbieGuideType type, bool bActive)
    {
        _bNewbieGuideActiveArray[(int)type] = bActive;
    }

    public void ShowNewbieGuide(NewbieGuideType type)
    {
        eCurrNewbieGuide = type;
        SetNewbieGuideActive(type, true);
        ISingleton<UIWindowManager>.Instance().AddShowWindow(UIWindowID.EN_UIWID_NEWBIEGUIDE_PANEL, 0, false, true);
    }

    public void CloseNewbieGuide(NewbieGuideType type)
    {
        eCurrNewbieGuide = type;
        SetNewbieGuideActive(type, false);
        ISingleton<UIWindowManager>.Instance().CloseWindow(UIWindowID.EN_UIWID_NEWBIEGUIDE_PANEL, false, true);

    }
    /// <summary>
    /// Clears every flag, not just the current guide's, then closes the window.
    /// </summary>
    public void ResetNewbieGuide()
    {
        for(int i = 0; i < _bNewbieGuideActiveArray.Length; i++)
        {
            _bNewbieGuideActiveArray[i]=false;
        }

        ISingleton<UIWindowManager>.Instance().CloseWindow(UIWindowID.EN_UIWID_NEWBIEGUIDE_PANEL, false, true);

    }

}
