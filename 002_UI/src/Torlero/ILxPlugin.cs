/*
 * Declares result codes and callback contracts for a payment and account SDK plugin. It holds
 * payment and user result enums with fixed explicit numbers, a plugin kind enum, and an interface
 * whose methods receive initialization, login, navigation, exit and purchase outcomes.
 */
using UnityEngine;

namespace Torlero
{
    /// <summary>
    /// Codes are set explicitly from 0 to 8, so kPaySuccess is also the enum's default value.
    /// </summary>
    public enum PayActionResultCode
    {
        kPaySuccess = 0,        ///< 充值成功

        kPayFail = 1,           ///< 充值失败

        kPayCancel = 2,         ///< 充值取消

        kPayNetworkError = 3,   ///< 充值网络异常

        kPayProductionInforIncomplete = 4,  ///< 充值信息不完整

        kPayInitSuccess = 5,    ///< 充值初始化成功

        kPayInitFail = 6,       ///< 充值初始化失败

        kPayNowPaying = 7,       ///< 充值正在进行中

        kPayRechargeSuccess = 8,       ///< 充值成功的话，弹出充值界面后取消

    };

    /// <summary>
    /// Codes run from 0 to 17 with explicit values, so the numbers stay the same if members are
    /// reordered.
    /// </summary>
    public enum UserResultCode
    {
        kInitSuccess = 0,       ///< 初始化SDK成功回调

        kInitFail = 1,          ///< 初始化SDK失败回调

        kLoginSuccess = 2,      ///< 登录成功回调

        kLoginNetworkError = 3, ///< 登录网络错误回调

        kLoginNoNeed = 4,       ///< 登录时无需回调

        kLoginFail = 5,         ///< 登录失败回调

        kLoginCancel = 6,       ///< 登录取消回调

        kLogoutSuccess = 7,     ///< 登出成功回调

        kLogoutFail = 8,        ///< 登出失败回调

        kPlatformEnter = 9,     ///< 进入平台回调

        kPlatformBack = 10,     ///< 回到游戏回调

        kPausePage = 11,        ///< 游戏运行过程中发起暂停游戏时回调，游戏可以在回调结果码中通过暂停页面包含需要切换游戏角色的内容绑定按钮事件

        kExitPage = 12,         ///< 退出设置回调结果码，退出页面方法 callback_id 参数返回给游戏退出回调中的结果值，游戏直接按回调结果码为处理

        kAntiAddictionQuery = 13,   ///< 防沉迷查询回调

        kRealNameRegister = 14, ///< 实名注册回调

        kAccountSwitchSuccess = 15,     ///< 切换账号成功回调

        kAccountSwitchFail = 16,        ///< 切换账号失败回调


        kOpenShop = 17,  //渠道责兆广告


    };

    /// <summary>
    /// No member is 0, so default(LxPluginType) matches neither IAP nor User.
    /// </summary>
    public enum LxPluginType
    {
        IAP = 1, //sdk->unity 支付
        User = 2, //sdk->unity 账号系统
    };

    public interface LxPluginIResult
    {
        /// <summary>
        /// 初始化失败
        /// </summary>
        void initFail();

        void LoginSuccess(string result);

        void returnToMain();

        void exitApp();

        /// <summary>
        /// All three purchase callbacks take the server order ID as a string, so each outcome can
        /// be tied to a specific order.
        /// </summary>
        void purchaseSucess(string serverOrderID);      
        void purchaseFailed(string serverOrderID);        
        void purchaseCannel(string serverOrderID);
    }

}
