using System;
using System.Collections;
using System.Collections.Generic;
using System.Reflection;
using System.Security.Cryptography;
using System.Text;
using System.Text.RegularExpressions;
using UnityEngine;
using Client.Data;
using Net.Data;
using UI;

/// <summary>
/// Helpers shared by the screens: reward items, time texts, bit flags of the guide and of claimed
/// rewards, list orders, strings, and object copies.
/// </summary>
public static class Utils
{
    #region 物品

    /// <summary>
    /// A client-side item for an amount of a currency (coins, diamonds, points): id is its icon
    /// id (IconType), itemType 10000 for coins and points, 10001 for diamonds.
    /// </summary>
    public static Client.Data.Item CreateClientItem(int count, int id, string name, string icon, int itemType, bool showName = true)
    {
        ItemData data = new ItemData();
        data.Id = id;
        data.Name = name;
        data.Icon = icon;
        data.ItemType = itemType;
        data.Quality = UpdateCoinOrDiamondQuality(itemType, count, id);
        Client.Data.Item item = new Client.Data.Item();
        item.item = data;
        item.count = count;
        item.ShowName = showName;
        return item;
    }

    /// <summary>
    /// The item of a table reward {kind (AwardType), item id, amount}; null for an empty slot
    /// (amount 0 or kind -1) or an unknown kind.
    /// </summary>
    public static Client.Data.Item RewardItem(int[] reward)
    {
        if (reward == null || reward.Length < 3 || reward[2] == 0 || reward[0] == -1)
        {
            return null;
        }
        Client.Data.Item item = null;
        switch (reward[0])
        {
            case (int)AwardType.Coin:
                item = CreateClientItem(reward[2], (int)IconType.Coin, StringManager.me.GetById(StringIndex.Name577), "JinBi01", 10000, true);
                break;
            case (int)AwardType.Diamond:
                item = CreateClientItem(reward[2], (int)IconType.Diamond, StringManager.me.GetById(StringIndex.Name578), "ZuanShi01", 10001, true);
                break;
            case (int)AwardType.Arena:
                item = CreateClientItem(reward[2], (int)IconType.Arena, StringManager.me.GetById(StringIndex.Name586), "JingJiChangJiFen01", 10000, true);
                break;
            case (int)AwardType.GuildScore:
                item = CreateClientItem(reward[2], (int)IconType.Guild, StringManager.me.GetById(StringIndex.Name587), "GongHuiBi01", 10000, true);
                break;
            case (int)AwardType.AwardScore:
                item = CreateClientItem(reward[2], (int)IconType.AwardScore, StringManager.me.GetById(StringIndex.Name588), "ZhanZhengJiFen01", 10000, false);
                break;
            case (int)AwardType.NavyBattleScore:
                item = CreateClientItem(reward[2], (int)IconType.NavyBattle, StringManager.me.GetById(StringIndex.Name583), "HangHaiBi01", 10000, false);
                break;
            case (int)AwardType.Alchemy:
                item = CreateClientItem(reward[2], (int)IconType.AwardScore, StringManager.me.GetById(StringIndex.Name581), "100001", 10000, true);
                break;
            case (int)AwardType.Card:
                item = new Client.Data.Item();
                item.item = Table<ItemData>.me.GetById(reward[1]);
                item.count = 1;
                item.IsCard = true;
                item.ShowName = true;
                break;
            case (int)AwardType.Equip:
                item = new Client.Data.Item();
                item.item = Table<ItemData>.me.GetById(reward[1]);
                item.count = -1;
                item.ShowName = true;
                break;
            case (int)AwardType.Material:
                item = new Client.Data.Item();
                item.item = Table<ItemData>.me.GetById(reward[1]);
                item.count = reward[2];
                item.ShowName = true;
                break;
        }
        return item;
    }

    /// <summary>
    /// Adds item to list. Unless asNew, an entry for the same item (same id, not a card or an
    /// equipment piece) takes the amount instead of a second entry.
    /// </summary>
    public static void AddToArrayList<T>(T item, List<T> list, bool asNew = false) where T : Client.Data.Item
    {
        if (item == null || list == null)
        {
            return;
        }
        if (!asNew && item.item != null && !item.IsCard && !(item is Client.Data.Equip))
        {
            for (int i = 0; i < list.Count; i++)
            {
                Client.Data.Item old = list[i];
                if (old != null && old.item != null && old.item.Id == item.item.Id && !old.IsCard && !(old is Client.Data.Equip))
                {
                    old.count += item.count;
                    return;
                }
            }
        }
        list.Add(item);
    }

    static readonly int[] s_coinQuality = new int[] { 0, 10000, 50000, 200000, 1000000 };
    static readonly int[] s_diamondQuality = new int[] { 0, 50, 200, 1000, 5000 };

    /// <summary>
    /// The quality (1..5) a coin or diamond amount is shown with: the more, the higher. Other items
    /// keep their table quality (1 when the item is not in the table).
    /// </summary>
    public static int UpdateCoinOrDiamondQuality(int itemType, int count, int id = 0)
    {
        int[] steps = null;
        if (itemType == 10000)
        {
            steps = s_coinQuality;
        }
        else if (itemType == 10001)
        {
            steps = s_diamondQuality;
        }
        if (steps == null)
        {
            ItemData data = id != 0 ? Table<ItemData>.me.GetById(id) : null;
            return data != null && data.Quality > 0 ? data.Quality : 1;
        }
        int quality = 1;
        for (int i = 1; i < steps.Length; i++)
        {
            if (count >= steps[i])
            {
                quality = i + 1;
            }
        }
        return quality;
    }

    /// <summary>
    /// The card's picture: the fostered one once the card has been fostered. withPath gives the
    /// Resources path of the big picture ("Cards/...") instead of the sprite name.
    /// </summary>
    public static string GetCard2DFigurelName(int cardId, CardFoster foster = null, bool withPath = false)
    {
        CardTableData data = Table<CardTableData>.me.GetById(cardId);
        if (data == null)
        {
            return string.Empty;
        }
        string figure = foster != null && foster.Level > 0 ? data.Foster2DFigure : data.Card2DFigure;
        return withPath ? "Cards/" + figure : figure;
    }

    /// <summary>
    /// The sprite of a head: a card's picture, or the default head's own.
    /// </summary>
    public static string GetHead2DName(int headId)
    {
        CardTableData data = Table<CardTableData>.me.GetById(headId);
        return data != null ? data.Card2DFigure : "C0000";
    }

    public static string GetHeadName(int headPort)
    {
        return GetHead2DName(headPort);
    }

    /// <summary>
    /// The name shown in the danger warning of a boss.
    /// </summary>
    public static string GetShowDangerString(int roleId)
    {
        CardTableData data = Table<CardTableData>.me.GetById(roleId);
        return data != null ? data.CardName : string.Empty;
    }

    #endregion

    #region 时间

    /// <summary>
    /// The local time of a server time (seconds since 1970, as text).
    /// </summary>
    public static DateTime GetTime(string seconds)
    {
        long value = long.Parse(seconds);
        return new DateTime(1970, 1, 1, 0, 0, 0, DateTimeKind.Utc).AddSeconds(value).ToLocalTime();
    }

    /// <summary>
    /// "D天HH:MM:SS"; 0 and below give "0天00:00:00".
    /// </summary>
    public static string GetTimeActivity(long seconds)
    {
        if (seconds < 0)
        {
            seconds = 0;
        }
        long days = seconds / 86400;
        long rest = seconds % 86400;
        return days + "天" + string.Format("{0:D2}:{1:D2}:{2:D2}", rest / 3600, rest % 3600 / 60, rest % 60);
    }

    /// <summary>
    /// "HH:MM:SS", the hours not limited to a day (50 hours give "50:00:00").
    /// </summary>
    public static string GetTimeDiffFormatString(long seconds)
    {
        if (seconds < 0)
        {
            seconds = 0;
        }
        return string.Format("{0:D2}:{1:D2}:{2:D2}", seconds / 3600, seconds % 3600 / 60, seconds % 60);
    }

    /// <summary>
    /// The time in Chinese units from the largest one present: "1小时2分3秒", "2分3秒", "3秒".
    /// </summary>
    public static string GetTimeDiffFormatStringChina(long seconds)
    {
        if (seconds < 0)
        {
            seconds = 0;
        }
        long hours = seconds / 3600;
        long minutes = seconds % 3600 / 60;
        long secs = seconds % 60;
        if (hours > 0)
        {
            return hours + "小时" + minutes + "分" + secs + "秒";
        }
        if (minutes > 0)
        {
            return minutes + "分" + secs + "秒";
        }
        return secs + "秒";
    }

    /// <summary>
    /// A sea-route countdown: "MM:SS", with the hours in front once there are any.
    /// </summary>
    public static string GetTimeSeawayTime(long seconds)
    {
        if (seconds < 0)
        {
            seconds = 0;
        }
        if (seconds >= 3600)
        {
            return GetTimeDiffFormatString(seconds);
        }
        return string.Format("{0:D2}:{1:D2}", seconds / 60, seconds % 60);
    }

    /// <summary>
    /// A sea-route countdown in Chinese units ("5分30秒").
    /// </summary>
    public static string GetTimeSeawayTime1(long seconds)
    {
        return GetTimeDiffFormatStringChina(seconds);
    }

    #endregion

    #region 标志位

    /// <summary>
    /// Bit index of value (bit 0 the lowest).
    /// </summary>
    public static bool getBitValue(int index, int value)
    {
        if (index < 0 || index > 31)
        {
            return false;
        }
        return ((value >> index) & 1) != 0;
    }

    public static bool getGuideCommonValue(int index, int value)
    {
        return getBitValue(index, value);
    }

    /// <summary>
    /// value with bit index set.
    /// </summary>
    public static int setGuideCommonValue(int index, int value)
    {
        if (index < 0 || index > 31)
        {
            return value;
        }
        return value | (1 << index);
    }

    /// <summary>
    /// Whether the one-time guide hint index has been shown (the player's Guide.Separate bits).
    /// </summary>
    public static bool getGuideValue(int index)
    {
        return getBitValue(index, Singleton<UserData>.me.player.Guide.Separate);
    }

    /// <summary>
    /// Marks the one-time guide hint index as shown; GuideManager.SendToSeverSave saves it.
    /// </summary>
    public static void setGuideValue(int index)
    {
        GuideData guide = Singleton<UserData>.me.player.Guide;
        guide.Separate = setGuideCommonValue(index, guide.Separate);
    }

    #endregion

    #region 排序

    /// <summary>
    /// Reward tiers: claimable first, then not reached, then claimed.
    /// </summary>
    static int RewardRank(int need, int count, int id, uint bit)
    {
        if (count < need)
        {
            return 1;
        }
        return getBitValue(id, (int)bit) ? 2 : 0;
    }

    static int CompareReward(int needA, int idA, int needB, int idB, RewardRecord record)
    {
        int count = record != null ? record.Count : 0;
        uint bit = record != null ? record.Bit : 0;
        int result = RewardRank(needA, count, idA, bit).CompareTo(RewardRank(needB, count, idB, bit));
        if (result == 0)
        {
            result = needA.CompareTo(needB);
        }
        return result != 0 ? result : idA.CompareTo(idB);
    }

    public static int CompareByDiamRoll(DiamondRollRewardData a, DiamondRollRewardData b)
    {
        return CompareReward(a.Count, a.Id, b.Count, b.Id, Singleton<UserData>.me.player.Event.DiamRoll);
    }

    public static int CompareByUseDiam(UseDiamondRewardData a, UseDiamondRewardData b)
    {
        return CompareReward(a.NeedDiamond, a.Id, b.NeedDiamond, b.Id, Singleton<UserData>.me.player.Event.UseDiam);
    }

    public static int CompareByUseCoin(UseCoinRewardData a, UseCoinRewardData b)
    {
        return CompareReward(a.NeedCoin, a.Id, b.NeedCoin, b.Id, Singleton<UserData>.me.player.Event.UseCoin);
    }

    public static int CompareByRechargeDiam(RechargeRewardData a, RechargeRewardData b)
    {
        return CompareReward(a.NeedDiamond, a.Id, b.NeedDiamond, b.Id, Singleton<UserData>.me.player.Event.AllCharge);
    }

    public static int CompareByCFUseCoin(ConsumGift a, ConsumGift b)
    {
        return CompareReward(a.Count, a.Id, b.Count, b.Id, Singleton<UserData>.me.player.Event.CnfUseCoin);
    }

    public static int CompareByCFRechargeDia(ConsumGift a, ConsumGift b)
    {
        return CompareReward(a.Count, a.Id, b.Count, b.Id, Singleton<UserData>.me.player.Event.CnfRecharge);
    }

    /// <summary>
    /// Recommendation rewards by the diamonds they need.
    /// </summary>
    public static int CompareByRecReward(RecommendRewardData a, RecommendRewardData b)
    {
        return a.Diamond.CompareTo(b.Diamond);
    }

    public static int CompareByLogin7Data(Login7DayData a, Login7DayData b)
    {
        return a.Days.CompareTo(b.Days);
    }

    /// <summary>
    /// Power rewards: unclaimed before claimed (FPRewards), each by their starting power.
    /// </summary>
    public static int CompareByZhanLi(EventFpData a, EventFpData b)
    {
        Dictionary<int, int> claimed = Singleton<UserData>.me.player.Event.FPRewards;
        bool ca = claimed != null && claimed.ContainsKey(a.Id) && claimed[a.Id] == 1;
        bool cb = claimed != null && claimed.ContainsKey(b.Id) && claimed[b.Id] == 1;
        if (ca != cb)
        {
            return ca ? 1 : -1;
        }
        return CompareByZhanLi1(a, b);
    }

    /// <summary>
    /// Rank rewards from the first place down.
    /// </summary>
    public static int CompareByZhanLi1(EventFpData a, EventFpData b)
    {
        int result = a.StartPoint.CompareTo(b.StartPoint);
        return result != 0 ? result : a.Id.CompareTo(b.Id);
    }

    public static int CompareByActivity(MEventData a, MEventData b)
    {
        int result = a.mData.DisplayOrder.CompareTo(b.mData.DisplayOrder);
        return result != 0 ? result : a.mData.Id.CompareTo(b.mData.Id);
    }

    public static int CompareBySystemUnlock(SystemUnlockData a, SystemUnlockData b)
    {
        int result = a.NeedLevel.CompareTo(b.NeedLevel);
        return result != 0 ? result : a.Id.CompareTo(b.Id);
    }

    /// <summary>
    /// Quests: finished (state 1) first, then in progress, then the rest, each by id.
    /// </summary>
    public static int CompareByFinish(Client.Data.Quest a, Client.Data.Quest b)
    {
        int result = a.state.CompareTo(b.state);
        return result != 0 ? result : a.data.Id.CompareTo(b.data.Id);
    }

    /// <summary>
    /// Mails: unread first, then the newest.
    /// </summary>
    public static int CompareByMails(MailData a, MailData b)
    {
        int result = a.IsRead.CompareTo(b.IsRead);
        return result != 0 ? result : b.SendTime.CompareTo(a.SendTime);
    }

    public static int CompareChatByTime(ChatData a, ChatData b)
    {
        return a.Timestamp.CompareTo(b.Timestamp);
    }

    /// <summary>
    /// Servers by the last login, the latest first.
    /// </summary>
    public static int CompareByTimeStamp(StateInfo a, StateInfo b)
    {
        return b.LastLoginTime.CompareTo(a.LastLoginTime);
    }

    /// <summary>
    /// Arena records, the newest first.
    /// </summary>
    public static int CompareByRecorddata(Net.Data.ArenaLogItem a, Net.Data.ArenaLogItem b)
    {
        return b.Time.CompareTo(a.Time);
    }

    public static int SeawayLog(Net.Data.SeawayLog a, Net.Data.SeawayLog b)
    {
        return b.Time.CompareTo(a.Time);
    }

    public static int CompareBySeverTime(LabourInstanceOrder a, LabourInstanceOrder b)
    {
        return b.ReceiveTime.CompareTo(a.ReceiveTime);
    }

    /// <summary>
    /// Arena rivals by their place.
    /// </summary>
    public static int CompareByTopdata(TopData a, TopData b)
    {
        return a.Position.CompareTo(b.Position);
    }

    /// <summary>
    /// Tower ranking: the furthest first, then the most stars, then the most power.
    /// </summary>
    public static int CompareByTowerTopData(TowerTopData a, TowerTopData b)
    {
        int result = b.Progress.CompareTo(a.Progress);
        if (result == 0)
        {
            result = b.Star.CompareTo(a.Star);
        }
        return result != 0 ? result : b.FP.CompareTo(a.FP);
    }

    public static int CompareByLabourInsDamage(DamageData a, DamageData b)
    {
        return b.damage.CompareTo(a.damage);
    }

    public static int SeawayLabour(SeawayGuard a, SeawayGuard b)
    {
        return b.FP.CompareTo(a.FP);
    }

    public static int fubenid(int a, int b)
    {
        return a.CompareTo(b);
    }

    /// <summary>
    /// Heroes for a line-up: the stage's recommended ones first (GameData.SetGridTuiJian), then
    /// by power.
    /// </summary>
    public static int CompareByHeroCards(Client.Data.Card a, Client.Data.Card b)
    {
        bool ta = GameData.Ins.IsGridTuiJian(a.data.Id);
        bool tb = GameData.Ins.IsGridTuiJian(b.data.Id);
        if (ta != tb)
        {
            return ta ? -1 : 1;
        }
        return CompareByHeroCardsFp(a, b);
    }

    public static int CompareByHeroCardsFp(Client.Data.Card a, Client.Data.Card b)
    {
        int result = b.card.Fp.CompareTo(a.card.Fp);
        return result != 0 ? result : a.data.Id.CompareTo(b.data.Id);
    }

    /// <summary>
    /// God animals: the highest level first, then the most stars.
    /// </summary>
    public static int CompareByGodCards(Client.Data.Card a, Client.Data.Card b)
    {
        int result = b.card.Level.CompareTo(a.card.Level);
        if (result == 0)
        {
            result = b.card.Star.CompareTo(a.card.Star);
        }
        return result != 0 ? result : a.data.Id.CompareTo(b.data.Id);
    }

    /// <summary>
    /// Hero fragments: the nearest to a whole hero first.
    /// </summary>
    public static int CompareProgressByCardId(Client.Data.Card a, Client.Data.Card b)
    {
        int result = b.m_progress.CompareTo(a.m_progress);
        return result != 0 ? result : a.data.Id.CompareTo(b.data.Id);
    }

    /// <summary>
    /// Equipment, the best (Fp: quality, stars, level) first.
    /// </summary>
    public static int CompareByEquip(Client.Data.Equip a, Client.Data.Equip b)
    {
        return b.Fp.CompareTo(a.Fp);
    }

    public static int CompareTheEquipChange(Client.Data.Equip a, Client.Data.Equip b)
    {
        return CompareByEquip(a, b);
    }

    public static int BagEquipChange(Client.Data.Item a, Client.Data.Item b)
    {
        Client.Data.Equip ea = a as Client.Data.Equip;
        Client.Data.Equip eb = b as Client.Data.Equip;
        if (ea != null && eb != null)
        {
            return CompareByEquip(ea, eb);
        }
        return BagSort(a, b);
    }

    /// <summary>
    /// Bag items by quality, the best first, then by id.
    /// </summary>
    public static int BagSort(Client.Data.Item a, Client.Data.Item b)
    {
        int result = b.item.Quality.CompareTo(a.item.Quality);
        return result != 0 ? result : a.item.Id.CompareTo(b.item.Id);
    }

    public static int EquipPicec(Client.Data.Item a, Client.Data.Item b)
    {
        return BagSort(a, b);
    }

    /// <summary>
    /// The equipment catalogue by quality, the best first, then by kind and id.
    /// </summary>
    public static int EquipChaXun(EquipmentData a, EquipmentData b)
    {
        int result = b.Quality.CompareTo(a.Quality);
        if (result == 0)
        {
            result = a.Type.CompareTo(b.Type);
        }
        return result != 0 ? result : a.Id.CompareTo(b.Id);
    }

    #endregion

    #region 字符串

    static readonly string[] s_chineseDigits = new string[] { "零", "一", "二", "三", "四", "五", "六", "七", "八", "九" };

    /// <summary>
    /// A number (0..99, as text such as "03") in Chinese numerals: "三", "十二", "二十".
    /// </summary>
    public static string ConvertToChinese(string number)
    {
        int value;
        if (!int.TryParse(number, out value) || value < 0)
        {
            return number;
        }
        if (value < 10)
        {
            return s_chineseDigits[value];
        }
        if (value < 100)
        {
            string tens = value / 10 == 1 ? string.Empty : s_chineseDigits[value / 10];
            string ones = value % 10 == 0 ? string.Empty : s_chineseDigits[value % 10];
            return tens + "十" + ones;
        }
        return number;
    }

    public static string StringAdd(params string[] parts)
    {
        return string.Concat(parts);
    }

    public static string RegexReplace(string input, string pattern, string replacement)
    {
        return Regex.Replace(input, pattern, replacement);
    }

    public static bool isInterger(string text)
    {
        return !string.IsNullOrEmpty(text) && Regex.IsMatch(text, "^[0-9]+$");
    }

    public static bool isIntergerOrLetter(string text)
    {
        return !string.IsNullOrEmpty(text) && Regex.IsMatch(text, "^[0-9A-Za-z]+$");
    }

    public static bool HasChinese(string text)
    {
        return !string.IsNullOrEmpty(text) && Regex.IsMatch(text, "[\u4e00-\u9fa5]");
    }

    /// <summary>
    /// The SHA-1 of the text's UTF-8 bytes, as lower-case hex.
    /// </summary>
    public static string SHA1HashStringForUTF8String(string text)
    {
        using (SHA1 sha1 = SHA1.Create())
        {
            byte[] hash = sha1.ComputeHash(Encoding.UTF8.GetBytes(text));
            StringBuilder sb = new StringBuilder(hash.Length * 2);
            foreach (byte b in hash)
            {
                sb.Append(b.ToString("x2"));
            }
            return sb.ToString();
        }
    }

    #endregion

    #region 对象

    /// <summary>
    /// The component T of go, added when it has none.
    /// </summary>
    public static T getComponentSingleton<T>(GameObject go) where T : Component
    {
        T component = go.GetComponent<T>();
        if (component == null)
        {
            component = go.AddComponent<T>();
        }
        return component;
    }

    /// <summary>
    /// The first object named name at any depth under parent, or null.
    /// </summary>
    public static GameObject FindGameObjectInChildren(string name, Transform parent)
    {
        if (parent == null)
        {
            return null;
        }
        foreach (Transform child in parent)
        {
            if (child.name == name)
            {
                return child.gameObject;
            }
            GameObject found = FindGameObjectInChildren(name, child);
            if (found != null)
            {
                return found;
            }
        }
        return null;
    }

    /// <summary>
    /// A whole in [min, max), as Unity's Random.Range.
    /// </summary>
    public static int RandomUnity(int min, int max)
    {
        return UnityEngine.Random.Range(min, max);
    }

    /// <summary>
    /// A deep copy: the object and everything it holds (arrays, lists, dictionaries, objects)
    /// copied field by field; strings and other immutable values are shared.
    /// </summary>
    public static object DeepCopy(object source)
    {
        return Copy(source, new Dictionary<object, object>(ReferenceEqualityComparer.Instance));
    }

    static object Copy(object source, Dictionary<object, object> copied)
    {
        if (source == null)
        {
            return null;
        }
        Type type = source.GetType();
        if (type.IsPrimitive || type.IsEnum || source is string || source is decimal || source is Delegate || source is UnityEngine.Object)
        {
            return source;
        }
        object done;
        if (!type.IsValueType && copied.TryGetValue(source, out done))
        {
            return done;
        }
        Array array = source as Array;
        if (array != null)
        {
            Array arrayCopy = (Array)array.Clone();
            copied[source] = arrayCopy;
            int[] index = new int[array.Rank];
            CopyElements(array, arrayCopy, 0, index, copied);
            return arrayCopy;
        }
        object copy = MemberwiseCopy(source);
        if (!type.IsValueType)
        {
            copied[source] = copy;
        }
        for (Type t = type; t != null && t != typeof(object); t = t.BaseType)
        {
            foreach (FieldInfo field in t.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
            {
                field.SetValue(copy, Copy(field.GetValue(source), copied));
            }
        }
        return copy;
    }

    static void CopyElements(Array from, Array to, int dimension, int[] index, Dictionary<object, object> copied)
    {
        for (int i = from.GetLowerBound(dimension); i <= from.GetUpperBound(dimension); i++)
        {
            index[dimension] = i;
            if (dimension + 1 < from.Rank)
            {
                CopyElements(from, to, dimension + 1, index, copied);
            }
            else
            {
                to.SetValue(Copy(from.GetValue(index), copied), index);
            }
        }
    }

    static readonly MethodInfo s_memberwiseClone = typeof(object).GetMethod("MemberwiseClone", BindingFlags.Instance | BindingFlags.NonPublic);

    static object MemberwiseCopy(object source)
    {
        return s_memberwiseClone.Invoke(source, null);
    }

    #endregion
}
