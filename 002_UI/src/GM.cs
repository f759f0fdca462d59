/*
 * Exposes developer commands that each turn their string arguments into an HTTP "gm" request
 * through HttpMgr.me.SendMsg. Every reply goes to OnAllBackHandle, which writes returned values
 * into UserData.me.player and BagList.me. Arguments are sent as text; only a few methods parse
 * numbers themselves. The guide commands instead change GuideManager.me.stepCount and save it, and
 * combo calls the combo data object. instanceT drives a chain of "instance/start" and
 * "instance/finish" requests whose callbacks advance the shared index field and call instanceT
 * again until a limit is passed.
 */
using UnityEngine;
using Net;
using System;
using System.Collections.Generic;
using Client.Data;
using DataMgr;

public class GM : Singleton<GM> {

    /// <summary>
    /// The value is forwarded as the raw string it was given; nothing here checks that it is
    /// numeric, so a bad value only shows up in the server's reply.
    /// </summary>
    public void coin(string fun, string act, string value)
    {
        HttpMgr.me.SendMsg("gm", OnAllBackHandle, false, UrlParam.GenParams("action", "coin"), UrlParam.GenParams("value", value));
    }
    public void diamond(string fun, string act, string value)
    {
        HttpMgr.me.SendMsg("gm", OnAllBackHandle, false, UrlParam.GenParams("action", "diamond"), UrlParam.GenParams("value", value));
    }
    public void vigour(string fun, string act, string value)
    {
        HttpMgr.me.SendMsg("gm", OnAllBackHandle, false, UrlParam.GenParams("action", "vigour"), UrlParam.GenParams("value", value));
    }
    public void teamexp(string fun, string act, string value)
    {
        HttpMgr.me.SendMsg("gm", OnAllBackHandle, false, UrlParam.GenParams("action", "teamexp"), UrlParam.GenParams("value", value));
    }
    public void item(string fun, string act, string id, string count)
    {
        HttpMgr.me.SendMsg("gm", OnAllBackHandle, false, UrlParam.GenParams("action", "item"), UrlParam.GenParams("id", id), UrlParam.GenParams("count", count));
    }
    public void delitem(string fun, string act)
    {
        HttpMgr.me.SendMsg("gm", OnAllBackHandle, false, UrlParam.GenParams("action", "delitem"));
    }
    /// <summary>
    /// Sends the same action "chapteropen" as chapteropen below, but adds cid and index; here index
    /// is the parameter, which hides the field of the same name.
    /// </summary>
    public void chapteropen1(string fun, string act, string cId, string index)
    {
        HttpMgr.me.SendMsg("gm", OnAllBackHandle, false, UrlParam.GenParams("action", "chapteropen"), UrlParam.GenParams("cid", cId), UrlParam.GenParams("index", index));
    }
    public void server3(string fun, string act)
    {
        HttpMgr.me.SendMsg("gm", OnAllBackHandle, false, UrlParam.GenParams("action", "server3"));
    }
    public void chapteropen(string fun, string act)
    {
        HttpMgr.me.SendMsg("gm", OnAllBackHandle, false, UrlParam.GenParams("action", "chapteropen"));
    }
    public void vip(string fun, string act, string value)
    {
        HttpMgr.me.SendMsg("gm", OnAllBackHandle, false, UrlParam.GenParams("action", "vip"), UrlParam.GenParams("value", value));
    }
    public void quest(string fun, string act, string id, string value)
    {
        HttpMgr.me.SendMsg("gm", OnAllBackHandle, false, UrlParam.GenParams("action", "quest"), UrlParam.GenParams("id", id), UrlParam.GenParams("value", value));
    }
    public void cardadd(string fun, string act, string id)
    {
        // The server action is "card" with subaction "add", not an action named after the method.
        HttpMgr.me.SendMsg("gm", OnAllBackHandle, false, UrlParam.GenParams("action", "card"), UrlParam.GenParams("subaction", "add"), UrlParam.GenParams("id", id));
    }
    /// <summary>
    /// Upper bound last accepted by instanceT, kept so OnInstanceBattleSuc can pass the same limit
    /// back in.
    /// </summary>
    int total;
    /// <summary>
    /// Five-digit code for the next stage: digits two and three are the cid, digits four and five
    /// the stage index, so 10101 means cid 1, index 1. It is never reset, so a second run continues
    /// from where the previous one stopped.
    /// </summary>
    int index = 10101;
    public void instanceT(string fun, string act, string total)
    {
        // The chain stops once index exceeds total, compared in the same encoded form; total 10305
        // ends after cid 3, index 5. The check runs before total is stored, so a first call with a
        // limit below 10101 returns without storing it. int.Parse throws on non-numeric text.
        if (index > int.Parse(total)) return;
        // Substring(1, 2) and Substring(3, 2) cut "10101" into "01" and "01", which parse to cid 1
        // and index 1.
        HttpMgr.me.SendMsg("instance/start", OnPVEBattleStartBack, false, UrlParam.GenParams("type", (int)1), UrlParam.GenParams("cid", (int.Parse(index.ToString().Substring(1, 2)))), UrlParam.GenParams("index", (int.Parse(index.ToString().Substring(3, 2)))), UrlParam.GenParams("i1", 0), UrlParam.GenParams("i2", 1001), UrlParam.GenParams("i3", 0), UrlParam.GenParams("i4", 0), UrlParam.GenParams("i5", 0), UrlParam.GenParams("i6", 0), UrlParam.GenParams("i7", 0));
        // Stored so that OnInstanceBattleSuc can pass the same limit back when it continues the
        // chain.
        this.total = int.Parse(total);
    }
    private void OnPVEBattleStartBack(List<MsgData> jsonList)
    {
        // Runs once the start reply arrives and finishes the same stage with star 3; index has not
        // moved yet, so cid and index match the start request. The reply contents are not read.
        HttpMgr.me.SendMsg("instance/finish", OnInstanceBattleSuc, false, UrlParam.GenParams("star", 3), UrlParam.GenParams("type", 1), UrlParam.GenParams("cid", (int.Parse(index.ToString().Substring(1, 2)))), UrlParam.GenParams("index", (int.Parse(index.ToString().Substring(3, 2)))), UrlParam.GenParams("queue", 0));
    }
    private void OnInstanceBattleSuc(List<MsgData> jsonList)
    {
        // Stage rollover: when the last two digits reach 10, adding 91 moves to stage 1 of the
        // next chapter, e.g. 10110 + 91 = 10201 (cid 2, index 1). Otherwise 10105 becomes 10106.
        if (index % 100 == 10)
        {
            index += 91;
        }
        else
        {
            index++;
        }
        // Re-enters instanceT with the stored limit. Each stage waits for the finish reply before
        // the next start is sent, so stages run one at a time until the check in instanceT stops
        // it.
        instanceT("#", "instanceTTT", total.ToString());
    }
    public void expdscore(string fun, string act, string id)
    {
        // The id argument is sent under the key "value". OnAllBackHandle stores the result only if
        // the reply carries ACK_EXPD_SCORE.
        HttpMgr.me.SendMsg("gm", OnAllBackHandle, false, UrlParam.GenParams("action", "expdscore"), UrlParam.GenParams("value", id));
    }
    public void arenascore(string fun, string act, string id)
    {
        // Like expdscore, the argument goes out as "value"; the local arena score changes only if
        // the reply carries ACK_ARENA_SCORE.
        HttpMgr.me.SendMsg("gm", OnAllBackHandle, false, UrlParam.GenParams("action", "arenascore"), UrlParam.GenParams("value", id));
    }
    
    public void daily9(string fun, string act)
    {
        HttpMgr.me.SendMsg("gm", OnAllBackHandle, false, UrlParam.GenParams("action", "daily9"));
    }
    
    public void daily3(string fun, string act)
    {
        HttpMgr.me.SendMsg("gm", OnAllBackHandle, false, UrlParam.GenParams("action", "daily3"));
    }
    public void hourly(string fun, string act)
    {
        HttpMgr.me.SendMsg("gm", OnAllBackHandle, false, UrlParam.GenParams("action", "hourly"));
    }
    public void addequip(string fun, string act, string id, string star)
    {
        // Here id is passed before the action parameter; the other fields are forwarded unchanged.
        HttpMgr.me.SendMsg("gm", OnAllBackHandle, false, UrlParam.GenParams("id", id), UrlParam.GenParams("action", "createEquip"), UrlParam.GenParams("star", star));
    }
    public void msg(string fun, string act, string content)
    {
        // Always sends type 1 alongside the given content.
        HttpMgr.me.SendMsg("gm", OnAllBackHandle, false, UrlParam.GenParams("action", "notify"), UrlParam.GenParams("type", 1), UrlParam.GenParams("content", content));
    }
    public void privilege(string fun, string act)
    {
        HttpMgr.me.SendMsg("gm", OnAllBackHandle, false, UrlParam.GenParams("action", "privilege"));
    }
    public void servertime(string fun, string act, string time)
    {
        HttpMgr.me.SendMsg("gm", OnAllBackHandle, false,
            UrlParam.GenParams("action", "time"), UrlParam.GenParams("offset", time));
    }
    public void upcard(string fun, string act, string level)
    {
        HttpMgr.me.SendMsg("gm", OnAllBackHandle, false,
            UrlParam.GenParams("action", "upcard"), UrlParam.GenParams("level", level));
    }
    public void upskill(string fun, string act)
    {
        HttpMgr.me.SendMsg("gm", OnAllBackHandle, false,
            UrlParam.GenParams("action", "upskill"));
    }
    public void upstep(string fun, string act, string level)
    {
        HttpMgr.me.SendMsg("gm", OnAllBackHandle, false,
            UrlParam.GenParams("action", "upstep"), UrlParam.GenParams("level", level));
    }
    public void upstar(string fun, string act, string level)
    {
        HttpMgr.me.SendMsg("gm", OnAllBackHandle, false,
            UrlParam.GenParams("action", "upstar"), UrlParam.GenParams("level", level));
    }
    public void labourSkill(string fun, string act, string id, string count)
    {
        // id is sent as skillType and count as upExp.
        HttpMgr.me.SendMsg("gm", OnAllBackHandle, false,
            UrlParam.GenParams("action", "labourSkill"), UrlParam.GenParams("skillType", id), UrlParam.GenParams("upExp", count));
    }
    public void labourClear(string fun, string act)
    {
        HttpMgr.me.SendMsg("gm", OnAllBackHandle, false,
            UrlParam.GenParams("action", "labourClear"));
    }
    public void labourLoots(string fun, string act, string level)
    {
        HttpMgr.me.SendMsg("gm", OnAllBackHandle, false,
            UrlParam.GenParams("action", "labourLoots"), UrlParam.GenParams("value", level));
    }
    public void labourAttack(string fun, string act, string id, string index, string hp)
    {
        // id goes out as cid; index is the parameter, not the stage field used by instanceT.
        HttpMgr.me.SendMsg("gm", OnAllBackHandle, false,
            UrlParam.GenParams("action", "labourAttack"), UrlParam.GenParams("cid", id), UrlParam.GenParams("index", index), UrlParam.GenParams("hp", hp));
    }
    public void tower(string fun, string act, string mode, string id)
    {
        HttpMgr.me.SendMsg("gm", OnAllBackHandle, false,
            UrlParam.GenParams("action", "tower"), UrlParam.GenParams("mode", mode), UrlParam.GenParams("value", id));
    }
    public void product(string fun, string act, string id)
    {
        HttpMgr.me.SendMsg("gm", OnAllBackHandle, false,
            UrlParam.GenParams("action", "product"), UrlParam.GenParams("id", id));
    }
    public void uptalent(string fun, string act)
    {
        HttpMgr.me.SendMsg("gm", OnAllBackHandle, false,
            UrlParam.GenParams("action", "uptalent"));
    }
    public void labourCoin(string fun, string act, string value)
    {
        HttpMgr.me.SendMsg("gm", OnAllBackHandle, false,
            UrlParam.GenParams("action", "labourCoin"), UrlParam.GenParams("value", value));
    }
    public void labourExp(string fun, string act, string value)
    {
        HttpMgr.me.SendMsg("gm", OnAllBackHandle, false,
            UrlParam.GenParams("action", "labourExp"), UrlParam.GenParams("value", value));
    }
    public void combo(string fun, string act, string value)
    {
        // Does not use the "gm" request. Convert.ToInt32 returns 0 for a null string and throws
        // FormatException on non-numeric text.
        DataManager.getComboData().SendGetMailMsg(System.Convert.ToInt32(value));
    }
    public void allcard(string fun, string act)
    {
        HttpMgr.me.SendMsg("gm", OnAllBackHandle, false,
            UrlParam.GenParams("action", "allcard"));
    }
    public void openDpos(string fun, string act, string value)
    {
        // Sends action "frame" with the value as id.
        HttpMgr.me.SendMsg("gm", OnAllBackHandle, false,
            UrlParam.GenParams("action", "frame"), UrlParam.GenParams("id", value));
    }
    public void kof(string fun, string act, string score, string pos)
    {
        HttpMgr.me.SendMsg("gm", OnAllBackHandle, false,
            UrlParam.GenParams("action", "kof"), UrlParam.GenParams("score", score), UrlParam.GenParams("pos", pos));
    }
    public void arena(string fun, string act, string pos)
    {
        HttpMgr.me.SendMsg("gm", OnAllBackHandle, false,
            UrlParam.GenParams("action", "arena"), UrlParam.GenParams("pos", pos));
    }
    public void expd(string fun, string act, string value)
    {
        HttpMgr.me.SendMsg("gm", OnAllBackHandle, false,
            UrlParam.GenParams("action", "expd"), UrlParam.GenParams("value", value));
    }
    public void seawaycoin(string fun, string act, string value)
    {
        // The action string is "seawayCoin", with different casing from the method name.
        HttpMgr.me.SendMsg("gm", OnAllBackHandle, false,
            UrlParam.GenParams("action", "seawayCoin"), UrlParam.GenParams("value", value));
    }
    public void serverkof(string fun, string act)
    {
        HttpMgr.me.SendMsg("gm", OnAllBackHandle, false, UrlParam.GenParams("action", "serverkof"));
    }
    public void error(string fun, string act, string id)
    {
        HttpMgr.me.SendMsg("gm", OnAllBackHandle, false,
            UrlParam.GenParams("action", "error"), UrlParam.GenParams("id", id));
    }
    public void fp(string fun, string act, string value)
    {
        HttpMgr.me.SendMsg("gm", OnAllBackHandle, false, UrlParam.GenParams("action", "fp"), UrlParam.GenParams("value", value));
    }
    public void breaka(string fun, string act, string id, string level)
    {
        // Sends action "break".
        HttpMgr.me.SendMsg("gm", OnAllBackHandle, false, UrlParam.GenParams("action", "break"), UrlParam.GenParams("id", id), UrlParam.GenParams("level", level));
    }
    public void foster(string fun, string act, string id, string index, int value)
    {
        // value is an int here, unlike the string arguments elsewhere; index again hides the
        // field.
        HttpMgr.me.SendMsg("gm", OnAllBackHandle, false, UrlParam.GenParams("action", "foster"), UrlParam.GenParams("id", id), UrlParam.GenParams("index", index), UrlParam.GenParams("value", value));
    }
    /// <summary> 跳转新手引导</summary>
    public void guidejump(string fun, string act, string index)
    {
        Debuger.Log("SendToSeverSave_GM");
        // stepCount must be set before SendToSeverSave so that the saved step is the new one. A
        // non-numeric index makes int.Parse throw before anything changes.
        GuideManager.me.stepCount = int.Parse(index);
        GuideManager.me.SendToSeverSave();
    }

    /// <summary>/// 关闭新手引导/// </summary>
    public void guideoff(string fun, string act)
    {
        Debuger.Log("SendToSeverSave_GM");
        // Writes the fixed step 100, then saves, in the same order as guidejump.
        GuideManager.me.stepCount = 100;
        GuideManager.me.SendToSeverSave();
    }
    /// <summary>
    /// Walks every message in the reply and tests each one against all branches as separate ifs;
    /// ids with no branch are ignored and an empty list changes nothing. Every "gm" request shares
    /// this handler, so any command's reply can update these fields.
    /// </summary>
    private void OnAllBackHandle(List<MsgData> allData)
    {
        for (int i = 0; i < allData.Count; i++)
        {
            if (allData[i].MsgId == Convert.ToInt32(MsgId.ACK_BAG_EMPTY))
            {
                // Clears the player's items, the BagList.me.mBags list and the equipment together,
                // so the three collections stay empty at the same time.
                UserData.me.player.Bag.Item.Clear();
                BagList.me.mBags.Clear();
                UserData.me.player.Bag.Equip.Clear();
            }
            if (allData[i].MsgId == Convert.ToInt32(MsgId.ACK_ARENA_SCORE))
            {
                // Deserializes ArenaScore and copies both Value and AddValue into the player's
                // arena data.
                var baseData = MsgJson.JsonDeserializeObject<Net.Data.ArenaScore>(allData[i].Data);
                UserData.me.player.Arena.Value = baseData.Value;
                UserData.me.player.Arena.AddValue = baseData.AddValue;
            }
            if (allData[i].MsgId == Convert.ToInt32(MsgId.ACK_EXPD_SCORE))
            {
                var baseData = MsgJson.JsonDeserializeObject<Net.Data.BaseNetData>(allData[i].Data);
                UserData.me.player.ExpdScore = baseData.Value;
            }
            if (allData[i].MsgId == Convert.ToInt32(MsgId.ACK_CHAPTER_OPEN))
            {
                var baseData = MsgJson.JsonDeserializeObject<Net.Data.Instance>(allData[i].Data);
                // Replaces the whole Instance object rather than merging into the existing one.
                UserData.me.player.Instance = baseData;
            }
            if (allData[i].MsgId == Convert.ToInt32(MsgId.ACK_LABOUR_COIN))
            {
                var baseData = MsgJson.JsonDeserializeObject<Net.Data.Coin>(allData[i].Data);
                // Overwrites the labour coin total with the returned value.
                UserData.me.player.Labour.Coin = baseData.Value;
            }
            if (allData[i].MsgId == Convert.ToInt32(MsgId.ACK_EVENT_CHECKIN))
            {
                var baseData = MsgJson.JsonDeserializeObject<Net.Data.Event>(allData[i].Data);
                // Only MonthCheckIn is copied from the returned Event; other fields of the
                // player's Event are left as they were.
                UserData.me.player.Event.MonthCheckIn = baseData.MonthCheckIn;
            }
        }
    }
}
