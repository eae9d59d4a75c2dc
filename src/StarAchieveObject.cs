/*
 * Marks the configured achievement as claimable whenever a collider tagged "Hero" enters this
 * trigger.
 */
using UnityEngine;

public class StarAchieveObject : MonoBehaviour {

    public int unlockAchievement;

    public void OnTriggerEnter2D(Collider2D collision)
    {
        if (collision.gameObject.tag == "Hero")
        {
            ISingleton<UserInfoMgr>.Instance().SetAchievementState(unlockAchievement, AchievementGetType.kCanGet);
        }
	}
}
