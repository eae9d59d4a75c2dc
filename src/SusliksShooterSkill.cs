/*
 * Drives a shooter-type burrowing enemy and its projectile. SusliksShooterSkill runs the per-frame
 * cycle None, Start, Skill, Out, Taunt, In. In None it moves to a hole picked through PickHole, in
 * Start it fires one SusliksShooterBullet per call at the point from FindActor, and the later
 * states drill out, taunt and drill back in. Each bullet flies a gravity arc timed from distance
 * and speed. When a bullet hits a Hero it reports the kill and sets the owner's SuccessfulAttack,
 * which ends the taunt. Spawned bullets are kept so ClearSkillEffect can destroy them.
 */
using UnityEngine;
using System;
using System.Collections.Generic;
using DG.Tweening;
using GALNELOR;

class SusliksShooterBullet : MonoBehaviour
{
    SusliksShooterSkill Owner;
    public float speed;
    public float Gravity = -120f;
    public GameObject DestroyedEffect;
    public LayerMask CollisionMask;

    Vector2 g;
    Vector2 speedVector2;

    float dTime;
    float cost;
    bool destroyed;

    /// <summary>
    /// The direction argument is used as the target point. Flight time cost is the straight-line
    /// distance divided by speed, and horizontal speed is speed toward the target's side. The
    /// upward start speed of -0.5 * Gravity * cost brings the bullet back to its start height at
    /// cost. For example, distance 20 and speed 20 give cost 1; with Gravity -120 the upward speed
    /// is 60 and the apex comes at 0.5.
    /// </summary>
    public void Initialize(SusliksShooterSkill owner, Vector2 direction)
    {
        Owner = owner;
        gameObject.SetActive(true);
        Vector2 curPosition = transform.position;
        Vector2 dis = curPosition - direction;
        float distance = (float)Math.Sqrt(dis.sqrMagnitude);
        cost = distance / speed;
        int xDirection = dis.x > 0 ? -1 : 1;
        speedVector2 = new Vector2(speed * xDirection, -0.5f * Gravity * cost);
    }

    /// <summary>
    /// g holds the velocity gained from gravity so far. Each step therefore moves by the launch
    /// velocity plus Gravity * dTime, both scaled by the fixed step, and Translate applies this in
    /// local space. Once dTime passes cost, the bullet is destroyed.
    /// </summary>
    void FixedUpdate()
    {
        if (dTime > cost)
        {
            DestroyProjectile();
        }
        dTime += Time.fixedDeltaTime;
        g.y = Gravity * dTime;
        transform.Translate(speedVector2 * Time.fixedDeltaTime);
        transform.Translate(g * Time.fixedDeltaTime);
    }

    /// <summary>
    /// Only the Hero and Nature tags are handled; any other collider is ignored.
    /// </summary>
    void OnTriggerEnter2D(Collider2D collider)
    {
        if (collider.gameObject.tag == "Hero")
        {
            if (collider.gameObject)
            {//damage player
                Messenger.Broadcast<HeroObject>(SystemEventType.EN_KILL_HERO, ISingleton<GameObjectManager>.Instance().GetHeroObject(collider.gameObject));
                // Setting SuccessfulAttack ends the owner's Taunt wait, so the owner drills back
                // in.
                Owner.SuccessfulAttack = true;
                DestroyProjectile();
            }
        }
        else if (collider.gameObject.tag == "Nature")
        {
            if (collider.gameObject)
            {
                Messenger.Broadcast<NatureObject>(SystemEventType.EN_SEND_AI_COLLISIONEVENT_TO_NATUREOBJECT, ISingleton<GameObjectManager>.Instance().GetNatureObject(collider.gameObject));
                DestroyProjectile();
            }
        }
    }

    void DestroyProjectile()
    {
        // The flag stops a second call, such as a hit and the timeout in the same step, from
        // spawning a second effect.
        if (destroyed)
        {
            return;
        }
        destroyed = true;
        if (DestroyedEffect != null)
        {
            GameObject bomb = Instantiate(DestroyedEffect, transform.position, transform.rotation) as GameObject;
            bomb.SetActive(true);
            // The effect copy is removed after a delay of 2 on GameTimerScheduler, independent of
            // the bullet.
            GameTimerScheduler<GameTimerScheduler>.Start(2, () =>
            {
                Destroy(bomb);
            });
        }
        Destroy(gameObject);
    }
}

class SusliksShooterSkill : GALNELOR.SusliksSkill
{
    private readonly List<SusliksShooterBullet> skillList = new List<SusliksShooterBullet>();

    public SusliksShooterBullet cans;
    public float moveDistance;
    private float animatorTime;
    private Vector3 currentPosition;
    public int nShooterSkillRound;

    private void Update()
    {
        if (setIdle)
        {
            if (Owner.CurrentFSMState == GALNELOR.FSMStateSet.Idle)
            {
                setIdle = false;
            }
            else
            {
                Owner.UpdateFSM(GALNELOR.FSMStateSet.Idle, new GALNELOR.FSMIdleContext());
            }
            return;
        }

        if (!VerifyBorn())
        {
            Born();
            SelfActive = false;
            return;
        }
        
        Guide(Attackable);
        if (!SelfActive)
        {
            return;
        }

        Vector2 target = FindActor();
        Flip(target);

        switch (state)
        {
            case GALNELOR.SusliksState.None:
                float distance = -1;
                // The predicate accepts a value only when it is larger than every value it
                // accepted before, starting from -1. For example, values 3, 1, 5 give true, false,
                // true.
                int currentHoleIndex = PickHole(target, (float f) => {
                    if (f > distance)
                    {
                        distance = f;
                        return true;
                    }
                    return false;
                });
                currentPosition = GALNELOR.MonoSingleton<SusliksManager>.Instance.holePositions[currentHoleIndex];
                transform.localPosition = new Vector3(currentPosition.x, transform.localPosition.y, transform.localPosition.z);;
                state = GALNELOR.SusliksState.Start;
                break;
            case GALNELOR.SusliksState.Start:
                // The point from FindActor is passed on as each bullet's target.
                LaunchSkill(target, () => {
                    state = GALNELOR.SusliksState.Skill;
                    skillIndex = 0;
                });
                break;
            case GALNELOR.SusliksState.Skill:
                // The second callback counts the round and moves the enemy to a random hole.
                DrillOut(moveDistance, () => {
                    state = GALNELOR.SusliksState.Out;
                }, () => {
                    nShooterSkillRound++;
                    int holeIndex = UnityEngine.Random.Range(0, GALNELOR.MonoSingleton<SusliksManager>.Instance.holePositions.Count);
                    currentPosition = GALNELOR.MonoSingleton<SusliksManager>.Instance.holePositions[holeIndex];
                    transform.localPosition = new Vector3(currentPosition.x, transform.localPosition.y, transform.localPosition.z);;
                });
                break;
            case GALNELOR.SusliksState.In:
                Owner.UpdateFSM(GALNELOR.FSMStateSet.Idle, new GALNELOR.FSMIdleContext());
                state = GALNELOR.SusliksState.None;
                break;
            case GALNELOR.SusliksState.Out:
                Attackable = true;
                Provoke(() =>
                {
                    state = GALNELOR.SusliksState.Taunt;
                });
                break;
            case GALNELOR.SusliksState.Taunt:
                if(!SuccessfulAttack)
                {
                    if (KeepIdle())
                    {
                        SuccessfulAttack = true;
                    }
                    Owner.UpdateFSM(GALNELOR.FSMStateSet.Idle, new GALNELOR.FSMIdleContext());
                }
                else
                {
                    Attackable = false;
                    DrillIn(moveDistance, () => {
                        state = GALNELOR.SusliksState.In;
                        SuccessfulAttack = false;
                        idleTime = 0;
                        idleState = false;
                    });
                }
                break;
        }
    }

    private void LaunchSkill(Vector2 target, GALNELOR.Action launchDone)
    {
        if (!VerifySkill())
        {
            return;
        }

        skillState = false;
        skillTime = skillDuation;
        if (skillIndex >= skillCount)
        {
            if (launchDone != null)
            {
                launchDone();
            }
            return;
        }
        // skillIndex advances before the cans check, so even without a prefab the calls still
        // count toward skillCount and launchDone still fires.
        skillIndex++;
        if (cans == null)
        {
            return;
        }

        // The copy starts moveDistance above the prefab's position and uses the prefab's rotation.
        Vector3 initPosition = cans.transform.position + new Vector3(0, moveDistance, 0);
        SusliksShooterBullet newCan = (SusliksShooterBullet)UnityEngine.Object.Instantiate(cans, initPosition, cans.transform.rotation);
        skillList.Add(newCan);
        newCan.Initialize(this, target);
    }

    /// <summary>
    /// Same flow as the mage defence, but it plays the Into action before the enemy is lowered by
    /// moveDistance, put in Idle and Reset.
    /// </summary>
    public override void Defence()
    {
        SelfActive = false;
        Attackable = false;
        GALNELOR.FSMDefenceContext context = new GALNELOR.FSMDefenceContext();
        context.interrupt = true;
        context.actionName = ActionHelper.Into;
        context.OnExitDone = () =>
        {
            transform.localPosition = new Vector3(transform.localPosition.x, transform.localPosition.y - moveDistance, transform.localPosition.z);
            Owner.UpdateFSM(GALNELOR.FSMStateSet.Idle, new GALNELOR.FSMIdleContext());
            SelfActive = true;
            Reset();
        };
        Owner.UpdateFSM(GALNELOR.FSMStateSet.Defence, context);
    }
    /// <summary>
    /// Returns false when Id minus 1000 leaves remainder 2 when divided by 3, such as 1002 or 1005.
    /// Ids 1000, 1001 and 1003 return true.
    /// </summary>
    public override bool VerifyDefence(GameObject player)
    {
        HeroObject hero = ISingleton<GameObjectManager>.Instance().GetHeroObject(player);
        if ((hero.Model.Id - 1000) % 3 == 2)
        {
            return false;
        }

        return true;
    }

    /// <summary>
    /// When no callback is given, birth ends by setting bornState, lowering the enemy by
    /// moveDistance and deactivating it. The round counter is also reset.
    /// </summary>
    public override void Born(GALNELOR.Action bornDone = null)
    {
        if (null == bornDone)
        {
            bornDone = () =>
            {
                bornState = true;
                transform.localPosition = new Vector3(transform.localPosition.x, transform.localPosition.y - moveDistance, transform.localPosition.z);
                gameObject.SetActive(false);
            };
        }
        
        nShooterSkillRound = 0;
        base.Born(bornDone);
    }

    /// <summary>
    /// DOTween.Kill receives the bullet component as its target, and then the bullet's GameObject
    /// is hidden and destroyed. Null or destroyed entries are skipped, and the list is emptied
    /// afterward.
    /// </summary>
    public override void ClearSkillEffect()
    {
        for (int i = 0; i < skillList.Count; i++)
        {
            if (null != skillList[i])
            {
                DG.Tweening.DOTween.Kill(skillList[i]);
                skillList[i].gameObject.SetActive(false);
                UnityEngine.Object.Destroy(skillList[i].gameObject);
            }
        }
        skillList.Clear();
    }
}
