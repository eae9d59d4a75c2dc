/*
 * Opens the gift-pack popup. GiftType names the pack; its number is the package id that
 * UserInfoMgr.GetPackageIDState keeps (BuyPowerPanel offers kPlayPackage while package 3 is not
 * taken). The main menu's gift button opens kLightGod, the first of the packs the localization
 * table names. From the main menu the popup opens over the menu; from another popup it opens
 * above that popup.
 */
public class GiftPanelMgr : ISingleton<GiftPanelMgr>
{
    public enum GiftType
    {
        kPlayPackage = 3,
        kLightGod,
        kAladdin,
        kLargeBag,
        kLargeBox,
    }

    public enum GiftPanelOpenType
    {
        kMainMenu,
        kOtherPanel,
    }

    public GiftType eGiftType = GiftType.kPlayPackage;

    public GiftPanelMgr()
    { }

    public void ShowGiftPanel()
    {
        ShowGiftPanel(GiftType.kLightGod, GiftPanelOpenType.kMainMenu);
    }

    public void ShowGiftPanel(GiftType type, GiftPanelOpenType openType)
    {
        eGiftType = type;
        if (openType == GiftPanelOpenType.kOtherPanel)
        {
            ISingleton<UIWindowManager>.Instance().AddShowWindow(UIWindowID.EN_UIWID_GIFT_PANEL, 0, true);
        }
        else
        {
            ISingleton<UIWindowManager>.Instance().AddShowWindow(UIWindowID.EN_UIWID_GIFT_PANEL);
        }
    }
}
