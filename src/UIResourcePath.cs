/// <summary>
/// Holds string names for UI window prefabs, music clips and effect prefabs. UIWindowManager maps
/// each UIWindowID to one of the UI_*_PANEL strings and requests it with the folder "Prefabs/UI/".
/// The same string is the key for looking up GameResourceManager's UI cache, so each panel constant
/// must equal its prefab's asset name exactly. Every member is a compile-time const, so other
/// assemblies see a changed value only after they are rebuilt.
/// </summary>
public class UIResourcePath
{
    /// <summary>
    /// Each panel string from here to UI_STORYUI_PANEL is registered once in UIWindowManager's
    /// constructor. A new panel needs both a constant here and a matching Add call there.
    /// </summary>
    public const string UI_LOGIN_PANEL = "LoginPanel";

    public const string UI_LOADING_PANEL = "LoadingPanel";

    /// <summary>
    /// The battle panel's prefab uses a lower-case prefab_ui_ name, unlike the PascalCase names of
    /// the other panels.
    /// </summary>
    public const string UI_BATTLE_PANEL = "prefab_ui_battle_panel";

	public const string UI_MAINSCENE_PANEL = "MainScenePanel";

    public const string UI_SELECTHERO_PANEL = "SelectHeroPanel";

    public const string UI_SELECTLEVEL_PANEL = "SelectLevelPanel";

	public const string UI_RESULT_PANEL = "ResultPanel";

	public const string UI_SETTING_PANEL = "SettingPanel";

    public const string UI_BUYDIAMOND_PANEL = "BuyDiamondPanel";

    public const string UI_BUYPOWER_PANEL = "BuyPowerPanel";

	public const string UI_PAUSE_PANEL = "PausePanel";

    public const string UI_LOGINREWARD_PANEL = "LoginRewardPanel";

	public const string UI_ACHIEVEMENT_PANEL = "AchievementPanel";
    
	/// <summary>
	/// NewbieGuidePanel and NewbieGuideUIPanel are separate prefabs with separate window IDs. Of
	/// the two, only NewbieGuideUIPanel is exempt from CloseActiveWindow.
	/// </summary>
	public const string UI_NEWBIEGUIDE_PANEL = "NewbieGuidePanel";

	public const string UI_UNLOCK_PANEL = "UnlockPanel";

	public const string UI_CUTSCENES_PANEL = "CutScenesPanel";

	public const string UI_ALBUM_PANEL = "AlbumPanel";
    
	public const string UI_SHOP_PANEL = "ShopPanel";

    public const string UI_GET_PANEL ="GetPanel";

    public const string UI_BUYKEY_PANEL = "BuyKeyPanel";

    /// <summary>
    /// CloseActiveWindow never hides or destroys the main menu window.
    /// </summary>
    public const string UI_MAINMENU_PANEL = "MainMenuPanel";

    public const string UI_HERODETAIL_PANEL = "HeroDetailPanel";

    public const string UI_GOLDFINGER_PANEL = "GoldFingerPanel";

    public const string UI_NEWBIEGUIDEUI_PANEL = "NewbieGuideUIPanel";

	public const string UI_TIPS_PANEL = "TipsPanel";

    public const string UI_TEXTTIPS_PANEL = "TextTipsPanel";

	public const string UI_STORYANIM_PANEL = "StoryAnimPanel";

    public const string UI_EXIT_PANEL = "ExitPanel";

    /// <summary>
    /// The value has a Show prefix that the constant name lacks; the value is the string used for
    /// loading. CloseActiveWindow also exempts this window.
    /// </summary>
    public const string UI_KTPLAY_PANEL = "ShowKTPlayPanel";

    public const string UI_ABOUT_PANEL = "AboutPanel";

    public const string UI_GIFT_PANEL = "GiftPanel";

	/// <summary>
	/// This name is registered under UIWindowID.EN_UIWID_STORY_PANEL, whose spelling differs from
	/// the constant's.
	/// </summary>
	public const string UI_STORYUI_PANEL = "StoryUIPanel";

	/// <summary>
	/// The four control names from here on are not among the window paths UIWindowManager
	/// registers, so its window loading never requests them.
	/// </summary>
	public const string UI_BUTTON_LEFT = "ControlLeft";

	public const string UI_BUTTON_RIGHT = "ControlRight";

	/// <summary>
	/// This is the name of the jump control and is not loaded as a window.
	/// </summary>
	public const string UI_BUTTON_JUMP = "Jump";

	/// <summary>
	/// This is the name of the attack control and is not loaded as a window.
	/// </summary>
	public const string UI_BUTTON_ATTACK = "Attack";



	/**
 * 
 * 
 * 音乐资源
 *
 **/
	//主界面背景音乐
	public const string MUSIC_MAINSCENE = "music_mainscene";

	//游戏背景音乐
	public const string MUSIC_GAME = "music_game";

	//开始动画音乐
	public const string MUSIC_START_ANIM = "music_start_anim";


	/**
	 * 
	 * 
	 * 特效资源
	 *
	 **/
	//踩踏普通敌人特效
	public const string EFFECT_TRAMPLE_ENEMY = "effect_trample_enemy";

	//击败敌人的消失特效
	public const string EFFECT_ENEMY_DEAD = "effect_enemy_dead";

	//获得地图收集物品的特效
	public const string EFFECT_GET_PROP = "effect_get_prop";

	//获得提示品的特效
	public const string EFFECT_GET_HINT = "effect_get_hint";

	//弹簧弹起的特效
	public const string EFFECT_SPRING = "effect_spring";

	//低地板被撞击的特效
	public const string EFFECT_FLOOR = "effect_floor";

	//砸箱子的特效
	public const string EFFECT_SMASH = "effect_smash"; 

	//切换角色的特效
	public const string EFFECT_CHANGE_HERO = "effect_change_hero";

	//勾住欠的特效
	public const string EFFECT_ROPE = "effect_rope";

	//荡钩子的特效
	public const string EFFECT_ROPE_SWING = "effect_rope_swing";

	//跳的特效
	public const string EFFECT_JUMP = "effect_jump";

	//英雄受伤的特效
	public const string EFFECT_HERO_INJURED = "effect_hero_injured";

    //行走的灰尘的特效
    public const string EFFECT_WALK = "effect_walk";

	//匹诺曹攻击的特效
	public const string EFFECT_PINOCCHIO_ATTACK = "effect_pinocchio_attack";
    
	//匹诺曹空中攻击的特效
	public const string EFFECT_PINOCCHIO_AIRATTACK = "effect_pinocchio_airattack";
    
	//匹诺曹奔跑攻击的特效
	public const string EFFECT_PINOCCHIO_MOVEATTACK = "effect_pinocchio_moveattack";
    
	//匹诺曹待机状态的特效
	public const string EFFECT_PINOCCHIO_STANDBY = "effect_pinocchio_standby";
    
	//穿靴子的猫攻击的特效
	public const string EFFECT_PUSSINBOOTS_ATTACK = "effect_pussinboots_attack";
    
	//穿靴子的猫攻击打中目标的特效
	public const string EFFECT_PUSSINBOOTS_ATTACK_HIT = "effect_pussinboots_attack_hit";
    
	//穿靴子的猫待机状态的特效
	public const string EFFECT_PUSSINBOOTS_STANDBY = "effect_pussinboots_standby";
    
	//小红帽召狼的特效
	public const string EFFECT_LRC_SUMMON = "effect_lrc_summon";
    
	//小红帽待机状态的特效
	public const string EFFECT_LRC_STANDBY = "effect_lrc_standby";
    
	//小红帽召狼落地的特效
	public const string EFFECT_LRC_SUMMON_GTOUND =  "effect_lrc_summon_ground";
    
	//安妮特攻击的特效
	public const string EFFECT_ANNIE_ATTACK = "effect_annie_attack";
    
	//安妮特空中攻击
	public const string EFFECT_ANNIE_AIRATTACK = "effect_annie_airattack";
    
	//安妮特奔跑攻击
	public const string EFFECT_ANNIE_MOVEATTACK = "effect_annie_attack";
    
	//安妮特待机状态
	public const string EFFECT_ANNIE_STANDBY = "effect_annie_standby";
    
	//安妮特打中目标的特效
	public const string EFFECT_ANNIE_ATTACK_HIT = "effect_annie_attack_hit";
    
	//小飞侠攻击的特效
	public const string EFFECT_PETERPAN_ATTACK = "effect_peterpan_attack";
    
	//小飞侠待机状态的特效
	public const string EFFECT_PETERPAN_STANDBY = "effect_peterpan_standby";

	//白雪公主攻击的特效
	public const string EFFECT_QUEEN_ATTACK = "effect_queen_attack";

	//星光攻击的特效
	public const string EFFECT_LIGHTGOD_ATTACK = "effect_lightgod_attack";
	/// <summary>
	/// This is the moving-attack variant of the lightgod effect, named like the other per-hero
	/// moveattack effects.
	/// </summary>
	public const string EFFECT_LIGHTGOD_MOVEATTACK = "effect_lightgod_moveattack";

	//阿拉丁攻击的特效
	public const string EFFECT_ALADDIN_ATTACK = "effect_aladdin_attack";

	//胜利失败的奖杯特效
	public const string EFFECT_LOSE = "effect_lose";
	/// <summary>
	/// This trophy effect is paired with EFFECT_LOSE under the same heading.
	/// </summary>
	public const string EFFECT_WIN = "effect_win";

    //开书的特效
    public const string EFFECT_OPEN_BOOK = "effect_open_book";

    //滑动石头摆放的特效
    public const string EFFECT_PUSH_STONE = "effect_push_stone";
    /// <summary>
    /// A second stone effect with a _going suffix, kept beside EFFECT_PUSH_STONE under the
    /// sliding-stone heading.
    /// </summary>
    public const string EFFECT_PUSH_STONE_GOING = "effect_push_stone_going";

    //遇到墙倒下的特效
    public const string EFFECT_WALL_FALL = "effect_wall_fall";

    //启动器的特效
    public const string EFFECT_LAUNCHER = "effect_launcher";

    //点击按钮放大的特效
    public const string EFFECT_CLICK_BUTTON = "effect_click_btn";

    //选择关卡的特效
    public const string EFFECT_SELECT_LEVEL_BUTTON = "effect_select_level_btn";
}
