using UnityEngine;

/// <summary>
/// A part of a screen kept on its own object (a tab page, a model view, a list item): set up
/// once when its object wakes, redrawn by UpdateUi, shown and hidden by switching the object on
/// and off.
/// </summary>
public class UiCommon : MonoBehaviour
{
    protected virtual void Awake()
    {
        Init();
    }

    /// <summary>
    /// Finds the part's children; runs once, when the object first wakes.
    /// </summary>
    public virtual void Init()
    {
    }

    public virtual void UpdateUi()
    {
    }

    public virtual void Show()
    {
        gameObject.SetActive(true);
        UpdateUi();
    }

    public virtual void Hide()
    {
        gameObject.SetActive(false);
    }

    public void SetVisible(bool value)
    {
        if (value)
        {
            Show();
        }
        else
        {
            Hide();
        }
    }

    /// <summary>
    /// A tab of the part was chosen (type is the tab's kind); parts with tabs redraw for it.
    /// </summary>
    public virtual void ChangeSubType(int type, bool bChangeSubType = false)
    {
    }
}
