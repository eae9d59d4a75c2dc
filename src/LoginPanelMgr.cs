/// <summary>
/// Opens the login window by its ID through the UI window manager.
/// </summary>
public class LoginPanelMgr : ISingleton<LoginPanelMgr>
{
    public LoginPanelMgr()
    { }
    public void ShowLoginPanel()
    {
        ISingleton<UIWindowManager>.Instance().ShowWindow(UIWindowID.EN_UIWID_LOGIN_PANEL, true, false, true, true);
    }
}
