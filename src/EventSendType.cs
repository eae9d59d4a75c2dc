/*
 * What an EventReceiver asks EventExecutor to do to its targets when it fires: show, hide, tween,
 * move by a fixed distance, check a distance, drive colour switches, balloons or rotating pieces,
 * toggle visibility, zoom the camera, show or hide battle buttons, show or hide a text tip, or show
 * a story animation.
 */
public enum EventSendType
{
    Show = 0,
    Hide,
    Tween,
    MoveDownFixDistance,
    MoveUpFixDistance,
    MoveFixDistanceCheck,
    ColorfulSwitch,
    HitBalloon,
    RotateToRightPos,
    ShowOrHide,
    CameraZoom,
    ShowOrHideBattleUIBtn,
    ShowTextTips,
    HideTextTips,
    ShowStoryAnim,
}
