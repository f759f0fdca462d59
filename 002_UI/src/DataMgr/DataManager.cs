/*
 * Holds one instance of each UI data model and exposes each through a static getter that reads it
 * off the DataManager singleton's me instance. Init marks the object to survive scene loads,
 * constructs every model, then initialises them in a fixed order. Until Init has run, every field,
 * and so every getter's result, is null. All callers receive the same shared instances, so state
 * one screen writes into a model is what the next reader sees.
 */
using UnityEngine;
 
namespace DataMgr
{
	public class DataManager : SingletonMonoBehaviourNoCreate<DataManager>
	{
        public static int OPER_SUCC = 100000;
        /// <summary>
        /// The only model not constructed here: Init takes the shared Singleton&lt;UserData&gt;
        /// instance instead.
        /// </summary>
        Client.Data.UserData mUserData;
        Client.Data.UiMailData mMailData;
        Client.Data.UiShopData mShopData;
        Client.Data.UiCrusadeData mCrusadeData;
        Client.Data.LabourData mLabourData;
        Client.Data.UiLoginData mLoginData;
        Client.Data.GodData mGodData;
        Client.Data.UiArenaData mArenaData;
        Client.Data.UiActivityData mActivityData;
        Client.Data.UiCallRewardData mCallRewardData;
        Client.Data.UiTeamInfoData mTeamInfoData;
        Client.Data.UiChatData mChatData;
        Client.Data.UiMainData mUiMainData;
        Client.Data.UiQuestData mQuestData;
        Client.Data.UiGridData mGridData;
        Client.Data.UiCheckTeamData mCheckTeamData;
        Client.Data.UiWinData mWinData;
        Client.Data.UiEquipStrengthData mEquipStrengthData;
        Client.Data.UITeamData mUiTeamData;
        Client.Data.UiStarRewardsData mUiStarRewardsData;
        /// <summary>
        /// Written without the Client.Data qualifier the other fields use, so the type is found by
        /// name lookup from DataMgr outward.
        /// </summary>
        UiVipData mVipData;
        Client.Data.UiOnlineData mOnlineData;
        Client.Data.UiComboData mComboData;
        Client.Data.UiTVData mTvData;
        Client.Data.UIEquipResolveData mEquipResolveData;
        Client.Data.UiMainActivityData mUiMainActivityData;
        Client.Data.UiInstanceDescData mUiInstanceDescData;
        Client.Data.SeawayData mSeawayData;
        Client.Data.UIVipShopData mVipShopData;
        Client.Data.GainData mGainData;
        Client.Data.UiKofData mKofData;
        Client.Data.UiFrameData mFrameData;
        Client.Data.UiLabourTreasureCallData mUiLabourCallBackData;
        Client.Data.UiLabourInsFinishData mUiLabourInsFinishData;
        Client.Data.DamagePaiHangData mDamagePaiHangData;
        Client.Data.HeroTuJianData mHeroTuData;
        Client.Data.UiCarnivalData mCarnivalData;
        Client.Data.UiNewActivityData mNewActivityData;
        Client.Data.UiDialData mDialData;
        Client.Data.UiRewardBaseData mRewardBase;
        Client.Data.UiChallengeData mChallengeData;
        Client.Data.QianCengTaData mQCTdata;
        Client.Data.UiWorldBossData mWorldBossData;

		protected override void Init()
		{		
			// Runs before base.Init, so the object is already marked to persist across scene loads
			// when the base initialisation runs.
			DontDestroyOnLoad(gameObject);
			
			base.Init();

            mUserData = Singleton<Client.Data.UserData>.me;
            // All models are constructed before the first Init call below, so while those calls
            // run, every field of this object already holds its instance.
            mMailData = new Client.Data.UiMailData();
            mShopData = new Client.Data.UiShopData();
            mCrusadeData = new Client.Data.UiCrusadeData();
            mLabourData = new Client.Data.LabourData();
            mLoginData = new Client.Data.UiLoginData();
            mGodData = new Client.Data.GodData();
            mArenaData = new Client.Data.UiArenaData();
            mActivityData = new Client.Data.UiActivityData();
            mCallRewardData = new Client.Data.UiCallRewardData();
            mTeamInfoData = new Client.Data.UiTeamInfoData();
            mChatData = new Client.Data.UiChatData();
            mUiMainData = new Client.Data.UiMainData();
            mQuestData = new Client.Data.UiQuestData();
            mGridData = new Client.Data.UiGridData();
            mCheckTeamData = new Client.Data.UiCheckTeamData();
            mWinData = new Client.Data.UiWinData();
            mUiTeamData = new Client.Data.UITeamData();
            mEquipStrengthData = new Client.Data.UiEquipStrengthData();
            mUiStarRewardsData = new Client.Data.UiStarRewardsData();
            mVipData = new UiVipData();
            mOnlineData = new Client.Data.UiOnlineData();
            mComboData = new Client.Data.UiComboData();
            mTvData = new Client.Data.UiTVData();
            mEquipResolveData = new Client.Data.UIEquipResolveData();
            mUiMainActivityData = new Client.Data.UiMainActivityData();
            mUiInstanceDescData = new Client.Data.UiInstanceDescData();
            mSeawayData = new Client.Data.SeawayData();
            mKofData = new Client.Data.UiKofData();
            mFrameData = new Client.Data.UiFrameData();
            mVipShopData = new Client.Data.UIVipShopData();
            mUiLabourCallBackData = new Client.Data.UiLabourTreasureCallData();
            mUiLabourInsFinishData = new Client.Data.UiLabourInsFinishData();
            mDamagePaiHangData = new Client.Data.DamagePaiHangData();  
            mGainData = new Client.Data.GainData();
            mCarnivalData = new Client.Data.UiCarnivalData();
            mNewActivityData = new Client.Data.UiNewActivityData();
            mRewardBase = new Client.Data.UiRewardBaseData();
            mDialData=new Client.Data.UiDialData();
            mHeroTuData = new Client.Data.HeroTuJianData();
            mChallengeData = new Client.Data.UiChallengeData();
            mQCTdata = new Client.Data.QianCengTaData();
            mWorldBossData = new Client.Data.UiWorldBossData();

            // Init calls run in this listed order, starting with mGainData. Six constructed models
            // get no Init call here and are used as constructed: mCheckTeamData,
            // mEquipStrengthData, mUiStarRewardsData, mTvData, mUiMainActivityData and
            // mChallengeData.
            mGainData.Init();
            mMailData.Init();
            mShopData.Init();
            mCrusadeData.Init();
            mLabourData.Init();
            mArenaData.Init();
            mActivityData.Init();
            mCallRewardData.Init();
            mTeamInfoData.Init();
            mChatData.Init();
            mUiMainData.Init();
            mGodData.Init();
            mLoginData.Init();
            mQuestData.Init();
            mGridData.Init();
            mWinData.Init();
            mUiTeamData.Init();
            mVipData.Init();
            mOnlineData.Init();
            mComboData.Init();
            mEquipResolveData.Init();
            mUiInstanceDescData.Init();
            mSeawayData.Init();
            mKofData.Init();
            mFrameData.Init();
            mVipShopData.Init();
            mUiLabourCallBackData.Init();
            mUiLabourInsFinishData.Init();
            mDamagePaiHangData.Init();
            mCarnivalData.Init();
            mNewActivityData.Init();
            mHeroTuData.Init();
            mUiMainData.Init();
            mDialData.Init();
            mRewardBase.Init();
            mQCTdata.Init();
            mWorldBossData.Init();

            if (null != mUserData)
            {
            }
        }

        /// <summary>
        /// Releases only the mail model; the other models and their references are left in place.
        /// </summary>
        public void release()
        {
            if (mMailData != null)
            {
                mMailData.release();
            }
        }


        /// <summary>
        /// Like every getter below, this reads the field through the singleton's me instance, not
        /// through a static field. It returns whatever Init stored on that instance, or null before
        /// Init has run.
        /// </summary>
        public static Client.Data.UiMainData getUiMainData()
        {
            return SingletonMonoBehaviourNoCreate<DataManager>.me.mUiMainData;
        }

        /// <summary>
        /// The call-reward model is initialised in Init and shared by everyone who calls this.
        /// </summary>
        public static Client.Data.UiCallRewardData getCallRewardData()
        {
            return SingletonMonoBehaviourNoCreate<DataManager>.me.mCallRewardData;
        }
        /// <summary>
        /// Returns mQCTdata, the QianCengTaData instance created and initialised in Init.
        /// </summary>
        public static Client.Data.QianCengTaData getQCTdata()
        {
            return SingletonMonoBehaviourNoCreate<DataManager>.me.mQCTdata;
        }

        public static Client.Data.UiMailData getMailData()
        {
            return SingletonMonoBehaviourNoCreate<DataManager>.me.mMailData;
        }

        /// <summary>
        /// Returns mHeroTuData, the HeroTuJianData instance created and initialised in Init.
        /// </summary>
        public static Client.Data.HeroTuJianData getHeroTuJianData()
        {
            return SingletonMonoBehaviourNoCreate<DataManager>.me.mHeroTuData;
        }


        public static Client.Data.UiShopData getShopData()
        {
            return SingletonMonoBehaviourNoCreate<DataManager>.me.mShopData;
        }

        public static Client.Data.UiCrusadeData getCrusadeData()
        {
            return SingletonMonoBehaviourNoCreate<DataManager>.me.mCrusadeData;
        }

        /// <summary>
        /// Returns the LabourData instance; it is initialised in Init just after the crusade model.
        /// </summary>
        public static Client.Data.LabourData getLabourData()
        {
            return SingletonMonoBehaviourNoCreate<DataManager>.me.mLabourData;
        }
        /// <summary>
        /// The gain model is the first one Init initialises, ahead of all the others.
        /// </summary>
        public static Client.Data.GainData getGainData()
        {
            return SingletonMonoBehaviourNoCreate<DataManager>.me.mGainData;
        }

        /// <summary>
        /// The login model is initialised after the god model, in the listed order.
        /// </summary>
        public static Client.Data.UiLoginData getLoginData()
        {
            return SingletonMonoBehaviourNoCreate<DataManager>.me.mLoginData;
        }


        public static Client.Data.GodData getGodData()
        {
            return SingletonMonoBehaviourNoCreate<DataManager>.me.mGodData;
        }


        public static Client.Data.UiArenaData getArenaData()
        {
            return SingletonMonoBehaviourNoCreate<DataManager>.me.mArenaData;
        }

        /// <summary>
        /// Unlike the other getters, this calls DataInit on the activity model each time before
        /// returning it, so DataInit runs once per call, including repeated calls from the same
        /// caller.
        /// </summary>
        public static Client.Data.UiActivityData getActivityData()
        {
            SingletonMonoBehaviourNoCreate<DataManager>.me.mActivityData.DataInit();
            return SingletonMonoBehaviourNoCreate<DataManager>.me.mActivityData;
        }

        public static Client.Data.UiTeamInfoData getTeamInfoData()
        {
            return SingletonMonoBehaviourNoCreate<DataManager>.me.mTeamInfoData;
        }

        public static Client.Data.UiChatData getChatData()
        {
            return SingletonMonoBehaviourNoCreate<DataManager>.me.mChatData;
        }

        public static Client.Data.UiQuestData getQuestData()
        {
           return SingletonMonoBehaviourNoCreate<DataManager>.me.mQuestData;
        }

        public static Client.Data.UiGridData getGridData()
        {
            return SingletonMonoBehaviourNoCreate<DataManager>.me.mGridData;
        }
        /// <summary>
        /// The check-team model is returned exactly as constructed, because Init never calls its
        /// Init.
        /// </summary>
        public static Client.Data.UiCheckTeamData getCheckTeamData()
        {
            return SingletonMonoBehaviourNoCreate<DataManager>.me.mCheckTeamData;
        }
        public static Client.Data.UiWinData getWinData()
        {
            return SingletonMonoBehaviourNoCreate<DataManager>.me.mWinData;
        }
        /// <summary>
        /// The equipment-strength model is also handed out as constructed, with no Init call made
        /// on it.
        /// </summary>
        public static Client.Data.UiEquipStrengthData getEquipStrengthData()
        {
            return SingletonMonoBehaviourNoCreate<DataManager>.me.mEquipStrengthData;
        }
        public static Client.Data.UITeamData getUiTeamData()
        {
            return SingletonMonoBehaviourNoCreate<DataManager>.me.mUiTeamData;
        }
        /// <summary>
        /// Returns mUiMainActivityData, which Init constructs but does not initialise.
        /// </summary>
        public static Client.Data.UiMainActivityData getMainActivityData()
        {
            return SingletonMonoBehaviourNoCreate<DataManager>.me.mUiMainActivityData;
        }
        /// <summary>
        /// The star-rewards model is another one Init builds without initialising.
        /// </summary>
        public static Client.Data.UiStarRewardsData getStarRewardsData()
        {
            return SingletonMonoBehaviourNoCreate<DataManager>.me.mUiStarRewardsData;
        }

        /// <summary>
        /// Returns the unqualified UiVipData type, which Init both constructs and initialises.
        /// </summary>
        public static UiVipData getVipData()
        {
            return SingletonMonoBehaviourNoCreate<DataManager>.me.mVipData;
        }

        public static Client.Data.UiOnlineData getOnlineData()
        {
            return SingletonMonoBehaviourNoCreate<DataManager>.me.mOnlineData;
        }

        public static Client.Data.UiComboData getComboData()
        {
            return SingletonMonoBehaviourNoCreate<DataManager>.me.mComboData;
        }
        /// <summary>
        /// The TV model is constructed in Init and returned without any Init call.
        /// </summary>
        public static Client.Data.UiTVData getTvData()
        {
            return SingletonMonoBehaviourNoCreate<DataManager>.me.mTvData;
        }

        public static Client.Data.UIEquipResolveData getEquipResolveData()
        {
            return SingletonMonoBehaviourNoCreate<DataManager>.me.mEquipResolveData;
        }
        /// <summary>
        /// Returns mUiInstanceDescData, the instance-description model initialised in Init.
        /// </summary>
        public static Client.Data.UiInstanceDescData getInstaceDescData()
        {
            return SingletonMonoBehaviourNoCreate<DataManager>.me.mUiInstanceDescData;
        }

        public static Client.Data.SeawayData getSeawayData()
        {
            return SingletonMonoBehaviourNoCreate<DataManager>.me.mSeawayData;
        }

        /// <summary>
        /// The KOF model is initialised in Init after the seaway model.
        /// </summary>
        public static Client.Data.UiKofData getKofData()
        {
            return SingletonMonoBehaviourNoCreate<DataManager>.me.mKofData;
        }
        public static Client.Data.UiFrameData getFrameData()
        {
            return SingletonMonoBehaviourNoCreate<DataManager>.me.mFrameData;
        }
      
        public static Client.Data.UIVipShopData getVipShopData()
        {
            return SingletonMonoBehaviourNoCreate<DataManager>.me.mVipShopData;
        }

        /// <summary>
        /// Returns mUiLabourCallBackData, whose type is UiLabourTreasureCallData.
        /// </summary>
        public static Client.Data.UiLabourTreasureCallData getLabourTreaCallData()
        {
            return SingletonMonoBehaviourNoCreate<DataManager>.me.mUiLabourCallBackData;
        }

        /// <summary>
        /// Returns the labour instance-finish model, which is initialised right after the
        /// treasure-call model.
        /// </summary>
        public static Client.Data.UiLabourInsFinishData getLabourInsFinishData()
        {
            return SingletonMonoBehaviourNoCreate<DataManager>.me.mUiLabourInsFinishData;
        }

        /// <summary>
        /// Returns mDamagePaiHangData as it stands after Init.
        /// </summary>
        public static Client.Data.DamagePaiHangData getDamagePaiHangData()
        {
            return SingletonMonoBehaviourNoCreate<DataManager>.me.mDamagePaiHangData;
        }

        public static Client.Data.UiCarnivalData getCarnivalData()
        {
            return SingletonMonoBehaviourNoCreate<DataManager>.me.mCarnivalData;
        }
        public static Client.Data.UiNewActivityData getNewActivityData()
        {
            return SingletonMonoBehaviourNoCreate<DataManager>.me.mNewActivityData;
        }

        /// <summary>
        /// The dial model is initialised after the second mUiMainData.Init call.
        /// </summary>
        public static Client.Data.UiDialData getDialData()
        {
            return SingletonMonoBehaviourNoCreate<DataManager>.me.mDialData;
        }

        public static Client.Data.UiRewardBaseData getRewardBaseData()
        {
            return SingletonMonoBehaviourNoCreate<DataManager>.me.mRewardBase;
        }
        /// <summary>
        /// The challenge model is returned as constructed; Init makes no Init call on it.
        /// </summary>
        public static Client.Data.UiChallengeData getChallengeData()
        {
            return SingletonMonoBehaviourNoCreate<DataManager>.me.mChallengeData;
        }
        /// <summary>
        /// Returns mWorldBossData, the last model Init initialises.
        /// </summary>
        public static Client.Data.UiWorldBossData getWordBossData()
        {
            return SingletonMonoBehaviourNoCreate<DataManager>.me.mWorldBossData;
        }
	}
}
