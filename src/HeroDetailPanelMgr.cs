/// <summary>
/// Holds the hero whose details are shown and opens the hero detail window. A null info returns
/// without changing heroInfo or opening the window.
/// </summary>
public class HeroDetailPanelMgr : ISingleton<HeroDetailPanelMgr>
{
    public ShopHeroItemInfo heroInfo;

    public HeroDetailPanelMgr()
    { }

    public void ShowChestDetailPanel(ShopHeroItemInfo info)
    {
        if (info == null)
        {
            return;
        }

        heroInfo = info;
        ISingleton<UIWindowManager>.Instance().AddShowWindow(UIWindowID.EN_UIWID_HERODETAIL_PANEL, 200, false, true);
    }
}
