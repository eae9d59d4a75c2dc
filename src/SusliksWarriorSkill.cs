/*
 * Warrior piece whose Update first finishes any pending switch to Idle, then makes sure Born has
 * run. It then loops: pick the hole nearest the hero, drill out, launch skillCount attacks with a
 * cooldown between them, idle until an attack lands or the idle time runs out, drill back in, and
 * start over. The public Attack kills the hero when in range and facing. Defence interrupts the
 * loop and sends the piece down early.
 */
using GALNELOR;
using UnityEngine;

class SusliksWarriorSkill : SusliksSkill
{
    private Vector3 currentPosition;

    public float moveDistance;

    //攻击距离数据
    public float attackDistance;

    /// <summary>
    /// Counts finished drill-outs since the last Born; read by VerifyKillBossOneRound.
    /// </summary>
    public int nWarriorSkillRound;

    void Update()
    {
        // Keep requesting Idle until the FSM reports it, then drop the flag; the rest of Update
        // waits meanwhile.
        if (setIdle)
        {
            if (Owner.CurrentFSMState == FSMStateSet.Idle)
            {
                setIdle = false;
                return;
            }

            Owner.UpdateFSM(FSMStateSet.Idle, new FSMIdleContext());

            return;
        }

        // Until the born callback sets bornState, each pass that reaches here requests Born and
        // marks the piece active.
        if (!VerifyBorn())
        {
            Born();
            SelfActive = true;
            return;
        }

        // Guide ignores repeats, so calling it every frame reacts only to changes of Attackable.
        Guide(Attackable);
        
        if (!SelfActive)
            return;

        var target = FindActor();
        Flip(target);

        switch (state)
        {
            case SusliksState.None:
                // 从近到远
                float distance = -1.0f;
                // A distance of -1 means no hole has been seen yet. The predicate keeps a running
                // minimum with strict <, so a tie keeps the earlier hole. Holes at x 0, 5 and 10
                // with the hero at 6 give gaps 6, 1 and 4, which picks index 1.
                var i = PickHole(target, (f)=>
                    {
                        if (distance < 0)
                        {
                            distance = f;
                            return true;
                        }
                        if (f < distance)
                        {
                            distance = f;
                            return true;
                        }
                        return false;
                    });

                currentPosition = MonoSingleton<SusliksManager>.Instance.holePositions[i];
                
                // Only x snaps to the hole; y and z stay unchanged.
                transform.localPosition = new Vector3(currentPosition.x, transform.localPosition.y, transform.localPosition.z);
                state = SusliksState.Start;
                break;
            case SusliksState.Start:
                // When the drill-out finishes, move to Out and count one more round.
                DrillOut(moveDistance, () =>
                    {
                        state = SusliksState.Out;
                        nWarriorSkillRound = nWarriorSkillRound + 1;

                    });
                
                break;
            // Back underground: go idle, clear skill progress and restart at hole selection.
            case SusliksState.In:
                Owner.UpdateFSM(FSMStateSet.Idle, new FSMIdleContext());

                skillIndex = 0;
                skillTime = 0;
                state = SusliksState.None;

                break;
            case SusliksState.Out:
                // Vulnerable while out; LaunchSkill is called every frame until all skills are
                // done.
                Attackable = true;
                LaunchSkill(FindActor(), () =>
                    {
                        state = SusliksState.Skill;
                    });
                break;
            case SusliksState.Skill:
                // If no attack has landed, wait out idleDuation in Idle and then treat the phase
                // as over, so the next pass drills in.
                if (!SuccessfulAttack)
                {
                    if (KeepIdle())
                        SuccessfulAttack = true;

                    Owner.UpdateFSM(FSMStateSet.Idle, new FSMIdleContext());
                }
                else
                {
                    Attackable = false;
                    // The callback re-arms KeepIdle's counter and flag for the next cycle.
                    DrillIn(moveDistance, () =>
                        {
                            state = SusliksState.In;
                            SuccessfulAttack = false;
                            idleTime = 0;
                            idleState = false;
                        });
                }
                break;
        }
    }

    /// <summary>
    /// Reports done at once when skillIndex has reached skillCount. Otherwise VerifySkill gates
    /// each launch, and each launch re-arms the cooldown to skillDuation. skillIndex grows only
    /// when the attack sequence exits, and launchDone fires on the exit that reaches skillCount.
    /// With skillCount 2, the second launch waits skillDuation of countdown after the first.
    /// </summary>
    void LaunchSkill(Vector2 target, Action launchDone = null)
    {
        if (skillIndex >= skillCount)
        {
            if (launchDone != null)
                launchDone();
            return;
        }
        if (!VerifySkill())
            return;

        skillState = false;
        skillTime = skillDuation;

        FSMLaunchingContext context = new FSMLaunchingContext();
        context.sequencerName = SequencerHelper.GetSusliksSequencerName(SequencerSusliksType.WarriorAttack);
        context.OnExitDone = () =>
        {
            skillIndex++;  
            if (skillIndex >= skillCount)
            {
                if (launchDone != null)
                    launchDone();

            }
        };

        Owner.UpdateFSM(FSMStateSet.Launching, context);
    }

    /// <summary>
    /// A hit marks the attack as landed, which ends the Skill phase, and broadcasts the hero kill.
    /// A miss clears SuccessfulAttack.
    /// </summary>
    public void Attack()
    {
        if (CheckAttack())
        {
            SuccessfulAttack = true;
            Messenger.Broadcast<HeroObject>(SystemEventType.EN_KILL_HERO, ISingleton<GameDataManager>.Instance().Hero);
        }
        else
            SuccessfulAttack = false;
    }

    private bool CheckAttack()
    {
        Vector2 selfPos = transform.position;
        Vector2 targetPos = ISingleton<GameDataManager>.Instance().Hero.Obj.transform.position;

        // Compares squared values to skip a square root. The hero is in range at a distance up to
        // attackDistance, and must also lie within 30 degrees of the facing.
        if ((selfPos - targetPos).sqrMagnitude <= attackDistance * attackDistance &&
            CompareAngle(selfPos, targetPos, 30.0f))
        {
            return true;
        }
        else
            return false;

    }

    public bool CompareAngle(Vector2 sponsor, Vector2 target, float angle)
    {
        // dirTar points from the target toward the sponsor. It is compared with left when the x
        // scale is positive and with right otherwise. Sponsor (0,0), target (2,0) and scale 1 give
        // dirTar (-1,0) and an angle of 0, so the result is true.
        Vector2 dirTar = sponsor - target;
        Vector2 dirSelf = transform.localScale.x > 0 ? Vector2.left : Vector2.right;
        if (Vector3.Angle(dirSelf, dirTar.normalized) <= angle)
        {
            return true;
        }
        return false;
    }

    public override void Defence()
    {
        // Ignored while any Launching sequence runs, including drill and attack sequences.
        if (Owner.CurrentFSMState == FSMStateSet.Launching)
            return;

        Attackable = false;
        // All skills are spent: skip the defence animation and let the Skill branch drill in on
        // the next pass.
        if (skillIndex >= skillCount)
        {
            SuccessfulAttack = true;
            state = SusliksState.Skill;
            return;
        }

        // Pauses Update's state machine while the interrupting Defence sequence plays.
        SelfActive = false;
        FSMLaunchingContext context = new FSMLaunchingContext();
        context.interrupt = true;
        context.sequencerName = SequencerHelper.GetSusliksSequencerName(SequencerSusliksType.Defence);
        context.OnExitDone = () =>
        {
            DrillIn(moveDistance);

            SelfActive = true;
            SuccessfulAttack = true;
            state = SusliksState.Skill;

            // Runs after state is set. This override leaves skillIndex and state alone, so Skill
            // survives and Attackable returns to true.
            Reset();
        };

        Owner.UpdateFSM(FSMStateSet.Launching, context);
    }

    /// <summary>
    /// Restores Attackable and clears the skill cooldown only; skillIndex, idleTime and state are
    /// kept.
    /// </summary>
    public override void Reset()
    {
        Attackable = true;
        skillState = false;
        skillTime = 0;
    }

    /// <summary>
    /// Arithmetic on the hero model id. Id 1004 gives 4 % 3 = 1 and returns false; Id 1003 gives 0
    /// and returns true.
    /// </summary>
    public override bool VerifyDefence(GameObject player)
    {
        HeroObject heroObj = ISingleton<GameObjectManager>.Instance().GetHeroObject(player);
        if ((heroObj.Model.Id - 1000) % 3 == 1)
        {
            return false;
        }
        return true;
    }

    /// <summary>
    /// With no callback from the caller, the default one marks the piece born and drops it by
    /// moveDistance on exit. The round counter restarts at 0 either way.
    /// </summary>
    public override void Born(Action bornDone = null)
    {
        if (bornDone == null)
        {
            bornDone = () =>
                {
                    bornState = true;
                    transform.localPosition = new Vector3(transform.localPosition.x, transform.localPosition.y - moveDistance, transform.localPosition.z);
                };

        }
        nWarriorSkillRound = 0;
        base.Born(bornDone);
    }
}
