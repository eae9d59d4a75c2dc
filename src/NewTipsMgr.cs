/*
 * Keeps an on/off red-dot flag for each tip kind in a dictionary and saves the flags to
 * PlayerPrefs as a JSON list of bools indexed by enum value. GetNewTipsState reloads the table
 * from PlayerPrefs only while the table is empty. UpdateNewTips calls it first so that saved flags
 * are loaded before one flag changes. It then broadcasts a red-point event when the flag differs
 * from its previous value, and rewrites the whole list.
 */
using UnityEngine;
using System;
using System.Collections.Generic;
using LitJson;

public class NewTipsMgr :  ISingleton<NewTipsMgr>
{
    public enum NewTipsType
    {
        newShopCanBuyHero,  // 英雄碎片可以进行兑换
        newAchievement,     // 成就（任务）有奖励可领取
        newAlbum            // 相册有可用组合
    }

    private Dictionary<NewTipsType, bool> _table;

    public NewTipsMgr()
    {
        initTable();
    }

    public void initTable()
    {
        _table = new Dictionary<NewTipsType, bool>();
    }

    /// <summary>
    /// 更新某项new状态
    /// </summary>
    /// <param name="tipsType"></param>
    /// <param name="bShowTips"></param>
    public void UpdateNewTips(NewTipsType tipsType, bool bShowTips)
    {
        // Loads the saved flags into an empty table first; otherwise the rewrite below would store
        // false for every other kind.
        GetNewTipsState(tipsType);
        // For a newly added key this stays false, so adding true broadcasts the event and adding
        // false does not.
        bool bChange = false;
        if(!_table.ContainsKey(tipsType))
        {
            _table.Add(tipsType, bShowTips);
        }
        else
        {
            bChange = _table[tipsType];
            _table[tipsType] = bShowTips;
        }

        if (bChange != bShowTips)
        {
            Messenger.Broadcast(UIEventType.EN_UI_REDPOINTS_NEWTIPS);
        }        

        List<bool> bList = new List<bool>();  

        // Relies on enum values running 0..n-1 in declaration order; with the three kinds the
        // saved JSON looks like [true,false,false].
        int num =Enum.GetNames(typeof(NewTipsType)).Length;
        for (int i = 0; i < num; i++)
        {
            if (_table.ContainsKey((NewTipsType)i))
            {
                bList.Add(_table[(NewTipsType)i]);
            }
            else
            {
                bList.Add(false);
            }
        }
        PlayerPrefs.SetString("NewTipsState", JsonMapper.ToJson(bList));
    }


    /// <summary>
    /// 获取某项tips状态
    /// </summary>
    /// <param name="tipsType"></param>
    /// <returns></returns>
    public bool GetNewTipsState(NewTipsType tipsType)
    {
        // Once the table holds any entry, PlayerPrefs is not read again by this method.
        if (_table == null || _table.Count == 0)
        {
            string strTiipsState = PlayerPrefs.GetString("NewTipsState", string.Empty);
            if (string.IsNullOrEmpty(strTiipsState))
            {
                initTable();
            }
            else
            {
                // 取状态放到table
                List<bool> bList = JsonMapper.ToObject<List<bool>>(strTiipsState);

                // Entries map back to kinds by list position, matching the order UpdateNewTips
                // writes.
                for (int i = 0; i < bList.Count; i++)
                {
                    if (!_table.ContainsKey((NewTipsType)i))
                    {
                        _table.Add((NewTipsType)i, bList[i]);
                    }
                    else
                    {
                        _table[(NewTipsType)i] = bList[i];
                    }
                }
            }
        }

        if (_table.ContainsKey(tipsType))
        {
            return _table[tipsType];
        }
        else
        {
            // A kind that was never set or saved counts as off.
            return false;
        }
    }
}
