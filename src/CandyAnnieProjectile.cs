/*
 * Spinning projectile. Initialize parents it under the goods root, activates it, takes its facing
 * from the owner's x scale and launches it through ProjectileController. Each frame it spins in
 * its facing direction, and it is destroyed once TimeToLive runs out. On the collision-end event
 * it spawns a kinematic trigger box sized to the projectile plus BombAddBoxRange, and that box
 * plays the attack effect when it is destroyed.
 */
using UnityEngine;
using GALNELOR;

public class CandyAnnieProjectile : MonoBehaviour
{
    // VX ID
    private const int kAttack = 8411;

    public bool groudedTrigger;

    /// <summary>
    /// 发射时的力度
    /// </summary>
    public Vector2 StartForce;

    /// <summary>
    /// 旋转得对象
    /// </summary>
    public Transform RotateTransform;

    ProjectileController Controller_;

    private float Direction_ = 1.0f;
    /// <summary>
    /// 毁灭时间
    /// </summary>
    public float TimeToLive = 5f;
    /// <summary>
    /// 死亡爆炸时，添加爆炸范围
    /// </summary>
    public Vector2 BombAddBoxRange = new Vector2(40.0f,40.0f);
    /// <summary>
    /// 旋转速度,决定进行一帧那个旋转多少
    /// </summary>
    public float AngleSpeed = 60f;

    public GameObject Owner { get; private set; }

    /// <summary>
    /// SP初始化
    /// </summary>
    /// <param name="owner">Owner.</param>
    public void Initialize(GameObject owner)
    {
        this.Owner = owner;
        transform.parent = ISingleton<GameControl>.Instance().GoodsRoot;
        gameObject.SetActive(true);
        // The owner's x scale scales the launch x force and sets the spin direction. For example,
        // StartForce (300, 200) with scale -1 becomes (-300, 200).
        Direction_ = owner.transform.localScale.x;
        Controller_ = GetComponent<ProjectileController>();
        Controller_.SetForce(new Vector2(StartForce.x * Direction_, StartForce.y));
    }

    /// <summary>
    /// 开启碰撞监听
    /// </summary>
    void OnEnable()
    {
        Messenger.AddListener<ProjectileController>(ColliderObject, SystemEventType.EN_COLLIDER_OBJECT_EVENT_END);
    }
    /// <summary>
    /// 停止碰撞监听
    /// </summary>
    void OnDisable()
    {
        Messenger.RemoveListener<ProjectileController>(ColliderObject, SystemEventType.EN_COLLIDER_OBJECT_EVENT_END);
    }

    void Update()
    {
        if (RotateTransform)
        {
            if (Direction_ > 0.0f)
                RotateTransform.Rotate(new Vector3(0.0f, 0.0f, AngleSpeed * Time.deltaTime));
            else
                RotateTransform.Rotate(new Vector3(0.0f, 0.0f, -AngleSpeed * Time.deltaTime));
        }
        if (gameObject.activeSelf == true)
        {
            // TimeToLive is decremented in place, so it counts down from the inspector value (5 s
            // by default).
            if ((TimeToLive -= Time.deltaTime) <= 0.0f)
            {
                Destroy(gameObject);
            }
        }
    }

    /// <summary>
    /// 碰撞检测
    /// </summary>
    /// <param name="pc">PC.</param>
    void ColliderObject(ProjectileController pc)
    {
        if (pc.gameObject != gameObject)
            return;
        // The position, parent and size all come from the controller passed with the event, not
        // from this object, and that controller's object is destroyed at the end.
        ISingleton<SoundManager>.Instance().PlayAudio("effect_annie_attack_hit", false, true);
        GameObject go = new GameObject("Bomb");
        go.transform.parent = pc.gameObject.transform.parent;
        go.transform.position = pc.gameObject.transform.position;
        go.transform.localScale = Vector3.one;
        go.layer = LayerMask.NameToLayer("Projectile");
        BoxCollider2D  bc2d = go.AddComponent<BoxCollider2D>();
        // 应该与子弹对象的大小一致
        BoxCollider2D srcBc2d = pc.gameObject.GetComponent<BoxCollider2D>();
        BombTrigger bt = go.AddComponent<BombTrigger>();
        bt.onDestroyAction = () =>
        {
            MonoSingleton<EffectManager>.Instance.PlayEffect(kAttack, go);

            Destroy(go.gameObject);
        };
        bt.WaitBoomTime = 0f;
        bt.AttackerType = BombType.HeroAttack;

        if (srcBc2d != null)
        {
            // Size is the source collider's size times the magnitude of the source's local scale, plus the range.
            // Example: size 30 by 20 at scale 1 gives 30 by 20 plus 40 by 40, which is 70 by 60.
            // Without a source BoxCollider2D the box keeps its default size and is not made a
            // trigger.
            bc2d.size = new Vector2(srcBc2d.size.x * Mathf.Abs(pc.transform.localScale.x), srcBc2d.size.y * Mathf.Abs(pc.transform.localScale.y));
            bc2d.size += BombAddBoxRange;
            bc2d.offset = srcBc2d.offset;
            bc2d.isTrigger = true;
        }

        // A kinematic Rigidbody2D lets the trigger box register contacts without being moved by
        // physics.
        Rigidbody2D rb = go.AddComponent<Rigidbody2D>();
        rb.isKinematic = true;
       
        Destroy(pc.gameObject);
    }
}
