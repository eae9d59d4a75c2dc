/*
 * Runs a boss's skill cycle as a state machine in Update. After WitchBorn's born sequence ends,
 * the cycle goes Move, Ink, StartAttack, Move, Attack, then back to the camera point. As Index
 * rises, Fountain and then Laser are added to the loop. Each skill sets idleTime, and KeepIdle
 * blocks the machine until that countdown ends. Spawned drips and fountains are kept in lists that
 * Release clears, and Release also runs on disable.
 */
using UnityEngine;
using System.Collections.Generic;
using System;
using GALNELOR;

namespace GALNELOR
{
    public class WitchSkill : MonoBehaviour
    {
        /// <summary>
        /// Set only by Init, and only when the given enemy is a WitchObject.
        /// </summary>
        private WitchObject Owner;
        private Vector3 initPosition;
        private Quaternion initRotation;
        private Vector3 initScale;
        /// <summary>
        /// The parent transform, which is what moves, faces and gets placed. The attack range test
        /// reads this component's own transform instead.
        /// </summary>
        private Transform _transform;
        private Animator _animator;

        /// <summary>
        /// Facing vector, kept in step with SetFace. It aims both the attack cone and the laser
        /// ray.
        /// </summary>
        private Vector2 _v2WitchDirection = Vector2.right;

        /// <summary> 计时 </summary>
        private float idleTime;
        /// <summary> idle状态 </summary>
        private bool idleState;
        /// <summary> 出生状态 </summary>
        private bool bornState;
        /// <summary> 魔女状态 </summary>
        private WitchSkillState skillState;
        /// <summary> 魔女下一个状态 </summary>
        private WitchSkillState nextState;

        /// <summary> 目标点 </summary>
        private Vector2 target;
        /// <summary> 出生，移动速度 </summary>
        public float speed;

        #region 第一层技能
        [Header("墨水技能参数")]
        [Space(10)]
        /// <summary>墨水技能待机时间</summary>
        public float inkIdleDuation;
        /// <summary>墨水技能数量</summary>
        public int inkNum;
        /// <summary>墨水扩散距离</summary>
        public float inkDiffuseDistance;
        /// <summary>墨滴滴落存活周期</summary>
        public float inkLifeCycle = 10;
        /// <summary>墨水滴落对象</summary>
        public WitchDrip witchDrip;
        /// <summary>
        /// Drips still alive, removed by their own expiry timers or cleared all at once by Release.
        /// </summary>
        private List<WitchDrip> dripList = new List<WitchDrip>();
        /// <summary>墨水技能状态</summary>
        private bool inkState;
        #endregion

        #region 攻击技能参数
        [Header("攻击参数")]
        [Space(10)]
        /// <summary>魔女攻击技能次数</summary>
        public int attackNum;
        /// <summary>魔女攻击距离</summary>
        public float attackDistance;
        /// <summary>魔女攻击距离增量</summary>
        public float attackIncrement;
        /// <summary>
        /// Only its magnitude is used, so the default allows 60 degrees either side of the facing
        /// direction.
        /// </summary>
        public float attackAngle = -60;
        /// <summary>魔女攻击时候到目标的偏移</summary>
        public Vector2 offsetDistance;
        /// <summary>魔女攻击下一回合停留时间</summary>
        public float attackTime;
        /// <summary>记录攻击次数</summary>
        private int attackCount;
        /// <summary>魔女是否在攻击状态</summary>
        private bool _bAttacking;
        #endregion

        #region  喷泉技能参数
        [Space(10)]
        [Header("喷泉技能参数")]
        /// <summary>鱼出现停留的时间</summary>
        public float stayDuation;
        /// <summary>产生多少条鱼</summary>
        public int fountainNum;
        /// <summary>生成喷泉区域长度</summary>
        public float fountainArea;
        /// <summary>喷泉存在的时间周期</summary>
        public float fountainTime;
        /// <summary>喷泉预制体</summary>
        public GameObject fountainPrefab;
        /// <summary>
        /// Fountains still alive, removed by their expiry timers or by Release.
        /// </summary>
        private List<GameObject> fountainList = new List<GameObject>();
        /// <summary>喷泉状态</summary>
        private bool fountainState;
        #endregion

        #region  激光技能参数
        [Space(10)]
        [Header("激光技能参数")]
        /// <summary>镭射技能持续时间</summary>
        public int laserDuation;
        /// <summary>镭射长度</summary>
        public float laserLenth;
        /// <summary>镭射技能状态</summary>
        private bool laserState;
        /// <summary>镭射生成效果</summary>
        private Transform headEffect;
        /// <summary>镭射持续效果</summary>
        private Transform laserEffect;
        /// <summary>镭射尾部效果</summary>
        private Transform tailEffect;
        /// <summary>镭射路径显示</summary>
        private LineRenderer line;
        /// <summary>镭射碰撞区域</summary>
        private BoxCollider2D collider;
        /// <summary>镭射平台层</summary>
        public LayerMask PlatformMask = 1 << 9 | 1 << 13 | 1 << 14;
        /// <summary>镭射持续时间</summary>
        private float laserTime;
        #endregion

        /// <summary>屏幕大小</summary>
        private Vector2 ScreenPos
        {
            get
            {
                // The camera position is the point the witch returns to between skill rounds.
                return ISingleton<GameDataManager>.Instance().CameraControl.GetCameraPos();
            }
        }

        private int Index
        {
            get
            {
                // Gives 0 at Blood 3, 1 at Blood 2 and 2 at Blood 1. Fountain joins the loop from
                // 1 and Laser from 2.
                if (Owner != null)
                    return (3 - Owner.Blood);
                else return 0;
            }
        }

        private void Awake()
        {
            // Expects Laser/HeadEffect, Laser/LaserEffect and Laser/TailEffect children.
            // LaserEffect must exist, because its LineRenderer and BoxCollider2D are read right
            // after.
            headEffect = this.transform.Find("Laser/HeadEffect");
            laserEffect = this.transform.Find("Laser/LaserEffect");
            tailEffect = this.transform.Find("Laser/TailEffect");
            line = laserEffect.GetComponent<LineRenderer>();
            collider = laserEffect.GetComponent<BoxCollider2D>();
        }

        private void OnDisable()
        {
            // Clearing spawned objects and bornState here means a re-enabled witch drifts until
            // WitchBorn runs again.
            Release();
        }

        /// <summary>
        /// Stores the spawn pose that WitchBorn restores and the Fountain state returns to. Because
        /// _transform is the parent, this component must sit under the witch's root object.
        /// </summary>
        public void Init(EnemyObject obj,Vector3 position,Quaternion rotation,Vector3 scale)
        {
            initPosition = position;
            initRotation = rotation;
            initScale = scale;
            if (obj is WitchObject)
            {
                Owner = obj as WitchObject;
                _transform = this.transform.parent;
                _animator = _transform.GetComponentInChildren<Animator>();
            }
        }

        public void Release()
        {
            for (int i = 0; i < dripList.Count; i++)
            {
                if (dripList[i] != null)
                {
                    // Unity's null check is false for drips that were already destroyed, so each
                    // one is destroyed at most once here.
                    Destroy(dripList[i].gameObject);
                }
            }
            dripList.Clear();

            for (int i = 0; i < fountainList.Count; i++)
            {
                if (fountainList[i] != null)
                {
                    Destroy(fountainList[i]);
                }
            }
            fountainList.Clear();
            ResetParam();
            // Drops back to the pre-born drift until the next born sequence completes.
            bornState = false;
        }

        private void Update()
        {
            // Until born, or while the hero is dead or the owner is hit, the witch only drifts
            // right at 100 units per second and no skill runs.
            if (!bornState || ISingleton<GameDataManager>.Instance().Hero.Player.BehaviorState.IsDead || Owner.IsHit)
            {
                _transform.position = _transform.position + Time.deltaTime * 100 * Vector3.right;
                return;
            }

            // Skips the whole state machine on frames where a skill's hold time is still running.
            if (!KeepIdle())
                return;

            switch (skillState)
            {
                case WitchSkillState.Born:
                    // Born runs its callback at once, so this state lasts a single frame before
                    // the move to the camera point.
                    Born(()=> 
                    {
                        target = ScreenPos;
                        skillState = WitchSkillState.Move;
                        nextState = WitchSkillState.Ink;
                    });
                    break;
                case WitchSkillState.Move:
                    {
                        // Replays the fly sequence on every frame of movement, not just when the
                        // move starts.
                        FSMMoveContext context = new FSMMoveContext();
                        context.sequencerName = SequencerHelper.GetWitchSequencerName(SequencerWitchType.Fly);
                        Owner.UpdateFSM(FSMStateSet.Move, context);
                    }
                    SetFace(target.x > _transform.position.x);
                    // On arrival the next state is stored here and runs on the following frame.
                    if (Offset(target, speed))
                    {
                        skillState = nextState;
                    }
                    break;
                case WitchSkillState.Ink:
                    LaunchInkSkill();
                    // The attack setup only runs after KeepIdle has waited out inkIdleDuation.
                    skillState = WitchSkillState.StartAttack;
                    break;
                case WitchSkillState.StartAttack:
                    target = FindActor();
                    SetFace(target.x > _transform.position.x);
                    skillState = WitchSkillState.Move;
                    nextState = WitchSkillState.Attack;
                    break;
                case WitchSkillState.Attack:
                    // VerifyAttack fails while an attack sequence is still running or after
                    // attackNum strikes. Either way the count resets and the witch heads back to
                    // the camera point.
                    if (VerifyAttack())
                    {
                        LaunchAttack();
                        attackCount++;
                    }
                    else
                    {
                        attackCount = 0;
                        target = ScreenPos;
                        skillState = WitchSkillState.Move;
                        if (Index == 0)
                        {
                            nextState = WitchSkillState.Ink;
                        }
                        else
                        {
                            nextState = WitchSkillState.Fountain;
                        }
                    }
                    break;
                case WitchSkillState.Fountain:
                    // Fountains are placed at the y of the spawn position. The witch then either
                    // flies back there to fire the laser (Index above 1) or goes straight to ink
                    // after stayDuation.
                    target = initPosition;
                    LaunchFountain();
                    if (Index > 1)
                    {
                        target = initPosition;
                        skillState = WitchSkillState.Move;
                        nextState = WitchSkillState.Laser;
                    }
                    else
                    {
                        skillState = WitchSkillState.Ink;
                    }
                    break;
                case WitchSkillState.Laser:
                    // Re-aims at the hero every frame. LaunchLaser is called each frame until its
                    // own timer runs out and the callback moves the machine on.
                    target = FindActor();
                    SetFace(target.x > _transform.position.x);
                    LaunchLaser(() =>
                    {
                        target = ScreenPos;
                        skillState = WitchSkillState.Move;
                        nextState = WitchSkillState.Ink;
                    });
                    break;
            }
        }
        
        /// <summary>
        /// 方向偏移
        /// </summary>
        private Vector2 FindActor()
        {
            // Returns the hero's position, or the world origin when there is no hero.
            if (ISingleton<GameDataManager>.Instance().Hero == null)
                return Vector2.zero;
            return ISingleton<GameDataManager>.Instance().Hero.Obj.transform.position;
        }
        
        private bool Offset(Vector3 target, float speed)
        {
            Vector2 distance = target - _transform.position;
            Vector3 direction = (target - _transform.position).normalized;
            
            // Reports arrival without moving when the gap on either axis is smaller than that
            // axis's share of one step. For example, with speed 200 at 0.02 s the step is 4; a
            // target 3 units straight right counts as reached.
            if (Mathf.Abs(distance.x) < Mathf.Abs(direction.x * speed * Time.deltaTime) || Mathf.Abs(distance.y) < Mathf.Abs(direction.y * speed * Time.deltaTime))
            {
                return true;
            }
            _transform.position = _transform.position + Time.deltaTime * direction * speed;
            return false;
        }
        
        /// <summary>
        /// 魔女飞入
        /// </summary>
        public void WitchBorn()
        {
            // None matches no case in Update, so nothing runs until the born sequence finishes.
            skillState = WitchSkillState.None;
            FSMBornContext context = new FSMBornContext();
            context.sequencerName = SequencerHelper.GetWitchSequencerName(SequencerWitchType.Born);
            context.interrupt = true;
            context.OnEnterDone = () =>
            {
                // Restores the spawn pose when the born sequence enters, undoing the earlier
                // drift.
                _transform.position = initPosition;
                _transform.rotation = initRotation;
                _transform.localScale = initScale;
            };
            context.OnExitDone = () => 
            {
                // Only when the born sequence exits does the state machine start and the
                // stage-change event fire with value 0.
                bornState = true;
                skillState = WitchSkillState.Born;
                Messenger.Broadcast<int>(SystemEventType.EN_WITCH_STAGE_CHANGE, 0);
            };
            Owner.UpdateFSM(FSMStateSet.Born, context);
        }

        /// <summary>
        /// 魔女出生
        /// </summary>
        public void Born(Action bornDone = null)
        {
            if (bornDone != null)
                bornDone();
        }

        private bool KeepIdle()
        {
            // Returns true once idleTime is zero or below. Otherwise it subtracts the frame time
            // and returns false. An idleTime of 1 at 60 fps holds about 60 frames.
            idleState = false;
            if (idleTime <= 0)
                idleState = true;
            if (!idleState)
            {
                idleTime -= Time.deltaTime;
                return false;
            }
            return true;
        }
        
        /// <summary>
        /// 魔女发动墨滴技能
        /// </summary>
        private void LaunchInkSkill()
        {
            // idleTime is set before the count check, so an inkNum of 0 still pauses the cycle.
            idleTime = inkIdleDuation; 
            if (inkNum == 0)
                return;
            FSMContinueContext context = new FSMContinueContext();
            context.sequencerName = SequencerHelper.GetWitchSequencerName(SequencerWitchType.InkAttack);
            context.interrupt = true;
            Owner.UpdateFSM(FSMStateSet.Continue, context); 
            for (int i = 0; i < inkNum; i++)
            {
                float distance = UnityEngine.Random.Range(0.0f, inkDiffuseDistance);
                Vector2 position;
                // Even-numbered drips land to the right and odd-numbered ones to the left, up to
                // inkDiffuseDistance away, at the y of the current target.
                if (i % 2 == 0)
                {
                    position = new Vector2(_transform.position.x + distance, target.y);
                }
                else
                {
                    position = new Vector2(_transform.position.x - distance, target.y);
                }
                // Each drip starts at the witch, is given its landing point, and stays hidden
                // until a random 0 to 3 s delay passes. It is destroyed and removed from the list
                // inkLifeCycle seconds after it appears.
                WitchDrip drip = Instantiate(witchDrip, _transform.position, witchDrip.transform.rotation) as WitchDrip;
                dripList.Add(drip);
                drip.Initialize(this, position);
                drip.gameObject.SetActive(false);
                float time = UnityEngine.Random.Range(0.0f, 3);
                GameTimerScheduler.Start(time, () =>
                {
                    // The null check covers drips that Release already destroyed before this timer
                    // fires.
                    if (drip != null)
                    {
                        drip.gameObject.SetActive(true);
                    }

                });

                GameTimerScheduler.Start(time + inkLifeCycle, () =>
                {
                    if (drip != null)
                    {
                        Destroy(drip.gameObject);
                    }
                    dripList.Remove(drip);
                });
            }
            
        }
        
        /// <summary>
        /// 满足攻击条件
        /// </summary>
        /// <returns></returns>
        private bool VerifyAttack()
        {
            if (_bAttacking == false && attackCount < attackNum)
            {
                return true;
            }
            return false;
        }
        
        //魔女攻击技能 攻击判定距离为：attackDistance + attackIncrement * attackCount
        private void LaunchAttack()
        {
            _bAttacking = true;
            idleTime = attackTime; 
            // Whether the hero is hit is decided once, at launch, before the attack animation
            // plays.
            if (CheckAttack())
            {
                Messenger.Broadcast<HeroObject>(SystemEventType.EN_KILL_HERO, ISingleton<GameDataManager>.Instance().Hero); 
            }
            FSMContinueContext context = new FSMContinueContext();
            context.sequencerName = SequencerHelper.GetWitchSequencerName(SequencerWitchType.Attack);
            context.interrupt = true;
            // Clears the attacking flag only when the attack sequence exits, which is what lets
            // VerifyAttack allow the next strike.
            context.OnExitDone = () => { _bAttacking = false; };
            Owner.UpdateFSM(FSMStateSet.Continue, context);
        }

        /// <summary>
        /// 检查攻击  
        /// </summary>
        private bool CheckAttack()
        {
            Vector2 pointA = transform.position;
            Vector2 pointB = ISingleton<GameDataManager>.Instance().Hero.Obj.transform.position;

            // The reach grows with each strike and is compared squared. With attackDistance 100
            // and increment 20, the third strike (count 2) reaches 140. The hero must also lie
            // inside the facing cone.
            return ((pointA - pointB).sqrMagnitude <= (attackDistance + attackIncrement * attackCount) * (attackDistance + attackIncrement * attackCount) && CompareAngle(pointA, pointB, attackAngle));
        }

        /// <summary>
        /// 通过方向坐标比较攻击角度范围
        /// </summary>
        public bool CompareAngle(Vector2 sponsor, Vector2 target,float angle)
        {
            Vector2 direction = target - sponsor;
            // Vector3.Angle returns an unsigned 0 to 180 value, so the cone is symmetric about the
            // facing direction.
            return Vector3.Angle(_v2WitchDirection, direction.normalized) <= Mathf.Abs(angle);
        }

        private void SetFace(bool isRight)
        {
            // Facing right means a negative x scale and facing left a positive one. The laser line
            // is flipped the same way so its local positive x points forward, and the owner's
            // mount points are flipped on every call.
            if (isRight)
            {
                _transform.localScale = new Vector3(Mathf.Abs(_transform.localScale.x) * -1, _transform.localScale.y, _transform.localScale.z);
                line.transform.localScale = new Vector3(Mathf.Abs(line.transform.localScale.x) * -1, line.transform.localScale.y, line.transform.localScale.z);
                _v2WitchDirection = Vector2.right;
            }
            else
            {
                _transform.localScale = new Vector3(Mathf.Abs(_transform.localScale.x), _transform.localScale.y, _transform.localScale.z);
                line.transform.localScale = new Vector3(Mathf.Abs(line.transform.localScale.x), line.transform.localScale.y, line.transform.localScale.z);
                _v2WitchDirection = Vector2.left;
            }
            Owner.FlipMountPoint();
        }

        #region 喷泉
        private void LaunchFountain()
        {
            // The hold time is set first so KeepIdle pauses the cycle for stayDuation after this
            // launch.
            idleTime = stayDuation; 
            for (int i = 0; i < fountainNum; i++)
            {
                //一定范围内随机生成喷泉
                float distance = UnityEngine.Random.Range(0.0f, fountainArea);
                Vector2 position;
                if (i % 2 == 0)
                {
                    position = new Vector2(_transform.position.x + distance, target.y);
                }
                else
                {
                    position = new Vector2(_transform.position.x - distance, target.y);
                }
                GameObject prefab = Instantiate(fountainPrefab, position, fountainPrefab.transform.rotation) as GameObject;
                prefab.SetActive(false);
                fountainList.Add(prefab);
                // Each fountain appears after a random 0 to 1 s delay and is destroyed
                // fountainTime seconds later.
                float time = UnityEngine.Random.Range(0.0f, 1);
                GameTimerScheduler.Start(time, () =>
                {
                    if (prefab != null)
                    {
                        prefab.SetActive(true);
                    }
                    
                });
                GameTimerScheduler.Start(time + fountainTime, () =>
                {
                    if (prefab != null)
                    {
                        Destroy(prefab);
                    }
                    fountainList.Remove(prefab);
                });
            }
            FSMContinueContext context = new FSMContinueContext();
            context.sequencerName = SequencerHelper.GetWitchSequencerName(SequencerWitchType.FountainAttack);
            context.interrupt = true;
            Owner.UpdateFSM(FSMStateSet.Continue, context);
        } 
        #endregion

        #region 镭射
        /// <summary>
        /// 魔女镭射
        /// </summary>
        /// <param name="laserDone"></param>
        private void LaunchLaser(Action laserDone = null)
        {
            //产生效果
            LaserShowed();
            //销毁
            if (laserTime > laserDuation)
            {
                if (laserDone != null)
                {
                    laserDone();
                    ResetParam();
                }
                Messenger.Broadcast(SystemEventType.EN_WITCH_LASER_OFF);
            }
            laserTime += Time.deltaTime;
            FSMContinueContext context = new FSMContinueContext();
            context.sequencerName = SequencerHelper.GetWitchSequencerName(SequencerWitchType.LaserAttack);
            context.interrupt = true;
            Owner.UpdateFSM(FSMStateSet.Continue, context);
        }
        
        private void LaserShowed()
        {
            // The scale sign is negative when facing right, so subtracting currentDir times a
            // distance puts the tail on the facing side.
            float currentDir = _transform.localScale.x;
            // The ray starts 50 units above the witch and runs along the facing direction for
            // laserLenth.
            RaycastHit2D hit = UtilityFunction.PhysicsRayCast(_transform.position + Vector3.up * 50, _v2WitchDirection, laserLenth, PlatformMask, true, Color.red);
            // A zero distance is treated as no hit.
            if (hit.distance > 0)
            {
                headEffect.gameObject.SetActive(true);
                laserEffect.gameObject.SetActive(true);
                line.SetPosition(0, new Vector3(0, 0, -200));
                // The line end is set in the line's local space. The collider is centred halfway
                // along the beam, on the facing side, so it covers exactly the drawn length.
                line.SetPosition(1, new Vector3(hit.distance, 0, -200));
                float offset = 0;
                collider.offset = new Vector2((hit.distance + offset) / 2 * _v2WitchDirection.x, 0);
                collider.size = new Vector2(hit.distance + offset, collider.size.y);
                // When the ray stops on the object named "TunnelObject", a laser-on event is
                // broadcast instead of showing the tail. Any other hit shows the tail at the hit x
                // with y 0.
                if (hit.collider.name == "TunnelObject")
                {
                    Messenger.Broadcast(SystemEventType.EN_WITCH_LASER_ON);
                }
                else
                {
                    tailEffect.position = new Vector2(_transform.position.x - currentDir * hit.distance, 0);
                    tailEffect.gameObject.SetActive(true);
                }
            }
            else
            {
                headEffect.gameObject.SetActive(true);
                laserEffect.gameObject.SetActive(true);
                line.SetPosition(0, new Vector3(0, 0, -200));
                line.SetPosition(1, new Vector3(laserLenth, 0, -200));
                collider.offset = new Vector2(laserLenth / 2 * _v2WitchDirection.x, 0);
                collider.size = new Vector2(laserLenth, collider.size.y);
                tailEffect.position = new Vector2(_transform.position.x - currentDir * laserLenth, _transform.position.y);
                tailEffect.gameObject.SetActive(true);
            }
        }

        private void ResetParam()
        {
            // Collapses the line to its start point and hides all three effects, so the laser only
            // shows again when LaserShowed runs.
            laserTime = 0;
            line.SetPosition(1, Vector3.zero);
            headEffect.gameObject.SetActive(false);
            laserEffect.gameObject.SetActive(false);
            tailEffect.gameObject.SetActive(false);
        } 
        #endregion
    }
}
