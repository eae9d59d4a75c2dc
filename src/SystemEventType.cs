/*
 * Ids of the game's system events sent through Messenger (loading, configs, heroes, enemies,
 * level mechanisms, bosses, touch input). Each id is a string equal to its own name, so it is
 * unique among the event ids of all the id classes.
 */
public class SystemEventType
{
    public const string EN_ALLCONFIG_RESCOURSE_COMPLETE = "EN_ALLCONFIG_RESCOURSE_COMPLETE";
    public const string EN_BOOM_NATURE = "EN_BOOM_NATURE";
    public const string EN_BOX_COLLIDER_ENTER = "EN_BOX_COLLIDER_ENTER";
    public const string EN_BOX_COLLIDER_EXIT = "EN_BOX_COLLIDER_EXIT";
    public const string EN_COLLIDER_OBJECT_EVENT_END = "EN_COLLIDER_OBJECT_EVENT_END";
    public const string EN_COLORFULSWITCH_ON = "EN_COLORFULSWITCH_ON";
    /// <summary>
    /// SoundConfig broadcasts this with itself as an object argument, so a listener can tell which
    /// table finished. It is sent only after a successful download and a parse that reached the
    /// end. A failed download sends nothing, and a repeated id throws before the broadcast, so a
    /// listener waiting on this may never hear from that table.
    /// </summary>
    public const string EN_CONFIG_COMPLETE = "EN_CONFIG_COMPLETE";
    public const string EN_CUSTOM_CAMERA_ZOOM_FINISH = "EN_CUSTOM_CAMERA_ZOOM_FINISH";
    public const string EN_DOOR_PLAY_ANIMATION = "EN_DOOR_PLAY_ANIMATION";
    public const string EN_END_POINT = "EN_END_POINT";
    public const string EN_FLY_START = "EN_FLY_START";
    public const string EN_GAME_DESTROY_COMPLETE = "EN_GAME_DESTROY_COMPLETE";
    public const string EN_HERO_ATTACK = "EN_HERO_ATTACK";
    public const string EN_HERO_ATTACK_END = "EN_HERO_ATTACK_END";
    public const string EN_HERO_ATTACK_OUT = "EN_HERO_ATTACK_OUT";
    public const string EN_HERO_CHANGE = "EN_HERO_CHANGE";
    public const string EN_HERO_DASH_OUT = "EN_HERO_DASH_OUT";
    public const string EN_HERO_DEAD = "EN_HERO_DEAD";
    public const string EN_HERO_JUMP = "EN_HERO_JUMP";
    public const string EN_HIT_BALLOON = "EN_HIT_BALLOON";
    public const string EN_HIT_BALLOON_WIN = "EN_HIT_BALLOON_WIN";
    public const string EN_KILL_ENEMY = "EN_KILL_ENEMY";
    /// <summary>
    /// TrapObject broadcasts this with the HeroObject taken from GameDataManager. It sends it once
    /// on contact and again on every TriggerStay2D call while a collider tagged "Hero" stays
    /// inside. A listener therefore receives it many times in a row for one stay, and any limit on
    /// repeated damage has to come from the listener.
    /// </summary>
    public const string EN_KILL_HERO = "EN_KILL_HERO";
    public const string EN_LEVER_COLLIDER_ENTER = "EN_LEVER_COLLIDER_ENTER";
    public const string EN_LEVER_COLLIDER_EXIT = "EN_LEVER_COLLIDER_EXIT";
    public const string EN_MOVEFIXDISTANCE_CHECK = "EN_MOVEFIXDISTANCE_CHECK";
    public const string EN_OFF_ORGAN = "EN_OFF_ORGAN";
    public const string EN_ON_BOSS_DEATH = "EN_ON_BOSS_DEATH";
    public const string EN_ON_BOSS_ENABLE = "EN_ON_BOSS_ENABLE";
    public const string EN_ON_BOSS_LOCK = "EN_ON_BOSS_LOCK";
    public const string EN_ON_BOSS_RELEASE = "EN_ON_BOSS_RELEASE";
    public const string EN_ON_BOSS_TRIGGER = "EN_ON_BOSS_TRIGGER";
    public const string EN_ON_EVENT_END = "EN_ON_EVENT_END";
    public const string EN_ON_EVENT_POST = "EN_ON_EVENT_POST";
    public const string EN_ON_HERO_FLIP = "EN_ON_HERO_FLIP";
    public const string EN_ON_LOADING_COMPLETE = "EN_ON_LOADING_COMPLETE";
    public const string EN_ON_ORGAN = "EN_ON_ORGAN";
    public const string EN_ON_OR_OFF_ORGAN = "EN_ON_OR_OFF_ORGAN";
    public const string EN_ON_PROJECTILE_DESTROY = "EN_ON_PROJECTILE_DESTROY";
    public const string EN_ROTATE_TO_RIGHT_POS_CHECK = "EN_ROTATE_TO_RIGHT_POS_CHECK";
    public const string EN_SEND_AI_COLLISIONEVENT_TO_NATUREOBJECT = "EN_SEND_AI_COLLISIONEVENT_TO_NATUREOBJECT";
    public const string EN_SEND_EVENT = "EN_SEND_EVENT";
    public const string EN_SOUND_COMPLETE = "EN_SOUND_COMPLETE";
    public const string EN_TOUCH_EVENT_BEGIN = "EN_TOUCH_EVENT_BEGIN";
    public const string EN_TOUCH_EVENT_END = "EN_TOUCH_EVENT_END";
    public const string EN_TOUCH_EVENT_MOVE = "EN_TOUCH_EVENT_MOVE";
    public const string EN_TOUCH_EVENT_PINCH = "EN_TOUCH_EVENT_PINCH";
    public const string EN_TOUCH_EVENT_STAY = "EN_TOUCH_EVENT_STAY";
    public const string EN_UI_RESCOURSE_COMPLETE = "EN_UI_RESCOURSE_COMPLETE";
    public const string EN_UPDATE_LEVELLIMIT = "EN_UPDATE_LEVELLIMIT";
    public const string EN_WITCH_CRYSTAL_HIT = "EN_WITCH_CRYSTAL_HIT";
    public const string EN_WITCH_LASER_OFF = "EN_WITCH_LASER_OFF";
    public const string EN_WITCH_LASER_ON = "EN_WITCH_LASER_ON";
    public const string EN_WITCH_STAGE_CHANGE = "EN_WITCH_STAGE_CHANGE";
}
