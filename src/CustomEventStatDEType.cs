/*
 * The custom events SDKController.CustomEventStatDE reports to the analytics service.
 */
public enum CustomEventStatDEType
{
    Achievement = 0,
    Album,
    ClickSkipCutScenes,
    ClickOpenBook,
    ClickUseHero,
    ClickBuyHero,
    ClickBuyDiamond,
    ClickPausePanelContinue,
    ClickPausePanelRestart,
    ClickPausePanelExitLevel,
    ClickAddPower,
    ClickAddDiamond,
    ClickExitPanelOk,
    ClickExitPanelCancel,
    ClickLoginReward,
}
