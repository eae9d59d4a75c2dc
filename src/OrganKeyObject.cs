/*
 * Runs a switch that, on a press, flips the animator's "Open" bool and blocks jumping. After
 * WaitAnimationTime it broadcasts EN_ON_OR_OFF_ORGAN with KeyId for every door in DoorId, or
 * EN_OFF_ORGAN when a Bounce key is released. Update drives that timer through _IsSingleRuning,
 * _IsStart and _IsClose, which the trigger handlers and the CloseOrganKey coroutine set.
 * TriggerType tracks contact as 0 for none, 1 for just entered and 2 for staying, and staying
 * contact cancels a pending close. Every tenth frame the collider offset is shifted to follow
 * ColliderFollowPoint.
 */
using UnityEngine;
/// <summary>
/// 机关按钮物体类(触点/按钮)
/// </summary>
public class OrganKeyObject : MonoBehaviour
{
    /// <summary>
    /// Default flips the open state on each press, Bounce closes again once nothing presses it, and
    /// SingleOpen accepts only its first press.
    /// </summary>
    public enum OrganType
    {
        Default,
        Bounce,         
        SingleOpen,

    }

	/// <summary>
	/// Attack reacts only to colliders tagged Buttle or Box; Body reacts to anything the handlers
	/// do not filter out.
	/// </summary>
	public enum TrigType
	{
		Attack,
		Body,
	}
    /// <summary>
    /// Seconds since a press or release started. Entry is refused once it passes 0.1, so a new
    /// press waits until Update resets it after WaitAnimationTime.
    /// </summary>
    protected float _Time = 0;
    protected bool _IsStart = false;
    protected bool _IsClose = false;
    private bool _IsSingleRuning = false;

    public Animator AnimatorCom;
    public float WaitAnimationTime;
    public int[] DoorId;
    public int KeyId;

	public TrigType TgType = TrigType.Body; 

    public OrganType MyType = OrganType.Default;

    private bool IsKeyOpen = false;
    private int TriggerType = 0;

    [Header("FollowPoint")]
    [Space(10f)]
    private Collider2D MyCollider_;
    public GameObject ColliderFollowPoint;
    private Vector3 LastPointPos = Vector3.zero;
    private bool HasLastPointPos_ = false;
    private Collider2D ButtleCollider_;
    private bool IsTriggerButtle_ = false;
    private int UpdateNumber_ = 0;
    private int OpenKeyNumber_ = 0;
    private bool IsTriggerEnd = false;
    private Coroutine CoroutineCloseEvent;

    /// <summary>
    /// Non-projectile objects currently pressing the key; a Bounce key closes only when this list
    /// empties.
    /// </summary>
    private System.Collections.Generic.List<Transform> TriggerObj_ = new System.Collections.Generic.List<Transform>();

    void Start()
    {
        if (!AnimatorCom)
        {

            AnimatorCom = gameObject.GetComponentInChildren<Animator>();
        }
    }
    void OnEnable()
    {
        // A destroyed projectile is handled as if it left the trigger.
        Messenger.AddListener<Collider2D>(OnTriggerExit2D, SystemEventType.EN_ON_PROJECTILE_DESTROY);
    }

    void OnDisable()
    {
        Messenger.RemoveListener<Collider2D>(OnTriggerExit2D, SystemEventType.EN_ON_PROJECTILE_DESTROY);
    }

    void Update()
    {
        if (IsTriggerButtle_ && TriggerType != 0)
        {
            // A projectile press ends when its collider is destroyed, disabled or inactive. The
            // key then closes after 0.5 s through CloseOrganKey unless contact is seen again.
            if (ButtleCollider_ == null || !ButtleCollider_.enabled || 
                !ButtleCollider_.gameObject.activeInHierarchy)
            {
                TriggerType = 0;
                CoroutineCloseEvent = StartCoroutine(CloseOrganKey(0.5f));
                IsTriggerButtle_ = false;
                ISingleton<GameDataManager>.Instance().IsDontCanJump = false;
            }
        }

        UpdateNumber_++;
        if(UpdateNumber_ >= 10)
        {
            ChangeColliderOffset();
        }

        if (!_IsSingleRuning)
            return;
        _Time += Time.deltaTime;
        // Once the animation wait has elapsed, jumping is allowed again and the doors are told to
        // toggle after a press or switch off after a release. Then the timer state resets.
        if (_Time >= WaitAnimationTime)
        {
            ISingleton<GameDataManager>.Instance().IsDontCanJump = false;
            if (_IsStart)
            {
                for (int index = 0; index < DoorId.Length; index++)
                {
                    Messenger.Broadcast<int, int>(SystemEventType.EN_ON_OR_OFF_ORGAN, DoorId[index], KeyId);
                }
                Messenger.Broadcast(UIEventType.EN_UI_BATTLE_PLAY_GUIDE_ANIM_FINISH);
            }
            else if (_IsClose)
            {
                for (int index = 0; index < DoorId.Length; index++)
                {
                    Messenger.Broadcast<int, int>(SystemEventType.EN_OFF_ORGAN, DoorId[index], KeyId);
                }
            }
            _IsStart = false;
            _IsClose = false;
            _IsSingleRuning = false;
            _Time = 0;
        }
    }

    private void ChangeColliderOffset()
    {
        if (ColliderFollowPoint == null) return;
        if (MyCollider_ == null)
        {
            MyCollider_ = GetComponent<Collider2D>();
        }
        if (MyCollider_ == null)
        {
            return;
        }
        if (!HasLastPointPos_)
        {
            LastPointPos = ColliderFollowPoint.transform.position;
            HasLastPointPos_ = true;
        }
        // Converts the follow point's movement since last time into the collider's local y. The
        // world delta is divided by localScale.y, and the sign and axis depend on whether rotation
        // is near 0, 180, 90 or otherwise. At 0°, a 0.5 rise with scale 2 adds 0.25.
        Vector2 TDif = (ColliderFollowPoint.transform.position - LastPointPos);
        if (Mathf.Abs(Mathf.DeltaAngle(transform.localEulerAngles.z, 0.0f)) < 10)
        {
            MyCollider_.offset += new Vector2(0, TDif.y / transform.localScale.y);
        }
        else if (Mathf.Abs(transform.localEulerAngles.z - 180) < 10)
        {
            MyCollider_.offset += new Vector2(0, -TDif.y / transform.localScale.y);
        }
        else if (Mathf.Abs(transform.localEulerAngles.z - 90) < 10)
        {
            MyCollider_.offset += new Vector2(0, TDif.x / transform.localScale.y);
        }
        else
        {
            MyCollider_.offset += new Vector2(0, -TDif.x / transform.localScale.y);
        }
        
        LastPointPos = ColliderFollowPoint.transform.position;
        UpdateNumber_ = 0;
    }

    void OnTriggerEnter2D(Collider2D collider)
    {
		if (TgType == TrigType.Attack &&
		    collider.tag != "Buttle" &&
		    collider.tag != "Box") {
			return;
		}

        // Enemies and objects named Bomb never press the key.
        if(collider.CompareTag("Enemy") || collider.name.Equals("Bomb"))
        {
            return;
        }

        if (OpenKeyNumber_ >= 1 && MyType == OrganType.SingleOpen)
        {
            return;
        }

        if (_Time > 0.1f)
            return;
        if (TriggerType != 0)
        {
            return;
        }
        // While the key is already held, extra bodies are only recorded, so the release waits for
        // all of them.
        if (TriggerObj_.Count > 0)
        {
            if (!collider.CompareTag("Buttle"))
            {
                TriggerObj_.Add(collider.transform);
            }
            return;
        }
        if (!collider.CompareTag("Buttle"))
        {
            TriggerObj_.Add(collider.transform);
        }
        else
        {
            // Projectiles are tracked by their collider instead of the list, so Update can end the
            // press when the collider disappears.
            ButtleCollider_ = collider;
            IsTriggerButtle_ = true;
        }
        ISingleton<GameDataManager>.Instance().IsDontCanJump = true;
        TriggerType = 1;
        _IsSingleRuning = true;
        // Each accepted press flips the open state, so a Default key alternates between open and
        // closed.
        IsKeyOpen = !IsKeyOpen;
        if (AnimatorCom)
        {
            UtilityFunction.UpdateAnimatorBool(AnimatorCom, "Open", IsKeyOpen);
        }
        _IsStart = true;
        _IsClose = false;
        OpenKeyNumber_++;
    }

    private void OnTriggerExit2D(Collider2D collider)
    {
		if (TgType == TrigType.Attack &&
		    collider.tag != "Buttle" &&
		    collider.tag != "Box") {
			return;
		}

        if(collider.CompareTag("Enemy") || collider.gameObject.layer == LayerMask.NameToLayer("FrontStage"))
        {
            return;
        }

        // Any qualifying exit clears TriggerType, even if other bodies remain in the list.
        TriggerType = 0;
        IsTriggerEnd = true;
        TriggerObj_.Remove(collider.transform);
        // A Bounce key starts its close timer only when the last recorded body leaves and the
        // timer has not passed 0.1 s.
        if (MyType == OrganType.Bounce && _Time < 0.1f && TriggerObj_.Count == 0)
        {
            if (AnimatorCom)
            {
                UtilityFunction.UpdateAnimatorBool(AnimatorCom, "Open", false);
            }
            IsKeyOpen = false;
            _IsSingleRuning = true;
            _IsClose = true;
            _IsStart = false;
        }
    }

    /// <summary>
    /// Runs after a projectile press ends. It closes a Bounce key unless OnTriggerStay2D set
    /// TriggerType to 2 in the meantime.
    /// </summary>
    System.Collections.IEnumerator CloseOrganKey(float time)
    {
        yield return new WaitForSeconds(time);
        if (TriggerType != 2)
        {
            if (MyType == OrganType.Bounce && _Time < 0.1f)
            {
                if (AnimatorCom)
                {
                    UtilityFunction.UpdateAnimatorBool(AnimatorCom, "Open", false);
                }
                IsKeyOpen = false;
                _IsSingleRuning = true;
                _IsClose = true;
                _IsStart = false;
            }
        }
    }
    /// <summary>
    /// Continuing contact marks the key as held and cancels any pending close.
    /// </summary>
    void OnTriggerStay2D(Collider2D collider)
    {
		if (TgType == TrigType.Attack &&
		    collider.tag != "Buttle" &&
		    collider.tag != "Box") {
			return;
		}

        if (collider.CompareTag("Enemy") || collider.gameObject.layer == LayerMask.NameToLayer("FrontStage") ||
            collider.name.Equals("Bomb"))
        {
            return;
        }

        IsTriggerEnd = false;
        if (CoroutineCloseEvent != null)
        {
            StopCoroutine(CoroutineCloseEvent);
        }
        TriggerType = 2;
    }
}
