/*
 * Makes a nature object a delayed bomb. CallBackDestroy only arms a timer instead of destroying
 * the object, and Update advances that timer while the object is active. Once the timer reaches
 * Arg1 tenths of a second, BoomOutEnd spawns a kinematic trigger child named "Bomb", sized from
 * the object's own collider and given the same delay. BoomOutEnd then runs the base destroy
 * callback.
 */
using UnityEngine;

public class BombObject : NatureObject
{
    protected bool _IsStartBoom;
    protected float _BoomTime;

    public BombObject(NatureModel model, NatureData data)
        : base (model, data)
    {
        _IsCanBoomOut = true;
    }

    public override void CallBackDestroy()
    {
        _IsStartBoom = true;
    }

    public override void Update()
    {
        base.Update();
        if (!Obj.activeInHierarchy)
        {
            return;
        }
        if (!_IsStartBoom)
        {
            return;
        }
        _BoomTime += Time.deltaTime;
        // Arg1 is in tenths of a second. With Arg1 = 15 the bomb goes off once 1.5 seconds have
        // accumulated.
        if (_BoomTime * 10 >= natureModel.Arg1)
        {
            _IsStartBoom = false;
            // The timer is cleared before the call, so BoomOutEnd always receives 0 here.
            _BoomTime = 0;
            BoomOutEnd(_BoomTime);
        }
    }

    protected override void BoomOutEnd(float time)
    {
        GameObject bombChild = new GameObject("Bomb");

        bombChild.transform.parent = Obj.transform.parent;
        bombChild.transform.position = Obj.transform.position;
        bombChild.transform.localScale = Vector3.one;
        bombChild.layer = LayerMask.NameToLayer("Projectile");

        BoxCollider2D trigger = bombChild.AddComponent<BoxCollider2D>();
        BoxCollider2D collider = Obj.GetComponent<BoxCollider2D>();

        BombTrigger _bombTrigger = bombChild.AddComponent<BombTrigger>();
        _bombTrigger.WaitBoomTime = natureModel.Arg1/10f;
        _bombTrigger.isContinue = true;

        if (collider != null)
        {
            trigger.offset = collider.offset;
            // The trigger covers the scaled collider footprint plus 10 units on each axis. A 20×20
            // collider at scale 2 gives a 50×50 trigger.
            trigger.size = new Vector2(
                collider.size.x * Obj.transform.localScale.x + 10.0f,
                collider.size.y * Obj.transform.localScale.y + 10.0f
            );
            trigger.isTrigger = true;
        }

        // A Rigidbody2D lets the child's trigger report contacts; making it kinematic keeps
        // physics from moving the child.
        Rigidbody2D _rigidbody = bombChild.AddComponent<Rigidbody2D>();
        _rigidbody.isKinematic = true;

        base.CallBackDestroy();
    }
}
