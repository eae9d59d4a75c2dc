/*
 * Captures the hero on contact, holds it hidden at a launch point, then throws it out at a set
 * speed and angle. OnTriggerEnter2D hides and resets the hero and sets _bInLauncher and
 * _StartLauncher. Update pins the hero to the point while ObjectMove is moving and counts up to
 * SingleTime. SetStartMove then shows the hero, gives it the launch velocity and gravity, and
 * starts a short cooldown. Default launchers count from capture, while AttackLauncher ones count
 * only after the attack button, received in OnClickButton, sets _bLaunch.
 */
using UnityEngine;
using System.Collections;

/// <summary>
/// 发射器
/// </summary>
public class LauncherObject : MonoBehaviour
{
    public enum ObjectLauncherType{
        Default,            //原来的
        AttackLauncher,     //功击发射
    }

    /// <summary>
    /// 公共参数
    /// </summary>
    public float SingleTime;    //发射间隔 
    public float LauncherObjectSpeed;    //目标移动速度
    public float SpeedStartAngle;   //目标移动速度的一开始的角度
    public float ExitDishingTime;      //离开时猛冲时间
	public ObjectLauncherType Type = ObjectLauncherType.Default;

    public Vector2 CurLauncherSpeed
    {
        get;
        set;
    }

    /// <summary>
    /// Cooldown after a launch before the launcher can capture again.
    /// </summary>
    protected float _WaitInitTime = 0.5f;       //等待发射时间
    protected bool _isCanLauncher = true;         //发射
    protected float _RotationAngle;       //旋转角度
    protected bool _StartLauncher;          //开始发射
    protected float _LauncherTime;        //已发射时间
    protected float _SpeedAngle;          //速度的角度
    protected Transform _PointTf;         //发射出去的点
    protected float _CurRuningTime;       //运行时间
	protected Animator _Animator;
    public int ChangePlayerGravity = -3200;         //改变玩家落地时的重力值
    public float AnimationPlaySpeed = 1f; //播放速度

    private bool _bLaunch = false;      //是否发射
	private bool _bInLauncher = false;		//是否重力值在发射器中
    private ObjectMove moveJs;      //移动

    /// <summary>
    /// 以上是公用参数
    /// </summary> 

    // For initialisation 
    void Start ()
    {
		moveJs = gameObject.GetComponent<ObjectMove>();
		// The launch point is the child named Point under the first child; without it the hero is
		// never captured.
		if (transform.childCount >= 1)
        {
			_PointTf = transform.GetChild(0).FindChild("Point");
        } 
		_Animator = gameObject.GetComponentInChildren<Animator>();

		Messenger.AddListener<BattleButtonType>(OnClickButton, UIEventType.EN_UI_BATTLE_BUTTON);
    }

    // Update is called once per frame
    void Update ()
    {
		//再次计时 
		if (_isCanLauncher == false)
        {
            _CurRuningTime += Time.deltaTime;
            if (_CurRuningTime >= _WaitInitTime)
            {
                _isCanLauncher = true;
                _CurRuningTime = 0f;
            }
        }

        // While held, the hidden hero follows the point as the launcher moves, keeping its own z.
        if (moveJs != null && moveJs.IsCanMoving && _bInLauncher == true)
		{
			ISingleton<GameDataManager>.Instance().Hero.Obj.transform.position = 
				new Vector3(_PointTf.position.x, _PointTf.position.y, ISingleton<GameDataManager>.Instance().Hero.Obj.transform.position.z);
		}

        //计数 
        if (SingleTime == 0f || _StartLauncher == false)
            return;
		if (Type != ObjectLauncherType.AttackLauncher) {
			_LauncherTime += Time.deltaTime;
			if (_LauncherTime > SingleTime) {
				SetStartMove ();
			}
		} else {
			if(_bLaunch == true)
			{
				_LauncherTime += Time.deltaTime;
				if(_LauncherTime > SingleTime)
				{
					SetStartMove();
				}
			}
		}
    }

	void OnDestroy()
	{
		Messenger.RemoveListener<BattleButtonType>(OnClickButton, UIEventType.EN_UI_BATTLE_BUTTON);
	}

	void OnTriggerEnter2D(Collider2D collider)
    {
        if (moveJs == null)
        {
            moveJs = gameObject.GetComponent<ObjectMove>();
        }

        if (!collider.gameObject.CompareTag("Hero"))
        {
            return;
        }
        // Blocks recapture during the cooldown right after a launch.
        if (_isCanLauncher == false)
        {
            return;
        }
        // An inactive hero is not captured; launchers keep the hero inactive while holding it.
        if (ISingleton<GameDataManager>.Instance().Hero.Obj.activeSelf == false)
            return;
        if (_PointTf == null)
        {
            return;
        }
		ISingleton<GameDataManager>.Instance().Hero.Obj.SetActive(false);
		_bInLauncher = true;
        _StartLauncher = true;

        // Clears the hero's behaviour state, permissions and speed before marking it Dashing.
        ISingleton<GameDataManager>.Instance().Hero.Player.BehaviorState.Initialize();
        ISingleton<GameDataManager>.Instance().Hero.Player.Permissions.ResetInitBehavior();
        ISingleton<GameDataManager>.Instance().Hero.Player.ResetSpeedHero();
        if (moveJs != null)
        {
            moveJs.IsCanMoving = true;
        }
        
		// An AttackLauncher plays its animation when the attack button is pressed, not on capture.
		if (_Animator && Type != ObjectLauncherType.AttackLauncher) {
			PlayObjectAnimation (true);
		}

        //改变玩家状态为Dashing 
        ISingleton<GameDataManager>.Instance().Hero.Player.BehaviorState.Dashing = true;
    }

    #region 方法触发
    /// <summary>
    /// 开始移动
    /// </summary>
    protected void SetStartMove()
    {
        _SpeedAngle = SpeedStartAngle;
        // The angle is in degrees from the +x axis: speed 1000 at 60 gives (500, 866). At 180 it
        // gives about (-1000, 0), and the hero faces left because x is not above 0.1.
        CurLauncherSpeed = new Vector2(LauncherObjectSpeed * Mathf.Cos(_SpeedAngle * Mathf.Deg2Rad),
                                          LauncherObjectSpeed * Mathf.Sin(_SpeedAngle * Mathf.Deg2Rad));
        //发射出去让CharacterController控制速度 
        _StartLauncher = false;
        // Starts the _WaitInitTime cooldown that Update counts.
        _isCanLauncher = false;
		_bLaunch = false;

        _LauncherTime = 0f;
  
		// The hero is shown again before its controller speed, facing and gravity are set.
		ISingleton<GameDataManager>.Instance().Hero.Obj.SetActive(true);
		_bInLauncher = false;

        ISingleton<GameDataManager>.Instance().Hero.Player.BehaviorState.Dashing = true;
        ISingleton<GameDataManager>.Instance().Hero.Controller.OtherSpeed = CurLauncherSpeed;
        ISingleton<GameDataManager>.Instance().Hero.Player.SetFacingRight(CurLauncherSpeed.x > 0.1f);

        ISingleton<GameDataManager>.Instance().Hero.Controller.ChangeCharacterGravity(ChangePlayerGravity);
        if (_Animator)
        {
            PlayObjectAnimation(false);
        }
		
		// Places the hero at the point at the moment of launch.
		if(_PointTf != null)
		{
			ISingleton<GameDataManager>.Instance().Hero.Obj.transform.position = 
				new Vector3(_PointTf.position.x, _PointTf.position.y, ISingleton<GameDataManager>.Instance().Hero.Obj.transform.position.z);
		}
        // 触发器触发
        Messenger.Broadcast<GameObject, GameObject, GALNELOR.OperationStateCode>(GALNELOR.AnimatorEventModule.OnCharacterAttackResponse, gameObject,
                ISingleton<GameDataManager>.Instance().Hero.Obj, GALNELOR.OperationStateCode.ScFlyAir);
        //退出加速鞋的猛冲的BUG 
        if(ExitDishingTime > 0f)
        {
            // After ExitDishingTime seconds the hero's Dashing flag is cleared and its controller
            // parameters are reset; a value of zero or less leaves Dashing set.
            StartCoroutine(StopPlayerDashing());
        }

        ISingleton<SoundManager>.Instance().PlayAudio("effect_launcher", false, true);
    }

    IEnumerator StopPlayerDashing()
    {
        yield return new WaitForSeconds(ExitDishingTime);
        ISingleton<GameDataManager>.Instance().Hero.Player.BehaviorState.Dashing = false;
        ISingleton<GameDataManager>.Instance().Hero.Controller.ResetParameters();
    }

    #endregion

    #region 触发按键

	void OnClickButton(BattleButtonType bb)
	{
		if (bb == BattleButtonType.Attack) {
			if( Type != ObjectLauncherType.AttackLauncher )
				return;
			// Ignored unless the hero is held in this launcher. It stops ObjectMove and clears
			// _bInLauncher, so Update stops pinning the hero while SingleTime counts toward the
			// launch.
			if( _bInLauncher == false )
				return;
			if( moveJs != null ){
				moveJs.IsCanMoving = false;
			}
			_bLaunch = true;
			_bInLauncher = false;
			PlayObjectAnimation (true);
		}
	}

    #endregion

    #region 播放动画
    /// <summary>
    /// 播放动画
    /// </summary>
    /// <param name="isBool"></param>
    void PlayObjectAnimation(bool isBool)
    {
        if (isBool == true)
        {
            // Passing true plays at AnimationPlaySpeed; passing false resets the speed to 1.
            _Animator.speed = AnimationPlaySpeed;
        }
        else {
            _Animator.speed = 1;
        }
        UtilityFunction.UpdateAnimatorBool(_Animator, "Attack", isBool);
    }
    #endregion
}
