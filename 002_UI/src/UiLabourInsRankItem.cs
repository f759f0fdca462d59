/*
 * Fills one row of the labour damage ranking from a DamageData entry by looking the player up in
 * the labour member list.
 */
using UnityEngine;
using UI;

public class UiLabourInsRankItem : MonoBehaviour {
    public UISprite mIcon;
    public UISprite mKuang;
    public UILabel mName;
    public UILabel mLevel;
    public UISlider mDamage;
    public UILabel mDamageLab;
    public UISprite shuzhi;
    public GameObject shuangshu;
    public UISprite gewei;
    public UISprite shiwei;
    
    public  void UpdateUi(DamageData data,int index)
    {
        // An unknown Pid only logs an error and leaves the row's widgets as they were.
        if(Singleton<Client.Data.UserData>.me.player.Labour.Members.ContainsKey(data.Pid))
        {
            Net.Data.LabourMember temp = Singleton<Client.Data.UserData>.me.player.Labour.Members[data.Pid];

            // HeadPort 1000 with Sex 0 uses a fixed head sprite, and every other combination goes
            // through GetHeadPort.
            if (temp.HeadPort == 1000 && temp.Sex == 0)
            {
                mIcon.spriteName = "C0000_nv";
            }
            else 
            {
                mIcon.spriteName = Singleton<Client.Data.UserData>.me.GetHeadPort(temp.HeadPort);
            }
            mKuang.spriteName = Singleton<Client.Data.UserData>.me.GetFrameHead(temp.Frame);
            mName.text = temp.Nick;
            mLevel.text = "Lv." + temp.TeamLevel;
            // The bar is this damage over the labour data's maxDamage, so 300 of 1200 fills a
            // quarter.
            mDamage.value = (float)data.damage / (float)(DataMgr.DataManager.getLabourData().maxDamage);
            mDamageLab.text = data.damage.ToString();
            shuzhi.gameObject.SetActive(false);
            shuangshu.SetActive(false);
            // Ranks from 10 up use two digit sprites, so 23 gives tens num_2 and units num_3,
            // while lower ranks use the single sprite.
            if (index >= 10)
            {
                shuangshu.SetActive(true);
                gewei.spriteName = "num/num_" + index % 10;
                shiwei.spriteName = "num/num_" + index / 10;
            }
            else
            {
                shuzhi.gameObject.SetActive(true);
                shuzhi.spriteName = "num/num_" + index;
            }
        }
        else
        {
            Debuger.LogError("Don't have this LabourMember" + data.Pid);
        }
    }
}
