/*
 * Loads the game's data tables at startup as one coroutine, announces progress through events, and
 * declares plain subclasses of Table<T> for many of the row types. TableManager.Init starts with
 * ProcessVersionInfo. When ResourceLoadConfig reports that bundles are in use, that step starts
 * the VersionResourceCtrl and polls it until it reports its end. Init then hands each Table<T>
 * DeSerializeNow call to Game.Ins.starupStartCoroutine in a fixed order and sends LoadCsvProgress
 * after each one. After the tables it runs LoginResPreLoad's preload, saves the version file and
 * sends LoadCsvComplete. The subclasses below only forward to the base constructor and add no
 * members.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

/// <summary>
/// Holds the version controller used during startup, while all loading work sits in Init. Init does
/// nothing until its enumerator is driven, for example by a coroutine runner, so calling it without
/// driving the result loads nothing and sends no events.
/// </summary>
public class TableManager : Singleton< TableManager >
{
    bool                        m_bIsUseBundle = true;


    /// <summary>
    /// Created together with the manager and touched only by ProcessVersionInfo, which calls
    /// StartUp and then polls IsEnd. Running ProcessVersionInfo a second time with bundles in use
    /// calls StartUp again on this same instance.
    /// </summary>
    VersionResourceCtrl         m_VersionCtrl = new VersionResourceCtrl();


    /// <summary>
    /// Empty constructor: the only setup is the m_VersionCtrl initializer above, so nothing else
    /// has to run before Init.
    /// </summary>
    public TableManager()
    {
    }

    /// <summary>
    /// Yields once per step, so each step is handed out only after the previous yield has been
    /// resumed, and the listed order is the load order. It sends exactly one LoadCsvProgress per
    /// table, 84 in all, and none for ProcessVersionInfo or the preload. For example, a listener
    /// turning the count into a fraction would show 21 / 84 = 25% after the 21st event, and only
    /// LoadCsvComplete follows the 84th. If any step never finishes, the remaining tables, the
    /// preload and the complete event never happen.
    /// </summary>
    public IEnumerator Init()
    {
        // Runs first so the version step has finished before the first DeSerializeNow call. That
        // step does real work only when IsUseBundle is true.
        yield return Game.Ins.starupStartCoroutine(ProcessVersionInfo());
        // Same pattern for every table: the name string goes to DeSerializeNow, the returned
        // enumerator goes to Game.Ins.starupStartCoroutine, its result is yielded, and then one
        // progress event is sent. When adding a table, add both lines together so the count stays
        // at one event per table.
        yield return Game.Ins.starupStartCoroutine(Table< CardTableData >.me.DeSerializeNow("Card"));
        // The payload is null, so the event only tells listeners that one more table step has
        // passed, not which table it was.
        ObserverEvent.SendEvent(SLG.eEventType.LoadCsvProgress, null);
        yield return Game.Ins.starupStartCoroutine(Table< CardBreakData >.me.DeSerializeNow("CardBreak"));
        ObserverEvent.SendEvent(SLG.eEventType.LoadCsvProgress, null);
        yield return Game.Ins.starupStartCoroutine(Table< CardFosterRequireData >.me.DeSerializeNow("CardFosterRequire"));
        ObserverEvent.SendEvent(SLG.eEventType.LoadCsvProgress, null);
        yield return Game.Ins.starupStartCoroutine(Table< CardFosterRuleData >.me.DeSerializeNow("CardFosterRule"));
        ObserverEvent.SendEvent(SLG.eEventType.LoadCsvProgress, null);
        yield return Game.Ins.starupStartCoroutine(Table< PassiveSkillTableData >.me.DeSerializeNow("PassiveSkill"));
        ObserverEvent.SendEvent(SLG.eEventType.LoadCsvProgress, null);
        yield return Game.Ins.starupStartCoroutine(Table< BuffTableData >.me.DeSerializeNow("Buff"));
        ObserverEvent.SendEvent(SLG.eEventType.LoadCsvProgress, null);
        // Row types from the BattleClient namespace are loaded in the same sequence as the others.
        // The name here is the lower-case "rolegroup", passed exactly as written.
        yield return Game.Ins.starupStartCoroutine(Table< BattleClient.RoleGroupData >.me.DeSerializeNow("rolegroup"));
        ObserverEvent.SendEvent(SLG.eEventType.LoadCsvProgress, null);
        yield return Game.Ins.starupStartCoroutine(Table< LevelData >.me.DeSerializeNow("Level"));
        ObserverEvent.SendEvent(SLG.eEventType.LoadCsvProgress, null);
        yield return Game.Ins.starupStartCoroutine(Table< CardQualityLevelData >.me.DeSerializeNow("CardQualityLevel"));
        ObserverEvent.SendEvent(SLG.eEventType.LoadCsvProgress, null);
        // The name string is not built from the type name: LevelCardData is loaded under
        // "CardLevel", and LevelAnimalData under "AnimalLevel" on the next step.
        yield return Game.Ins.starupStartCoroutine(Table< LevelCardData >.me.DeSerializeNow("CardLevel"));
        ObserverEvent.SendEvent(SLG.eEventType.LoadCsvProgress, null);
        yield return Game.Ins.starupStartCoroutine(Table< LevelAnimalData >.me.DeSerializeNow("AnimalLevel"));
        ObserverEvent.SendEvent(SLG.eEventType.LoadCsvProgress, null);
        yield return Game.Ins.starupStartCoroutine(Table< ItemData >.me.DeSerializeNow("Item"));
        ObserverEvent.SendEvent(SLG.eEventType.LoadCsvProgress, null);
        yield return Game.Ins.starupStartCoroutine(Table< InstanceChapterData >.me.DeSerializeNow("Chapter"));
        ObserverEvent.SendEvent(SLG.eEventType.LoadCsvProgress, null);
        yield return Game.Ins.starupStartCoroutine(Table< TaskData >.me.DeSerializeNow("Quest"));
        ObserverEvent.SendEvent(SLG.eEventType.LoadCsvProgress, null);
        yield return Game.Ins.starupStartCoroutine(Table< CardStarData >.me.DeSerializeNow("CardStarLevel"));
        ObserverEvent.SendEvent(SLG.eEventType.LoadCsvProgress, null);
        yield return Game.Ins.starupStartCoroutine(Table< ActivityData >.me.DeSerializeNow("Activity"));
        ObserverEvent.SendEvent(SLG.eEventType.LoadCsvProgress, null);
        yield return Game.Ins.starupStartCoroutine(Table< LoveTaskData >.me.DeSerializeNow("LoveTask"));
        ObserverEvent.SendEvent(SLG.eEventType.LoadCsvProgress, null);
        yield return Game.Ins.starupStartCoroutine(Table< EquipExpData >.me.DeSerializeNow("EquipExp"));
        ObserverEvent.SendEvent(SLG.eEventType.LoadCsvProgress, null);
        yield return Game.Ins.starupStartCoroutine(Table< EquipmentData >.me.DeSerializeNow("Equipment"));
        ObserverEvent.SendEvent(SLG.eEventType.LoadCsvProgress, null);
        yield return Game.Ins.starupStartCoroutine(Table< EquipStarLevelData >.me.DeSerializeNow("EquipStarLevel"));
        ObserverEvent.SendEvent(SLG.eEventType.LoadCsvProgress, null);
        yield return Game.Ins.starupStartCoroutine(Table< EquipmentSplitData >.me.DeSerializeNow("EquipmentSplit"));
        ObserverEvent.SendEvent(SLG.eEventType.LoadCsvProgress, null);
        yield return Game.Ins.starupStartCoroutine(Table< EquipEnhanceData >.me.DeSerializeNow("EquipEnhance"));
        ObserverEvent.SendEvent(SLG.eEventType.LoadCsvProgress, null);
        yield return Game.Ins.starupStartCoroutine(Table<EquipSuitData>.me.DeSerializeNow("EquipSuit"));
        ObserverEvent.SendEvent(SLG.eEventType.LoadCsvProgress, null);
        yield return Game.Ins.starupStartCoroutine(Table< DropItemData >.me.DeSerializeNow("DropItem"));
        ObserverEvent.SendEvent(SLG.eEventType.LoadCsvProgress, null);
        // Row type and name differ here too: Vigour2CoinData is loaded under "Diamond2Coin" and
        // VigourData under "Diamond2Vigour". To find which name a type uses, read the string, not
        // the type.
        yield return Game.Ins.starupStartCoroutine(Table< Vigour2CoinData >.me.DeSerializeNow("Diamond2Coin"));
        ObserverEvent.SendEvent(SLG.eEventType.LoadCsvProgress, null);
        yield return Game.Ins.starupStartCoroutine(Table< VigourData >.me.DeSerializeNow("Diamond2Vigour"));
        ObserverEvent.SendEvent(SLG.eEventType.LoadCsvProgress, null);
        // QCTBuffData is loaded under "TowerBuff", so searching for the type name alone will not
        // find the string.
        yield return Game.Ins.starupStartCoroutine(Table< QCTBuffData >.me.DeSerializeNow("TowerBuff"));
        ObserverEvent.SendEvent(SLG.eEventType.LoadCsvProgress, null);
        yield return Game.Ins.starupStartCoroutine(Table< ShopRuleData >.me.DeSerializeNow("ShopRule"));
        ObserverEvent.SendEvent(SLG.eEventType.LoadCsvProgress, null);
        yield return Game.Ins.starupStartCoroutine(Table< ShopLabourData >.me.DeSerializeNow("ShopLabour"));
        ObserverEvent.SendEvent(SLG.eEventType.LoadCsvProgress, null);
        yield return Game.Ins.starupStartCoroutine(Table< SkillLabourData >.me.DeSerializeNow("LabourSkill"));
        ObserverEvent.SendEvent(SLG.eEventType.LoadCsvProgress, null);
        yield return Game.Ins.starupStartCoroutine(Table< RandNickData >.me.DeSerializeNow("RandNick"));
        ObserverEvent.SendEvent(SLG.eEventType.LoadCsvProgress, null);
        yield return Game.Ins.starupStartCoroutine(Table< TalentTreeData >.me.DeSerializeNow("TalentTree"));
        ObserverEvent.SendEvent(SLG.eEventType.LoadCsvProgress, null);
        yield return Game.Ins.starupStartCoroutine(Table< TalentUpData >.me.DeSerializeNow("TalentUp"));
        ObserverEvent.SendEvent(SLG.eEventType.LoadCsvProgress, null);
        yield return Game.Ins.starupStartCoroutine(Table< LoveWorkTalkData >.me.DeSerializeNow("LoveWorkTalk"));
        ObserverEvent.SendEvent(SLG.eEventType.LoadCsvProgress, null);
        yield return Game.Ins.starupStartCoroutine(Table< BattleClient.InstanceData >.me.DeSerializeNow("Instance"));
        ObserverEvent.SendEvent(SLG.eEventType.LoadCsvProgress, null);
        yield return Game.Ins.starupStartCoroutine(Table< BattleClient.MonsterGroupData >.me.DeSerializeNow("MonsterGroup"));
        ObserverEvent.SendEvent(SLG.eEventType.LoadCsvProgress, null);
        yield return Game.Ins.starupStartCoroutine(Table< SceneConfigData >.me.DeSerializeNow("SceneConfig"));
        ObserverEvent.SendEvent(SLG.eEventType.LoadCsvProgress, null);
        yield return Game.Ins.starupStartCoroutine(Table< FWordData >.me.DeSerializeNow("FWord"));
        ObserverEvent.SendEvent(SLG.eEventType.LoadCsvProgress, null);
        yield return Game.Ins.starupStartCoroutine(Table< ArenaData >.me.DeSerializeNow("Arena"));
        ObserverEvent.SendEvent(SLG.eEventType.LoadCsvProgress, null);
        yield return Game.Ins.starupStartCoroutine(Table< SkillTableData >.me.DeSerializeNow("Skill"));
        ObserverEvent.SendEvent(SLG.eEventType.LoadCsvProgress, null);
        yield return Game.Ins.starupStartCoroutine(Table< SkillUpCoinData >.me.DeSerializeNow("SkillUpCoin"));
        ObserverEvent.SendEvent(SLG.eEventType.LoadCsvProgress, null);
        yield return Game.Ins.starupStartCoroutine(Table<TowerReward>.me.DeSerializeNow("TowerReward"));
        ObserverEvent.SendEvent(SLG.eEventType.LoadCsvProgress, null);
        yield return Game.Ins.starupStartCoroutine(Table< CoinRollItemData >.me.DeSerializeNow("CoinRollItem"));
        ObserverEvent.SendEvent(SLG.eEventType.LoadCsvProgress, null);
        yield return Game.Ins.starupStartCoroutine(Table< ModelConfig >.me.DeSerializeNow("ModelConfig"));
        ObserverEvent.SendEvent(SLG.eEventType.LoadCsvProgress, null);
        yield return Game.Ins.starupStartCoroutine(Table< DiamonRollItemData >.me.DeSerializeNow("DiamondRollItem"));
        ObserverEvent.SendEvent(SLG.eEventType.LoadCsvProgress, null);
        yield return Game.Ins.starupStartCoroutine(Table< GreetData >.me.DeSerializeNow("Greet"));
        ObserverEvent.SendEvent(SLG.eEventType.LoadCsvProgress, null);
        // Login7DayData is loaded under "EventSevenSign".
        yield return Game.Ins.starupStartCoroutine(Table< Login7DayData >.me.DeSerializeNow("EventSevenSign"));
        ObserverEvent.SendEvent(SLG.eEventType.LoadCsvProgress, null);
        yield return Game.Ins.starupStartCoroutine(Table< SystemUnlockData >.me.DeSerializeNow("SystemUnlock"));
        ObserverEvent.SendEvent(SLG.eEventType.LoadCsvProgress, null);
        yield return Game.Ins.starupStartCoroutine(Table< StarPrizeData >.me.DeSerializeNow("StarPrize"));
        ObserverEvent.SendEvent(SLG.eEventType.LoadCsvProgress, null);
        yield return Game.Ins.starupStartCoroutine(Table<UiLoadingTipsData>.me.DeSerializeNow("UiLoadingTips"));
        ObserverEvent.SendEvent(SLG.eEventType.LoadCsvProgress, null);
        // UiGrowthData is loaded under "GrowthFund".
        yield return Game.Ins.starupStartCoroutine(Table< UiGrowthData >.me.DeSerializeNow("GrowthFund"));  
        ObserverEvent.SendEvent(SLG.eEventType.LoadCsvProgress, null);
        yield return Game.Ins.starupStartCoroutine(Table< ProductData >.me.DeSerializeNow("Product"));
        ObserverEvent.SendEvent(SLG.eEventType.LoadCsvProgress, null);
        yield return Game.Ins.starupStartCoroutine(Table< OnlineData >.me.DeSerializeNow("OnlineReward"));
        ObserverEvent.SendEvent(SLG.eEventType.LoadCsvProgress, null);
        yield return Game.Ins.starupStartCoroutine(Table< VipLevelData >.me.DeSerializeNow("VipLevel"));
        ObserverEvent.SendEvent(SLG.eEventType.LoadCsvProgress, null);
        yield return Game.Ins.starupStartCoroutine(Table< BattleClient.FriendshipData >.me.DeSerializeNow("Friendship"));
        ObserverEvent.SendEvent(SLG.eEventType.LoadCsvProgress, null);
        yield return Game.Ins.starupStartCoroutine(Table< ComboData >.me.DeSerializeNow("Combo"));
        ObserverEvent.SendEvent(SLG.eEventType.LoadCsvProgress, null);
        // StringTableData is loaded after roughly three quarters of the list, so anything yielded
        // before this point runs before this table's step.
        yield return Game.Ins.starupStartCoroutine(Table< StringTableData >.me.DeSerializeNow("StringTable"));
        ObserverEvent.SendEvent(SLG.eEventType.LoadCsvProgress, null);
        yield return Game.Ins.starupStartCoroutine(Table< UseDiamondRewardData >.me.DeSerializeNow("UseDiamondReward"));
        ObserverEvent.SendEvent(SLG.eEventType.LoadCsvProgress, null);
        yield return Game.Ins.starupStartCoroutine(Table< UseCoinRewardData >.me.DeSerializeNow("UseCoinReward"));
        ObserverEvent.SendEvent(SLG.eEventType.LoadCsvProgress, null);
        yield return Game.Ins.starupStartCoroutine(Table< DiamondRollRewardData >.me.DeSerializeNow("DiamondRollReward"));
        ObserverEvent.SendEvent(SLG.eEventType.LoadCsvProgress, null);
        yield return Game.Ins.starupStartCoroutine(Table< EventFpData >.me.DeSerializeNow("EventFP"));
        ObserverEvent.SendEvent(SLG.eEventType.LoadCsvProgress, null);
        yield return Game.Ins.starupStartCoroutine(Table< DailyPayRewardData >.me.DeSerializeNow("DailyReward"));
        ObserverEvent.SendEvent(SLG.eEventType.LoadCsvProgress, null);
        yield return Game.Ins.starupStartCoroutine(Table< EventData >.me.DeSerializeNow("Event"));
        ObserverEvent.SendEvent(SLG.eEventType.LoadCsvProgress, null);
        yield return Game.Ins.starupStartCoroutine(Table< LimitData >.me.DeSerializeNow("LimitItem"));
        ObserverEvent.SendEvent(SLG.eEventType.LoadCsvProgress, null);
        yield return Game.Ins.starupStartCoroutine(Table< RecommendRewardData >.me.DeSerializeNow("RecommendReward"));
        ObserverEvent.SendEvent(SLG.eEventType.LoadCsvProgress, null);
        yield return Game.Ins.starupStartCoroutine(Table< LimitVipData >.me.DeSerializeNow("LimitItemVIP"));
        ObserverEvent.SendEvent(SLG.eEventType.LoadCsvProgress, null);
        yield return Game.Ins.starupStartCoroutine(Table< CarnivalData >.me.DeSerializeNow("CarnivalReward"));
        ObserverEvent.SendEvent(SLG.eEventType.LoadCsvProgress, null);
        yield return Game.Ins.starupStartCoroutine(Table< EquipCoinData >.me.DeSerializeNow("EquipCoin"));
        ObserverEvent.SendEvent(SLG.eEventType.LoadCsvProgress, null);
        yield return Game.Ins.starupStartCoroutine(Table<EquipOtherValueData>.me.DeSerializeNow("EquipOtherValue"));
        ObserverEvent.SendEvent(SLG.eEventType.LoadCsvProgress, null);
        yield return Game.Ins.starupStartCoroutine(Table<ClassesData>.me.DeSerializeNow("Classes"));
        ObserverEvent.SendEvent(SLG.eEventType.LoadCsvProgress, null);
        yield return Game.Ins.starupStartCoroutine(Table<KofRewardData>.me.DeSerializeNow("KofReward"));
        ObserverEvent.SendEvent(SLG.eEventType.LoadCsvProgress, null);
        yield return Game.Ins.starupStartCoroutine(Table<PursuitSkillData>.me.DeSerializeNow("PursuitSkill"));
        ObserverEvent.SendEvent(SLG.eEventType.LoadCsvProgress, null);
        // FrameTeamData is loaded under "TitleFrame".
        yield return Game.Ins.starupStartCoroutine(Table<FrameTeamData>.me.DeSerializeNow("TitleFrame"));
        ObserverEvent.SendEvent(SLG.eEventType.LoadCsvProgress, null);
        yield return Game.Ins.starupStartCoroutine(Table<SystemRefreshCostData>.me.DeSerializeNow("SystemRefreshCost"));
        ObserverEvent.SendEvent(SLG.eEventType.LoadCsvProgress, null);
        yield return Game.Ins.starupStartCoroutine(Table<LabourDamageRewardData>.me.DeSerializeNow("LabourDamageReward"));
        ObserverEvent.SendEvent(SLG.eEventType.LoadCsvProgress, null);
        // AnimationUpStarData is loaded under "TalentStar".
        yield return Game.Ins.starupStartCoroutine(Table<AnimationUpStarData>.me.DeSerializeNow("TalentStar"));
        ObserverEvent.SendEvent(SLG.eEventType.LoadCsvProgress, null);
        yield return Game.Ins.starupStartCoroutine(Table<ItemValueData>.me.DeSerializeNow("ItemValue"));
        ObserverEvent.SendEvent(SLG.eEventType.LoadCsvProgress, null);
        yield return Game.Ins.starupStartCoroutine(Table<LabourRankingRewardData>.me.DeSerializeNow("LabourRankingReward"));
        ObserverEvent.SendEvent(SLG.eEventType.LoadCsvProgress, null);
        yield return Game.Ins.starupStartCoroutine(Table<VipData>.me.DeSerializeNow("vip"));
        ObserverEvent.SendEvent(SLG.eEventType.LoadCsvProgress, null);
        yield return Game.Ins.starupStartCoroutine(Table<ArenaPosRewardData>.me.DeSerializeNow("ArenaReward"));
        ObserverEvent.SendEvent(SLG.eEventType.LoadCsvProgress, null);
        yield return Game.Ins.starupStartCoroutine(Table< StoryDialogData >.me.DeSerializeNow("StoryDialog"));
        ObserverEvent.SendEvent(SLG.eEventType.LoadCsvProgress, null);
        yield return Game.Ins.starupStartCoroutine(Table<RechargeRewardData>.me.DeSerializeNow("RechargeReward"));
        ObserverEvent.SendEvent(SLG.eEventType.LoadCsvProgress, null);
        yield return Game.Ins.starupStartCoroutine(Table<LabourSkillOpData>.me.DeSerializeNow("LabourSkillOptions"));
        ObserverEvent.SendEvent(SLG.eEventType.LoadCsvProgress, null);
        // Last of the 84 table loads, so everything after it runs only once every table step above
        // has been yielded.
        yield return Game.Ins.starupStartCoroutine(Table<WorldBossRewardData>.me.DeSerializeNow("WorldBossReward"));
        ObserverEvent.SendEvent(SLG.eEventType.LoadCsvProgress, null);
        // The preload comes after all the tables and, unlike them, is followed by no
        // LoadCsvProgress.
        yield return Game.Ins.starupStartCoroutine(LoginResPreLoad.me.PreLoad());
        // Called only after every table and the preload, and before LoadCsvComplete, so the save
        // call has returned before the event is sent.
        ResourceLoadConfig.SaveVerFile();
        // Sent once, as the last action of Init, and never sent if Init stalls at an earlier step.
        ObserverEvent.SendEvent(SLG.eEventType.LoadCsvComplete, null);
    }

    /// <summary>
    /// When bundles are not in use, this only waits 0.01 seconds. Otherwise it calls StartUp,
    /// checks IsEnd every 0.1 seconds, logs, and then waits the same 0.01 seconds. For example, if
    /// the controller reports its end 0.35 s after StartUp, IsEnd is checked at 0, 0.1, 0.2, 0.3
    /// and 0.4 s, is first true at 0.4 s, and the method ends at about 0.41 s.
    /// </summary>
    public
    IEnumerator
    ProcessVersionInfo()
    {
        // IsUseBundle is read once here, so a change to the setting while the loop runs neither
        // stops the loop nor starts it.
        if ( IsUseBundle() )
        {
            // StartUp is called before the first IsEnd check, so IsEnd is only ever asked about a
            // controller that has been started.
            m_VersionCtrl.StartUp();

            // IsEnd is checked before each wait. A controller that is already done after StartUp
            // skips the loop with no 0.1 s delay, and one that never reports its end keeps Init
            // waiting here without limit.
            while ( !m_VersionCtrl.IsEnd() )
            {
                yield return new WaitForSeconds( 0.100f );
            }

            // Logged only in the bundle branch, after the controller reports its end.
            Debuger.Log("ProcessVersionInfo:");
        }

        // Both branches reach this wait, so the method always yields at least once, for 0.01 s.
        yield return new WaitForSeconds( 0.010f );
    }

    /// <summary>
    /// The client's one resource setting, ResourceLoadConfig.IsUseBundle (false: the local copy).
    /// </summary>
    public bool IsUseBundle()
    {
        // Read fresh on each call, since this class caches nothing of its own. ProcessVersionInfo
        // calls it once per run.
        return ResourceLoadConfig.IsUseBundle();
    }
}
/// <summary>
/// Each class from here to the end only forwards to the base Table&lt;T&gt; constructor. Init reads
/// through Table&lt;T&gt; directly, not through these subclasses.
/// </summary>
public class LimitTable: Table<LimitData>
{
    public LimitTable() : base() { }
}
public class EventTable : Table<EventData>
{
    public EventTable() : base() { }
}
public class DailyPayRewardTable : Table<DailyPayRewardData>
{
    public DailyPayRewardTable() : base() { }
}
public class RecommendRewardTable : Table<RecommendRewardData>
{
    public RecommendRewardTable() : base() { }
}
public class EventFpTable : Table<EventFpData>
{
    public EventFpTable() : base() { }
}
public class UseDiamondRewardTable : Table<UseDiamondRewardData>
{
    public UseDiamondRewardTable() : base() { }
}
public class LimitVipTable : Table<LimitVipData>
{
    public LimitVipTable() : base() { }
}
public class UseCoinRewardTable : Table<UseCoinRewardData>
{
    public UseCoinRewardTable() : base() { }
}
public class DiamondRollRewardTable : Table<DiamondRollRewardData>
{
    public DiamondRollRewardTable() : base() { }
}
public class CarnivalTable : Table<CarnivalData>
{
    public CarnivalTable() : base() { }
}

public class CardQualityLevelTable : Table<CardQualityLevelData>
{
    public CardQualityLevelTable() : base() { }
}
/// <summary>
/// TalentUpStarTable wraps AnimationUpStarData, the type Init loads under "TalentStar", so the
/// class name matches neither the type nor the string.
/// </summary>
public class TalentUpStarTable : Table<AnimationUpStarData>
{
    public TalentUpStarTable() : base() { }
}

public class LevelTable : Table<LevelData>
{
    public LevelTable() : base() { }
}
public class EquipStarLevelTable : Table<EquipStarLevelData>
{
    public EquipStarLevelTable() : base() { }
}

public class EquipmentSplitTable : Table<EquipmentSplitData>
{
    public EquipmentSplitTable() : base() { }
}

public class ItemTable : Table<ItemData>
{
    public ItemTable() : base() { }
}

public class InstanceChapterTable : Table<InstanceChapterData>
{
    public InstanceChapterTable() : base() { }
}

public class TaskTable : Table<TaskData>
{
    public TaskTable() : base() { }
}

public class CardStarTable : Table<CardStarData>
{
    public CardStarTable() : base() { }
}

public class ActivityTable : Table<ActivityData>
{
    public ActivityTable() : base() { }
}

public class EquipCoinTable : Table<EquipCoinData>
{
    public EquipCoinTable() : base() { }
}

public class EquipOtherValueTable : Table<EquipOtherValueData>
{
    public EquipOtherValueTable() : base() { }
}

public class LoveTaskTable : Table<LoveTaskData>
{
    public LoveTaskTable() : base() { }
}

public class EquipExpTable : Table<EquipExpData>
{
    public EquipExpTable() : base() { }
}

public class EquipmentTable : Table<EquipmentData>
{
    public EquipmentTable() : base() { }
}

public class EquipEnhanceTable : Table<EquipEnhanceData>
{
    public EquipEnhanceTable() : base() { }
}

public class EquipSuitTable : Table<EquipSuitData>
{
    public EquipSuitTable() : base() { }
}

public class DropItemTable : Table<DropItemData>
{
    public DropItemTable() : base() { }
}

/// <summary>
/// Vigour2CoinTable wraps the type Init loads under "Diamond2Coin".
/// </summary>
public class Vigour2CoinTable : Table<Vigour2CoinData>
{
    public Vigour2CoinTable() : base() { }
}

/// <summary>
/// VigourTable wraps the type Init loads under "Diamond2Vigour".
/// </summary>
public class VigourTable : Table< VigourData >
{
    public VigourTable() : base() { }
}



public class ShopRuleTable : Table< ShopRuleData >
{
    public ShopRuleTable() : base() { }
}
public class ShopLabourTable : Table<ShopLabourData>
{
    public ShopLabourTable() : base() { }
}

public class SkillLabourTable : Table< SkillLabourData >
{
    public SkillLabourTable() : base() { }
}

public class RandNickTable: Table<RandNickData >
{
    public RandNickTable() : base() { }
}

public class TalentTreeTable : Table<TalentTreeData>
{
    public TalentTreeTable() : base() { }
}

public class TalentUpTable : Table<TalentUpData>
{
    public TalentUpTable() : base() { }
}

public class FWordTable : Table<FWordData>
{
    public FWordTable() : base() { }
}

public class LoveWorkTalkTable : Table< LoveWorkTalkData >
{
    public LoveWorkTalkTable() : base() { }
}

public class InstanceTable : Table<BattleClient.InstanceData>
{
    public InstanceTable() : base() { }
}

/// <summary>
/// CardLevelTable wraps LevelCardData, which Init loads under "CardLevel".
/// </summary>
public class CardLevelTable : Table<LevelCardData >
{
    public CardLevelTable() : base() { }
}

public class AnimalLevelTable : Table<LevelAnimalData>
{
    public AnimalLevelTable() : base() { }
}

public class MonsterGroupTable : Table<BattleClient.MonsterGroupData>
{
    public MonsterGroupTable() : base() { }
}

/// <summary>
/// SceneCofingTable wraps SceneConfigData, so look up the class by its exact spelling.
/// </summary>
public class SceneCofingTable : Table<SceneConfigData>
{
    public SceneCofingTable() : base() { }
}

/// <summary>
/// LoveLevel, LoveItem and LoveNote drop the Table suffix but are Table&lt;T&gt; subclasses like
/// the others.
/// </summary>
public class LoveLevel : Table<LoveLevelData>
{
    public LoveLevel() : base() { }
}
public class LoveItem : Table<LoveItemData>
{
    public LoveItem() : base() { }
}
public class LoveNote : Table<LoveNoteData>
{
    public LoveNote() : base() { }
}

public class LoveNoteTalkTable : Table< LoveNoteTalkData >
{
    public LoveNoteTalkTable() : base() { }
}

public class ArenaTable : Table<ArenaData>
{
    public ArenaTable() : base() { }
}

public class SkillUpCoinTable : Table<SkillUpCoinData>
{
    public SkillUpCoinTable() : base() { }
}

public class CoinRollItemTable : Table<CoinRollItemData>
{
    public CoinRollItemTable() : base() { }
}

/// <summary>
/// The wrapped type is spelled DiamonRollItemData, while the class is spelled DiamondRollItemTable,
/// so refer to each by its exact name.
/// </summary>
public class DiamondRollItemTable : Table< DiamonRollItemData>
{
    public DiamondRollItemTable() : base() { }
}

public class GreetTable : Table<GreetData>
{
    public GreetTable() : base() { }
}

/// <summary>
/// VipTable and VipLevelTable wrap two different row types, loaded by Init as "vip" and "VipLevel".
/// </summary>
public class VipTable : Table<VipData>
{
    public VipTable() : base() { }
}

public class VipLevelTable : Table<VipLevelData> 
{
    public VipLevelTable() : base() { }
}

public class Login7DayTable : Table<Login7DayData>
{
    public Login7DayTable() : base() { }
}

public class ItemValueTable : Table<ItemValueData>
{
    public ItemValueTable() : base() { }
}

public class SystemUnlockTable : Table<SystemUnlockData> 
{
    public SystemUnlockTable() : base() { }
}
public class StarPrizeTable : Table<StarPrizeData>
{
    public StarPrizeTable() : base() { }
}
public class UiLoadingTipsTable : Table<UiLoadingTipsData>
{
    public UiLoadingTipsTable() : base() { }
}

public class UiGrowthTable : Table<UiGrowthData>
{
    public UiGrowthTable() : base() { }
}

public class ProductTable : Table<ProductData> 
{
    public ProductTable() : base() { }
}

public class OnlineTable : Table<OnlineData>
{
    public OnlineTable() : base() { }
}

public class FriendshipTable : Table<BattleClient.FriendshipData>
{
    public FriendshipTable() : base() { }
}

public class CardTable : Table<CardTableData>
{
    public CardTable() : base() { }
}
public class ComboTable : Table<ComboData>
{
    public ComboTable() : base() { }
}
public class StringTable : Table<StringTableData>
{
    public StringTable() : base() { }
}

/// <summary>
/// BatterConfigTable wraps BattleClient.BatterConfigData, using that spelling as it stands.
/// </summary>
public class BatterConfigTable : Table<BattleClient.BatterConfigData>
{
    public BatterConfigTable() : base() { }
}

public class ClassesTable : Table<ClassesData>
{
    public ClassesTable() : base() { }
}

public class KofRewardTable : Table<KofRewardData>
{
    public KofRewardTable() : base() { }
}

public class PursuitSkillTable : Table<PursuitSkillData>
{
    public PursuitSkillTable() : base() { }
}

/// <summary>
/// FrameTeamTable wraps FrameTeamData, which Init loads under "TitleFrame".
/// </summary>
public class FrameTeamTable : Table<FrameTeamData>
{
    public FrameTeamTable() : base() { }
}

public class SystemRefreshCostTable : Table<SystemRefreshCostData>
{
    public SystemRefreshCostTable() : base() { }
}

public class PrebTextTable : Table<PrebTextTableData>
{
    public PrebTextTable() : base() { }
}

/// <summary>
/// RoleGroupTable wraps BattleClient.RoleGroupData, which Init loads under "rolegroup".
/// </summary>
public class RoleGroupTable : Table<BattleClient.RoleGroupData>
{
    public RoleGroupTable() : base() { }
}

public class LabourDamageRewardTable : Table<LabourDamageRewardData>
{
    public LabourDamageRewardTable() : base() { }
}
public class LabourRankingRewardTable : Table<LabourRankingRewardData>
{
    public LabourRankingRewardTable() : base() { }
}

public class ArenaPosRewardTable: Table<ArenaPosRewardData>
{
    public ArenaPosRewardTable() : base() { }
}

public class StoryDialogTable : Table<StoryDialogData>
{
    public StoryDialogTable() : base() { }
}

/// <summary>
/// ChargeDiamondRewardTable wraps RechargeRewardData, which Init loads under "RechargeReward".
/// </summary>
public class ChargeDiamondRewardTable : Table<RechargeRewardData>
{
    public ChargeDiamondRewardTable() : base() { }
}

public class RouletteTable : Table<RouletteData>
{
    public RouletteTable() : base() { }
}

public class LabourSkillOpTable : Table<LabourSkillOpData>
{
    public LabourSkillOpTable() : base() { }
}

public class CardBreakTable : Table<CardBreakData>
{
    public CardBreakTable() : base() { }
}

public class CardFosterRequireTable : Table<CardFosterRequireData>
{
    public CardFosterRequireTable() : base() { }
}

public class CardFosterRuleTable : Table<CardFosterRuleData>
{
    public CardFosterRuleTable() : base() { }
}
public class QCTBuffTable : Table<QCTBuffData>
{
    public QCTBuffTable() : base() { }
}

public class WorldBossRewardTable : Table<WorldBossRewardData>
{
    public WorldBossRewardTable() : base() { }
}

/// <summary>
/// TableTowerReward puts "Table" first, and it wraps TowerReward, a type name without the Data
/// suffix.
/// </summary>
public class TableTowerReward : Table<TowerReward>
{
    public TableTowerReward() : base() { }
}
