/// <summary>
/// Save point that runs the base hero-touch handling, then logs code 100.
/// </summary>
public class SavePointObject : GoodsObject
{
    public SavePointObject(GoodsModel model, GoodsData data) : base(model, data)
    {
    }

    protected override void TreggerEnterWithHero()
    {
        base.TreggerEnterWithHero();
        Logger.Info(100);
    }
}
