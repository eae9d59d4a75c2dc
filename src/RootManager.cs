/*
 * Runs in-app purchases by calling methods on the Android activity, and tracks unfinished orders
 * so they can be re-queried on a later run. Each order's id and product id live in OrderList and
 * are mirrored to PlayerPrefs "OldOrderId" as "id,product;" entries. StartQueryPay asks the
 * activity for product info, and OnPayInfo parses it and calls CheckPayMentQueue, which reloads
 * saved orders and queries the first one. Each OnQueryPaySuccessed grants diamonds when confirmed,
 * drops that order and queries the next. MyPayExpend starts a purchase, and OnPaySuccessed or
 * OnPayFaled removes CurOrderInfo, the order that the next result applies to.
 */
using UnityEngine;
using System.Collections.Generic;
using GALNELOR;

public class OrderInfoProduct
{

    public string mOederId;
    public string mProductId;

}

public class RootManager : MonoSingleton<RootManager>
{
    PayInterface PayWindow_ = null;
    string PayCode_ = string.Empty;
    /// <summary>
    /// OnPayInfo fills one slot per line of product info, so at most six products fit.
    /// </summary>
    PayItemInfo[] PayInfo_ = new PayItemInfo[6];

    OrderInfoProduct CurOrderInfo = new OrderInfoProduct();
    public List<OrderInfoProduct> OrderList = new List<OrderInfoProduct>();
    // Use this for initialization
    void Start()
    {
    }

    public void StartQueryPay()
    {
        InitPayInfo();
    }

    /// <summary>
    /// 查询是否有漏单
    /// </summary>
    /// <param name="strCode"></param>
    public void CheckPayMentQueue(string strCode)
    {
        //获取旧订单
        string oldOrderId = PlayerPrefs.GetString("OldOrderId", string.Empty);
        Logger.Info("OldOrderId处理：" + oldOrderId);
        if (oldOrderId != string.Empty)
        {
            //拆分订单
            string[] orderIdStrs = oldOrderId.Split(';');

            // Stops one short because the saved string ends with ';', so Split yields a trailing
            // empty entry; for example, "a,1001;b,1002;" splits into three parts, and the last
            // part is empty.
            for (int i = 0; i < orderIdStrs.Length - 1; i++)
            {
                OrderInfoProduct orderInfoProduct = new OrderInfoProduct();
                // Each entry is "orderId,productId"; an entry without a comma makes the [1] index
                // throw.
                orderInfoProduct.mOederId = orderIdStrs[i].Split(',')[0];
                orderInfoProduct.mProductId = orderIdStrs[i].Split(',')[1];
                Logger.Info("订单漏单处理：" + orderInfoProduct.mOederId);

                OrderList.Add(orderInfoProduct);
            }
        }
        else
        {
            // With nothing saved there is nothing to query.
            return;
        }

        if (OrderList.Count == 0)        
        {
            return;
        }
       
        //弹框查询漏单
        foreach (var item in OrderList)
        {
            if (item == null || item.mOederId == string.Empty)
            { continue; }

            // Only the first valid order is queried here; OnQueryPaySuccessed walks through the
            // rest one callback at a time.
            CurOrderInfo = item;
            MyQueryPay(item.mOederId, item.mProductId);
            break;
        }
    }

    //获取订单ID
    public string GetOldOrderStr()
    {
        string str = string.Empty;
        
        //保存订单信息
        foreach(var item in OrderList)
        {
            // Writes the same "id,product;" layout that CheckPayMentQueue parses, trailing
            // semicolon included.
            str += item.mOederId + "," + item.mProductId + ";";
        }
        Logger.Info("订单字符串str:" + str);
        return str;
    }  
    #region Android SDK

    void InitPayInfo()
    {
        // Reaches the running activity through UnityPlayer.currentActivity and asks it to run
        // GetPayInfo.
        AndroidJavaClass jc = new AndroidJavaClass("com.unity3d.player.UnityPlayer");
        AndroidJavaObject jo = jc.GetStatic<AndroidJavaObject>("currentActivity");  // 获取Android的Activiy上下文
        if (null != jo)
        {
            jo.Call("GetPayInfo");
        }
    }

    /// <summary>
    /// 查询支付
    /// </summary>
    public void MyQueryPay(string orderId, string productId)
    {
        AndroidJavaClass jc = new AndroidJavaClass("com.unity3d.player.UnityPlayer");
        AndroidJavaObject jo = jc.GetStatic<AndroidJavaObject>("currentActivity");  // 获取Android的Activiy上下文
        if (null != jo)
        {
            jo.Call("MyQueryPayment", orderId, productId);
        }
    }
    /// <summary>
    /// 支付物品
    /// </summary>
    /// <param name="productId"></param>
    /// <param name="pi"></param>
    public void MyPayExpend(string productId, PayInterface pi)
    {
        Logger.Info("MyPayExpend-->productId:" + productId);
        PayCode_ = productId;
        PayWindow_ = pi;
      
        //订单设置
        CurOrderInfo.mOederId = System.DateTime.Now.ToString("yyyyMMddHHmmssms");
        CurOrderInfo.mProductId = productId;
       

        //增加随机码
        long testtime = 1;
        // Multiplies (byte + 1) over the 16 GUID bytes into a long, which wraps in the default
        // unchecked context; minus the current ticks, the result is appended in hex as a random
        // suffix.
        foreach (byte b in System.Guid.NewGuid().ToByteArray())
            testtime *= ((int)b + 1);

        CurOrderInfo.mOederId += string.Format("{0:x}", testtime - System.DateTime.Now.Ticks);
        OrderList.Add(CurOrderInfo);
        // Saved before the purchase starts, so the order is still on record for CheckPayMentQueue
        // if no result callback arrives.
        PlayerPrefs.SetString("OldOrderId", GetOldOrderStr());

        AndroidJavaClass jc = new AndroidJavaClass("com.unity3d.player.UnityPlayer");
        AndroidJavaObject jo = jc.GetStatic<AndroidJavaObject>("currentActivity");  // 获取Android的Activiy上下文
        if (null != jo)
        {     
            jo.Call("MyPayStart", productId, CurOrderInfo.mOederId);          
        }
    }

    public void OnPaySuccessed(string strx)
    {
       // Without a pay window the result is ignored and the order stays saved.
       if(PayWindow_ == null)
        {
            return;
        }


        PayWindow_.PayCompleteHandleEvent();//完成订单操作
        //订单数据清除
        if (OrderList.Contains(CurOrderInfo))
            OrderList.Remove(CurOrderInfo);
        PlayerPrefs.SetString("OldOrderId", GetOldOrderStr());
    }
    public void OnPayFaled(string strx)
    {
        //订单数据清除
        if (OrderList.Contains(CurOrderInfo))
            OrderList.Remove(CurOrderInfo);
        PlayerPrefs.SetString("OldOrderId", GetOldOrderStr());
    }
  
    /// <summary>
    /// 支付查询成功
    /// </summary>
    /// <param name="strx"></param>
    public void OnQueryPaySuccessed(string strx)
    {
       
        Logger.Info("U3d漏单处理：" + CurOrderInfo.mProductId +"返回CODE：" +strx);
        // A result of "1" means the payment was confirmed; text that is not a number makes
        // int.Parse throw.
        if (int.Parse(strx) == 1)
        {
            Logger.Info("U3d漏单处理成功！");
            Dictionary<int, BuyDiamondConfig> buyDiamondConfigDict = ISingleton<BuyDiamondConfigMgr>.Instance().GetBuyDiamondConfigDict();
            // Removes every "100" from the product id to get the config key; for example, "1005"
            // becomes 5.
            int nProductId = int.Parse(CurOrderInfo.mProductId.Replace("100", ""));
            GetInfo oItem = new GetInfo();
            // Diamonds granted are the configured amount plus its bonus.
            oItem.nNum = buyDiamondConfigDict[nProductId].nNum + buyDiamondConfigDict[nProductId].nGive;
            oItem.eType = GetPropType.kDiamond;
            List<GetInfo> list = new List<GetInfo>();
            list.Add(oItem);
            ISingleton<GetPanelMgr>.Instance().ShowGetPanel(list, null);
        }

        //订单数据清除
        if (OrderList.Contains(CurOrderInfo))
        {
            OrderList.Remove(CurOrderInfo);
        }
        PlayerPrefs.SetString("OldOrderId", GetOldOrderStr());

        //继续查询漏单
        if (OrderList.Count == 0)
        {
            return;
        }

        // Queries the next pending order; the chain ends when OrderList is empty.
        foreach (var item in OrderList)
        {
            if (item == null || item.mOederId == string.Empty)
            { continue; }

            CurOrderInfo = item;
            MyQueryPay(item.mOederId, item.mProductId);
            break;
        }
    }

    public void OnPayInfo(string info)
    {
        if (info.Equals(string.Empty))
            return;
        // Each line is "productId;price;amount;currency;title;description", and a line with fewer
        // than six fields throws.
        string[] infoParse = info.Split('\n');
        Debug.Log(info + "长度" + infoParse.Length);
        for (int i = 0; i < infoParse.Length; ++i)
        {
            string[] temp = infoParse[i].Split(';');
            PayInfo_[i] = new PayItemInfo();
            PayInfo_[i].productId = temp[0];
            PayInfo_[i].price = temp[1];
            PayInfo_[i].price_amount = double.Parse(temp[2]);
            PayInfo_[i].price_currency_code = temp[3];
            PayInfo_[i].title = temp[4];
            PayInfo_[i].description = temp[5];
        }

        //获取旧订单
        CheckPayMentQueue(string.Empty);
    }
    public PayItemInfo GetPayInfo(string productId)
    {
        // An empty first slot means the info has not loaded yet; the method requests it and
        // returns null, so callers must ask again later.
        if (PayInfo_[0] == null)
        {
            InitPayInfo();
            return null;
        }

        for (int i = 0; i < PayInfo_.Length; ++i)
        {
            if (PayInfo_[i] != null && PayInfo_[i].productId.Equals(productId))
            {
                return PayInfo_[i];
            }
        }
        return null;
    }
    #endregion
    #region IOS SDK
    public void OnIosPayRequest(int nItemId, PayInterface pi)
    {
    }
    public void OnIosPayResult(string str)
    {

        // A zero result is ignored; any other value completes the pay window.
        int nResult = int.Parse(str);
        if (nResult == 0)
            return;
        if(PayWindow_ == null)
        {
            return;
        }

        PayWindow_.PayCompleteHandleEvent();
    }
    #endregion
}
