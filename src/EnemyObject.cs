/*
 * Represents an ordinary enemy. The constructor stores its model and spawn pose,
 * DownloadCompleteHandleEvent wires the GameObject to its components, an AIBehaviour and the kill
 * event, and Destroy removes that listener. A kill event meant for this enemy marks it dead,
 * disables its collider, plays the death animation and adds score; Update then hides it after two
 * seconds unless the animation callback hides it first. Flip mirrors the enemy and its mount
 * points and may fire a bullet in the new direction.
 */
using UnityEngine;
using System;
using GALNELOR;

public class EnemyObject : BaseObject , AnimationOverInterface
{
	#region fileds
	protected Transform Root_;
	public EnemyModel Data_;
	protected Animator _Animator;
    public Type_Move MoveType;
    public Vector2 Speed;
    public LayerMask PlatformMask = 25088;
    public float jumpHeight;

    protected Transform _tansform;
    protected bool _isFacingRight;
    protected Vector2 _NewPosition;
    protected Vector2 _Speed;
	/// <summary>
	/// Set by a kill and cleared by Reset; while true, trigger events are ignored and Update runs
	/// the death timer.
	/// </summary>
	protected bool _IsDead;
    protected EnemyModel _model;
    public float DeadAnimTime;
	public bool IsStepOnDead;

	/// <summary>
	/// The animator.
	/// </summary>
	protected Animator animator;

	/// <summary>
	/// The collider.
	/// </summary>
	protected Collider2D collider;

	/// <summary>
	/// The control.
	/// </summary>
    protected EnemyPhysicsController _Control;

	/// <summary>
	/// The _ dead_ delay.
	/// </summary>
    protected float _Dead_Delay = 0.3f;

	/// <summary>
	/// The flip position.
	/// </summary>
	private Vector3 FlipPosition = Vector3.zero;

	/// <summary>
	/// 是否转身过一次
	/// </summary>
	private bool hasFlipped;

	#endregion // fileds

	#region property
	public bool IsDead
	{
		get { return _IsDead; }
	}
    public EnemyModel Model
    {
        get { return _model; }
    }

	/// <summary>
	/// Gets or sets a value indicating whether this instance is can step to dead.
	/// </summary>
	/// <value><c>true</c> if this instance is can step to dead; otherwise, <c>false</c>.</value>
	public bool IsCanStepOnDead { get; set; }

	#endregion // property

	#region constructor
    public EnemyObject(EnemyModel model, EnemyData data)
    {
        _model = model;
		/// 僵尸是不可以被踩死的
		if ((AI_Enemy)model.Type == AI_Enemy.ENEMY_SPIKE)
		{
			IsCanStepOnDead = false;
		}
		else
		{
			IsCanStepOnDead = true;
		}
		Interface_ = this;
        Root_ = GameControl.Instance().EnemyRoot;
        ResourceName = model.PrefabName;
        // When bInstance is set the spawn point is shifted by v3Delta; e.g. data (10,0,0) plus
        // delta (100,0,0) gives (110,0,0), which is later applied as a local position under
        // EnemyRoot.
        if (GameControl.Instance().bInstance)
        {
            initPosition = data.Position + GameControl.Instance().v3Delta;
        }
        else
        {
            initPosition = data.Position;
        }
        initRotation = data.Rotation;
        initScale = data.Scale;
        InitObj();
    }
	#endregion // constructor

	#region interface
    public virtual void TriggerEnter2D(Collider2D collider)
    {
		if (_IsDead)
			return;
		if (collider.gameObject.CompareTag("Hero"))
        {
            Logger.i("碰撞英雄");
        }
    }
    public void TriggerStay2D(Collider2D Obj) { }
    public void TriggerExit2D(Collider2D Obj) { }
	#endregion // interface

	#region virtual methodes
	public virtual void DownloadCompleteHandleEvent()
    {
		GameObject obj = this.Obj;
		// The enemy is parented under EnemyRoot and placed by local position, so initPosition is
		// relative to that root.
		obj.transform.parent = Root_;
		obj.transform.localPosition = initPosition;
		animator = obj.transform.GetComponent<Animator>();
		collider = obj.transform.GetComponent<Collider2D>();
        _Control = obj.GetComponent<EnemyPhysicsController>();

		// An AIBehaviour is added when the object lacks one, and it gets this object for trigger
		// and animation-end callbacks.
		AIBehaviour ai = obj.GetComponent<AIBehaviour>();
		if (ai == null)
		{
			ai = obj.AddComponent<AIBehaviour>();
		}
		ai._Interface = this;
		ai._AniInterface = this;

		// Each registration here is paired with one removal in Destroy; the event reaches every
		// live enemy, and each one filters by reference.
		Messenger.AddListener<EnemyObject, GameObject, OperationStateCode>(KillEnemyCallBack, SystemEventType.EN_KILL_ENEMY);
        
		_tansform = obj.transform;
		_Animator = _tansform.GetComponent<Animator>();
		_isFacingRight = true;
		obj.SetActive(true);

        hasChanged = true;
    }
	public override void Destroy()
	{
		base.Destroy();
		Messenger.RemoveListener<EnemyObject, GameObject, OperationStateCode>(KillEnemyCallBack, SystemEventType.EN_KILL_ENEMY);
	}
	#endregion // virtual

	#region virtual callbacks
	/// <summary>
	/// 被打死的时候的回调
	/// </summary>
	/// <param name="enemy">Enemy.</param>
	protected virtual void KillEnemyCallBack(EnemyObject arg1, GameObject player, OperationStateCode skillCode)
	{
		// The kill event is broadcast to all enemies, and only the one passed as arg1 reacts.
		if (arg1 != this)
			return;
		/// 如果踩不死怪的话，那么判定在前方才可以踩死
		if ((AI_Enemy)Model.Type == AI_Enemy.ENEMY_PARRY && PlayerIsOnEnemyFront(player) && IsStepOnDead == false)
		{
			return;
		}

		Messenger.Broadcast<GameObject, GameObject, OperationStateCode>(AnimatorEventModule.OnCharacterAttackResponse, player, Obj, skillCode);
        _IsDead = true;
        // CrossFade with zero time switches to Die at once; disabling the collider stops further
        // hits while the body stays visible.
        if (animator != null)
            animator.CrossFade("Die", 0f);
        if (collider != null)
            collider.enabled = false;
        
        GameDataManager.Instance().AddScore(_model.Score);
        SoundManager.Instance().PlayAudio("effect_enemy_dead", false, true);

		/// 已经死亡，丢盾牌进来不能摔死！（2014-11-11 15:27:45）
		IsStepOnDead = false;
    }
    
    private bool PlayerIsOnEnemyFront(GameObject player)
    {
        // Front means the player is on the side the enemy faces, taken from the sign of
        // localScale.x; e.g. an enemy at x 0 with scale 1 and a player at x 3 gives true. A player
        // at the same x, or a zero scale, gives false.
        if ((player.transform.position.x > _tansform.position.x && _tansform.localScale.x > 0)
            || (player.transform.position.x < _tansform.position.x && _tansform.localScale.x < 0))
        {
            return true;
        }
        
        return false;
    }

	/// <summary>
	/// 当它死亡时要触发的处理
	/// </summary>
	protected virtual void OnDead()
    {
        Obj.SetActive(false);
    }

    /// <summary>
    /// Fires only when the enemy has moved at least 50 units from where the last bullet was fired;
    /// FlipPosition starts at the origin and is updated only after a bullet spawns.
    /// </summary>
    private void SetBullet()
	{
		/// 延时生成，避免突然生成看上去很怪异（2014-03-03 20:55:52）
		if (Vector3.Distance(FlipPosition, Obj_.transform.position) < 50f)
			return;
        if (_Control == null)
            return;
        if (_Control.BulletProjectile == null || _Control.BulletSendPoint == null)
            return;
        GameObject newBullet = UnityEngine.Object.Instantiate(_Control.BulletProjectile, _Control.BulletSendPoint.position, _Control.BulletSendPoint.rotation) as GameObject;
        ObjectMove status = newBullet.GetComponent<ObjectMove>();
        // The bullet's x speed takes the sign of the facing, and the y component is scaled by it
        // too; e.g. prefab speed (-3,1) gives (3,1) facing right and (-3,-1) facing left.
        // Left-facing bullets are also turned 180 degrees around z.
        status.Speed = _tansform.localScale.x * new Vector2(Mathf.Abs(status.Speed.x), status.Speed.y);
        newBullet.SetActive(true);
        if (_tansform.localScale.x < 0)
        {
            newBullet.transform.localEulerAngles = new Vector3(0, 0, 180);
        }
		/// 保存上次翻转的位置
		FlipPosition = Obj_.transform.position;
	}
	#endregion // virtual methodes

	#region methods
    public override void Reset()
    {
        // _IsDead is cleared only when hasChanged is set, which DownloadCompleteHandleEvent and
        // every Reset do; the collider disabled on death is enabled again.
        if (hasChanged)
            _IsDead = false;
        DeadAnimTime = 0;
        base.Reset();
        hasChanged = true;
		if (collider != null)
			collider.enabled = true;
	}
    public override void Update()
    {
        base.Update();
        if (_IsDead)
        {
            DeadAnimTime += Time.deltaTime;
            // Hides the dead enemy two seconds after death and restarts the counter;
            // AnimationOverCallBack may hide it earlier.
            if (DeadAnimTime > 2)
            {
                OnDead();
                DeadAnimTime = 0f;
            }
        }
        else
        {
            Obj.SetActive(ManagerObjectActive());
        }
    }
    public virtual void Flip()
    {
        // Negating the x scale reverses facing; the mount points are then realigned and a bullet
        // may be fired in the new direction.
        _tansform.localScale = new Vector3(-_tansform.localScale.x, _tansform.localScale.y, _tansform.localScale.z);
        FlipMountPoint();
		SetBullet();
    }

	#endregion // methodes

	#region 事件回调
	/// <summary>
	/// 动画播放完触发的事件
	/// </summary>
	public void AnimationOverCallBack(string type)
	{
		Logger.Info(Obj.name + "死了");
		this.OnDead();
	}
	#endregion // 事件回调

	#region 翻转

	public void FlipMountPoint()
	{
		// Walks mount point types 1 to 5 on the object.
		for (int i = 6, j = 1; j < i; j++)
		{
			Transform mountPoint = MountPoint.GetMountPoint(Obj, MountPoint.GetMountPointName((MountPointType)j));
			if (mountPoint == null)
				continue;
			// A mount point whose x scale sign differs from the object's is turned 180 degrees
			// about y and has its x scale negated, so the signs match; points that already match
			// are left as they are.
			if (Obj.transform.localScale.x * mountPoint.localScale.x < 0)
			{
				mountPoint.localEulerAngles += new Vector3(0, 180, 0);
				mountPoint.localScale = new Vector3(mountPoint.localScale.x * -1, mountPoint.localScale.y, mountPoint.localScale.z);
			}
		}
	}

	#endregion // 翻转
}
