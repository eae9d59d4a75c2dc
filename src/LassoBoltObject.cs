/*
 * A rope hanging from a bolt, from the nature table (Arg1 = rope length, Arg2 = least swing in
 * degrees, Arg3 = swing period in tenths of a second). The hero jumping into it hooks on: he hangs
 * at the rope's end out of gravity and swings with it as a pendulum (the child "Rope", if any,
 * turns with him), and may shoot from the swing (BehaviorState.IsCanPendulumShooting). Jumping
 * again (EN_UI_BATTLE_BUTTON Jump) lets go: he leaves with the swing's speed plus a jump, and
 * keeps the sideways part until he lands. Death, a hidden hero or Reset let go without a jump.
 */
using UnityEngine;

public class LassoBoltObject : NatureObject
{
    private bool _IsHooked;
    private bool _IsFlinging;       //松开后的水平速度，落地时清除
    private float _SwingTime;
    private float _Phase;
    private float _Amplitude;       //摆动幅度（弧度）
    private float _ReleaseTime;     //松开后不能马上再勾住
    private float _LastSwing;
    private Transform _Rope;

    private float _ReleaseForce = 600f;
    private float _HookWaitTime = 0.5f;

    public LassoBoltObject(NatureModel model, NatureData data)
        : base(model, data)
    {
        _Rope = Obj.transform.Find("Rope");
    }

    private float Omega
    {
        get { return 2f * Mathf.PI / (natureModel.Arg3 > 0 ? natureModel.Arg3 / 10f : 2f); }
    }

    protected override void CallCollisionHero(GameObject obj)
    {
        base.CallCollisionHero(obj);

        HeroObject hero = ISingleton<GameDataManager>.Instance().Hero;
        if (_IsHooked || _ReleaseTime > 0 || hero.Controller.State.IsGrounded || hero.Player.BehaviorState.IsDead)
        {
            return;
        }

        //从英雄所在的角度开始摆，向英雄移动的方向
        Vector3 offset = obj.transform.position - Obj.transform.position;
        float angle = Mathf.Atan2(offset.x, -offset.y);
        _Amplitude = Mathf.Max(Mathf.Abs(angle), natureModel.Arg2 * Mathf.Deg2Rad);
        float s = Mathf.Clamp(angle / _Amplitude, -1f, 1f);
        _Phase = Mathf.Atan2(s, Mathf.Sqrt(1f - s * s));
        if (hero.Controller.Speed.x < 0)
        {
            _Phase = Mathf.PI - _Phase;
        }
        _SwingTime = 0;
        _LastSwing = Mathf.Cos(_Phase);
        _IsHooked = true;
        _IsFlinging = false;

        hero.Controller.ResetObjSpeed();
        hero.Controller.OtherSpeed = Vector2.zero;
        hero.Player.BehaviorState.IsIgnoreGravity = true;
        hero.Player.BehaviorState.IsCanPendulumShooting = true;
        Messenger.AddListener<BattleButtonType>(OnClickButton, UIEventType.EN_UI_BATTLE_BUTTON);
        ISingleton<SoundManager>.Instance().PlayAudio("effect_rope", false, true);
    }

    public override void Update()
    {
        base.Update();
        HeroObject hero = ISingleton<GameDataManager>.Instance().Hero;

        if (_ReleaseTime > 0)
        {
            _ReleaseTime -= Time.deltaTime;
        }
        if (_IsFlinging && hero.Controller.State.IsGrounded)
        {
            _IsFlinging = false;
            hero.Controller.OtherSpeed = Vector2.zero;
        }
        if (!_IsHooked)
        {
            return;
        }
        if (!hero.Obj.activeInHierarchy || hero.Player.BehaviorState.IsDead)
        {
            Release(false);
            return;
        }

        _SwingTime += Time.deltaTime;
        float theta = _Amplitude * Mathf.Sin(Omega * _SwingTime + _Phase);
        Vector3 end = Obj.transform.position + new Vector3(Mathf.Sin(theta), -Mathf.Cos(theta), 0) * natureModel.Arg1;
        hero.Obj.transform.position = new Vector3(end.x, end.y, hero.Obj.transform.position.z);
        if (_Rope != null)
        {
            _Rope.localRotation = Quaternion.Euler(0, 0, theta * Mathf.Rad2Deg);
        }

        //摆到一边时
        float swing = Mathf.Cos(Omega * _SwingTime + _Phase);
        if (swing * _LastSwing < 0)
        {
            ISingleton<SoundManager>.Instance().PlayAudio("effect_rope_swing", false, true);
        }
        _LastSwing = swing;
    }

    void OnClickButton(BattleButtonType bb)
    {
        if (bb == BattleButtonType.Jump && _IsHooked)
        {
            Release(true);
        }
    }

    //松开绳索
    private void Release(bool jump)
    {
        _IsHooked = false;
        _ReleaseTime = _HookWaitTime;
        Messenger.RemoveListener<BattleButtonType>(OnClickButton, UIEventType.EN_UI_BATTLE_BUTTON);

        HeroObject hero = ISingleton<GameDataManager>.Instance().Hero;
        hero.Player.BehaviorState.IsIgnoreGravity = false;
        hero.Player.BehaviorState.IsCanPendulumShooting = false;
        if (!jump)
        {
            return;
        }

        //沿摆动的切线方向飞出
        float theta = _Amplitude * Mathf.Sin(Omega * _SwingTime + _Phase);
        float speed = natureModel.Arg1 * _Amplitude * Omega * Mathf.Cos(Omega * _SwingTime + _Phase);
        Vector2 velocity = new Vector2(Mathf.Cos(theta), Mathf.Sin(theta)) * speed;
        hero.Controller.SetVerticalForce(Mathf.Max(velocity.y, 0f) + _ReleaseForce);
        hero.Controller.OtherSpeed = new Vector2(velocity.x, 0);
        hero.Player.SetFacingRight(velocity.x > 0);
        _IsFlinging = true;
    }

    public override void SetChildProp()
    {
        if (_IsHooked)
        {
            Release(false);
        }
        base.SetChildProp();
    }

    public override void Destroy()
    {
        base.Destroy();
        if (_IsHooked)
        {
            _IsHooked = false;
            Messenger.RemoveListener<BattleButtonType>(OnClickButton, UIEventType.EN_UI_BATTLE_BUTTON);
        }
    }
}
