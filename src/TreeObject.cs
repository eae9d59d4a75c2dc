/*
 * A tree from the nature table (Arg1 = falling time in tenths of a second, 5 when unset). A hit by
 * the hero's attack or a projectile fells it: it turns about its foot (the prefab's pivot) away
 * from the hero until it lies flat, with the falling-wall sound, and stays down as a bridge until
 * Reset stands it up again. The hero may not change while it falls. A blast breaks it like any
 * nature object.
 */
using UnityEngine;

public class TreeObject : NatureObject
{
    private float _FallDir;     //倒下方向 -1/1，0 为未倒下
    private float _FallTime;
    private bool _IsDown;

    public TreeObject(NatureModel model, NatureData data)
        : base(model, data)
    {
    }

    protected override void OnAttacked(Vector3 from)
    {
        if (_IsDown || _FallDir != 0)
        {
            return;
        }
        //向远离英雄的方向倒下
        _FallDir = Obj.transform.position.x >= from.x ? -1f : 1f;
        _FallTime = 0;
        IsCanChangePlayer = false;
        ISingleton<SoundManager>.Instance().PlayAudio("effect_wall_fall", false, true);
    }

    public override void Update()
    {
        base.Update();
        if (_FallDir == 0)
        {
            return;
        }

        float duration = (natureModel.Arg1 > 0 ? natureModel.Arg1 : 5) / 10f;
        _FallTime += Time.deltaTime;
        float t = Mathf.Clamp01(_FallTime / duration);
        //加速倒下
        Obj.transform.localRotation = initRotation * Quaternion.Euler(0, 0, _FallDir * 90f * t * t);
        if (t >= 1f)
        {
            _FallDir = 0;
            _IsDown = true;
            IsCanChangePlayer = true;
        }
    }

    public override void SetChildProp()
    {
        _FallDir = 0;
        _FallTime = 0;
        _IsDown = false;
        IsCanChangePlayer = true;
        base.SetChildProp();
    }
}
