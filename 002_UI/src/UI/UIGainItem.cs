/*
 * Fills one entry in a list of places to obtain a hero or item: a title, a name and an icon, plus
 * either a go-to marker (QianWang) or a not-open marker (WeiKaiQi). The owning panel creates an
 * entry and calls UpdateOtherUi for a fixed source such as a shop, or UpdateInsUi with an instance
 * id; both end in OnQianWangKaiQi, which toggles the two markers from isKaiQi. The panel reads
 * isKaiQi after the update call to choose the entry's click handler, so that call has to come
 * first.
 */
namespace UI
{
    using UnityEngine;

    /// <summary>
    /// 获取途径item
    /// </summary>
    public class UIGainItem : UiCommon
    {
        public UISprite GuanKaTuBiao;//图片
        public UILabel ZhangJie;//章节
        public UILabel GuanKaMingCheng;//名称
        public UILabel JingYing;
        public UILabel JinDu;
        public GameObject QianWang;
        public GameObject WeiKaiQi;
        /// <summary>
        /// Read by the owning panel after an update call; true sends clicks to the navigation
        /// handler, false to a tip.
        /// </summary>
        public bool isKaiQi;              //是否开启标记

        public UIGainItem()
        {
        }

        public void InitShow()
        {

        }

        /// <summary>
        /// 设置其他途径 获得英雄item界面
        /// </summary>
        /// <param name="MingCheng"></param>
        /// <param name="iconName"></param>
        public void UpdateOtherUi(string MingCheng, string iconName)
        {
            // Fixed entries such as shops are always shown as open; no unlock check is made here.
            isKaiQi = true;
            // The name label is cleared because for these entries the text goes into ZhangJie
            // instead.
            GuanKaMingCheng.text = string.Empty;
            ZhangJie.text = MingCheng;
            GuanKaTuBiao.spriteName = iconName;
            OnQianWangKaiQi(isKaiQi);
        }

        /// <summary>
        /// 设置英雄碎片副本item
        /// </summary>
        /// <param name="InstanceId"></param>
        public void UpdateInsUi(int InstanceId)
        {
            // The instance row is fetched once for the log and the labels; the switch below looks
            // it up again by the same id.
            var insData = Singleton<Table<BattleClient.InstanceData>>.me.GetById(InstanceId);
            Debuger.Log(InstanceId.ToString() + "/" + insData.Name + "/" +
                insData.MapType + "/" + Singleton<Client.Data.UserData>.me.player.Instance.Instances.ContainsKey(InstanceId));
            // Defaults to closed, so any MapType case that does not set it (4, 5 and any value
            // without a case) shows WeiKaiQi.
            isKaiQi = false;


            switch (Singleton<Table<BattleClient.InstanceData>>.me.GetById(InstanceId).MapType)
            {
                case 1:
                    {
                        // Digits at positions 1 and 2 of the id become the chapter number, for
                        // example id 10203 gives "02", converted by Utils.ConvertToChinese and
                        // placed between the two looked-up strings.
                        ZhangJie.text = Singleton<StringManager>.me.GetById(StringIndex.Name129) + Utils.ConvertToChinese((InstanceId).ToString().Substring(1, 2)) + Singleton<StringManager>.me.GetById(StringIndex.Name130);
                        JingYing.text = Singleton<StringManager>.me.GetById(StringIndex.Name131);
                        GuanKaMingCheng.text = insData.Name;
                        GuanKaTuBiao.atlas = Game.Ins.atlasCardhead;
                        GuanKaTuBiao.spriteName = insData.Icon;
                        // Normal and hard instances (MapType 1 and 2) share their layout and
                        // differ only in the JingYing text, its colour and the GainType passed to
                        // the open check.
                        isKaiQi = DataMgr.DataManager.getGainData().CheckIsOpen(InstanceId, Client.Data.GainType.InstanceNormal);
                    }; break;
                case 2:
                    {
                        ZhangJie.text = Singleton<StringManager>.me.GetById(StringIndex.Name129) + Utils.ConvertToChinese((InstanceId).ToString().Substring(1, 2)) + Singleton<StringManager>.me.GetById(StringIndex.Name130);
                        JingYing.text = Singleton<StringManager>.me.GetById(StringIndex.Name132);
                        JingYing.color = Color.red;
                        GuanKaMingCheng.text = insData.Name;
                        GuanKaTuBiao.atlas = Game.Ins.atlasCardhead;
                        GuanKaTuBiao.spriteName = insData.Icon;
                        isKaiQi = DataMgr.DataManager.getGainData().CheckIsOpen(InstanceId, Client.Data.GainType.InstanceHard);

                    }; break;
                case 3:
                    {
                        // Sets a flag on the shared gain data; the hero gain panel reads it after
                        // building the list to decide whether to send a labour-open request.
                        DataMgr.DataManager.getGainData().isHaveLabourIns = true;
                        ZhangJie.text = Singleton<StringManager>.me.GetById(StringIndex.Name926);
                        GuanKaMingCheng.text = insData.Name;
                        isKaiQi = DataMgr.DataManager.getGainData().CheckIsOpen(InstanceId, Client.Data.GainType.InstanceLabour);
                    }; break;
                case 4:
                    {
                        // Only the icon changes here; the labels keep their prefab text and
                        // isKaiQi stays false.
                        GuanKaTuBiao.spriteName = "JingJiChang";
                    }; break;
                case 5:
                    {
                        GuanKaTuBiao.spriteName = "ShengBei";
                    }; break;
                case 6:
                    {
                        ZhangJie.text = Singleton<StringManager>.me.GetById(StringIndex.Name133);
                        GuanKaMingCheng.text = insData.Name;
                        GuanKaTuBiao.spriteName = "ShiLian";
                        // For trial and training entries the open check is given the instance's
                        // NeedLevel instead of the instance id.
                        isKaiQi = DataMgr.DataManager.getGainData().CheckIsOpen(insData.NeedLevel, Client.Data.GainType.Trial);
                    }; break;
                case 7:
                    {
                        ZhangJie.text = Singleton<StringManager>.me.GetById(StringIndex.Name134);
                        GuanKaMingCheng.text = insData.Name;
                        GuanKaTuBiao.spriteName = "XiuXing";
                        isKaiQi = DataMgr.DataManager.getGainData().CheckIsOpen(insData.NeedLevel, Client.Data.GainType.Trian);
                    }; break;
                case 8:
                    {
                        ZhangJie.text = Singleton<StringManager>.me.GetById(StringIndex.Name135);
                        GuanKaMingCheng.text = insData.Name;
                        GuanKaTuBiao.spriteName = "ShenYuan";
                        // Cases 8, 12 and 13 pass 0 to the open check, so the result depends only
                        // on the GainType.
                        isKaiQi = DataMgr.DataManager.getGainData().CheckIsOpen(0, Client.Data.GainType.GodAnimal);
                    }; break;
                case 12:
                    {
                        ZhangJie.text = Singleton<StringManager>.me.GetById(StringIndex.Name1035);
                        GuanKaMingCheng.text = string.Empty;
                        GuanKaTuBiao.spriteName = "JingJiChang";
                        isKaiQi = DataMgr.DataManager.getGainData().CheckIsOpen(0, Client.Data.GainType.WorldBoss);
                    }; break;
                case 13:
                    {
                        ZhangJie.text = Singleton<StringManager>.me.GetById(StringIndex.Name1036);
                        GuanKaTuBiao.spriteName = "JingJiChang";
                        isKaiQi = DataMgr.DataManager.getGainData().CheckIsOpen(0, Client.Data.GainType.ThousandTower);
                        GuanKaMingCheng.text = string.Empty;
                    }; break;
                default: break;
            }

            // Runs for every MapType, including the default case, so the markers always match the
            // final isKaiQi.
            OnQianWangKaiQi(isKaiQi);

        }

        /// <summary>
        /// 前往开启set
        /// </summary>
        /// <param name="isRt"></param>
        private void OnQianWangKaiQi(bool isRt)
        {
            // Exactly one of the two markers is active after this call.
            if (isRt)
            {
                QianWang.SetActive(true);
                WeiKaiQi.SetActive(false);
            }
            else
            {
                QianWang.SetActive(false);
                WeiKaiQi.SetActive(true);
            }
        }
    }
}
