using System;
using System.Collections;
using System.Collections.Generic;
using System.ComponentModel;
using System.Reflection;
using UnityEngine;
using LitJson;
using UI;
using Client.Data;
using Net.Data;

/// <summary>
/// Client state shared by the screens: the server, the login, the stage being played, the last
/// screen, and small helpers for tips and icons.
/// </summary>
public class GameData
{
    static GameData s_ins;

    public static GameData Ins
    {
        get
        {
            if (s_ins == null)
            {
                s_ins = new GameData();
            }
            return s_ins;
        }
    }

    #region 场景

    public static string DefSceneName = "Login";        // 登录场景
    public static string MainSceneName = "Main";        // 主场景
    public static string SeaWaySceneName = "SeaWay";    // 大航海场景
    public static string CallSceneName = "Call";        // 召唤场景

    /// <summary>
    /// The screen recorded as current for the back stack (Game.SwitchPanel).
    /// </summary>
    public static PanelID m_panelId = PanelID.Null;
    /// <summary>
    /// The screen last asked for through Game.SwitchPanel, shown or hidden.
    /// </summary>
    public static PanelID m_curPanelId = PanelID.Null;

    public EnumType.SceneTypeEnum SceneTypeEnum;
    public Camera m_mainCamera;
    public bool IsMainScene;

    #endregion

    #region 服务器与登录

    /// <summary>
    /// The game server's address (Game's URL, or the chosen server's).
    /// </summary>
    public string hostURL;
    public bool isOpenSdk;
    public bool isOpenMol;
    public bool isServerInit;
    public ChannelInfo channelInfo;
    public JsonData _jsonData;
    /// <summary>
    /// The client's version, compared with a server's MinAPKVer.
    /// </summary>
    public int version = 1;
    public int fromId;
    public bool IsStartGame;
    public bool IsFirstLogin;
    public Dictionary<string, string> mGooglePayOrders = new Dictionary<string, string>();

    public static string m_HostServerURL;
    public static string m_Ext;
    public static string m_serverId;
    public static string m_serverName;
    public static string m_loginUid;
    public static string m_Keysum;
    public static int m_frameId;
    public static int m_channelId;

    #endregion

    #region 设置

    public bool canMusicPlay = true;
    public bool canSoundPlay = true;

    #endregion

    #region 关卡

    public int currentInsanceId;
    public int currentInsanceChapter;
    public int currentInstanceStep;
    public int currentInstanceSweepCount;
    /// <summary>
    /// The kind of stage (InstanceType: 0 normal, 1 elite).
    /// </summary>
    public int mCurrentInstanceType;
    public bool battleIsSuccess;
    /// <summary>
    /// -2 when the stage being fought had been cleared before, else the god animal unlock step
    /// (see CheckShowOpenAnimalSys).
    /// </summary>
    public int m_UnlockAnimalIndex;
    public List<Client.Data.Item> RewardItemId = new List<Client.Data.Item>();
    public List<object> TaskReward = new List<object>();
    public TeamUpdtaFromType m_TeamUpdteFrom;
    public bool m_isRefreshArenaTimes;

    /// <summary>
    /// Daily arena challenges and god animal attempts before VIP extras.
    /// </summary>
    public static int m_ArenaTimes = 5;
    public static int m_GodTimes = 2;

    #endregion

    #region 布阵

    /// <summary>
    /// The line-up being edited: seven slots of card ids (0 empty).
    /// </summary>
    public int[] m_gridTempArr = new int[7];
    public GameObject GridPressItem;
    public Vector3 MousePressPos;
    int[] mGridTuiJian = new int[0];

    /// <summary>
    /// Recommended cards of the stage instanceId (its BestHeros), read by
    /// Utils.CompareByHeroCards.
    /// </summary>
    public void SetGridTuiJian(int instanceId)
    {
        BattleClient.InstanceData data = Singleton<Table<BattleClient.InstanceData>>.me.GetById(instanceId);
        mGridTuiJian = data != null && data.BestHeros != null ? data.BestHeros : new int[0];
    }

    public bool IsGridTuiJian(int cardId)
    {
        return Array.IndexOf(mGridTuiJian, cardId) >= 0;
    }

    #endregion

    #region 恋爱

    public int CardId;
    public int LoveCardId;
    public int LoveGroupId;
    public int LoveDialogIndex;
    public int LoveLikeNum;
    public string LoveCoinNum;

    #endregion

    public static CallCardAnimationEvent callCardAni;

    /// <summary>
    /// Background sprite of each item quality (index quality - 1): quality 1 the plain one,
    /// quality q the numbered one q - 1.
    /// </summary>
    public static string[] m_BgQuality = new string[]
    {
        "itemquality/pinzhi_bg",
        "itemquality/pinzhi_bg01",
        "itemquality/pinzhi_bg02",
        "itemquality/pinzhi_bg03",
        "itemquality/pinzhi_bg04",
        "itemquality/pinzhi_bg05",
        "itemquality/pinzhi_bg06",
        "itemquality/pinzhi_bg07",
        "itemquality/pinzhi_bg08",
    };

    /// <summary>
    /// Background picture (UiBigPic/Shop) of each shop, by ShopType.
    /// </summary>
    public static string[] m_ShopBg = new string[]
    {
        ShopType.PuTong.ToString(),
        ShopType.JingJiChang.ToString(),
        ShopType.GongHui.ToString(),
        ShopType.YiJi.ToString(),
        ShopType.Seaway.ToString(),
        ShopType.GaoJi.ToString(),
    };

    /// <summary>
    /// A short tip. Every level looks the same on this client.
    /// </summary>
    public void ShowTips(string text, int level = 0)
    {
        PanelManage.me.ShowCommonTips(text, ErrorID.Def);
    }

    /// <summary>
    /// Opens the screen to buy stamina with diamonds.
    /// </summary>
    public void ShowVigourPanel()
    {
        Game.Ins.SwitchPanel(SwitchPanelType.SwitchOnlyPanel, PanelID.ChangeToVigour);
    }

    /// <summary>
    /// The name of an item type (its Description).
    /// </summary>
    public string GetDesc(Enum value)
    {
        FieldInfo field = value.GetType().GetField(value.ToString());
        if (field != null)
        {
            object[] attrs = field.GetCustomAttributes(typeof(DescriptionAttribute), false);
            if (attrs.Length > 0)
            {
                return ((DescriptionAttribute)attrs[0]).Description;
            }
        }
        return value.ToString();
    }

    /// <summary>
    /// The colour of an equipment quality: white, green, blue, purple, orange.
    /// </summary>
    public Color GetColor(int quality)
    {
        switch (quality)
        {
            case 2:
                return new Color(36f / 255f, 174f / 255f, 66f / 255f, 1f);
            case 3:
                return new Color(28f / 255f, 85f / 255f, 221f / 255f, 1f);
            case 4:
                return new Color(183f / 255f, 37f / 255f, 170f / 255f, 1f);
            case 5:
                return new Color(234f / 255f, 173f / 255f, 12f / 255f, 1f);
            default:
                return Color.white;
        }
    }

    /// <summary>
    /// The currency icon of a shop refresh: arena points, war points or guild coins for those
    /// shops' refreshes, diamonds otherwise.
    /// </summary>
    public string SetHuoBiIcon(SystemRefreshCostData data)
    {
        if (data == null)
        {
            return "ZuanShi01";
        }
        if (data.Id == (int)Deploy.MoneyType.ARENA_PLAFORM)
        {
            return "JingJiChangJiFen01";
        }
        if (data.Id == (int)SystemRefreshEnum.CRUSADESHOP)
        {
            return "ZhanZhengJiFen01";
        }
        if (data.Id == (int)SystemRefreshEnum.LABOURSHOP)
        {
            return "GongHuiBi01";
        }
        return "ZuanShi01";
    }

    /// <summary>
    /// After a won stage: the god animal egg fills by tenths over the stages of the chapter that
    /// ends at the stage unlocking the god animal instance. Returns the step reached (0..10) the
    /// first time a stage of that chapter is cleared, else -1.
    /// </summary>
    public int CheckShowOpenAnimalSys()
    {
        if (m_UnlockAnimalIndex == -2)
        {
            return -1;
        }
        SystemUnlockData unlock = Singleton<Table<SystemUnlockData>>.me.GetById((int)SystemUnlockType.GodInstanceOpen);
        if (unlock == null || unlock.NeedPassId <= 0)
        {
            return -1;
        }
        if (currentInsanceId / 100 != unlock.NeedPassId / 100 || currentInsanceId > unlock.NeedPassId)
        {
            return -1;
        }
        m_UnlockAnimalIndex = Mathf.Min(currentInsanceId % 100, 10);
        return m_UnlockAnimalIndex;
    }

    /// <summary>
    /// Clears the mark every owned card carries in lists (Card.state).
    /// </summary>
    public void ResetCardState()
    {
        foreach (Client.Data.Card card in Singleton<CardList>.me.cards)
        {
            card.state = 0;
        }
    }
}
