/*
 * Plays effects by their EffectConfig id on a target object. The effect prefab (PrefabName, cached
 * by GameControl or loaded from Prefabs/Effect/) is instantiated under the target's mount point
 * MountName (a child path such as "Point/Head"; the target itself when it has none) at
 * MountPosition. An effect with an EndTime above zero is released after that many seconds;
 * ReleaseEffect removes the effects of that id from the target at once.
 */
using System.Collections.Generic;
using UnityEngine;

namespace GALNELOR
{
    public class EffectManager : MonoSingleton<EffectManager>
    {
        private class Playing
        {
            public GameObject target;
            public int effectId;
            public GameObject effect;
            public SchedulerID timer;
        }

        private readonly List<Playing> playing_ = new List<Playing>();

        public void PlayEffect(int effectId, GameObject target)
        {
            if (target == null)
                return;
            EffectModel model = ISingleton<EffectConfig>.Instance().GetEffectByItemID(effectId);
            if (model == null)
                return;
            Object prefab = ISingleton<GameResourceManager>.Instance().GetEffectResource(model.PrefabName);
            if (prefab == null)
            {
                prefab = Resources.Load("Prefabs/Effect/" + model.PrefabName);
            }
            if (prefab == null)
            {
                Logger.w("effect prefab missing: " + model.PrefabName);
                return;
            }

            Transform mount = MountPoint.GetMountPoint(target, model.MountName);
            if (mount == null)
            {
                mount = target.transform;
            }
            GameObject effect = Object.Instantiate(prefab) as GameObject;
            effect.transform.parent = mount;
            effect.transform.localPosition = model.MountPosition;
            effect.SetActive(true);

            Playing item = new Playing();
            item.target = target;
            item.effectId = effectId;
            item.effect = effect;
            playing_.Add(item);
            if (model.EndTime > 0f)
            {
                item.timer = GameTimerScheduler.Start(model.EndTime, () => Remove(item));
            }
        }

        public void ReleaseEffect(GameObject target, int effectId)
        {
            for (int i = playing_.Count - 1; i >= 0; i--)
            {
                Playing item = playing_[i];
                if (item.target == target && item.effectId == effectId)
                {
                    GameTimerScheduler.Stop(item.timer);
                    Remove(item);
                }
            }
        }

        private void Remove(Playing item)
        {
            playing_.Remove(item);
            if (item.effect != null)
            {
                Destroy(item.effect);
            }
        }
    }
}
