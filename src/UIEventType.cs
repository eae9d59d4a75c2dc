/*
 * Ids of the user-interface events sent through Messenger (battle buttons, loading progress,
 * panels, newbie guide, score and props). Each id is a string equal to its own name, so it is
 * unique among the event ids of all the id classes.
 */
public class UIEventType
{
    /// <summary>
    /// The only id here whose name and value begin with EM_ rather than EN_; a listener that
    /// registers with a literal string must use that spelling.
    /// </summary>
    public const string EM_UI_ADDSTAR = "EM_UI_ADDSTAR";
    public const string EN_UI_BACK_MAINSCENE = "EN_UI_BACK_MAINSCENE";
    public const string EN_UI_BATTLE_BUTTON = "EN_UI_BATTLE_BUTTON";
    /// <summary>
    /// Values keep their spellings as written, COUND here and REFREASH below. Code that passes the
    /// constant is unaffected, but any literal copy of the string has to match it letter for
    /// letter.
    /// </summary>
    public const string EN_UI_BATTLE_PLAY_COUND_DOWN = "EN_UI_BATTLE_PLAY_COUND_DOWN";
    public const string EN_UI_BATTLE_PLAY_GUIDE_ANIM = "EN_UI_BATTLE_PLAY_GUIDE_ANIM";
    public const string EN_UI_BATTLE_PLAY_GUIDE_ANIM_FINISH = "EN_UI_BATTLE_PLAY_GUIDE_ANIM_FINISH";
    public const string EN_UI_BATTLE_SHOW_OR_HIDE = "EN_UI_BATTLE_SHOW_OR_HIDE";
    public const string EN_UI_BOOK_ANIM_END = "EN_UI_BOOK_ANIM_END";
    public const string EN_UI_BOOK_CLOSE_ANIM_END = "EN_UI_BOOK_CLOSE_ANIM_END";
    public const string EN_UI_BOSS_TIPS = "EN_UI_BOSS_TIPS";
    public const string EN_UI_BUY_HERO = "EN_UI_BUY_HERO";
    public const string EN_UI_CHANGE_HERO = "EN_UI_CHANGE_HERO";
    /// <summary>
    /// Broadcast with no arguments by UnlockPanel just before the dialog closes. It follows
    /// SetChapterState marking the chapter open, whether the chapter was opened with stars or paid
    /// for with diamonds.
    /// </summary>
    public const string EN_UI_CHAPTER_UNLOCK = "EN_UI_CHAPTER_UNLOCK";
    public const string EN_UI_COUNT_DOWN_COMPLETE = "EN_UI_COUNT_DOWN_COMPLETE";
    public const string EN_UI_DRAG_END = "EN_UI_DRAG_END";
    public const string EN_UI_DRAG_START = "EN_UI_DRAG_START";
    public const string EN_UI_ENABLE_CHANGE_HERO = "EN_UI_ENABLE_CHANGE_HERO";
    public const string EN_UI_JUMP_END = "EN_UI_JUMP_END";
    public const string EN_UI_JUMP_START = "EN_UI_JUMP_START";
    public const string EN_UI_LEFT_RIGHT_BUTTON_UP = "EN_UI_LEFT_RIGHT_BUTTON_UP";
    /// <summary>
    /// CHANGE and COMPLETED are separate strings, so a listener for progress updates does not hear
    /// completion unless it registers for both.
    /// </summary>
    public const string EN_UI_LOADING_PROGRESS_CHANGE = "EN_UI_LOADING_PROGRESS_CHANGE";
    public const string EN_UI_LOADING_PROGRESS_COMPLETED = "EN_UI_LOADING_PROGRESS_COMPLETED";
    public const string EN_UI_NEWBIEGUIDEUI_NEXT = "EN_UI_NEWBIEGUIDEUI_NEXT";
    public const string EN_UI_OPENCHEST_FINISH = "EN_UI_OPENCHEST_FINISH";
    public const string EN_UI_REDPOINTS_NEWTIPS = "EN_UI_REDPOINTS_NEWTIPS";
    public const string EN_UI_REFREASH_PROP = "EN_UI_REFREASH_PROP";
    public const string EN_UI_REFRESHSCORE = "EN_UI_REFRESHSCORE";
    public const string EN_UI_SDKTIPS = "EN_UI_SDKTIPS";
    public const string EN_UI_SDK_KTPLAY_BUTTON_STATE = "EN_UI_SDK_KTPLAY_BUTTON_STATE";
    /// <summary>
    /// Its value differs from the id above by one letter (KYPLAY against KTPLAY), so the two are
    /// separate events.
    /// </summary>
    public const string EN_UI_SDK_KYPLAY_STATUS = "EN_UI_SDK_KYPLAY_STATUS";
    public const string EN_UI_SDK_LOGIN_CHANGE = "EN_UI_SDK_LOGIN_CHANGE";
    public const string EN_UI_SELECTHERO_BUY = "EN_UI_SELECTHERO_BUY";
    public const string EN_UI_SELECTHERO_USE = "EN_UI_SELECTHERO_USE";
    public const string EN_UI_SELECT_CHAPTER_END = "EN_UI_SELECT_CHAPTER_END";
    public const string EN_UI_STORYANIM_FINISH = "EN_UI_STORYANIM_FINISH";
    public const string EN_UI_SUBBLOOD = "EN_UI_SUBBLOOD";
}
