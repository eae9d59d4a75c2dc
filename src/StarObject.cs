/*
 * Star pickup: when a Hero-tagged collider touches it, it swaps to its picked-up look, stops
 * colliding and plays a sound. It then runs the shared handler, which adds one star and the
 * model's score.
 */
using UnityEngine;

public class StarObject : GoodsObject
{

    public StarObject(GoodsModel model, GoodsData data) : base(model, data)
    {

    }
    protected override void TreggerEnterWithHero()
    {
        base.TreggerEnterWithHero();
        ISingleton<GameDataManager>.Instance().AddStar(1);
        ISingleton<GameDataManager>.Instance().AddScore(goodsModel.Score);
    }

    public override void TriggerEnter2D(Collider2D collider)
    {
        if (collider.gameObject.tag == "Hero")
        {
            Obj.transform.position = new  Vector3(Obj.transform.position.x, Obj.transform.position.y, -300);
            GameObject pickObj = Obj.transform.Find("Pick").gameObject;
            GameObject mainObj = Obj.transform.Find("Main").gameObject;
            mainObj.SetActive(false);
            pickObj.SetActive(true);
            // Disabling the collider stops later trigger contacts, so the star cannot be counted
            // twice.
            Obj.GetComponent<CircleCollider2D>().enabled = false;
            ISingleton<SoundManager>.Instance().PlayAudio("effect_get_prop", false, true);
            TreggerEnterWithHero();
        }
    }

}
