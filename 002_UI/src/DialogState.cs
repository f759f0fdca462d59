/*
 * Receives story rows as reflected method calls from UiDialogCommon.ExecuteAction, where each
 * public method's first argument is the row's method name and the rest are its fields. Each method
 * writes a negative command code and its fields into one shared DialogData and passes it to
 * CallBackFun, which the panel routes into Execute. The DialogData instance is reused, so fields a
 * call does not set keep their values from earlier rows. CallBackFun must be assigned before any
 * call, because it is invoked without a null check.
 */
using UnityEngine;

public class DialogState
{
    public CallBackDelegate CallBackFun;

    DialogData dlgData = new DialogData();

    public void end(string fun)
    {
        // -4 makes the panel hide and report completion.
        dlgData.Id = -4;
        CallBackFun(dlgData);
    }

    public void AddBg(string fun, string a)
    {

        dlgData.Id = -8;
        dlgData.BgUrl = a;
        CallBackFun(dlgData);
    }


    public void PictureMove(string fun, string a,string time)
    {
        dlgData.Id = -10;
        // float.Parse throws on non-numeric time text.
        dlgData.Time =float.Parse(time);
        dlgData.BgUrl = a;
        CallBackFun(dlgData);
    }
    public void PictureForward(string fun, string a)
    {
        dlgData.Id = -11;
        dlgData.BgUrl = a;
        CallBackFun(dlgData);
    }
    public void dialogShake(string fun, string a, string b, string c, string d)
    {
        dlgData.Id = -12;
        dlgData.CardId = a;
        dlgData.PosId = b;
        dlgData.ExpressId = c;
        dlgData.DialogContent = d;
        CallBackFun(dlgData);
    }
    /// <summary>
    /// Parameters run a, c, b, d. With table rows, CardId and PosId therefore become the first
    /// option's jump label and button text, and ExpressId and DialogContent become the second
    /// option's.
    /// </summary>
    public void select(string fun, string a, string c, string b, string d)
    {
        dlgData.Id = -3;
        dlgData.SelectDialogGroup1 = a;
        dlgData.SelectDialogGroup1Args = c;
        dlgData.SelectDialogGroup2 = b;
        dlgData.SelectDialogGroup2Args = d;
        CallBackFun(dlgData);
    }

    public void secondselect1(string fun, string a, string c, string b, string d)
    {
        dlgData.Id = -3;
        dlgData.SelectDialogGroup1 = a;
        dlgData.SelectDialogGroup1Args = c;
        dlgData.SelectDialogGroup2 = b;
        dlgData.SelectDialogGroup2Args = d;
        CallBackFun(dlgData);
    }
    public void secondselect2(string fun, string a, string c, string b, string d)
    {
        dlgData.Id = -3;
        dlgData.SelectDialogGroup1 = a;
        dlgData.SelectDialogGroup1Args = c;
        dlgData.SelectDialogGroup2 = b;
        dlgData.SelectDialogGroup2Args = d;
        CallBackFun(dlgData);
    }
    public void dialog(string fun, string a, string b, string c, string d)
    {
        Debuger.Log("dialog:CardId(" + a + "),PosId(" + b + "),ExpressId(" + c + ")");
        dlgData.Id = -1;
        dlgData.CardId = a;
        dlgData.PosId = b;
        dlgData.ExpressId = c;
        dlgData.DialogContent = d;
        CallBackFun(dlgData);
    }

    public void music(string fun, string musicname)
    {
        Debuger.Log(fun);
        // Stopping the Dialogue channel first keeps one voice clip playing at a time. Id -2 then
        // makes the panel run the next row at once.
        AudioManager.me.StopChannel(AudioManager.ChannelName.Dialogue);
        AudioManager.me.Play("Audios/" + musicname, AudioManager.ChannelName.Dialogue);
        dlgData.Id = -2;
        CallBackFun(dlgData);
    }

    public void bgMusic(string fun, string bgmusic)
    {
        Debug.Log(fun);

        AudioManager.me.Play("Audios/" + bgmusic, AudioManager.ChannelName.BgMusic);
        dlgData.Id = -2;
        CallBackFun(dlgData);
    }
    #region 委托
    public delegate void CallBackDelegate(DialogData dlgData);

    #endregion
}
