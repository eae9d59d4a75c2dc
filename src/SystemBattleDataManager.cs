/*
 * Singleton holding the hero object list and a flag for whether heroes may be changed, with the
 * list filled lazily from GameObjectManager.
 */
using System.Collections.Generic;
using UnityEngine;
using LitJson;

public class SystemBattleDataManager : ISingleton<SystemBattleDataManager> 
{
    public List<HeroObject> HeroList = new List<HeroObject>();

    private bool _bEnableChangeBtn = true;

	public bool EnableChangeBtn 
    {
        get { 
            return _bEnableChangeBtn; 
        }
        set { 
            // Broadcasts EN_UI_ENABLE_CHANGE_HERO only when the value actually changes, so
            // repeated sets of the same value send nothing.
            if(_bEnableChangeBtn != value)
            {
                _bEnableChangeBtn = value;
                Messenger.Broadcast<bool>(UIEventType.EN_UI_ENABLE_CHANGE_HERO, _bEnableChangeBtn);  
            }
        }
    }

    public void InitHeroListObj()
    {
        // Refetches only when the list is empty, so after ClearHeroList the next call reloads it.
        if ( 0 == HeroList.Count )
        {
            HeroList = ISingleton<GameObjectManager>.Instance().GetHeroObjectList();
        }
    }

    public void ClearHeroList( )
    {
        HeroList.Clear();
    }
}
