/*
 * Decides which game features the player has unlocked, using SystemUnlockData table rows. A row
 * can require a team level (NeedLevel), a cleared instance (NeedPassId), or both, and zero means
 * that requirement is absent. ShowSystemOpen walks the table and shows the unlock panel for the
 * first met row whose OpenFunc guide flag is not yet set. It passes itself as the panel's close
 * callback, so closing one popup looks for the next. CanOpen checks a single feature, records the
 * blocking condition in m_openCondition, and can play a sound and show a tip built by
 * GetStringTip.
 */
namespace UI
{
    public class SystemUnlockShowData : Singleton<SystemUnlockShowData>
    {      
        /// <summary>
        /// CanOpen sets this in every branch except the last one, where both requirements exist and
        /// both are met. After such a call it still holds text from an earlier check.
        /// </summary>
        public string m_openCondition;       

        public void ShowSystemOpen()
        {
            SystemUnlockData[] DateArr = Singleton<Table<SystemUnlockData>>.me.datas;

            for (int i = 0; i < DateArr.Length; i++)
            {
                if (DateArr[i] != null)
                {
                    // A row is met in three cases: it needs only a level and TeamLevel reaches it;
                    // it needs only an instance and that instance is a key in Instances; or it
                    // needs both and both hold.
                    if (DateArr[i].NeedPassId == 0 && Singleton<Client.Data.UserData>.me.player.TeamLevel >= DateArr[i].NeedLevel ||
                        DateArr[i].NeedLevel == 0 && Singleton<Client.Data.UserData>.me.player.Instance.Instances.ContainsKey(DateArr[i].NeedPassId) ||
                        (DateArr[i].NeedPassId != 0 && DateArr[i].NeedLevel != 0 && Singleton<Client.Data.UserData>.me.player.TeamLevel >= DateArr[i].NeedLevel && Singleton<Client.Data.UserData>.me.player.Instance.Instances.ContainsKey(DateArr[i].NeedPassId)))
                    {                        
                        // The OpenFunc flag for this row id is set before the popup is shown, so
                        // the same feature is never announced twice. A met row with a null Desc is
                        // flagged silently, and the loop goes on.
                        if (!Utils.getGuideCommonValue(DateArr[i].Id, Singleton<Client.Data.UserData>.me.player.Guide.OpenFunc ))//引导控制是否弹出二次确认
                        {
                            Singleton<Client.Data.UserData>.me.player.Guide.OpenFunc = Utils.setGuideCommonValue(DateArr[i].Id, Singleton<Client.Data.UserData>.me.player.Guide.OpenFunc);
                            if (DateArr[i].Desc != null)
                            {                                                        
                                Game.Ins.SwitchPanel(SwitchPanelType.SwitchOnlyPanel, PanelID.UnlockFunPanel, null, true);
                                PanelManage.me.GetPanel<UI.UIUnlockFunPanel>(PanelID.UnlockFunPanel).setlable(DateArr[i].Desc, ShowSystemOpen);                                                              
                                SingletonMonoBehaviour<AudioManager>.me.Play("Audios/ui/U_0018", AudioManager.ChannelName.Sound);                                
                                // Returning here keeps one popup at a time. When the panel closes
                                // it calls ShowSystemOpen again, which skips the rows already
                                // flagged and shows the next newly met feature.
                                return;
                            }
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Returns true when the feature's requirements are met. The table row for the feature's id
        /// is read with no null check, so the id must exist in SystemUnlockData.
        /// </summary>
        public bool CanOpen(SystemUnlockType systemUnlockType, bool isShowTip = true)
        {
            bool bRet = false;

            UnlockType unlockType = UnlockType.None;

            SystemUnlockData TempData = Singleton<Table<SystemUnlockData>>.me.GetById((int)systemUnlockType);

            // Instance only: NeedLevel is 0 and NeedPassId is set. The condition text is filled
            // even when the instance is already cleared.
            if(TempData.NeedLevel==0 && TempData.NeedPassId!=0)
            {
                m_openCondition = Singleton<StringManager>.me.GetById(StringIndex.Name711);
                unlockType = UnlockType.Instance;
                if (Singleton<Client.Data.UserData>.me.player.Instance.Instances.ContainsKey(TempData.NeedPassId))//需要关卡                
                {
                    bRet = true;
                }
            }
            else if(TempData.NeedPassId == 0)
            {
                m_openCondition = TempData.NeedLevel + Singleton<StringManager>.me.GetById(StringIndex.Name829);
                unlockType = UnlockType.Level;
                if (Singleton<Client.Data.UserData>.me.player.TeamLevel >= TempData.NeedLevel)
                {
                    bRet = true;
                }
            }
            else if(!Singleton<Client.Data.UserData>.me.player.Instance.Instances.ContainsKey(TempData.NeedPassId))//需要关卡
            {
                m_openCondition = Singleton<StringManager>.me.GetById(StringIndex.Name711);
                unlockType = UnlockType.Instance;
            }
            else if (Singleton<Client.Data.UserData>.me.player.TeamLevel < TempData.NeedLevel)//只需要等级
            {
                m_openCondition = TempData.NeedLevel + Singleton<StringManager>.me.GetById(StringIndex.Name829);
                unlockType = UnlockType.Level;
            }
            else
            {
                bRet = true;
            } 

            // The sound and the two-argument tip appear only when the feature is locked and
            // isShowTip is true. A check with isShowTip false is silent.
            if (!bRet && isShowTip)
            {                
                SingletonMonoBehaviour<AudioManager>.me.Play("Audios/ui/U_0003", AudioManager.ChannelName.Sound);
                GameData.Ins.ShowTips(GetStringTip(systemUnlockType,TempData,unlockType), 2);
            }
            return bRet;
        }

        /// <summary>
        /// Builds the locked-feature message from string table entries. It returns an empty string
        /// for None or any other type.
        /// </summary>
        private string GetStringTip(SystemUnlockType systemUnlockType, SystemUnlockData _data,UnlockType type)
        {
            string sRet = string.Empty;
            switch (type)
            {
                case UnlockType.Level:
                    sRet = Singleton<StringManager>.me.GetById(StringIndex.Name73) + _data.NeedLevel + Singleton<StringManager>.me.GetById(StringIndex.Name335);
                    break;
                case UnlockType.Instance:
                    // Reads NeedPassId as decimal digits. Characters 1–2 and 3–4 are each passed
                    // to Utils.ConvertToChinese between the Name830, Name831 and Name832 strings;
                    // for example, 10203 gives "02" and "03". An id shorter than five digits makes
                    // Substring throw ArgumentOutOfRangeException.
                    sRet = Singleton<StringManager>.me.GetById(StringIndex.Name830) + Utils.ConvertToChinese(_data.NeedPassId.ToString().Substring(1, 2)) + Singleton<StringManager>.me.GetById(StringIndex.Name831) + Utils.ConvertToChinese(_data.NeedPassId.ToString().Substring(3, 2)) + Singleton<StringManager>.me.GetById(StringIndex.Name832);
                    break;
                case UnlockType.LvAndIns:
                    sRet = Singleton<StringManager>.me.GetById(StringIndex.Name830) + Utils.ConvertToChinese(_data.NeedPassId.ToString().Substring(1, 2)) + Singleton<StringManager>.me.GetById(StringIndex.Name831) + Utils.ConvertToChinese(_data.NeedPassId.ToString().Substring(3, 2)) + Singleton<StringManager>.me.GetById(StringIndex.Name832);
                    break;
                default:
                    break;
            }
            return sRet;
        }

    }
}
