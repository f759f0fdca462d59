/// <summary>
/// Holds one dialog step as settable properties: an id, a background image, which card appears
/// where and with what expression, the spoken text, two select groups and two collect groups each
/// paired with an argument string, and a delay.
/// </summary>
public class DialogData
{ 
    public DialogData()
    {
    }

    public string FunName { get; set; }     // 本阶段框架内容 
    public int Id { get; set; }             // 对话id
    public string BgUrl { get; set; }       // 背景图片
    public string CardId { get; set; }      // 卡牌id
    public string PosId { get; set; }       // 卡牌位置
    public string ExpressId { get; set; }   // 卡牌表情
    public string DialogContent { get; set; }//对话内容           
    public string SelectDialogGroup1 { get; set; }//规定对话内容
    public string SelectDialogGroup2 { get; set; }
    public string SelectDialogGroup1Args { get; set; }//规定对话参数
    public string SelectDialogGroup2Args { get; set; }
    /// <summary>
    /// Like the select groups, each collect group has its own argument string stored next to it.
    /// </summary>
    public string CollectDialogGroup1 { get; set; }
    public string CollectDialogGroup1Args { get; set; }
    public string CollectDialogGroup2 { get; set; }
    public string CollectDialogGroup2Args { get; set; }
    public float Time { get; set; }         //延时时间
}
