/*
 * Drives the bear boss from its own Update once the born sequence from BearBorn has finished. Each
 * frame it takes the conditions entry at Index and throws bones, dashes or goes dizzy by pushing
 * contexts into the owner's state machine. The Verify methods run timers and counters, and the
 * callbacks handed to the state machine advance skillIndex, dashIndex and vertigoTime, so each
 * frame's choice depends on the frames before it. A dizzy spell ends through LaunchDown, which
 * flips the bear and clears the counters, so the throw, dash and dizzy cycle repeats. Init must
 * run before Update, because it sets Owner and the transform that gets moved.
 */
using System.Collections.Generic;
using DG.Tweening;
using GALNELOR;
using UnityEngine;

/// <summary>
/// 熊技能
/// 主要用来控制出棒
/// </summary>
internal class BearSkill : MonoBehaviour
{
	/// <summary>
	/// 熊技能引导特效
	/// </summary>
	const int kGuide = 7024;
	
	// 逻辑所有者
	private BearObject Owner;

	/// <summary>
	/// The lollipop.
	/// 熊发射的骨棒
	/// </summary>
	public BearLollipop lollipop;
	
	/// <summary>
	/// 自身坐标
	/// </summary>
	private Vector3 initPosition;

	/// <summary>
	/// 自身角度
	/// </summary>
	private Quaternion initRotation;

	/// <summary>
	/// 自身比例
	/// </summary>
	private Vector3 initScale;

	/// <summary>
	/// The attack animator duration.
	/// </summary>
	public float AttackAnimatorDuration = 0.1f;

	/// <summary>
	/// 进行技能的条件
	/// </summary>
	public BearSkillCondition[] conditions;

	/// <summary>
	/// The attention distance.
	/// 关注距离
	/// </summary>
	public float attentionDistance;

	/// <summary>
	/// Bones spawned directly by InitLollipop are kept here so ClearSkillEffect can kill their
	/// tweens and destroy them; only InitLollipop adds to this list.
	/// </summary>
	private readonly List<BearLollipop> skillList = new List<BearLollipop>();
	/// <summary>
	/// 状态
	/// </summary>
	private int index, skillIndex, dashIndex;
	/// <summary>
	/// Latches set by the Verify methods once a timer reaches its duration; skillState and
	/// dashState stay true until a launch or ResetDash clears them, and vertigoStart marks the end
	/// of the knock-back that opens the dizzy phase.
	/// </summary>
	private bool skillState, dashState, vertigoStart;
	/// <summary>
	/// Per-frame sums of Time.deltaTime, each compared with the matching duration in the current
	/// condition.
	/// </summary>
	private float skillTime, dashTime, vertigoTime;
	private float animatorTime;

	/// <summary>
	/// 是否可以击中
	/// </summary>
	/// <value><c>true</c> if this instance is can hit; otherwise, <c>false</c>.</value>
	public bool IsCanHit { get; set; }

    /// <summary>
    /// Selects which conditions entry drives all skill logic; Update does nothing while it is not
    /// below conditions.Length.
    /// </summary>
    public int Index
    {
        get { return index; }
        set { index = value; }
    }

	/// <summary>
	/// 组件
	/// </summary>
	private Transform _transform;
	private Animator _animator;

	/// <summary>
	/// 开始发射技能
	/// </summary>
	private bool startLaunchSkill;
	/// <summary>
	/// 是否已诞生技能
	/// </summary>
	private bool startedBorned, hasBorned;

	/// <summary>
	/// 行为状态
	/// </summary>
	public CharacterBehaviorModel BehaviorState { get; protected set; }

	/// <summary>
	/// Makes one decision per frame in fixed priority: bone throw, then dash, then dizzy, otherwise
	/// idle.
	/// </summary>
	private void Update()
	{
		/// 熊还在诞生，则不继续
		if (BearBornDown() == false)
			return;

		/// 是否引导
		bool guide = IsCanHit;
		// Guide acts only when IsCanHit changes, so calling it every frame plays or releases the
		// effect once per switch.
		Guide(guide);

		/// 查找主角
		Vector2 target = FindActor();
		/// 是否发射技能
		if (conditions != null && conditions.Length > index)
		{
			// In sequential mode the bear throws all skillCount bones first, because
			// VerifyDashSkill refuses while skillIndex is below skillCount; each branch returns,
			// so only one state is pushed per frame.
			if (conditions[index].both == false)
			{
				if (VerifyLaunchSkill())
				{
					LaunchSkill(target, true);
					return;
				}
				if (VerifyDashSkill())
				{
					DashSkill(true);
					return;
				}
				if (VerifyVertigoState())
				{
					VertigoState();
					return;
				}
				// 切换到默认动作
				Owner.UpdateFSM(FSMStateSet.Idle, default(FSMIdleContext));
			}
			else
			{
				// In both mode bones are thrown without animation while a dash runs:
				// startLaunchSkill is set when a dash starts and cleared by TurnFace, and this
				// branch does not return, so a throw and a dash can happen in the same frame.
				if (VerifyLaunchSkill() && startLaunchSkill)
				{
					LaunchSkill(target, false);
				}
				if (VerifyDashSkill())
				{
					startLaunchSkill = true;
					DashSkill(startLaunchSkill);
					return;
				}
				if (VerifyVertigoState())
				{
					VertigoState();
					return;
				}
				Owner.UpdateFSM(FSMStateSet.Idle, default(FSMIdleContext));
			}
		}
	}

	/// <summary>
	/// 熊技能引导特效
	/// </summary>
	protected void Guide(bool canHit)
	{
		if (canHit == hasGuided)
			return;
		hasGuided = canHit;
		if (canHit)
		{
			EffectManager.Instance.PlayEffect(kGuide, Owner.Obj);
		}
		else
		{
			EffectManager.Instance.ReleaseEffect(Owner.Obj, kGuide);
		}
	}
	
	#region 诞生
	/// <summary>
	/// 是否已播放引导特效
	/// </summary>
	private bool hasGuided;

	/// <summary>
	/// 查询熊是否已经诞生
	/// </summary>
	/// <returns><c>true</c>, if borned was shoed, <c>false</c> otherwise.</returns>
	private bool BearBornDown()
	{
		if (hasBorned == false)
			return false;
		return true;
	}

	/// <summary>
	/// 熊诞生
	/// </summary>
	public void BearBorn()
	{
		// Clearing hasBorned stops Update until the born sequence exits and its OnExitDone sets
		// the flag back.
		hasBorned = false;
		FSMBornContext context = new FSMBornContext();
		context.sequencerName = SequencerHelper.GetBearSequencerName(SequencerBearType.Born);
		context.interrupt = true;
		/// 进来的时候需要重置位置
		context.OnEnterDone = delegate()
		{
			// On entering the born state the bear root is put back to the stored initial pose, so
			// a rebirth starts from the same place and facing.
			_transform.position = initPosition;
			_transform.rotation = initRotation;
			_transform.localScale = initScale;
		};
		context.OnExitDone = delegate()
		{
			hasBorned = true;
		};
		Owner.UpdateFSM(FSMStateSet.Born, context);
	}
	#endregion // 诞生

	#region 冲刺

	/// <summary>
	/// 冲刺技能
	/// </summary>
	/// <param name="launchSkill">If set to <c>true</c> launch skill.</param>
	private void DashSkill(bool launchSkill = false)
	{
		// Every dash except the last is a leg that ends in a turn; the last one runs further
		// without turning and leaves dashIndex at dashCount, which opens the dizzy phase.
		if (dashIndex + 1 != conditions[index].dashCount)
		{
			float speed;
			FSMContinueContext context = new FSMContinueContext();
			context.startActionName = ActionHelper.Dash1;
			context.sequencerName = SequencerHelper.GetBearSequencerName(SequencerBearType.Move);
			// Runs at full speed until it is within reduceSpeed * 1.4 of the leg length, then
			// switches to the slowdown branch; e.g. dashDirection 10 and reduceSpeed 2 give full
			// speed for the first 7.2 units and slow speed up to 10.
			if (System.Math.Abs(_transform.position.x - initPosition.x) < conditions[index].dashDirection - conditions[index].reduceSpeed * 1.4f)
			{
				speed = conditions[index].dashSpeed;
				context.OnProcess = delegate()
				{
					if (Offset(Vector3.right, conditions[index].dashDirection, speed))
					{
						// Offset measures from initPosition, so moving it to the current spot
						// makes the next leg start here.
						initPosition = _transform.position;
					}
				};
				Owner.UpdateFSM(FSMStateSet.Continue, context);
			}
			else
			{
				/// 降速
				speed = conditions[index].reduceSpeed;
				FSMMutexContext mutex = new FSMMutexContext();
				mutex.sequencerName = SequencerHelper.GetBearSequencerName(SequencerBearType.Slowdown);
				mutex.OnProcess = delegate()
				{
					if (Offset(Vector3.right, conditions[index].dashDirection, speed))
					{
						initPosition = _transform.position;
						ResetDash();
						// TurnFace with true also resets skillIndex, so after each turn the bear
						// can throw another round of bones.
						TurnFace(launchSkill);
					}
				};
				Owner.UpdateFSM(FSMStateSet.Mutex, mutex);
			}
		}
		else
		{
			FSMContinueContext context = new FSMContinueContext();
			context.startActionName = ActionHelper.Dash1;
			context.sequencerName = SequencerHelper.GetBearSequencerName(SequencerBearType.Move);
			context.OnProcess = delegate()
			{
				// The last leg covers dashDirection plus dashFixedDirection with no turn; the
				// dizzy knock-back later moves back by dashFixedDirection.
				if (Offset(Vector3.right, conditions[index].dashDirection + conditions[index].dashFixedDirection, conditions[index].dashSpeed))
				{
					initPosition = _transform.position;
					ResetDash();
				}
			};
			Owner.UpdateFSM(FSMStateSet.Continue, context);
		}
	}

	#endregion // 冲刺

	#region 出棒

	/// <summary>
	/// 开始收棒
	/// </summary>
	public void LaunchDown()
	{
		/// 强制转向
		_transform.localScale = new Vector3(-_transform.localScale.x, _transform.localScale.y, _transform.localScale.z);
		// Runs as the exit callback of the dizzy state: together with the mirror above, this reset
		// sets skillIndex, dashIndex and vertigoTime to zero and IsCanHit to false, so Update
		// starts a new throw cycle facing the other way.
		ResetParams();
	}
	
	/// <summary>
	/// Resets the parameters.
	/// 重置参数
	/// </summary>
	public void ResetParams()
	{
		skillIndex = 0;
		dashIndex = 0;
		vertigoTime = 0;
		vertigoStart = false;
		IsCanHit = false;
	}
	
	/// <summary>
	/// 清除技能
	/// </summary>
	public void ClearSkillEffect()
	{
		for (int i = 0; i < skillList.Count; i++)
		{
			if (skillList[i] != null)
			{
				// Kills tweens whose target is the bone component before destroying its object;
				// entries already destroyed compare equal to null in Unity and are skipped.
				DOTween.Kill(skillList[i], false);
				skillList[i].gameObject.SetActive(false);
				Destroy(skillList[i].gameObject);
			}
		}
		skillList.Clear();
	}

	public void ResetPosition()
	{
		initPosition = _transform.position;
		initRotation = _transform.rotation;
		initScale = _transform.localScale;
	}

	public void Init(BaseObject obj, Vector3 position, Quaternion rotation, Vector3 scale)
	{
		initPosition = position;
		initRotation = rotation;
		initScale = scale;
		// Owner stays null for any other object type, and LaunchSkill then returns early.
		if (obj is BearObject)
		{
			Owner = obj as BearObject;
			// The parent transform, the bear root, is the one that dashes and flips move, not this
			// component's own transform.
			_transform = transform.parent;
			_animator = transform.parent.GetComponentInChildren<Animator>();
		}
	}
	
	/// <summary>
	/// 检测主角
	/// </summary>
	private Vector2 FindActor()
	{
		if (GameDataManager.Instance().Hero == null)
			return Vector2.zero;
		Transform target = GameDataManager.Instance().Hero.Obj.transform;
		BoxCollider2D collider = target.GetComponent<BoxCollider2D>();
		// Aims at the hero position shifted by the collider offset plus half its size; e.g. a hero
		// at (2,0) with offset (0,0.5) and size (1,2) gives (2.5,1.5). Returns zero when there is
		// no hero.
		return new Vector2(target.position.x + collider.offset.x + collider.size.x / 2, target.position.y + collider.offset.y + collider.size.y / 2);
	}
	
	/// <summary>
	/// Verifies the launch skill.
	/// 验证是否可以发射技能了
	/// </summary>
	private bool VerifyLaunchSkill()
	{
		if (lollipop == null)
			return false;
		// skillIndex counts bones thrown in the current round; at skillCount no more are thrown
		// until TurnFace or ResetParams sets it back to zero.
		if (skillIndex >= conditions[index].skillCount)
			return false;
		// The timer runs only while the latch is off; once it reaches skillDuation the latch stays
		// on, so the throw fires on this or a later frame, and the caller's reset starts the wait
		// again.
		if (skillTime >= conditions[index].skillDuation)
		{
			skillState = true;
		}
		if (skillState == false)
		{
			skillTime += Time.deltaTime;
			return false;
		}
		return true;
	}
	
	/// <summary>
	/// Lauchs the skill.
	/// 发射技能
	/// </summary>
	private void LaunchSkill(Vector2 target, bool playAnimation = false)
	{
		if (null == Owner)
		{
			return;
		}
		if (playAnimation)
		{
			FSMLaunchingContext context = new FSMLaunchingContext();
			// Even counts play Attack1 and odd counts play Attack2, so throws alternate between
			// the two sequences; the counters move only when the sequence exits.
			if (skillIndex % 2 == 0)
			{
				context.sequencerName = SequencerHelper.GetBearSequencerName(SequencerBearType.Attack1);
			}
			else
			{
				context.sequencerName = SequencerHelper.GetBearSequencerName(SequencerBearType.Attack2);
			}
			context.OnExitDone = delegate()
			{
				++skillIndex;
				skillState = false;
				skillTime = 0;
			};
			Owner.UpdateFSM(FSMStateSet.Launching, context);
		}
		else
		{
			// Without animation the bone is spawned at once and the counters advance immediately.
			InitLollipop();
			++skillIndex;
			skillState = false;
			skillTime = 0;
		}
	}

	public void InitLollipop()
	{
		Vector2 target = FindActor();
		// Bones start from the Positive mount point, or from the bear root when it has none.
		Transform mountPoint = MountPoint.GetMountPoint(_transform.gameObject, MountPoint.GetMountPointName(MountPointType.Positive));
		if (mountPoint == null)
		{
			mountPoint = _transform;
		}
		Vector2 source = mountPoint.position;
		// Direction is hero minus mount, normalized; Atan2 gives its signed angle to the right
		// axis, between -180 and 180 degrees, which is used as the z rotation.
		Vector2 direction = (target - source).normalized;
		/// 计算旋转角度
		float angle = Mathf.Atan2(direction.y, direction.x) * Mathf.Rad2Deg;
		/// 生成骨棒位置
		Vector3 position = new Vector3(mountPoint.position.x, mountPoint.position.y, lollipop.transform.position.z);
		/// 骨棒角度
		Quaternion rotation = Quaternion.Euler(new Vector3(0, 0, angle));
		/// 生成实例
		BearLollipop instance = Instantiate(lollipop, position, rotation) as BearLollipop;
		// The bone is tracked for ClearSkillEffect and receives this GameObject as its owner,
		// along with the flight direction.
		skillList.Add(instance);
		instance.Initialize(gameObject, direction);
	}

	#endregion // 出棒

	#region 冲刺

	/// <summary>
	/// Verifies the dash skill.
	/// 验证是否可以发射冲刺了
	/// </summary>
	private bool VerifyDashSkill()
	{
		// In sequential mode dashing waits until the round of throws is finished; after that the
		// duration latch works as in VerifyLaunchSkill.
		if (skillIndex < conditions[index].skillCount && conditions[index].both == false)
			return false;
		if (dashIndex >= conditions[index].dashCount)
			return false;
		if (dashTime >= conditions[index].dashDuation)
		{
			dashState = true;
		}
		if (dashState == false)
		{
			dashTime += Time.deltaTime;
			return false;
		}
		return true;
	}
	
	/// <summary>
	/// Offset the specified direction and value.
	/// 偏移位置
	/// </summary>
	private bool Offset(Vector3 face, float direction, float speed)
	{
		// Returns true once the distance from initPosition already exceeds direction; the check
		// comes before the move, so arrival is reported on the frame after crossing. The step
		// follows the sign of localScale.x, so Vector3.right means forward and Vector3.left
		// backward; e.g. speed 5 at 60 fps moves about 0.083 per frame.
		if (System.Math.Abs(_transform.position.x - initPosition.x) > direction)
			return true;
		face *= _transform.localScale.x;
		_transform.position += Time.deltaTime * face * speed;
		return false;
	}
	
	/// <summary>
	/// 重置冲刺参数
	/// </summary>
	private void ResetDash()
	{
		++dashIndex;
		dashTime = 0;
		dashState = false;
	}
	
	
	/// <summary>
	/// 转向面对
	/// </summary>
	private void TurnFace(bool resetSkill = false)
	{
		// Owner.Flip turns the bear; clearing startLaunchSkill stops both-mode throws until the
		// next dash starts.
		Owner.Flip();
		startLaunchSkill = false;
		if (resetSkill)
		{
			skillIndex = 0;
		}
	}

	#endregion // 冲刺

	#region 眩晕
	
	/// <summary>
	/// 是否允许眩晕
	/// </summary>
	bool VerifyVertigoState()
	{
		// Dizzy is allowed only after dashIndex has reached dashCount, that is, after the final
		// long dash.
		if (dashIndex < conditions[index].dashCount)
			return false;
		return true;
	}

	/// <summary>
	/// 眩晕状态
	/// </summary>
	void VertigoState()
	{
		// Once the dizzy time is used up the bear stops being hittable and idles; vertigoTime
		// keeps its value, so this branch repeats each frame until ResetParams clears it.
		if (vertigoTime >= conditions[index].vertigoTime)
		{
			IsCanHit = false;
			/// 强制转向变成默认角度
			Owner.UpdateFSM(FSMStateSet.Idle, default(FSMIdleContext));
			return;
		}
		
		if (vertigoStart)
		{
			// The bear is hittable only during this phase; the Vertigo state is pushed each frame
			// with LaunchDown as its exit callback.
			IsCanHit = true;
			vertigoTime += Time.deltaTime;
			FSMContinueContext context = new FSMContinueContext();
			context.sequencerName = SequencerHelper.GetBearSequencerName(SequencerBearType.Vertigo);
			context.endActionName = ActionHelper.Dizzy3;
			context.OnExitDone = LaunchDown;
			Owner.UpdateFSM(FSMStateSet.Continue, context);
		}
		else
		{
			FSMMutexContext mutex = new FSMMutexContext();
			mutex.sequencerName = SequencerHelper.GetBearSequencerName(SequencerBearType.Hit);
			mutex.OnProcess = delegate()
			{
				// Speed is chosen so the knock-back of dashFixedDirection takes about 0.8 seconds;
				// e.g. 4 units gives speed 5.
				float speed = conditions[index].dashFixedDirection / 0.8f;
				if (Offset(Vector3.left, conditions[index].dashFixedDirection, speed))
				{
					initPosition = _transform.position;
					// The dizzy timer starts on later frames only after the knock-back is done.
					vertigoStart = true;
				}
			};
			Owner.UpdateFSM(FSMStateSet.Mutex, mutex);
		}
	}
	#endregion // 眩晕
}
