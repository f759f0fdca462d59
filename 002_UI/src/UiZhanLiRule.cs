using Common;
using UnityEngine;

/// <summary>
/// 战力比拼 规则
/// </summary>
public class UiZhanLiRule : UiCommon {

    /// <summary>
    /// Rule text lives in the prefab, so there is nothing to refresh.
    /// </summary>
    public override void UpdateUi()
    {

    }
}
