/*
 * A spring from the nature table (Arg1 = force, Arg2 = delay in tenths of a second). When the hero
 * lands on it from above it is pressed (Animator bool "Trigger"): while pressed the hero stands on
 * a spring with its force (a jump from it uses SpringForce) and may not change hero; after the
 * delay it throws the hero up with twice the force. Either way it springs back with its sound.
 */
using UnityEngine;

public class SpringObject : NatureObject
{
    private bool _IsColliderHero;
    private bool _CurTimesConditiontriggering;
    private float _CurTime;
    private Animator _Animator;

    public SpringObject(NatureModel model, NatureData data)
        : base(model, data)
    {
        _Animator = Obj.GetComponentInChildren<Animator>();
    }

    protected override void CallCollisionHero(GameObject obj)
    {
        base.CallCollisionHero(obj);

        //英雄比弹簧低就返回
        if (obj.transform.position.y < Obj.transform.position.y)
        {
            return;
        }
        _IsColliderHero = true;
        _CurTime = 0;
        UtilityFunction.UpdateAnimatorBool(_Animator, "Trigger", _IsColliderHero);
    }

    public override void Update()
    {
        base.Update();
        if (!Obj.activeInHierarchy || !_IsColliderHero)
        {
            return;
        }

        CharacterBehavior player = ISingleton<GameDataManager>.Instance().Hero.Player;
        _CurTime += Time.deltaTime;
        if (_CurTime * 10 > natureModel.Arg2)
        {
            //弹起
            ISingleton<GameDataManager>.Instance().Hero.Controller.SetVerticalForce(natureModel.Arg1 * 2);
            player.BehaviorState.IsStandingOnSpring = false;
            Release();
            return;
        }

        if (!_CurTimesConditiontriggering)
        {
            player.BehaviorState.IsStandingOnSpring = true;
            player.SpringForce = natureModel.Arg1;
            _CurTimesConditiontriggering = true;
            IsCanChangePlayer = false;
        }
        else if (!player.BehaviorState.IsStandingOnSpring)
        {
            //英雄已经借弹簧跳起
            Release();
        }
    }

    private void Release()
    {
        _IsColliderHero = false;
        _CurTimesConditiontriggering = false;
        _CurTime = 0;
        IsCanChangePlayer = true;
        UtilityFunction.UpdateAnimatorBool(_Animator, "Trigger", _IsColliderHero);
        ISingleton<GameDataManager>.Instance().Hero.Player.SpringForce = 0;
        ISingleton<SoundManager>.Instance().PlayAudio("effect_spring");
    }

    public override void SetChildProp()
    {
        _IsColliderHero = false;
        _CurTimesConditiontriggering = false;
        _CurTime = 0;
        IsCanChangePlayer = true;
        base.SetChildProp();
    }
}
