/*
 * Starts scripted dialogue during battles. PlayInstanceStroy picks a dialogue id from the current
 * instance's pipe-separated Dialogue string and plays it only for a normal battle in an instance
 * the player has no record of yet. PlayFakeBattleStory maps a step number to a fixed dialogue id
 * in the fake battle and resumes the caller through its callback.
 */
using System.Collections.Generic;
using BattleClient;
using UI;
using BattleInterface;
using Client.Data;
namespace BattleClient
{
    public class ClientPlaystory
    {
        /// <summary>
        /// Built lazily on the first fake-battle call and then reused; keys are one less than the
        /// move number noted beside each entry.
        /// </summary>
        public static Dictionary<int, int> fakeBattleStory;

        public ClientPlaystory()
                {
                }
        /// <summary>
        /// Returns true only when a dialogue actually started. For example, a Dialogue value of
        /// "0|205" with idx 1 plays dialogue 205, while idx 0 yields 0 and idx 2 is out of range,
        /// and both return false. A non-numeric entry makes int.Parse throw.
        /// </summary>
        public static bool PlayInstanceStroy(int idx, System.Action<UI.ActionObject> action)
        {
            if (BattleClientDebug.GetInstance() != null)
            {
                return false;
            }
            if (Singleton<BattleClient>.me.battleType != BattleType.BattleType_None)
            {
                return false;
            }
            // An instance already present in the player's instance data plays no dialogue.
            if (Singleton<UserData>.me.player.Instance.Instances.ContainsKey(GameData.Ins.currentInsanceId))
            {
                return false;
            }
            string dia_str = Singleton<Table<InstanceData>>.me.GetById(GameData.Ins.currentInsanceId).Dialogue;
            if (dia_str == null)
            {
                return false;
            }
            string[] g = dia_str.Split('|');
            if (idx > g.Length - 1)
            {
                return false;
            }
            int g_id = int.Parse(g[idx]);
            if (g_id == 0)
            {
                return false;
            }
            if (!UI.PanelManage.me.GetPanel<UiDialogCommon>(PanelID.DialogPanel).Say(1000, g_id, 101, action))
            {
                Debuger.LogWarning("Play Instance Story Error with dialogid(" + g_id + ").");
                return false;
            }

            // The battle panel is hidden only after Say succeeds, so a failed dialogue leaves the
            // battle UI visible.
            UI.PanelManage.me.getPanelById(PanelID.BattlePanelClient).SetVisible(false);
            return true;
        }

        /// <summary>
        /// Always calls cb on a non-null callback, either at once or when the dialogue finishes, so
        /// the caller resumes in every branch. For example, step 4 plays dialogue 101 and continues
        /// afterwards, while step 5 has no entry and continues immediately.
        /// </summary>
        public static void PlayFakeBattleStory(int step, System.Action cb)
        {
            if (BattleClientDebug.GetInstance() != null && cb != null)
            {
                cb();
                return;
            }
            if (Singleton<BattleClient>.me.battleType != BattleType.BattleType_FakeBattle)
            {
                if (cb != null)
                {
                    cb();
                }
                return;
            }
            if (fakeBattleStory == null)
            {
                fakeBattleStory = new Dictionary<int, int>();
                fakeBattleStory.Add(1, 100);//2招，
                fakeBattleStory.Add(4, 101);//5招，
                fakeBattleStory.Add(6, 102);//7招 终极上阵
                fakeBattleStory.Add(8, 103);//9招 守护兽上
                fakeBattleStory.Add(12, 104);//13招 战冠
                fakeBattleStory.Add(14, 105);//15招 爱心
                fakeBattleStory.Add(16, 106);//17招 炙热
                fakeBattleStory.Add(19, 107);//20招 烈火冥炎
                fakeBattleStory.Add(20, 108);//21招 1500
                fakeBattleStory.Add(23, 109);//24招 涡轮
            }
            Debuger.LogWarning("PlayFakeBattleStory:step(" + step + ")");
            if (fakeBattleStory.ContainsKey(step))
            {
                int g_id = fakeBattleStory[step];
                // If the dialogue cannot start, cb runs at once so the fake battle does not stall.
                if (!UI.PanelManage.me.GetPanel<UiDialogCommon>(PanelID.DialogPanel).Say(1000, g_id, 102, delegate (UI.ActionObject o) { if (cb != null) { cb(); } }))
                {
                    if (cb != null)
                    {
                        cb();
                    }
                }
            }
            else
            {
                if (cb != null)
                {
                    cb();
                }
            }
        }
    }
}
