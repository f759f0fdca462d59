namespace SLG
{
    /// <summary>
    /// Ids of the game's events (GlobalEventSet, ObserverEvent).
    /// </summary>
    public enum eEventType
    {
        LoadCsvProgress = 1,            // 读完一张表
        LoadCsvComplete = 2,            // 表全部读完
        MainUpdateRole = 3,             // 主场景角色更新
        GridDragDropStart = 10,         // 布阵拖拽开始
        GridDragDrop = 11,              // 布阵拖拽调整
        GridDragDropFinish = 12,        // 布阵拖拽结束
        KofAdjustFinish = 13,           // 讨伐布阵调整完成
        EquipRefresh = 20,              // 装备刷新
        SystemLabourMessage = 30,       // 公会系统消息
        PormoptCloseMsg = 39,           // 提示框确认关闭
        UpdateXiuXingZhiDiEvent = 47,   // 修行之地次数刷新
    }
}
