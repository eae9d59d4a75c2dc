/*
 * The state flags of a character (CharacterBehavior.BehaviorState), read and set by the hero's
 * controller, its skills, the HUD and level objects. Initialize puts them back to a standing hero
 * that may move and attack. IsCanHit is false while the hero is dead or invincible.
 */
public class CharacterBehaviorModel
{
    // 攻击
    public bool Attacking { get; set; }
    public bool AttackFinished { get; set; }
    public bool CanAttack { get; set; }
    public int FiringDirection { get; set; }        // PlayerFiringDirection

    // 技能状态
    public bool IsBodyState { get; set; }            // 身体攻击状态（碰到敌人即杀死）
    public bool IsIgnoreGravity { get; set; }        // 不受重力
    public bool Dashing { get; set; }                // 冲刺（发射器）
    public bool SkillDashing { get; set; }           // 技能冲刺
    public bool SkillingDashingCanJumpOrMove { get; set; }   // 技能冲刺中可跳跃、移动
    public bool IsUpFlying { get; set; }
    public bool IsFlying { get; set; }
    public bool IsCanPendulumShooting { get; set; }  // 荡绳中射击

    // 角色状态
    public bool IsPush { get; set; }                 // 推箱子
    public bool IsDead { get; set; }
    public bool IsHit { get; set; }                  // 受伤硬直
    public bool IsInvincible { get; set; }           // 无敌
    public bool CanMoveFreely { get; set; }
    public bool IsStandingOnSpring { get; set; }
    public bool IsCanMagnet { get; set; }            // 磁铁生效中

    public bool IsCanHit
    {
        get { return !IsDead && !IsInvincible; }
    }

    public CharacterBehaviorModel()
    {
        Initialize();
    }

    public void Initialize()
    {
        Attacking = false;
        AttackFinished = true;
        CanAttack = true;
        FiringDirection = PlayerFiringDirection.MIDLLE;
        IsBodyState = false;
        IsIgnoreGravity = false;
        Dashing = false;
        SkillDashing = false;
        SkillingDashingCanJumpOrMove = false;
        IsUpFlying = false;
        IsFlying = false;
        IsCanPendulumShooting = false;
        IsPush = false;
        IsDead = false;
        IsHit = false;
        CanMoveFreely = true;
        IsStandingOnSpring = false;
    }
}
