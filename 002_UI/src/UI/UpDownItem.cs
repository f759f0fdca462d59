/*
 * Fills one arena rank row (rank, head sprite and nickname) from the player's own arena data or
 * from the current enemy's, chosen by UpdateUi's flag.
 */
using UnityEngine;
using Client.Data;

namespace UI
{
	public class UpDownItem
	{
		public GameObject obj;
		public UISprite icon;
		public UILabel changeNum;
		public UILabel name;
		public UpDownItem(GameObject obj)
		{
			this.obj = obj;
			changeNum = PanelTools.Find<UILabel> (obj, "Rank");
			icon = PanelTools.Find<UISprite> (obj, "TouXiang");
			name = PanelTools.Find<UILabel> (obj, "Name");
		}
		public void UpdateUi(bool isMine)
		{
            if (isMine)
            {
                // The stored position is shown one-based: 0 is displayed as "1".
                changeNum.text = (Singleton<UserData>.me.player.Arena.TopData.Position + 1).ToString();
                // Drops the first character of the head id and prefixes "C0": e.g. 1005 becomes
                // "C0005".
                icon.spriteName = "C0"+Singleton<UserData>.me.player.User.HeadPort.ToString().Substring(1);
                name.text = Singleton<UserData>.me.player.User.Nick;
            }
            else
            {
                // When laseData is 0 the enemy's Position is shown as stored; otherwise laseData
                // plus one is shown.
                if (DataMgr.DataManager.getArenaData().laseData == 0)
                {
                    changeNum.text = DataMgr.DataManager.getArenaData().enemyData.Position.ToString();
                }
                else
                {
                    changeNum.text = (DataMgr.DataManager.getArenaData().laseData + 1).ToString();
                }
                
                icon.spriteName = "C0"+DataMgr.DataManager.getArenaData().enemyData.Head.ToString().Substring(1);
                name.text = DataMgr.DataManager.getArenaData().enemyData.Nick;
            }
		}
	}
}
