/*
 * How a window tweens when it opens or closes (BaseWindow.openWindowTweenType and
 * closeWindowTweenType): not at all, fading in while moving down, fading out while moving up,
 * zooming in or zooming out.
 */
public enum WindowTweenType
{
    kNone = 0,
    kFadeInAndMoveDown,
    kFadeOutAndMoveUp,
    kZoomIn,
    kZoomOut,
}
