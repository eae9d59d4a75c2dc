/*
 * Makes an object drop once the living hero comes within range below it. Instead of destroying the
 * object it parks it far away, and puts it back at its start point when that spot is out of camera
 * view. Update polls the hero's position and starts a fall through HeroJoinBound, then after
 * StartWaitTime moves the object down each frame. Touching the hero broadcasts EN_KILL_HERO; any
 * contact, the time limit or leaving the view ends the fall through MyDestroy.
 */
using UnityEngine;
using System;
/// <summary>
/// 掉落物
/// </summary>
public class FallObject : MonoBehaviour {  
	
	protected bool _IsDowm = false;
	protected float _FallTime = 0;
 
	/// <summary>
	/// 等待坠落的时间
	/// </summary>
	public float LiveTime = 5f;
	public float XDistanceMax = 100f;
    public float YDistanceMax = 500f;
	public float StartWaitTime = 0.2f;
	public float Acceleration = 10;
	protected int _Numbers = 0;
	/// <summary>
	/// 死亡特效ID
	/// </summary>
	public int EffectID = 0;

	private Animator _Animator;
	Vector3 InitPosition_ = Vector3.zero;
	/// <summary>
	/// Parking spot used in place of destroying, so the object can be reused.
	/// </summary>
	Vector3 MaxPos_ = new Vector3(100000, 100000, 0);
	bool  IsDestroy_ = false;
	// 视野的处理
	public Vector2 ViewOffset = Vector2.zero;
	public int FrameNumber = 10;  
	// Use this for initialization
	void Start ()
	{
		_Animator = GetComponentInChildren<Animator>();
	}

	//处理角色接近碰撞物体时的下落
	protected void HeroJoinBound(Vector3 heroPos)
	{
		if(_IsDowm)
			return;
		// Falls only when the object is at or above the hero, within XDistanceMax horizontally and
		// YDistanceMax vertically. Example: an object at (50, 300) and the hero at (0, 0) give
		// distances of 50 and 300, both in range, so it falls; with the hero at (150, 0) the gap
		// of 150 is too wide and nothing happens.
		float _XDistance = Mathf.Abs(heroPos.x - transform.position.x);
        if (transform.position.y - heroPos.y < 0) return;
		if( _XDistance > XDistanceMax || transform.position.y - heroPos.y > YDistanceMax )
			return; 
		// Remembers the start point for the out-of-view reset in Update.
		InitPosition_ = transform.position;
		_IsDowm = true;
		_FallTime = 0;
	}

	void InitMyObject()
	{
		transform.position = InitPosition_;
		_Numbers = 0;
		_FallTime = 0;
		IsDestroy_ = false;
	}


	// Update is called once per frame
	void Update () {
		//判断位置，是否需要回收 
		if(_Numbers % FrameNumber == 0 && InitPosition_ != Vector3.zero)
		{
			// Viewport coordinates run from 0 to 1 across the camera; ViewOffset widens that box,
			// so an offset of 0.1 accepts -0.1 to 1.1.
			Vector3 vecPosition = Camera.main.WorldToViewportPoint(InitPosition_);
			bool IsOut = false;
			if(!(vecPosition.x >= -ViewOffset.x && vecPosition.x <= 1f + ViewOffset.x &&
                    vecPosition.y >= -ViewOffset.y && vecPosition.y <= 1f + ViewOffset.y))
				IsOut = true; 
			
			if(IsOut)
			{ 
				if(IsDestroy_)
				{
					// A parked object returns to its start point only while that point is out of
					// view, so it does not reappear in sight.
					InitMyObject();
				}
				else if(_IsDowm)
				{
					MyDestroy(transform.position);
				}
			}
		}

		if(_IsDowm)
		{
			_FallTime+= Time.deltaTime;
			if(_FallTime >= StartWaitTime )
			{
				FreeFallSport();
			}
		}
		else if(_Numbers % FrameNumber == 0)
		{
			if(ISingleton<GameDataManager>.Instance().Hero != null &&
			   !ISingleton<GameDataManager>.Instance().Hero.Player.BehaviorState.IsDead)
				HeroJoinBound(ISingleton<GameDataManager>.Instance().Hero.Obj.transform.position);
		}
	}


	#region 自由落体运动
	//自由落体运动
	void FreeFallSport()
	{
		// The per-frame step grows with time past the wait and is not scaled by deltaTime:
		// Acceleration 10 with 0.5 s past the wait moves 5 units this frame.
		transform.Translate(Vector3.down * Acceleration *(_FallTime - StartWaitTime),Space.World);
		if(_FallTime >= StartWaitTime + LiveTime )
		{
			MyDestroy(transform.position);
		}
	}
	#endregion

	#region 碰撞处理
	void OnTriggerEnter2D(Collider2D collider){
		if (collider.gameObject.CompareTag("LevelBounds"))
			return;
		if(!_IsDowm )
			return;
		// During the wait the object ignores all contacts, including the hero.
		if (_FallTime < StartWaitTime)
			return;
		
		if(collider.gameObject.CompareTag("Hero"))
		{
			Messenger.Broadcast<HeroObject>(SystemEventType.EN_KILL_HERO, ISingleton<GameObjectManager>.Instance().GetHeroObject(collider.gameObject));
		}
		// Any other collider also ends the fall.
		MyDestroy(transform.position);
	}

	void MyDestroy(Vector3 position)
	{
        //添加死亡时的特效
        if(EffectID != 0)
        {
            EffectObject obj = new EffectObject(EffectID, position);
            ISingleton<GameObjectManager>.Instance().AddAction(obj, 0);
        }

        transform.position = MaxPos_;
		_IsDowm = false;
		IsDestroy_ = true; 
	}
	#endregion

	#region 方法接口
	public void AnimationCallBackEvent(String type){
		// Only "IsDestroy" acts; it does what MyDestroy does, at the current position.
		if(type.Equals("IsDestroy")){
	        if(EffectID != 0)
	        {
	            EffectObject obj = new EffectObject(EffectID, transform.position);
	            ISingleton<GameObjectManager>.Instance().AddAction(obj, 0);
	        }
	        transform.position = MaxPos_;
			_IsDowm = false;
			IsDestroy_ = true;
		}
	}
	#endregion

}
