/*
 * Drives a mage-type burrowing enemy through a per-frame state cycle: None, Start, Skill, Out,
 * then Taunt or an image wait, then In and back to None. In Start it fires bullets through
 * SusliksMageBulletManage and keeps every spawned object in skillList, so ClearSkillEffect can
 * kill their tweens and destroy them. The parity of outCount makes rounds alternate between real
 * and image emergences. In a real emergence the enemy becomes attackable and taunts; in an image
 * emergence its collider is off and it only waits imageIdleDuation before drilling back in. Born
 * and ReBorn reset the round counters, and Defence lowers the enemy by moveDistance before
 * returning it to Idle.
 */
using UnityEngine;
using System;
using System.Collections.Generic;
using System.Linq;
using DG.Tweening;

public class SusliksMageSkill : GALNELOR.SusliksSkill
{
    /// <summary>
    /// Holds whatever bulletManage.Launch returned, which may be null. Only ClearSkillEffect
    /// empties it.
    /// </summary>
    private readonly List<GameObject> skillList = new List<GameObject>();

    public SusliksMageBulletManage bulletManage;
    public float moveDistance;
    private Vector3 currentPosition;
    public float imageIdleDuation;
    private float imageIdleTime;
    private bool imageIdleState;
    private bool imageDrillIn;
    /// <summary>
    /// Counts finished emergences. An even value gives a real round and an odd value gives an image
    /// round.
    /// </summary>
    private int outCount;
    private SusliksMageBullet[] mageBullets;
    private bool isImage;
    /// <summary>
    /// Counts real rounds only, since image rounds leave it unchanged. It is set to 0 in Born and
    /// ReBorn.
    /// </summary>
    public int nMageSkillRound;

    private void Update()
    {
        // While setIdle is set, a frame does nothing but push the owner FSM toward Idle, and the
        // flag is cleared once the FSM is there.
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
                // SusliksManager adds one hole per registered object. The random pick moves only x
                // and keeps the current height and depth.
                int defaultHoleIndex = UnityEngine.Random.Range(0, GALNELOR.MonoSingleton<SusliksManager>.Instance.holePositions.Count);
                currentPosition = GALNELOR.MonoSingleton<SusliksManager>.Instance.holePositions[defaultHoleIndex];
                transform.localPosition = new Vector3(currentPosition.x, transform.localPosition.y, transform.localPosition.z);
                state = GALNELOR.SusliksState.Start;
                break;
            case GALNELOR.SusliksState.Start:
                // LaunchSkill runs every frame while in Start. It fires at most one bullet per
                // call, and once skillIndex reaches skillCount its callback switches to Skill.
                LaunchSkill(Vector2.zero, () =>
                {
                    state = GALNELOR.SusliksState.Skill;
                    skillIndex = 0;
                });
                break;
            case GALNELOR.SusliksState.Skill:
                if (!VerifySkill())
                {
                    break;
                }

                // For example, outCount 0 gives a real round, the next round with outCount 1 is an
                // image round, and outCount 2 is real again.
                if (outCount % 2 == 0)
                {
                    isImage = false;
                }
                else
                {
                    isImage = true;
                }
                if (!isImage)
                {
                    DrillOut(moveDistance, () => {
                        state = GALNELOR.SusliksState.Out;
                        outCount++;
                        nMageSkillRound++;
                    }, () => {
                        int holeIndex = UnityEngine.Random.Range(0, GALNELOR.MonoSingleton<SusliksManager>.Instance.holePositions.Count);
                        currentPosition = GALNELOR.MonoSingleton<SusliksManager>.Instance.holePositions[holeIndex];
                        transform.localPosition = new Vector3(currentPosition.x, transform.localPosition.y, transform.localPosition.z);
                    });
                }
                else
                {
                    // The collider stays off for the whole image round and is turned back on only
                    // in the ImageDrillIn callback.
                    if(collider != null)
                    {
                        collider.enabled = false;
                    }
                    ImageDrillOut(moveDistance, () => {
                        state = GALNELOR.SusliksState.Out;

                        outCount++;
                    }, () => {
                        int holeIndex = UnityEngine.Random.Range(0, GALNELOR.MonoSingleton<SusliksManager>.Instance.holePositions.Count);
                        currentPosition = GALNELOR.MonoSingleton<SusliksManager>.Instance.holePositions[holeIndex];
                        transform.localPosition = new Vector3(currentPosition.x, transform.localPosition.y, transform.localPosition.z);
                    });
                }
                break;
            case GALNELOR.SusliksState.In:
                Owner.UpdateFSM(GALNELOR.FSMStateSet.Idle, new GALNELOR.FSMIdleContext());
                state = GALNELOR.SusliksState.None;
                break;
            case GALNELOR.SusliksState.Out:
                if (isImage)
                {
                    // After KeepImageIdle returns true, the break delays ImageDrillIn until the
                    // following frame.
                    if (!imageDrillIn)
                    {
                        if (KeepImageIdle())
                        {
                            imageDrillIn = true;
                        }
                        break;
                    }

                    ImageDrillIn(moveDistance, () =>
                    {
                        state = GALNELOR.SusliksState.In;
                        imageDrillIn = false;
                        imageIdleTime = 0;
                        imageIdleState = false;
                        if (collider != null)
                        {
                            collider.enabled = true;
                        }
                    });
                }
                else
                {
                    Attackable = true;
                    Provoke(() =>
                    {
                        state = GALNELOR.SusliksState.Taunt;
                    });
                }
                break;
            case GALNELOR.SusliksState.Taunt:
                // Taunt lasts until SuccessfulAttack is set, which here happens once KeepIdle
                // returns true. The owner is held in Idle meanwhile.
                if (!SuccessfulAttack)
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
                    // Clearing SuccessfulAttack, idleTime and idleState in the callback lets the
                    // next Taunt wait the full KeepIdle time again.
                    DrillIn(moveDistance, () =>
                    {
                        state = GALNELOR.SusliksState.In;
                        SuccessfulAttack = false;
                        idleTime = 0;
                        idleState = false;
                    });
                }
                break;
        }
    }

    /// <summary>
    /// Each accepted call resets skillState and sets skillTime to skillDuation. It then either
    /// launches one bullet and advances skillIndex, or invokes launchDone once skillIndex has
    /// reached skillCount. With skillCount 2, the third accepted call only finishes the phase. The
    /// target argument is not read.
    /// </summary>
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
        
        if (bulletManage != null)
        {
            skillList.Add(bulletManage.Launch(this));
        }
        skillIndex++;
    }
    /// <summary>
    /// The threshold is checked before time is added, so true arrives one call after the total
    /// reaches the duration. For example, with imageIdleDuation 1 and frames of 0.4, time goes 0,
    /// 0.4, 0.8, 1.2 across three false returns, and the fourth call latches imageIdleState and
    /// returns true.
    /// </summary>
    bool KeepImageIdle()
    {
        if (imageIdleTime >= imageIdleDuation)
        {
            imageIdleState = true;
        }

        if (!imageIdleState)
        {
            imageIdleTime += Time.deltaTime;
            return false;
        }
        else
        {
            return true;
        }
    }

    /// <summary>
    /// Disables activity and attackability, then plays DoubleOut as an interrupting Defence state.
    /// On exit the enemy is lowered by moveDistance, put in Idle, reactivated and Reset.
    /// </summary>
    public override void Defence()
    {
        SelfActive = false;
        Attackable = false;
        GALNELOR.FSMDefenceContext context = new GALNELOR.FSMDefenceContext();
        context.interrupt = true;
        context.actionName = GALNELOR.ActionHelper.DoubleOut;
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
    /// Returns false when Model.Id minus 1000 is divisible by 3, such as 1000 or 1003. Ids 1001 and
    /// 1002 return true.
    /// </summary>
    public override bool VerifyDefence(GameObject player)
    {
        HeroObject hero = ISingleton<GameObjectManager>.Instance().GetHeroObject(player);
        if ((hero.Model.Id - 1000) % 3 == 0)
        {
            return false;
        }

        return true;
    }

    /// <summary>
    /// When no callback is given, birth ends by setting bornState, lowering the enemy by
    /// moveDistance and deactivating its GameObject.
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
        nMageSkillRound = 0;
        base.Born(bornDone);
    }

    /// <summary>
    /// Also clears outCount, so the first round after rebirth is a real one.
    /// </summary>
    public override void ReBorn()
    {
        outCount = 0;
        nMageSkillRound = 0;
        base.ReBorn();
    }

    /// <summary>
    /// For each non-null entry, kills tweens whose target is the spawned GameObject, then hides and
    /// destroys it. Null or already destroyed entries are skipped, and the list is emptied
    /// afterward.
    /// </summary>
    public override void ClearSkillEffect()
    {
        for (int i = 0; i < skillList.Count; i++)
        {
            if (null != skillList[i])
            {
                DG.Tweening.DOTween.Kill(skillList[i]);
                skillList[i].SetActive(false);
                UnityEngine.Object.Destroy(skillList[i]);
            }
        }
        skillList.Clear();
    }
}
