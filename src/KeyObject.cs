/// <summary>
/// Key pickup that runs the base hero-touch handling, then logs code 100.
/// </summary>
public class KeyObject : GoodsObject
{
    public KeyObject(GoodsModel model, GoodsData data) : base(model, data)
    {
    }

    protected override void TreggerEnterWithHero()
    {
        base.TreggerEnterWithHero();
        Logger.Info(100);
    }
}
