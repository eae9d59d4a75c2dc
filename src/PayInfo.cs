/// <summary>
/// Plain record of a payment product's name, description, item ID and integer price.
/// </summary>
public class PayInfo
{
    public string productName;

    //商品详情
    public string productDesc;

    //商品ID
    public string itemId;

    //价格
    public int price;
}
