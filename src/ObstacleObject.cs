/*
 * An obstacle from the nature table: a crate the attack key breaks (isDestroy, handled by
 * NatureObject) or a stone the hero pushes (isPush; CharacterBehavior moves it while he walks
 * against it, and the stone plays the pushing sound then the placed sound). A hit or a blast on a
 * stone that cannot break rolls it away from the hero for a moment (Arg1 = roll speed) until
 * something blocks it.
 */
using UnityEngine;

public class ObstacleObject : NatureObject
{
    private float _RollDir;         //滚动方向 -1/1，0 为静止
    private float _RollTime;        //被击中后滚动的剩余时间
    private bool _IsPushed;
    private Collider2D _Collider;

    private float _RollDuration = 0.5f;

    public ObstacleObject(NatureModel model, NatureData data)
        : base(model, data)
    {
        _Collider = Obj.GetComponent<Collider2D>();
    }

    public override void Update()
    {
        base.Update();
        if (!Obj.activeInHierarchy || !natureModel.IsPush)
        {
            return;
        }

        //英雄推着走
        HeroObject hero = ISingleton<GameDataManager>.Instance().Hero;
        GameObject side = hero.Controller.SideObject;
        bool pushed = hero.Player.BehaviorState.IsPush && side != null && (side == Obj || side.transform.parent == Obj.transform);
        if (pushed != _IsPushed)
        {
            _IsPushed = pushed;
            ISingleton<SoundManager>.Instance().PlayAudio(pushed ? "effect_push_stone_going" : "effect_push_stone", false, true);
        }

        if (_RollTime <= 0)
        {
            return;
        }
        _RollTime -= Time.deltaTime;
        float dx = _RollDir * natureModel.Arg1 * Time.deltaTime;
        if (_RollTime <= 0 || IsBlocked(dx))
        {
            _RollTime = 0;
            ISingleton<SoundManager>.Instance().PlayAudio("effect_push_stone", false, true);
            return;
        }
        Obj.transform.position += new Vector3(dx, 0, 0);
    }

    //前方有阻挡
    private bool IsBlocked(float dx)
    {
        if (_Collider == null)
        {
            return false;
        }
        Bounds bounds = _Collider.bounds;
        Vector2 direction = dx > 0 ? Vector2.right : Vector2.left;
        RaycastHit2D[] hits = Physics2D.RaycastAll(bounds.center, direction, bounds.extents.x + Mathf.Abs(dx), ISingleton<GameDataManager>.Instance().Hero.Controller.PlatformMask.value);
        for (int i = 0; i < hits.Length; i++)
        {
            Transform t = hits[i].collider.transform;
            if (!hits[i].collider.isTrigger && t != Obj.transform && t.parent != Obj.transform)
            {
                return true;
            }
        }
        return false;
    }

    protected override void OnAttacked(Vector3 from)
    {
        if (natureModel.IsPush && !natureModel.IsDestroy)
        {
            Roll(from);
            return;
        }
        base.OnAttacked(from);
    }

    protected override void BoomOutEnd(float time)
    {
        if (natureModel.IsPush && !natureModel.IsDestroy)
        {
            Roll(ISingleton<GameDataManager>.Instance().Hero.Obj.transform.position);
            return;
        }
        base.BoomOutEnd(time);
    }

    //滚动
    private void Roll(Vector3 from)
    {
        _RollTime = _RollDuration;
        _RollDir = Obj.transform.position.x >= from.x ? 1f : -1f;
        ISingleton<SoundManager>.Instance().PlayAudio("effect_push_stone_going", false, true);
    }

    public override void SetChildProp()
    {
        _RollTime = 0;
        _IsPushed = false;
        base.SetChildProp();
    }
}
