/*
 * Maps string keys to display text, format templates or plain identifier strings for the currently
 * chosen language, and keeps them in one in-memory table. The constructor and SetLanguageType both
 * route into InitLocalization, which empties the table and refills it from one of two hard-coded
 * branches, chosen by the stored language value. GetString looks keys up in that table and can
 * pass the entry through string.Format. Any key that is not present returns an empty string. The
 * language value and the table are the only shared state, and every read sees whatever the most
 * recent InitLocalization call left behind.
 */
using UnityEngine;
using System.Collections.Generic;

/// <summary>
/// Callers never touch the dictionary directly. Reading text goes through GetString, and switching
/// language goes through SetLanguageType, which rebuilds the whole table.
/// </summary>
public class LocalizationMgr : ISingleton<LocalizationMgr>
{
    /// <summary>
    /// Holds the enum's default value until SetLanguageType is called. The constructor's
    /// InitLocalization runs with that default, so the table is filled only if the default equals
    /// Chinese or English.
    /// </summary>
    private LanguageType _Type;
    /// <summary>
    /// Created once by this initializer and reused afterwards: InitLocalization clears and refills
    /// this same instance rather than replacing it. Values are free text, templates with {n}
    /// placeholders, or identifier strings with no spaces (the config, image and label keys). What
    /// callers do with those identifiers is up to them.
    /// </summary>
    private Dictionary<string, string> _localizationDict = new Dictionary<string, string>();

    public LocalizationMgr()
    {
        // Field initializers run before the constructor body, so the dictionary already exists
        // when this call clears and fills it.
        InitLocalization();
    }

    public void SetLanguageType(LanguageType type)
    {
        // The field must be written before InitLocalization runs, because that method picks its
        // branch from _Type and takes no parameter.
        _Type = type;
        // The table is rebuilt even when the type equals the current one, which costs a Clear plus
        // one Add per entry. Passing a value other than Chinese or English leaves the table empty.
        InitLocalization();
    }

    /// <summary>
    /// Reports the last value given to SetLanguageType, or the enum default if it was never called.
    /// It says nothing about whether the table actually holds entries for that value.
    /// </summary>
    public LanguageType GetLanguageType()
    {
        return _Type;
    }

    /// <summary>
    /// Returns the stored value unchanged, so placeholders come back literally. For example,
    /// GetString("LoginRewardPanel_Day") gives "Day {0}" under English. A call with only a key
    /// binds to this overload, not the params one.
    /// </summary>
    public string GetString(string strKey)
    {
        // ContainsKey followed by the indexer makes two hash lookups. A null key makes ContainsKey
        // throw ArgumentNullException instead of reaching the empty-string return.
        if (_localizationDict.ContainsKey(strKey))
        {
            return _localizationDict[strKey];
        }
        // Missing keys yield string.Empty rather than null. Entries stored as "" (several
        // NewBeeGuidePanelUI_Content values) return the same thing, so a caller cannot tell a
        // missing key from an empty entry.
        return string.Empty;
    }

    /// <summary>
    /// Used for templates. For example, GetString("LoginRewardPanel_Day", 3) formats "第{0}天" into
    /// "第3天" under Chinese, or "Day {0}" into "Day 3" under English.
    /// </summary>
    public string GetString(string strKey, params object[] args)
    {
        // A missing key is checked before any formatting, so a template mismatch can only surface
        // for keys that exist.
        if (_localizationDict.ContainsKey(strKey))
        {
            // string.Format throws FormatException when the template references an index beyond
            // the supplied arguments. "TimesMgr_TimeToString_Chinese" uses {0} to {3}, so passing
            // three values fails, while extra arguments are ignored. Numbers are formatted with
            // the current culture. Entries without braces come back unchanged whatever the
            // arguments are.
            return string.Format(_localizationDict[strKey], args);
        }
        // Returns empty without calling string.Format, so unmatched arguments never raise an error
        // for unknown keys.
        return string.Empty;
    }

    /// <summary>
    /// Rebuilds the whole table for the current _Type. It is reached from the constructor and from
    /// SetLanguageType, and both have already settled _Type before calling it.
    /// </summary>
    private void InitLocalization()
    {
        // The Clear is required because Dictionary.Add throws ArgumentException for a key already
        // present. Without it, the second build (any language change) would fail on its first Add.
        _localizationDict.Clear();
        // Only these two values produce entries. Any other LanguageType value falls past both
        // branches, leaving the table empty after the Clear, so every GetString call returns
        // string.Empty.
        if (_Type == LanguageType.Chinese)
        {
            // The six config keys map to names. In this branch each value equals its key; the
            // English branch appends "Eng". Each key may be added only once per branch: a repeated
            // key would throw partway through, leaving the table holding only the entries added
            // before it.
            _localizationDict.Add("HeroConfig", "HeroConfig");
            _localizationDict.Add("ChapterConfig", "ChapterConfig");
            _localizationDict.Add("AchievementConfig", "AchievementConfig");
            _localizationDict.Add("HeroAbilityConfig", "HeroAbilityConfig");
            _localizationDict.Add("SelectHeroConfig", "SelectHeroConfig");
            _localizationDict.Add("BuyDiamondConfig", "BuyDiamondConfig");
            // Cut-scene lines contain no braces, so both GetString overloads return them
            // unchanged.
            _localizationDict.Add("CutScenes_Text1", "在茂密的森林深处，住着一群爱听音乐的小伙伴，他们快乐的生活在这里。");
            _localizationDict.Add("CutScenes_Text21", "他们就这样开心的唱着歌... ...");
            _localizationDict.Add("CutScenes_Text22", "夜幕慢慢降临，森林的另一边传来了可怕的笑声...");
            // The escape sequences become real control characters in the stored text. Here "\n"
            // and, in the next entry, "\n\r" are returned as they are, and line breaking is left
            // to whatever displays the string.
            _localizationDict.Add("CutScenes_Text23", "谁在唱歌？\n是谁？！");
            _localizationDict.Add("CutScenes_Text31", "嘭的一声，\n\r可恶的大魔王拿着吸尘器,\n\r把所有人都吸进去了！");
            _localizationDict.Add("CutScenes_Text32", "让你们瞧瞧我的厉害！");
            _localizationDict.Add("CutScenes_Text33", "啊！！");
            _localizationDict.Add("CutScenes_Text34", "救命啊！");
            _localizationDict.Add("CutScenes_Text35", "该死！");
            _localizationDict.Add("CutScenes_Text4", "故事仍在继续... ...");
            // These two keys map to identifiers rather than text, and the identifiers differ by
            // language (CutScenes_5 and CutScenes_6 here, CutScenes_7 and CutScenes_8 in English).
            // The value a caller gets therefore depends on the current language.
            _localizationDict.Add("CutScenes_img1", "CutScenes_5");
            _localizationDict.Add("CutScenes_img2", "CutScenes_6");
            // The trailing colon is part of the stored value in both languages.
            _localizationDict.Add("ResultPanel_ScoreT", "分数:");
            _localizationDict.Add("ResultPanel_RewardT", "奖励:");
            _localizationDict.Add("ResultPanel_NextLevel", "下一关");
            _localizationDict.Add("ResultPanel_NextChapter", "下一章");
            _localizationDict.Add("ResultPanel_Revive", "存档复活");
            // These three result keys hold identifier strings, and the English branch returns the
            // same strings with "Eng" appended.
            _localizationDict.Add("ResultPanel_Victory", "result_victory");
            _localizationDict.Add("ResultPanel_Failed", "result_failed");
            _localizationDict.Add("ResultPanel_NewRecord", "result_newresult");
            // Fifteen guide keys map in sequence to Guide04 through Guide18. The key numbering
            // restarts for each level while the value numbering runs on, so ScenesLevel2Guide1
            // maps to Guide10 and ScenesLevel4Guide1 to Guide18. A value cannot be computed from
            // its key without a per-level offset.
            _localizationDict.Add("ScenesLevel1Guide1", "Guide04");
            _localizationDict.Add("ScenesLevel1Guide2", "Guide05");
            _localizationDict.Add("ScenesLevel1Guide3", "Guide06");
            _localizationDict.Add("ScenesLevel1Guide4", "Guide07");
            _localizationDict.Add("ScenesLevel1Guide5", "Guide08");
            _localizationDict.Add("ScenesLevel1Guide6", "Guide09");
            _localizationDict.Add("ScenesLevel2Guide1", "Guide10");
            _localizationDict.Add("ScenesLevel2Guide2", "Guide11");
            _localizationDict.Add("ScenesLevel2Guide3", "Guide12");
            _localizationDict.Add("ScenesLevel2Guide4", "Guide13");
            _localizationDict.Add("ScenesLevel2Guide5", "Guide14");
            _localizationDict.Add("ScenesLevel2Guide6", "Guide15");
            _localizationDict.Add("ScenesLevel3Guide1", "Guide16");
            _localizationDict.Add("ScenesLevel3Guide2", "Guide17");
            _localizationDict.Add("ScenesLevel4Guide1", "Guide18");
            // Each main-menu button has a Normal and a Select key, giving ten identifier values.
            // In English each becomes the same identifier with "Eng" appended.
            _localizationDict.Add("MainMenuPanel_labSelectHeroNormal", "mainmenu_label_selecthero_normal");
            _localizationDict.Add("MainMenuPanel_labSelectHeroSelect", "mainmenu_label_selecthero_select");
            _localizationDict.Add("MainMenuPanel_labShopNormal", "mainmenu_label_shop_normal");
            _localizationDict.Add("MainMenuPanel_labShopSelect", "mainmenu_label_shop_select");
            _localizationDict.Add("MainMenuPanel_labAchieveNormal", "mainmenu_label_achievement_normal");
            _localizationDict.Add("MainMenuPanel_labAchieveSelect", "mainmenu_label_achievement_select");
            _localizationDict.Add("MainMenuPanel_labAdventureNormal", "mainmenu_label_selectlevel_normal");
            _localizationDict.Add("MainMenuPanel_labAdventureSelect", "mainmenu_label_selectlevel_select");
            _localizationDict.Add("MainMenuPanel_labAtlasNormal", "mainmenu_label_album_normal");
            _localizationDict.Add("MainMenuPanel_labAtlasSelect", "mainmenu_label_album_select");
            // The two "Chinese" templates put unit words between placeholders, and the Colon
            // templates join with colons. They take four, three, four, three and two arguments in
            // that order. No width is specified, so ("TimesMgr_TimeToString_Colon_NoDay", 1, 5, 9)
            // gives "1:5:9". Zero padding must arrive already in the arguments, for example as the
            // string "05".
            _localizationDict.Add("TimesMgr_TimeToString_Chinese", "{0}天{1}小时{2}分{3}秒");
            _localizationDict.Add("TimesMgr_TimeToString_ChineseNoDay", "{0}小时{1}分{2}秒");
            // The three Colon templates are identical in both branches, so their output does not
            // change with language.
            _localizationDict.Add("TimesMgr_TimeToString_Colon", "{0}:{1}:{2}:{3}");
            _localizationDict.Add("TimesMgr_TimeToString_Colon_NoDay", "{0}:{1}:{2}");
            _localizationDict.Add("TimesMgr_TimeToString_Colon_NoHour", "{0}:{1}");
            // Each reward template has one placeholder after a literal plus sign. For example,
            // ("GetPanel_KeyNum", 2) yields "钥匙+2" here and "Key+2" under English.
            _localizationDict.Add("GetPanel_FragmentNum", "角色碎片+{0}");
            _localizationDict.Add("GetPanel_AlbumNum", "图册图片+{0}");
            _localizationDict.Add("GetPanel_KeyNum", "钥匙+{0}");
            _localizationDict.Add("GetPanel_DiamondNum", "钻石+{0}");
            _localizationDict.Add("GetPanel_PowerNum", "体力+{0}");
            // The conversion tips take one argument, which is inserted as-is after the fixed
            // wording. The argument is often text produced by another GetString call, though any
            // object works.
            _localizationDict.Add("GetPanel_FragmentTips", "角色碎片达到上限，自动转化为{0}");
            _localizationDict.Add("GetPanel_AlbumTips", "已获得该图片，自动转化为{0}");
            // string.Format treats only braces as special, so the square-bracket tags pass through
            // untouched. With argument 5 this becomes "[b]+5[-]" in both languages.
            _localizationDict.Add("GetPanel_GetNum", "[b]+{0}[-]");
            _localizationDict.Add("GetPanel_TitleText", "get_title_text");
            _localizationDict.Add("UnlockPanel_Title", "解锁关卡");
            _localizationDict.Add("UnlockPanel_UnLock", "解锁");
            // One placeholder for a name, wrapped in Chinese title brackets here. The English
            // template drops the brackets, so the argument text appears bare.
            _localizationDict.Add("UnlockPanel_Content", "解锁关卡《{0}》需要：");
            _localizationDict.Add("SelectHeroPanel_Unlock_1", "第1关解锁");
            _localizationDict.Add("SelectHeroPanel_Unlock_2", "第2关解锁");
            _localizationDict.Add("SelectHeroPanel_LeftTog1", "战士");
            _localizationDict.Add("SelectHeroPanel_LeftTog2", "射手");
            _localizationDict.Add("SelectHeroPanel_LeftTog3", "法师");
            _localizationDict.Add("SelectHeroPanel_Boss", "魔王");
            _localizationDict.Add("SelectHeroPanel_labUse", "使用");
            _localizationDict.Add("SelectHeroPanel_labBuy", "购买");
            _localizationDict.Add("SelectHeroPanel_ModelFragment", "碎片：");
            _localizationDict.Add("SelectHeroPanel_ButtonDemo", "试玩");
            // One value holds seven names separated by ASCII commas, and GetString returns the
            // whole list. Splitting on ',' gives seven parts in either language, in the same
            // order.
            _localizationDict.Add("ShopPanel_Diamond", "新手特惠,小袋钻石,中袋钻石,大袋钻石,小箱钻石,中箱钻石,大箱钻石");
            _localizationDict.Add("ShopPanel_title", "商城");
            _localizationDict.Add("ShopPanel_LeftToggle1", "角色");
            _localizationDict.Add("ShopPanel_LeftToggle2", "道具");
            _localizationDict.Add("ShopPanel_LeftToggle3", "钻石");
            _localizationDict.Add("ShopPanel_HeroPanel_text1", "[b]已获得[-]");
            _localizationDict.Add("ShopPanel_Diamond_Desc", "购买{0}钻石，赠送{1}钻石");
            // Same form as ShopPanel_Diamond, with four comma-separated prop names. The English
            // value also splits into four parts.
            _localizationDict.Add("ShopPanel_Prop", "护盾道具,磁铁道具,复活道具,无敌道具");
            _localizationDict.Add("AchievementPanel_Sign1", "领取");
            _localizationDict.Add("AchievementPanel_Sign2", "已领取");
            _localizationDict.Add("AchievementPanel_RewardTitle", "奖励");
            _localizationDict.Add("AlbumPanel_text1", "新");
            _localizationDict.Add("BuyDiamondPanel_text1", "元");
            _localizationDict.Add("BuyDiamondPanel_title", "购买钻石");
            _localizationDict.Add("BuyKeyPanel_text1", "购买钥匙");
            _localizationDict.Add("BuyKeyPanel_text2", "免费领取");
            _localizationDict.Add("BuyPowerPanel_title", "补充体力");
            _localizationDict.Add("CutScenesPanel_text", "跳过");
            _localizationDict.Add("HeroDetailPanel_text1", "已获得");
            _localizationDict.Add("HeroDetailPanel_text2", "内容：");
            _localizationDict.Add("LoginRewardPanel_Title", "七日登录");
            _localizationDict.Add("LoginRewardPanel_Tips", "累计登录七天后可领取");
            // The day label takes a single number. Example: 7 gives "第7天" here and "Day 7" under
            // English.
            _localizationDict.Add("LoginRewardPanel_Day", "第{0}天");
            _localizationDict.Add("LoginRewardPanel_RewardDay", "每日奖励");
            _localizationDict.Add("LoginRewardPanel_SprReward", "loginreward_icon_got");
            _localizationDict.Add("NewBeeGuidePanel_MoveAndJumpTitle", "移动&跳跃");
            _localizationDict.Add("NewBeeGuidePanel_MoveAndJumpContent", "方向键控制角色移动，跳跃键控制角色跳跃");
            _localizationDict.Add("NewBeeGuidePanel_TrapTitle", "陷 阱");
            _localizationDict.Add("NewBeeGuidePanel_TrapContent", "掉落陷阱会使角色受伤");
            _localizationDict.Add("NewBeeGuidePanel_AttackAndDestoryTitle", "攻击&破坏");
            _localizationDict.Add("NewBeeGuidePanel_AttackAndDestoryContent", "攻击键破坏障碍，消灭怪物");
            _localizationDict.Add("NewBeeGuidePanel_PushStoneTitle", "推箱子");
            _localizationDict.Add("NewBeeGuidePanel_PushStoneContent", "方向键推动木箱");
            _localizationDict.Add("NewBeeGuidePanel_CannonTitle", "大炮发射器");
            _localizationDict.Add("NewBeeGuidePanel_CannonContent", "大炮发射器将角色发射出去");
            _localizationDict.Add("NewBeeGuidePanel_GearTitle", "机  关");
            _localizationDict.Add("NewBeeGuidePanel_GearContent", "触碰开关，开启机关门");
            _localizationDict.Add("NewBeeGuidePanel_AttackTitle", "攻 击");
            _localizationDict.Add("NewBeeGuidePanel_AttackContent", "发射炮弹攻击");
            _localizationDict.Add("NewBeeGuidePanel_RopeTitle", "荡绳索");
            _localizationDict.Add("NewBeeGuidePanel_RopeContent", "跳跃勾住绳索荡起，再次跳跃松开绳索");
            _localizationDict.Add("NewBeeGuidePanel_DropOutTitle", "掉落陷阱");
            _localizationDict.Add("NewBeeGuidePanel_DropOutContent", "小心会掉落的陷阱");
            _localizationDict.Add("NewBeeGuidePanel_MagicTitle", "魔 法");
            _localizationDict.Add("NewBeeGuidePanel_MagicContent", "魔法创造一个物体");
            _localizationDict.Add("NewBeeGuidePanel_ChangeHeroTitle", "切换角色");
            _localizationDict.Add("NewBeeGuidePanel_ChangeHeroContent", "切换键切换角色");
            _localizationDict.Add("NewBeeGuidePanel_ContinueRopeTitle", "连续荡绳索");
            _localizationDict.Add("NewBeeGuidePanel_ContinueRopeContent", "跳跃勾住绳索荡起，再次跳跃松开绳索");
            _localizationDict.Add("NewBeeGuidePanel_labBtnContinue", "继 续");
            // Story panel entries run from Content1 to Content19. Many Chinese values are the
            // empty string, and GetString returns those as "", exactly as for a missing key.
            _localizationDict.Add("NewBeeGuidePanelUI_Content1", "  弥达尔与阿尔提娅本是一对从小到大的姐妹，两人均为女王的候选人，前任女王在临终前将首领之位传给弥达尔。阿尔提娅在嫉妒心之下将弥达尔毒晕并丢弃在偏远未知区域。");
            _localizationDict.Add("NewBeeGuidePanelUI_Content2", "");
            _localizationDict.Add("NewBeeGuidePanelUI_Content3", "  善良的弥达尔遇到了一位矮人冒险家，他叫吉德，在听说了弥达尔的遭遇后，吉德决定帮助弥达尔返回王城。");
            _localizationDict.Add("NewBeeGuidePanelUI_Content4", "");
            _localizationDict.Add("NewBeeGuidePanelUI_Content5", "");
            _localizationDict.Add("NewBeeGuidePanelUI_Content6", "");
            _localizationDict.Add("NewBeeGuidePanelUI_Content7", "");
            _localizationDict.Add("NewBeeGuidePanelUI_Content8", "");
            _localizationDict.Add("NewBeeGuidePanelUI_Content9", " 吉德带着弥达尔找到了他的好朋友赫克拉，赫克拉表示也愿意帮助他们。");
            _localizationDict.Add("NewBeeGuidePanelUI_Content10", "");
            _localizationDict.Add("NewBeeGuidePanelUI_Content11", "");
            _localizationDict.Add("NewBeeGuidePanelUI_Content12", "");
            _localizationDict.Add("NewBeeGuidePanelUI_Content13", "");
            _localizationDict.Add("NewBeeGuidePanelUI_Content14", "");
            _localizationDict.Add("NewBeeGuidePanelUI_Content15", "  一段冒险的旅程即将开始，三个小伙伴各司其职，弥达尔负责近战破坏，吉德负责远程狙击，赫克拉负责破解谜题，三人组成队伍就能通过一切难关。");
            _localizationDict.Add("NewBeeGuidePanelUI_Content16", "");
            _localizationDict.Add("NewBeeGuidePanelUI_Content17", "  还有一些更强力的小伙伴可以先体验一番，解锁新的小伙伴可以让旅程更加轻松有趣！");
            _localizationDict.Add("NewBeeGuidePanelUI_Content18", "");
            _localizationDict.Add("NewBeeGuidePanelUI_Content19", "");
            _localizationDict.Add("PausePanel_title", "暂停");
            _localizationDict.Add("PausePanel_text1", "继 续");
            _localizationDict.Add("PausePanel_text2", "重新开始");
            _localizationDict.Add("PausePanel_text3", "退出关卡");
            // This value and LoginRewardPanel_SprReward are identifiers rather than display text.
            // Their English counterparts add "Eng".
            _localizationDict.Add("LoadingPanel_sprLogo", "loading_logo");
            _localizationDict.Add("SettingPanel_Title", "游戏设置");
            _localizationDict.Add("SettingPanel_buttonReset", "重置数据");
            _localizationDict.Add("UIBabbtlePanel_CouldNotSwitchTips", "当前状态不能切换");
            _localizationDict.Add("UILoginPanel_LoginIn", "进入游戏");
            _localizationDict.Add("UILoginPanel_LoginOut", "切换账号");
            _localizationDict.Add("UILoginPanel_LoginInSuccess", "登录成功!");
            _localizationDict.Add("UILoginPanel_LoginInFailed", "登录失败!");
            _localizationDict.Add("UILoginPanel_SwitchAccountSuccess", "切换帐号成功!");
            _localizationDict.Add("UIGiftPanel_kLightGod", "灯神礼包");
            _localizationDict.Add("UIGiftPanel_kAladdin", "阿拉丁礼包");
            _localizationDict.Add("UIGiftPanel_kLargeBag", "大袋钻石礼包");
            // Last Chinese entry. After this the method returns, and the table holds exactly the
            // entries added since the Clear.
            _localizationDict.Add("UIGiftPanel_kLargeBox", "大箱钻石礼包");
        }
        else if (_Type == LanguageType.English)
        {
            // This branch adds the same groups of keys, with matching counts and in the same
            // order, as the Chinese branch. The config values are the Chinese-branch names with
            // "Eng" appended.
            _localizationDict.Add("HeroConfig", "HeroConfigEng");
            _localizationDict.Add("ChapterConfig", "ChapterConfigEng");
            _localizationDict.Add("AchievementConfig", "AchievementConfigEng");
            _localizationDict.Add("HeroAbilityConfig", "HeroAbilityConfigEng");
            _localizationDict.Add("SelectHeroConfig", "SelectHeroConfigEng");
            _localizationDict.Add("BuyDiamondConfig", "BuyDiamondConfigEng");

            // English cut-scene lines, like the Chinese ones, contain no braces and need no
            // arguments.
            _localizationDict.Add("CutScenes_Text1", "Deep in the dense forest, there lived a group ofsmall partners loving to listen to music. They live there happily.");
            _localizationDict.Add("CutScenes_Text21", "And so they sang hapily...");
            _localizationDict.Add("CutScenes_Text22", "With night coming on slowly,the other side of forest came a terible laughter...");
            // "\r\n" is stored as a carriage return followed by a line feed.
            _localizationDict.Add("CutScenes_Text23", "Who is singing?\r\nWho is it?! ");
            _localizationDict.Add("CutScenes_Text31", "Bang,the hateful big devil came,holding the vacuum cleaner,sucking everyone into it.");
            _localizationDict.Add("CutScenes_Text32", "Let you see how strong i am!");
            _localizationDict.Add("CutScenes_Text33", "Ah ah!!");
            _localizationDict.Add("CutScenes_Text34", "Help!");
            _localizationDict.Add("CutScenes_Text35", "Damn!");
            _localizationDict.Add("CutScenes_Text4", "The story continues......");
            // The image identifiers differ from the Chinese branch. Code showing these must
            // re-read them after a language change rather than keep an old value.
            _localizationDict.Add("CutScenes_img1", "CutScenes_7");
            _localizationDict.Add("CutScenes_img2", "CutScenes_8");
            _localizationDict.Add("ResultPanel_ScoreT", "Scores:");
            _localizationDict.Add("ResultPanel_RewardT", "Rewards:");
            _localizationDict.Add("ResultPanel_NextLevel", "Next level");
            _localizationDict.Add("ResultPanel_NextChapter", "Next chapter");
            _localizationDict.Add("ResultPanel_Revive", "resurrect");
            _localizationDict.Add("ResultPanel_Victory", "result_victoryEng");
            _localizationDict.Add("ResultPanel_Failed", "result_failedEng");
            _localizationDict.Add("ResultPanel_NewRecord", "result_newresultEng");


            // Guide mapping as in the Chinese branch, with "Eng" appended. For example,
            // ScenesLevel3Guide2 gives "Guide17Eng".
            _localizationDict.Add("ScenesLevel1Guide1", "Guide04Eng");
            _localizationDict.Add("ScenesLevel1Guide2", "Guide05Eng");
            _localizationDict.Add("ScenesLevel1Guide3", "Guide06Eng");
            _localizationDict.Add("ScenesLevel1Guide4", "Guide07Eng");
            _localizationDict.Add("ScenesLevel1Guide5", "Guide08Eng");
            _localizationDict.Add("ScenesLevel1Guide6", "Guide09Eng");
            _localizationDict.Add("ScenesLevel2Guide1", "Guide10Eng");
            _localizationDict.Add("ScenesLevel2Guide2", "Guide11Eng");
            _localizationDict.Add("ScenesLevel2Guide3", "Guide12Eng");
            _localizationDict.Add("ScenesLevel2Guide4", "Guide13Eng");
            _localizationDict.Add("ScenesLevel2Guide5", "Guide14Eng");
            _localizationDict.Add("ScenesLevel2Guide6", "Guide15Eng");
            _localizationDict.Add("ScenesLevel3Guide1", "Guide16Eng");
            _localizationDict.Add("ScenesLevel3Guide2", "Guide17Eng");
            _localizationDict.Add("ScenesLevel4Guide1", "Guide18Eng");
            _localizationDict.Add("MainMenuPanel_labSelectHeroNormal", "mainmenu_label_selecthero_normalEng");
            _localizationDict.Add("MainMenuPanel_labSelectHeroSelect", "mainmenu_label_selecthero_selectEng");
            _localizationDict.Add("MainMenuPanel_labShopNormal", "mainmenu_label_shop_normalEng");
            _localizationDict.Add("MainMenuPanel_labShopSelect", "mainmenu_label_shop_selectEng");
            _localizationDict.Add("MainMenuPanel_labAchieveNormal", "mainmenu_label_achievement_normalEng");
            _localizationDict.Add("MainMenuPanel_labAchieveSelect", "mainmenu_label_achievement_selectEng");
            _localizationDict.Add("MainMenuPanel_labAdventureNormal", "mainmenu_label_selectlevel_normalEng");
            _localizationDict.Add("MainMenuPanel_labAdventureSelect", "mainmenu_label_selectlevel_selectEng");
            _localizationDict.Add("MainMenuPanel_labAtlasNormal", "mainmenu_label_album_normalEng");
            _localizationDict.Add("MainMenuPanel_labAtlasSelect", "mainmenu_label_album_selectEng");
            // Unit words sit directly against the numbers with no spaces and never change for the
            // singular. The arguments 1, 2, 3, 4 produce "1days2hours3minutes4seconds".
            _localizationDict.Add("TimesMgr_TimeToString_Chinese", "{0}days{1}hours{2}minutes{3}seconds");
            _localizationDict.Add("TimesMgr_TimeToString_ChineseNoDay", "{0}hours{1}minutes{2}seconds");
            _localizationDict.Add("TimesMgr_TimeToString_Colon", "{0}:{1}:{2}:{3}");
            _localizationDict.Add("TimesMgr_TimeToString_Colon_NoDay", "{0}:{1}:{2}");
            _localizationDict.Add("TimesMgr_TimeToString_Colon_NoHour", "{0}:{1}");
            _localizationDict.Add("GetPanel_FragmentNum", "Role piece+{0}");
            _localizationDict.Add("GetPanel_AlbumNum", "Image+{0}");
            _localizationDict.Add("GetPanel_KeyNum", "Key+{0}");
            _localizationDict.Add("GetPanel_DiamondNum", "Diamond+{0}");
            _localizationDict.Add("GetPanel_PowerNum", "Power+{0}");
            _localizationDict.Add("GetPanel_FragmentTips", "Role pieces reach the upper limit,automatically converted to {0}");
            _localizationDict.Add("GetPanel_AlbumTips", "The picture has been obtained, automatically converted to {0}");
            // Identical to the Chinese value, so the tagged count looks the same in both
            // languages.
            _localizationDict.Add("GetPanel_GetNum", "[b]+{0}[-]");
            _localizationDict.Add("GetPanel_TitleText", "get_title_textEng");
            _localizationDict.Add("UnlockPanel_Title", "Unlock levels");
            _localizationDict.Add("UnlockPanel_UnLock", "Unlock");
            // The argument is inserted as-is: ("UnlockPanel_Content", "Forest") gives "Unlock
            // levels Forest required:".
            _localizationDict.Add("UnlockPanel_Content", "Unlock levels {0} required:");
            _localizationDict.Add("SelectHeroPanel_Unlock_1", "unlock levels 1");
            _localizationDict.Add("SelectHeroPanel_Unlock_2", "unlock levels 2");
            _localizationDict.Add("SelectHeroPanel_LeftTog1", "Warrior");
            _localizationDict.Add("SelectHeroPanel_LeftTog2", "Archer");
            _localizationDict.Add("SelectHeroPanel_LeftTog3", "Master");
            _localizationDict.Add("SelectHeroPanel_Boss", "Devil");
            _localizationDict.Add("SelectHeroPanel_labUse", "Use");
            _localizationDict.Add("SelectHeroPanel_labBuy", "Buy");
            _localizationDict.Add("SelectHeroPanel_ModelFragment", "Pieces:");
            _localizationDict.Add("SelectHeroPanel_ButtonDemo", "Trial");
            // Seven comma-separated names. The items contain spaces, but splitting on ',' keeps
            // each name whole.
            _localizationDict.Add("ShopPanel_Diamond", "Newbie offer,small bag,medium bag,large bag,small box,medium box,large box");
            _localizationDict.Add("ShopPanel_title", "Shop");
            _localizationDict.Add("ShopPanel_LeftToggle1", "Role");
            _localizationDict.Add("ShopPanel_LeftToggle2", "Prop");
            _localizationDict.Add("ShopPanel_LeftToggle3", "Diamond");
            _localizationDict.Add("ShopPanel_HeroPanel_text1", "Received");
            // Two placeholders: ("ShopPanel_Diamond_Desc", 60, 6) yields "buy 60 diamonds，more 6
            // diamonds". Each argument is used once.
            _localizationDict.Add("ShopPanel_Diamond_Desc", "buy {0} diamonds，more {1} diamonds");
            // Four comma-separated prop names, in the same order as the Chinese value.
            _localizationDict.Add("ShopPanel_Prop", "Shield prop,Magnet prop,Revive prop,Invincible prop");
            _localizationDict.Add("AchievementPanel_Sign1", "Receive");
            _localizationDict.Add("AchievementPanel_Sign2", "Received");
            _localizationDict.Add("AchievementPanel_RewardTitle", "Reward");
            _localizationDict.Add("AlbumPanel_text1", "Hot");
            _localizationDict.Add("BuyDiamondPanel_text1", "RMB");
            _localizationDict.Add("BuyDiamondPanel_title", "Buy diamonds");
            _localizationDict.Add("BuyKeyPanel_text1", "Buy keys");
            _localizationDict.Add("BuyKeyPanel_text2", "Receive free");
            _localizationDict.Add("BuyPowerPanel_title", "Buy power");
            _localizationDict.Add("CutScenesPanel_text", "Pass");
            _localizationDict.Add("HeroDetailPanel_text1", "Received");
            _localizationDict.Add("HeroDetailPanel_text2", "Content: ");
            _localizationDict.Add("LoginRewardPanel_Title", "Login rewards");
            _localizationDict.Add("LoginRewardPanel_Tips", "More continuous days you log in, better rewards you get!");
            // A single placeholder: 3 gives "Day 3".
            _localizationDict.Add("LoginRewardPanel_Day", "Day {0}");
            _localizationDict.Add("LoginRewardPanel_RewardDay", "Daily reward");
            _localizationDict.Add("LoginRewardPanel_SprReward", "loginreward_icon_gotEng");
            _localizationDict.Add("NewBeeGuidePanel_MoveAndJumpTitle", "Move&Jump");
            _localizationDict.Add("NewBeeGuidePanel_MoveAndJumpContent", "Arrow key to control movement,Jump key to control jump");
            _localizationDict.Add("NewBeeGuidePanel_TrapTitle", "Trap");
            _localizationDict.Add("NewBeeGuidePanel_TrapContent", "Dropping trap causes role's injuries");
            _localizationDict.Add("NewBeeGuidePanel_AttackAndDestoryTitle", "Attack & Destroy");
            _localizationDict.Add("NewBeeGuidePanel_AttackAndDestoryContent", "Attack key to destroy the obstacles");
            _localizationDict.Add("NewBeeGuidePanel_PushStoneTitle", "Push box");
            _localizationDict.Add("NewBeeGuidePanel_PushStoneContent", "Arrow keys to push Wooden box");
            _localizationDict.Add("NewBeeGuidePanel_CannonTitle", "Cannon launcher");
            _localizationDict.Add("NewBeeGuidePanel_CannonContent", "The cannon launcher launches the role.");
            _localizationDict.Add("NewBeeGuidePanel_GearTitle", "Gear");
            _localizationDict.Add("NewBeeGuidePanel_GearContent", "Touch switch to open the door");
            _localizationDict.Add("NewBeeGuidePanel_AttackTitle", "Attack");
            _localizationDict.Add("NewBeeGuidePanel_AttackContent", "Fired the cannon to attack");
            _localizationDict.Add("NewBeeGuidePanel_RopeTitle", "Rope swing");
            _localizationDict.Add("NewBeeGuidePanel_RopeContent", "Jump and hook the rope,swing,jump again and loosen the rope");
            _localizationDict.Add("NewBeeGuidePanel_DropOutTitle", "Drop trap");
            _localizationDict.Add("NewBeeGuidePanel_DropOutContent", "Be careful of traps that will fall");
            _localizationDict.Add("NewBeeGuidePanel_MagicTitle", "Magic");
            _localizationDict.Add("NewBeeGuidePanel_MagicContent", "Magic creats an object");
            _localizationDict.Add("NewBeeGuidePanel_ChangeHeroTitle", "Switch roles");
            _localizationDict.Add("NewBeeGuidePanel_ChangeHeroContent", "Switch key to switch roles");
            _localizationDict.Add("NewBeeGuidePanel_ContinueRopeTitle", "Swing rope continuously");
            _localizationDict.Add("NewBeeGuidePanel_ContinueRopeContent", "Jump rings and hook the rope,jump again and loosen the rope");
            _localizationDict.Add("NewBeeGuidePanel_labBtnContinue", "Continue");
            // English story entries 1 to 17 are filled, while 18 and 19 are empty strings that
            // GetString returns as "".
            _localizationDict.Add("NewBeeGuidePanelUI_Content1", "Big devil took our partner away,disturbed the orders of the star.go and stop them!");
            _localizationDict.Add("NewBeeGuidePanelUI_Content2", "Let's start the first adventure!");
            _localizationDict.Add("NewBeeGuidePanelUI_Content3", "Congratulations on getting your new small partner.");
            _localizationDict.Add("NewBeeGuidePanelUI_Content4", "click on the Archer tag!");
            _localizationDict.Add("NewBeeGuidePanelUI_Content5", "click on the role portrait!");
            _localizationDict.Add("NewBeeGuidePanelUI_Content6", "click to use the role!");
            _localizationDict.Add("NewBeeGuidePanelUI_Content7", "Use new role to start a new adventure!");
            _localizationDict.Add("NewBeeGuidePanelUI_Content8", "Click to enter the level 2");
            _localizationDict.Add("NewBeeGuidePanelUI_Content9", "Congratulations on getting your new small partner and click to check the role!");
            _localizationDict.Add("NewBeeGuidePanelUI_Content10", "click on the Master tag!");
            _localizationDict.Add("NewBeeGuidePanelUI_Content11", "click on the role portrait ");
            _localizationDict.Add("NewBeeGuidePanelUI_Content12", "click to use the role  ");
            _localizationDict.Add("NewBeeGuidePanelUI_Content13", "Use new role to start a new adventure!");
            _localizationDict.Add("NewBeeGuidePanelUI_Content14", "Click to enter the level 3!");
            _localizationDict.Add("NewBeeGuidePanelUI_Content15", "Three small partners need to work together to pass the adventure better!");
            _localizationDict.Add("NewBeeGuidePanelUI_Content16", "let's make a powerful combination.embark on a new adventure!");
            _localizationDict.Add("NewBeeGuidePanelUI_Content17", "Some more powerful partners can be tried first. Unlocking new partners makes the journey easier and more fun!");
            _localizationDict.Add("NewBeeGuidePanelUI_Content18", "");
            _localizationDict.Add("NewBeeGuidePanelUI_Content19", "");
            _localizationDict.Add("PausePanel_title", "Pause");
            _localizationDict.Add("PausePanel_text1", "Resume");
            _localizationDict.Add("PausePanel_text2", "Restart");
            _localizationDict.Add("PausePanel_text3", "Quit");
            // From here to the end, values are plain labels and messages, apart from
            // LoadingPanel_sprLogo, which is an identifier with "Eng" appended.
            _localizationDict.Add("LoadingPanel_sprLogo", "loading_logoEng");
            _localizationDict.Add("SettingPanel_Title", "Setting");
            _localizationDict.Add("SettingPanel_buttonReset", "Reset Data");
            _localizationDict.Add("UIBabbtlePanel_CouldNotSwitchTips", "You can't switch in the current position");
            _localizationDict.Add("UILoginPanel_LoginIn", "LoginIn");
            _localizationDict.Add("UILoginPanel_LoginOut", "LoginOut");
            _localizationDict.Add("UILoginPanel_LoginInSuccess", "Login succeeded!");
            _localizationDict.Add("UILoginPanel_LoginInFailed", "Login failed!");
            _localizationDict.Add("UILoginPanel_SwitchAccountSuccess", "Account switched!");
            _localizationDict.Add("UIGiftPanel_kLightGod", "Light God pack");
            _localizationDict.Add("UIGiftPanel_kAladdin", "Aladdin pack");
            _localizationDict.Add("UIGiftPanel_kLargeBag", "Large bag of diamonds pack");
            // Last English entry. Once it is added, the table matches this branch and the method
            // returns.
            _localizationDict.Add("UIGiftPanel_kLargeBox", "Large box of diamonds pack");
        }

    }
}
