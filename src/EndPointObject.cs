/*
 * The level's end point (goods type GOODS_ENDPOINT). The hero reaching it runs the shared pick-up
 * handling (it vanishes with a sound, so it fires once) and announces EN_END_POINT: the level's
 * chest (ChestsObject) drops and opens, and its EN_UI_OPENCHEST_FINISH brings up the win panel.
 */
public class EndPointObject : GoodsObject
{
    public EndPointObject(GoodsModel model, GoodsData data) : base(model, data)
    {
    }

    protected override void TreggerEnterWithHero()
    {
        base.TreggerEnterWithHero();
        Messenger.Broadcast(SystemEventType.EN_END_POINT);
    }
}
