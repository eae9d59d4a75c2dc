/*
 * A collectible diamond that adds its score when picked up and can be pulled toward the hero.
 * Touching a "Magnet" collider while the hero's behaviour state allows magnets makes Update drag
 * it toward the hero. Touching the hero stops the pull, disables its collider, lifts it 300 units
 * over 0.6 s, spins its "Main" child and shows "Pick". The object is hidden and the score granted
 * only when a following 0.2 s tween completes.
 */
using UnityEngine;
using DG.Tweening;

/// <summary>钻石物体</summary>
public class DiamondObject : GoodsObject
{
    protected CircleCollider2D _Colloder2D;

    /// <summary> 判断是否磁铁钻石以自动吸金币 </summary>
    private bool bCanMagnet;
    private float MagnetSpeed = 5f;

    public DiamondObject(GoodsModel model, GoodsData data) : base(model, data)
    {
        _Colloder2D = Obj.GetComponent<CircleCollider2D>();
    }

    /// <summary>碰到后逻辑</summary>
    protected override void TreggerEnterWithHero()
    {
        base.TreggerEnterWithHero();
        ISingleton<GameDataManager>.Instance().AddScore(goodsModel.Score);
    }

    public override void Update()
    {
        base.Update();
        //吸金币
        if (bCanMagnet)
        {
            //速度累加
            MagnetSpeed += Time.deltaTime;
            Vector3 dir = ISingleton<GameDataManager>.Instance().Hero.Obj.transform.position - Obj.transform.position;
            Debug.Log(dir);
            // Each frame moves the full remaining offset times MagnetSpeed times frame time. The
            // diamond therefore closes a share of the gap rather than a fixed distance, while
            // MagnetSpeed grows by one per second from its start of 5.
            Obj.transform.position = Obj.transform.position + new Vector3(dir.x * MagnetSpeed * Time.deltaTime, dir.y * MagnetSpeed * Time.deltaTime, 0);
        }
    }

    /// <summary>
    /// Overrides the base handler without calling it, so hiding and scoring wait for the tween
    /// chain instead of happening on contact.
    /// </summary>
    public override void TriggerEnter2D(Collider2D collider)
    {
        if (collider.gameObject.tag == "Magnet" && (ISingleton<GameDataManager>.Instance().Hero.Player as HeroPlayer).BehaviorState.IsCanMagnet)
        {
            bCanMagnet = true;
        }
        if (collider.gameObject.tag == "Hero")
        {
            //拾取：停止吸附，关闭碰撞体（飞起时不再重复触发、重复加分）
            bCanMagnet = false;
            _Colloder2D.enabled = false;

            Obj.transform.position = new Vector3(Obj.transform.position.x, Obj.transform.position.y, -300);
            GameObject go = Obj.transform.Find("Pick").gameObject;
            GameObject main = Obj.transform.Find("Main").gameObject;

            Tweener tween1 = Obj.transform.DOMove(Obj.transform.position + new Vector3(0, 300, 0), 0.6f);
            tween1.OnComplete(() =>
            {
                // Tweens to the position it already holds, so this 0.2 s tween acts only as a
                // pause before the diamond is hidden and scored.
                Tweener tween2 = Obj.transform.DOMove(Obj.transform.position, 0.2f);
                tween2.OnComplete(() =>
                {
                    go.SetActive(false);
                    Obj.gameObject.SetActive(false);
                    this.TreggerEnterWithHero();                
                });
                main.transform.DORotate(new Vector3(main.transform.eulerAngles.x, 360, main.transform.eulerAngles.z), 0.4f, RotateMode.FastBeyond360);
            });
            // This first spin runs alongside the lift; a second spin is started when the lift
            // finishes.
            main.transform.DORotate(new Vector3(main.transform.eulerAngles.x, 360, main.transform.eulerAngles.z), 0.4f, RotateMode.FastBeyond360);
            go.SetActive(true);

            //播放音效
            ISingleton<SoundManager>.Instance().PlayAudio("effect_get_prop", false, true);
        }
    }

}
