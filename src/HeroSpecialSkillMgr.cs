/*
 * Grants team bonuses when a scene starts and takes back those still unused when it ends.
 * OnEnterGameScene checks which hero ids are in the player's using-hero array and, for each one
 * not yet flagged, sets its flag and either adds one prop to the UserInfoMgr count or adds lives
 * and diamonds through GameDataManager. OnCheckUsingProp clears one prop flag when that prop type
 * is used, so that bonus is kept; OnLeftGameScene clears every flag and subtracts one prop for
 * each prop flag still set, while life and diamond bonuses are never taken back. Flags reset only
 * in OnLeftGameScene, so a second OnEnterGameScene before it grants nothing again.
 */
using UnityEngine;
using System;
using GALNELOR;



public class HeroSpecialSkillMgr : MonoSingleton<HeroSpecialSkillMgr>
{
    /// <summary>
    /// Public fields, so any code can set or clear them and so change what OnLeftGameScene takes
    /// back.
    /// </summary>
    public bool bHeroPeterPanSkill = false;
    public bool bHeroCandyAnnieSkill = false;
    public bool bHeroLightGodSkill = false;
    public bool bHeroFrozenOlafSkill = false;
    public bool bHeroChristmasSpriteSkill = false;
    public bool bHeroSnowQueenSkill = false;
    public bool bHeroTroubleBearSkill = false;
    public bool bHeroAladdinSkill = false;
    public void OnEnterGameScene()
    {
        int[] usingHeroArray = ISingleton<UserInfoMgr>.Instance().GetUsingHeroArray();
        // Array.IndexOf returns -1 when the id is absent; the flag test stops a second grant while
        // the flag is still set.
        if (!bHeroPeterPanSkill && Array.IndexOf(usingHeroArray, 1005) != -1)//彼得潘 补充1个磁铁
        {
            bHeroPeterPanSkill = true;
            // The prop record is read, its nNum raised by one and written back through
            // SetPropInfo.
            var usingProInfo = ISingleton<UserInfoMgr>.Instance().GetPropInfo((int)PropType.kMagnet);
            usingProInfo.nNum = usingProInfo.nNum + 1;
            ISingleton<UserInfoMgr>.Instance().SetPropInfo((int)PropType.kMagnet, usingProInfo);
        }
        if (!bHeroCandyAnnieSkill && Array.IndexOf(usingHeroArray, 1004) != -1)//糖果安妮 补充1个无敌药剂
        {
            bHeroCandyAnnieSkill = true;
            var usingProInfo = ISingleton<UserInfoMgr>.Instance().GetPropInfo((int)PropType.kInvincible);
            usingProInfo.nNum = usingProInfo.nNum + 1;
            ISingleton<UserInfoMgr>.Instance().SetPropInfo((int)PropType.kInvincible, usingProInfo);
        }
        if (!bHeroLightGodSkill && Array.IndexOf(usingHeroArray, 1007) != -1)//光明神 补充1个生命和2钻石
        {
            bHeroLightGodSkill = true;
            // AddBlood clamps at 7, so with 6 lives this +1 lands and a later +1 from another hero
            // in the same pass is lost; diamonds have no cap.
            ISingleton<GameDataManager>.Instance().AddBlood(1);
            ISingleton<GameDataManager>.Instance().AddHeroDiamond(2);
        }
        if (!bHeroFrozenOlafSkill && Array.IndexOf(usingHeroArray, 1012) != -1)//冰雪奥拉夫,补充1个钻石和1个无敌药剂
        {
            bHeroFrozenOlafSkill = true;
            ISingleton<GameDataManager>.Instance().AddHeroDiamond(1);
            var usingProInfo = ISingleton<UserInfoMgr>.Instance().GetPropInfo((int)PropType.kInvincible);
            usingProInfo.nNum = usingProInfo.nNum + 1;
            ISingleton<UserInfoMgr>.Instance().SetPropInfo((int)PropType.kInvincible, usingProInfo);
        }
        if (!bHeroChristmasSpriteSkill && Array.IndexOf(usingHeroArray, 1008) != -1)//圣诞精灵，补充1个生命和2钻石
        {
            bHeroChristmasSpriteSkill = true;
            ISingleton<GameDataManager>.Instance().AddBlood(1);
            ISingleton<GameDataManager>.Instance().AddHeroDiamond(2);
        }
        if (!bHeroSnowQueenSkill && Array.IndexOf(usingHeroArray, 1006) != -1)//雪Queen,补充1个磁铁
        {
            bHeroSnowQueenSkill = true;
            var usingProInfo = ISingleton<UserInfoMgr>.Instance().GetPropInfo((int)PropType.kMagnet);
            usingProInfo.nNum = usingProInfo.nNum + 1;
            ISingleton<UserInfoMgr>.Instance().SetPropInfo((int)PropType.kMagnet, usingProInfo);
        }
        if (!bHeroTroubleBearSkill && Array.IndexOf(usingHeroArray, 1010) != -1)//麻烦熊,补充2个生命和2钻石
        {
            bHeroTroubleBearSkill = true;
            ISingleton<GameDataManager>.Instance().AddBlood(2);
            ISingleton<GameDataManager>.Instance().AddHeroDiamond(2);
        }
        if (!bHeroAladdinSkill && Array.IndexOf(usingHeroArray, 1009) != -1)//阿拉丁,补充4个钻石和1个护罩
        {
            bHeroAladdinSkill = true;
            ISingleton<GameDataManager>.Instance().AddHeroDiamond(4);
            var usingProInfo = ISingleton<UserInfoMgr>.Instance().GetPropInfo((int)PropType.kRevive);
            usingProInfo.nNum = usingProInfo.nNum + 1;
            ISingleton<UserInfoMgr>.Instance().SetPropInfo((int)PropType.kRevive, usingProInfo);
        }
    }
    /// <summary>
    /// Magnet and invincible each have two possible sources, and one call clears only the first set
    /// flag in source order. With bHeroPeterPanSkill and bHeroSnowQueenSkill both set, one magnet
    /// use clears bHeroPeterPanSkill, and leaving the scene then subtracts one magnet for
    /// bHeroSnowQueenSkill.
    /// </summary>
    public void OnCheckUsingProp(PropType propType)
    {
        if (propType == PropType.kMagnet)
        {
            if (bHeroPeterPanSkill)
            {
                bHeroPeterPanSkill = false;
            }
            else if (bHeroSnowQueenSkill)
            {
                bHeroSnowQueenSkill = false;
            }
        }
        if (propType == PropType.kInvincible)
        {
            if (bHeroCandyAnnieSkill)
            {
                bHeroCandyAnnieSkill = false;
            }
            else if (bHeroFrozenOlafSkill)
            {
                bHeroFrozenOlafSkill = false;
            }
        }
        if (propType == PropType.kRevive)
        {
            if (bHeroAladdinSkill)
            {
                bHeroAladdinSkill = false;
            }
        }
    }
    /// <summary>
    /// Life and diamond flags are cleared without reversing the grant; the GameDataManager values
    /// stay as they are.
    /// </summary>
    public void OnLeftGameScene()
    {
        bHeroLightGodSkill = false;
        bHeroChristmasSpriteSkill = false;
        bHeroTroubleBearSkill = false;
        // A prop flag still set means its extra item was never used, so one is removed from the
        // stored count.
        if (bHeroPeterPanSkill)
        {
            bHeroPeterPanSkill = false;
            var usingProInfo = ISingleton<UserInfoMgr>.Instance().GetPropInfo((int)PropType.kMagnet);
            usingProInfo.nNum = usingProInfo.nNum - 1;
            ISingleton<UserInfoMgr>.Instance().SetPropInfo((int)PropType.kMagnet, usingProInfo);
        }
        if (bHeroCandyAnnieSkill)
        {
            bHeroCandyAnnieSkill = false;
            var usingProInfo = ISingleton<UserInfoMgr>.Instance().GetPropInfo((int)PropType.kInvincible);
            usingProInfo.nNum = usingProInfo.nNum - 1;
            ISingleton<UserInfoMgr>.Instance().SetPropInfo((int)PropType.kInvincible, usingProInfo);
        }
        if (bHeroFrozenOlafSkill)
        {
            bHeroFrozenOlafSkill = false;
            var usingProInfo = ISingleton<UserInfoMgr>.Instance().GetPropInfo((int)PropType.kInvincible);
            usingProInfo.nNum = usingProInfo.nNum - 1;
            ISingleton<UserInfoMgr>.Instance().SetPropInfo((int)PropType.kInvincible, usingProInfo);
        }
        if (bHeroSnowQueenSkill)
        {
            bHeroSnowQueenSkill = false;
            var usingProInfo = ISingleton<UserInfoMgr>.Instance().GetPropInfo((int)PropType.kMagnet);
            usingProInfo.nNum = usingProInfo.nNum - 1;
            ISingleton<UserInfoMgr>.Instance().SetPropInfo((int)PropType.kMagnet, usingProInfo);
        }
        if (bHeroAladdinSkill)
        {
            bHeroAladdinSkill = false;
            var usingProInfo = ISingleton<UserInfoMgr>.Instance().GetPropInfo((int)PropType.kRevive);
            usingProInfo.nNum = usingProInfo.nNum - 1;
            ISingleton<UserInfoMgr>.Instance().SetPropInfo((int)PropType.kRevive, usingProInfo);
        }
    }
}
