using System.Collections.Generic;
using Client.Data;
using ClientStart;
using DataMgr;
using UI;
using UnityEngine;
using Xunit;

namespace Tests.Client
{
    /// <summary>
    /// Notices and pop-ups: the notice banner, the stamina tips, the prompts, the effect, the unlock, open-system and reward screens show
    /// what their callers hand them, and their buttons run the callers' actions.
    /// </summary>
    [Collection("example")]
    public class NoticeJobTests
    {
        readonly ExampleClient client;

        public NoticeJobTests(ExampleClient client)
        {
            this.client = client;
        }

        static List<string> Texts(PanelID id)
        {
            return Program.Labels(id).ConvertAll(l => l.Value);
        }

        [Fact]
        public void ThePopUpsShowWhatTheirCallersHandThem()
        {
            client.ToMain();

            // the loop notice of the login's ACK_LOOP_NOTIFY scrolls in the banner a minute after the login
            UILabel banner = PanelManage.me.GetPanel<UiTvPanel>(PanelID.TvPanel).Root.transform.Find("SystemPromopt1").GetComponent<UILabel>();
            Assert.True(client.Run(90, delegate { return banner.text == "Double drops in the campaign this weekend!"; }));
            client.ToMain();

            // holding the stamina shows its tips: the purchases against VIP 1's allowance (vip.csv)
            UICamera.Notify(PanelManage.me.getPanelById(PanelID.MainPanel).Root.transform.Find("AnchorTop/TopArea/VigourSprite/BgSprite").gameObject, "OnPress", true);
            Assert.True(Program.Visible(PanelID.TipsPanel));
            Assert.Contains("Name3410/2", Texts(PanelID.TipsPanel));
            UICamera.Notify(PanelManage.me.getPanelById(PanelID.MainPanel).Root.transform.Find("AnchorTop/TopArea/VigourSprite/BgSprite").gameObject, "OnPress", false);
            Assert.False(Program.Visible(PanelID.TipsPanel));

            // the prompts: their text, OK and cancel run the caller's actions
            List<string> ran = new List<string>();
            PanelManage.me.ShowCommonTips_3("Spend 50?", ErrorID.Def, delegate { ran.Add("ok"); }, delegate { ran.Add("cancel"); });
            Assert.Contains("Spend 50?", Texts(PanelID.PromptPanel3));
            client.Tap("PromptPanel3/Button1");
            PanelManage.me.ShowCommonTipsNew("New version", ErrorID.Def, delegate { ran.Add("ok2"); }, delegate { ran.Add("cancel2"); });
            client.Tap("promptPanelNew/Button1");
            Assert.Equal(new[] { "ok", "ok2" }, ran.ToArray());
            PanelManage.me.ShowCommonError("Failed", false);
            Assert.Equal("Failed", client.Labels(PanelID.PromptPanel4)["Sprite/TipsLabel"]);
            client.Tap("PromptPanel4/Sprite/ButtonConfirm");
            Assert.False(Program.Visible(PanelID.PromptPanel4));

            // the gain effect rises and hides
            Game.Ins.SwitchPanel(SwitchPanelType.SwitchOnlyPanel, PanelID.EffectCommonPanel, null, true);
            PanelManage.me.GetPanel<UIEffectCommon>(PanelID.EffectCommonPanel).ShowEffectFlyText("+500");
            Assert.Contains("+500", Texts(PanelID.EffectCommonPanel));
            client.Run(2, delegate { return false; });
            Assert.False(Program.Visible(PanelID.EffectCommonPanel));

            // the unlock note and the open-system screen of an unlock row
            Game.Ins.SwitchPanel(SwitchPanelType.SwitchOnlyPanel, PanelID.UnlockFunPanel, null, true);
            PanelManage.me.GetPanel<UIUnlockFunPanel>(PanelID.UnlockFunPanel).setlable("Bag", delegate { ran.Add("next"); });
            Assert.Equal("Bag", client.Labels(PanelID.UnlockFunPanel)["Bg/WenZi"]);
            client.Tap("UnlockFunPanel/Bg");
            Assert.Equal("next", ran[ran.Count - 1]);
            Game.Ins.SwitchPanel(SwitchPanelType.SwitchOnlyPanel, PanelID.OpenSystemPanel);
            PanelManage.me.GetPanel<UiOpenSystemPanel>(PanelID.OpenSystemPanel).UpdateUi(Table<SystemUnlockData>.me.GetById(2));
            Assert.Equal("Bag", client.Labels(PanelID.OpenSystemPanel)["Name"]);
            client.Tap("OpenSystemPanel/HeiDi");
            Assert.False(Program.Visible(PanelID.OpenSystemPanel));

            // the reward list of the items handed to it, closed by a tap on the background
            DataManager.getRewardBaseData().mItemList.Clear();
            DataManager.getRewardBaseData().mItemList.Add(Utils.CreateClientItem(5, 20001, "Exp Potion", "20001", 10000));
            UIRewardBase reward = PanelManage.me.GetPanel<UIRewardBase>(PanelID.RewardBase);
            reward.ClearUI();
            reward.UpdateUIList();
            Game.Ins.SwitchPanel(SwitchPanelType.SwitchOnlyPanel, PanelID.RewardBase);
            Assert.Contains("5", Texts(PanelID.RewardBase));
            client.Tap("RewardBase/bgClick");
            Assert.False(Program.Visible(PanelID.RewardBase));
            DataManager.getRewardBaseData().mItemList.Clear();
        }
    }
}
