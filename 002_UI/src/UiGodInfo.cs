/*
 * Panel component exposing godNameLabel and godIcon references for editor assignment.
 */
using UnityEngine;

public class UiGodInfo : UiCommon {
    public UILabel godNameLabel;
    public UISprite godIcon;

    void Start()
    {

    }
    void Update()
    {

    }
}
