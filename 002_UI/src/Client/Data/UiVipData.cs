using System.Collections.Generic;
using Net;
using Net.Data;

/// <summary>
/// The VIP screen's data and the purchases made from it. A purchase asks the game server for an
/// order (ACK_ORDER_REQUEST, the order's fields), then hands the order to the payment SDK (the Lx
/// plugin), which tells the server of the payment and answers here (LxPluginIResult): a paid order is
/// asked of the server (order/finish), whose answer the player data and the VIP screen take up; an
/// unpaid one is told to the player. MOL and MyCard payments are orders the server takes on by itself.
/// </summary>
public class UiVipData : Torlero.LxPluginIResult
{
    /// <summary>
    /// The VIP level whose rewards the VIP screen is to open at; -1 for the player's own.
    /// </summary>
    public int vipReward = -1;

    /// <summary>
    /// True once the VIP screen has built its product list.
    /// </summary>
    public bool isHadShow;

    public void Init()
    {
        vipReward = -1;
        isHadShow = false;
    }

    /// <summary>
    /// The Vip table row of a VIP level.
    /// </summary>
    public VipData GetByLevel(int level)
    {
        return Singleton<Table<VipData>>.me.GetByStrId(level, "Level");
    }

    static HttpMgr Http()
    {
        return SingletonMonoBehaviourNoCreate<HttpMgr>.me;
    }

    public void PayForProduct(ProductData product)
    {
        if (product == null)
        {
            return;
        }
        Http().SendMsg("order/request", OnOrderBack, false, UrlParam.GenParams("id", product.Id));
    }

    void OnOrderBack(List<MsgData> listData)
    {
        MsgData order = Singleton<Tools>.me.GetSingleData(Net.Convert.MsgId2Int(MsgId.ACK_ORDER_REQUEST), listData);
        if (order == null)
        {
            return;
        }
        Dictionary<string, string> info = MsgJson.JsonDeserializeObject<OrderRequestData>(order.Data).Order;
        string orderId;
        info.TryGetValue("OrderId", out orderId);
        Torlero.LxPluginIAP.getInstance().setListener(this);
        Torlero.LxPluginIAP.getInstance().payForProduct(orderId, info);
    }

    public void purchaseSucess(string serverOrderID)
    {
        Http().SendMsg("order/finish", OnOrderFinishBack, false, UrlParam.GenParams("id", serverOrderID));
    }

    void OnOrderFinishBack(List<MsgData> listData)
    {
        UI.PanelManage.me.GetPanel<UI.UiVip>(UI.PanelID.VipPanel).RefreshProductUi();
    }

    public void purchaseFailed(string serverOrderID)
    {
        UI.PanelManage.me.ShowCommonTips(Torlero.PayActionResultCode.kPayFail.ToString());
    }

    public void purchaseCannel(string serverOrderID)
    {
        UI.PanelManage.me.ShowCommonTips(Torlero.PayActionResultCode.kPayCancel.ToString());
    }

    public void initFail()
    {
    }

    public void LoginSuccess(string result)
    {
    }

    public void returnToMain()
    {
    }

    public void exitApp()
    {
    }

    /// <summary>
    /// Pays with a MOL card: the payment type and the card's number.
    /// </summary>
    public void PayForMOLD(string type, string cardNo)
    {
        Http().SendMsg("order/mol", null, false, UrlParam.GenParams("type", type), UrlParam.GenParams("no", cardNo));
    }

    public void SendMyCardOrderToServer()
    {
        Http().SendMsg("order/mycard", null);
    }
}
