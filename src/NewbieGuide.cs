/*
 * Acts as a one-shot tutorial trigger. Start hides it if its NewbieGuideID is already recorded as
 * seen. The first collider tagged Hero that enters records the ID, opens the guide for Type,
 * pauses the game and halts the hero.
 */
using UnityEngine;

public class NewbieGuide : MonoBehaviour
{
    public NewbieGuideType Type; //新手引导对象的类型
    public int NewbieGuideID = 1;

    void Start ()
    {
        if (ISingleton<UserInfoMgr>.Instance().GetNewbieGuideIDState(NewbieGuideID))
	    {
            gameObject.SetActive(false);
	    }
    }

    void OnTriggerEnter2D(Collider2D collider)
    {
        if (collider.tag == "Hero")   //检测是否是英雄
        {
            //设置当前ID为已看过的
            ISingleton<UserInfoMgr>.Instance().SetNewbieGuideIDState(NewbieGuideID);
            //开始新手引导
            ISingleton<NewbieGuidePanelMgr>.Instance().ShowNewbieGuide(Type);
            //设置游戏暂停
            ISingleton<GameDataManager>.Instance().IsPauseGame = true;
            //将精灵移动停下  -- 否则根本停不下
            ISingleton<GameDataManager>.Instance().Hero.Controller.ResetObjSpeed();
            // Disabling the object here keeps the guide from firing again while the hero stays
            // inside the trigger.
            gameObject.SetActive(false);
        }
    }

    void OnTriggerStay2D(Collider2D collider)
    {

    }

    void OnTriggerExit2D(Collider2D collider)
    {

    }
}
