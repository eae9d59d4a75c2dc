/*
 * A trap (spikes, thorns...) from the nature table: the hero touching it, or staying in it once his
 * short invincibility after a hit is over, is hurt through EN_KILL_HERO (HeroObject.GetDamageToHero
 * takes a life or a ReturnLifes prop).
 */
using UnityEngine;

public class TrapObject : NatureObject
{
    public TrapObject(NatureModel model, NatureData data)
        : base(model, data)
    {
    }

    protected override void CallCollisionHero(GameObject obj)
    {
        base.CallCollisionHero(obj);
        Messenger.Broadcast<HeroObject>(SystemEventType.EN_KILL_HERO, ISingleton<GameDataManager>.Instance().Hero);
    }

    public override void TriggerStay2D(Collider2D collider)
    {
        if (collider.gameObject.tag == "Hero")
        {
            Messenger.Broadcast<HeroObject>(SystemEventType.EN_KILL_HERO, ISingleton<GameDataManager>.Instance().Hero);
        }
    }
}
