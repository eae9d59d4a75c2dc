/*
 * Runs a repeating cycle timed by RunningTime_. For TTime it moves along Speed (LineMoving) or
 * sets Attacking (Default). For ShootTime it fires once, then for another TTime it moves back or
 * clears Attacking, then it idles until WaitTime passes and restarts. It also shifts its collider
 * with a follow point and reports a Hero entering its trigger as killed.
 */
using UnityEngine;

public class ShootingObject : MonoBehaviour {
	
	public Vector2 Speed;
	
	public float WaitTime;
	
	public float TTime;
	public float ShootTime;
	private float RunningTime_;
	
	private Vector3 InitPosition_;
	private Animator Animator_;
	
	public GameObject ProjectileObject;
	public Transform ShootPoint;

	//移动物体
	public GameObject ColliderFollowPoint;

	public enum MoveType
	{
		Default,
		LineMoving,
	}

	public MoveType MyType;

	[Space(10)]
	[Header("FollowPoint")]
	private Collider2D MyCollider_;

	private bool IsCanShoot_ = true;

	private Vector3 LastPointPos = Vector3.zero;
	private bool HasLastPointPos_ = false;

	void Start () {
		InitPosition_ = transform.position;
		Animator_ = GetComponentInChildren<Animator>();
	}
	
	void Update () {
		ChangeColliderOffset();

		RunningTime_ += Time.deltaTime;
		MoveObject();
		
	}

	void ChangeColliderOffset()
	{
		if(ColliderFollowPoint == null)
		{
			return;
		}

		if(MyCollider_ == null)
		{
			MyCollider_ = GetComponent<Collider2D>();
		}
		if(MyCollider_ == null)
		{
			return;
		}

		if(!HasLastPointPos_)
		{
			LastPointPos = ColliderFollowPoint.transform.position;
			HasLastPointPos_ = true;
		}
		// The follow point's world movement since the last frame is divided by local scale to get
		// the change in local offset units. For example, a point moving 10 right with scale x 2
		// adds 5 to offset.x.
		MyCollider_.offset += new Vector2((ColliderFollowPoint.transform.position.x - LastPointPos.x) / transform.localScale.x, (ColliderFollowPoint.transform.position.y - LastPointPos.y) / transform.localScale.y);
		LastPointPos = ColliderFollowPoint.transform.position;
	}

	void MoveObject()
	{
		// With TTime 1, ShootTime 0.5 and WaitTime 2, it moves out from 0 to 1 s, shoots from 1 to
		// 1.5 s and moves back from 1.5 to 2.5 s. No branch matches between 2.5 and 4.5 s, and
		// after 4.5 s the cycle restarts.
		if(RunningTime_ <= TTime)
		{
			if(MyType == MoveType.LineMoving)
			{
				transform.Translate(Speed * Time.deltaTime, Space.World);
			}
			else if(MyType == MoveType.Default)
			{
				if(Animator_)
					UtilityFunction.UpdateAnimatorBool(Animator_,"Attacking", true);
			}
		}
		else if(RunningTime_ <= TTime + ShootTime)
		{
			CreateProjectile();
		}
		else if(RunningTime_ <= TTime * 2 + ShootTime)
		{
			if(MyType == MoveType.LineMoving)
			{
				transform.Translate(-Speed * Time.deltaTime, Space.World);
			}
			else if(MyType == MoveType.Default)
			{
				if(Animator_)
					UtilityFunction.UpdateAnimatorBool(Animator_,"Attacking", false);
			}
		}
		else if(RunningTime_ > (TTime * 2 + ShootTime + WaitTime))
		{
			RunningTime_ = 0;
			IsCanShoot_ = true;
		}
	}
	void CreateProjectile()
	{
		if(IsCanShoot_)
		{
			GameObject go = Instantiate(ProjectileObject,ShootPoint.position,ShootPoint.rotation) as GameObject;
			go.SetActive(true);
		}
		
		if(MyType == MoveType.LineMoving)
		{
			if(Animator_)
				UtilityFunction.UpdateAnimatorBool(Animator_,"Shooting", IsCanShoot_);
		}
		// Clearing the flag after the first call fires one projectile per cycle. Later calls in
		// the window send Shooting false.
		IsCanShoot_ = false;
	}

	void OnTriggerEnter2D(Collider2D collider)
	{
		if(collider.CompareTag("Hero"))
		{
			Messenger.Broadcast<HeroObject>(SystemEventType.EN_KILL_HERO, ISingleton<GameDataManager>.Instance().Hero);
		}
	}

}
