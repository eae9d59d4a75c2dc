/******************************************************
Description: 创建、删除GameObject
******************************************************/

using UnityEngine;
using System.Collections.Generic;

/// <summary>
/// Central registry of game objects: lookups and per-frame updates scan ObjList_ and skip entries
/// flagged IsDelete, so a flagged object stays in the list until DestroyObject or Clear removes it.
/// </summary>
public class GameObjectManager:ISingleton<GameObjectManager> {

    private List<BaseObject> ObjList_ = new List<BaseObject>();

    /// <summary>
    /// Holds the objects registered with type 1; GetNatureList hands out this live list.
    /// </summary>
    private List<NatureObject> CanBoomObject_ = new List<NatureObject>();


    /// <summary>
    /// An object already registered keeps its IsDelete flag; only a first registration clears it.
    /// Type 1 casts obj to NatureObject, so any other BaseObject passed with type 1 throws
    /// InvalidCastException.
    /// </summary>
    public void AddAction(BaseObject obj, int type = 0)
    {        
        if(!ObjList_.Contains(obj))
        {
            obj.IsDelete = false;
            ObjList_.Add(obj);
        }

        if (type == 1 && !CanBoomObject_.Contains((NatureObject)obj))
        {
            CanBoomObject_.Add((NatureObject)obj);
        }
    }

    public List<NatureObject> GetNatureList()
    {
        return CanBoomObject_;
    }

    /// <summary>
    /// Matches by GameObject and releases spare list capacity after each removal.
    /// </summary>
    public void DeleteBoomList(GameObject obj)
    {
        for (int i = 0; i < CanBoomObject_.Count; i++)
        {
            if (CanBoomObject_[i].Obj == obj)
            {
                CanBoomObject_.Remove(CanBoomObject_[i]);

                CanBoomObject_.TrimExcess();
            }
        }
    }

    /// <summary>
    /// Soft delete: the object is only flagged, stays in ObjList_ and its Destroy is not called.
    /// </summary>
    public void DeleteObject(BaseObject obj)
    {
        obj.IsDelete = true;
    }
    /// <summary>
    /// Unregistered objects are ignored; for a registered one the flag is set before Destroy runs,
    /// and then it leaves the list.
    /// </summary>
    public void DestroyObject(BaseObject obj)
    {
        if (ObjList_.Contains(obj))
        {
            obj.IsDelete = true;

            obj.Destroy();

            ObjList_.Remove(obj);
        }
    }



    #region GetObject
    /// <summary>
    /// The first non-deleted entry whose Obj is the given GameObject wins; the typed getters below
    /// add a type test to the same scan and return null when nothing matches.
    /// </summary>
    public BaseObject GetBaseObject(GameObject obj)
    {
        for (var i = 0; i < ObjList_.Count; i++)
        {
            if (ObjList_[i].Obj == obj && !ObjList_[i].IsDelete)
            {
                return ObjList_[i];
            }
        }

        return null;
    }

    //获取英雄对象
    public HeroObject GetHeroObject(GameObject obj)
    {
        for (var i = 0; i < ObjList_.Count; i++)
        {
            if (ObjList_[i].Obj == obj && !ObjList_[i].IsDelete && ObjList_[i] is HeroObject)
            {
                return (HeroObject)ObjList_[i];
            }
        }

        return null;
    }

    //敌人对象
    public EnemyObject GetEnemyObject(GameObject obj)
    {
        for (var i = 0; i < ObjList_.Count; i++)
        {
            if (ObjList_[i].Obj == obj && !ObjList_[i].IsDelete && ObjList_[i] is EnemyObject)
            {
                return (EnemyObject)ObjList_[i];
            }
        }

        return null;
    }

    //道具对象
    public GoodsObject GetGoodsObject(GameObject obj)
    {

        for (var i = 0; i < ObjList_.Count; i++)
        {
            if (ObjList_[i].Obj == obj && !ObjList_[i].IsDelete && ObjList_[i] is GoodsObject)
            {
                return (GoodsObject)ObjList_[i];
            }
        }

        return null;
    }

    //部分对象
    public NatureObject GetNatureObject(GameObject obj)
    {

        for (var i = 0; i < ObjList_.Count; i++)
        {
            if (ObjList_[i].Obj == obj && !ObjList_[i].IsDelete && ObjList_[i] is NatureObject)
            {
                return (NatureObject)ObjList_[i];
            }
        }

        return null;
    }

    //获取所有英雄的列表
    public List<HeroObject> GetHeroObjectList()
    {
        // A new list is built on each call, so callers can change it without touching the
        // registry.
        List<HeroObject> list = new List<HeroObject>();

        for (var i = 0; i < ObjList_.Count; i++)
        {
            if (ObjList_[i] is HeroObject && !ObjList_[i].IsDelete)
            {
                list.Add((HeroObject)ObjList_[i]);
            }
        }

        return list;
    }


    //通过ID找根视图 临时功能
    public GameObject FindGameObjectWithId(int configId)
    {
        // Matches Model.Id of live heroes only; enemies with the same id are not considered.
        for (var i = 0; i < ObjList_.Count; i++)
        {
            if (!ObjList_[i].IsDelete && ObjList_[i] is HeroObject)
            {
                HeroObject hero = (HeroObject)ObjList_[i] as HeroObject;

                if (hero.Model.Id == configId)
                {
                    return hero.Obj;
                }
            }
        }

        return null;
    }



    //查找敌人对象
    public EnemyObject FindEnemyObjectById(int configId)
    {
        for (var i = 0; i < ObjList_.Count; i++)
        {
            if (!ObjList_[i].IsDelete && ObjList_[i] is EnemyObject)
            {
                EnemyObject enemy = (EnemyObject)ObjList_[i] as EnemyObject;

                if (enemy.Model.Id == configId)
                {
                    return (EnemyObject)ObjList_[i];
                }
            }
        }

        return null;
    }
    #endregion




    /// <summary>
    /// Entries whose Obj compares equal to null, as a destroyed Unity object does, are skipped
    /// rather than removed.
    /// </summary>
    public void Update()
    {
        for (var i = 0; i < ObjList_.Count; i++)
        {
            if (ObjList_[i].Obj != null && !ObjList_[i].IsDelete)
            {
                ObjList_[i].Update();
            }
        }
    }


    /// <summary>
    /// Destroy runs on every entry, flagged or not, before both lists are emptied and their
    /// capacity released.
    /// </summary>
    public void Clear()
    {
        for (var i = 0; i < ObjList_.Count; i++)
        {
            ObjList_[i].Destroy();
        }

        ObjList_.Clear();
        CanBoomObject_.Clear();

        ObjList_.TrimExcess();
        CanBoomObject_.TrimExcess();
    }


}
