/*
 * Times Aladdin's attack through messenger events while the component is enabled. An attack plays
 * its sound and frees the hero from gravity. A coroutine then clears the attack flags, waits
 * SkillDuration more and turns attacking back on. Jump start and end events that arrive during an
 * attack set or clear an upward speed.
 */
using UnityEngine;
using System.Collections;
using GALNELOR;

public class AladdinSkill : MonoBehaviour
{
    /// <summary>
    /// Seconds from the attack to clearing the flags. The first 0.4 s of it runs before the ground
    /// check, so the second wait is LiveDuration minus 0.4.
    /// </summary>
    public  float LiveDuration = 0.1f;

    public float SkillDuration = 2f;

    public float GoUpSpeed = 200f;

    private Vector3 posStart;

    private bool bFirst;

    void OnEnable()
    {
        Messenger.AddListener(Attack, SystemEventType.EN_HERO_ATTACK);
        Messenger.AddListener(GoUpStart, UIEventType.EN_UI_JUMP_START);
        Messenger.AddListener<bool>(GoUpEnd, UIEventType.EN_UI_JUMP_END);

    }

    void OnDisable()
    {
        Messenger.RemoveListener(Attack, SystemEventType.EN_HERO_ATTACK);
        Messenger.RemoveListener(GoUpStart, UIEventType.EN_UI_JUMP_START);
        Messenger.RemoveListener<bool>(GoUpEnd, UIEventType.EN_UI_JUMP_END);
    }

    void Attack()
    {
        StartCoroutine(AttackEnd());
        ISingleton<SoundManager>.Instance().PlayAudio("effect_aladdin_attack", false, true);
        // posStart is taken only on the first attack since the last coroutine finished. bFirst is
        // reset at the end of AttackEnd, so overlapping attacks keep the earliest start.
        if (!bFirst)
        {
            posStart = transform.parent.localPosition;
            bFirst = true;
        }
    }

    IEnumerator AttackEnd()
    {
        ISingleton<GameDataManager>.Instance().Hero.Controller.ResetObjSpeed();
        ISingleton<GameDataManager>.Instance().Hero.Player.BehaviorState.IsIgnoreGravity = true;
        yield return new WaitForSeconds(0.4f);
        //飞行中 与地面碰撞向上飞 
        if (ISingleton<GameDataManager>.Instance().Hero.Controller.State.IsGrounded)
        {
            // A hero still grounded after 0.4 s is lifted 20 world units on y (for example y 100
            // becomes 120) and its speed is cleared.
            ISingleton<GameDataManager>.Instance().Hero.Obj.transform.position += new Vector3(0, 20f, 0);
            ISingleton<GameDataManager>.Instance().Hero.Controller.ResetObjSpeed();
        }

        yield return new WaitForSeconds(LiveDuration - 0.4f);

        ISingleton<GameDataManager>.Instance().Hero.Player.BehaviorState.AttackFinished = true;
        ISingleton<GameDataManager>.Instance().Hero.Player.BehaviorState.Attacking = false;
        ISingleton<GameDataManager>.Instance().Hero.Player.BehaviorState.IsIgnoreGravity = false;
        ISingleton<GameDataManager>.Instance().Hero.Player.BehaviorState.IsUpFlying = false;
        ISingleton<GameDataManager>.Instance().Hero.Controller.OtherSpeed = Vector2.zero;
        yield return new WaitForSeconds(SkillDuration);

        // Example: posStart x 0 and parent now at -520 gives |-520 - 0| = 520, which is at least
        // 500, so achievement 44 is set unless the level is 2001, 2002 or 2003.
        ISingleton<GameDataManager>.Instance().Hero.Player.Permissions.AttackEnabled = true;
        if (Mathf.Abs(transform.parent.localPosition.x - posStart.x) >= 500
            && ISingleton<UserInfoMgr>.Instance().CurrLevelID != 2001
            && ISingleton<UserInfoMgr>.Instance().CurrLevelID != 2002
            && ISingleton<UserInfoMgr>.Instance().CurrLevelID != 2003)
        {
            ISingleton<UserInfoMgr>.Instance().SetAchievementState(44, AchievementGetType.kCanGet);
        }
        bFirst = false;
    }

    void GoUpStart()
    {
        // Outside an attack this is ignored. During one, the hero rises at GoUpSpeed on y until
        // GoUpEnd clears it.
        if (!ISingleton<GameDataManager>.Instance().Hero.Player.BehaviorState.Attacking)
        {
            return;
        }
        ISingleton<GameDataManager>.Instance().Hero.Controller.ResetObjSpeed();
        ISingleton<GameDataManager>.Instance().Hero.Controller.OtherSpeed = new Vector2(0, GoUpSpeed);
        ISingleton<GameDataManager>.Instance().Hero.Player.BehaviorState.IsUpFlying = true;

    }

    void GoUpEnd(bool isbl)
    {
        if (!ISingleton<GameDataManager>.Instance().Hero.Player.BehaviorState.Attacking)
        {
            return;
        } 
        ISingleton<GameDataManager>.Instance().Hero.Controller.ResetObjSpeed();
        ISingleton<GameDataManager>.Instance().Hero.Controller.OtherSpeed = Vector2.zero;
        ISingleton<GameDataManager>.Instance().Hero.Player.BehaviorState.IsUpFlying = false;
    }
}
