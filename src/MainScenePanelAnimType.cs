/*
 * How the main scene panel appears: at once, fading in, or fading in with the book animation.
 */
public enum MainScenePanelAnimType
{
    kNone = 0,
    kAlpha,
    kAlphaWithBook,
}
