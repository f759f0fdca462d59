/*
 * One clickable slot in the combo panel. Awake finds its icon, arrow and name children, and a
 * click passes id and mComboData to mClickEvent before showing the arrow.
 */
using System;
using UnityEngine;

public class CtrlItem : MonoBehaviour
{
	public int id;

	private GameObject m_arrow;

	private UISprite m_spriteIcon;

	private UILabel Name;

	public Action<int, ComboData> mClickEvent;

	public ComboData mComboData;

	void Awake()
	{
		m_spriteIcon = UI.PanelTools.FindChild<UISprite>(gameObject, "Sprite");
		m_arrow = UI.PanelTools.FindChild(gameObject, "1");

		Name = UI.PanelTools.FindChild<UILabel>(gameObject, "Label");
	}
	void Start()
	{
		UIEventListener.Get(gameObject).onClick = onClickHandle;
	}

	private void onClickHandle(UnityEngine.GameObject go)
	{
		// Without a callback a click does nothing, and the arrow stays as it is.
		if (mClickEvent != null)
		{
			mClickEvent(id, mComboData);
			SetArrowState(true);
		}
	}

	public void SetArrowState(bool value)
	{
		m_arrow.SetActive(value);
	}

	public void SetIcon(string icon, string name)
	{
		m_spriteIcon.spriteName = "Buff2/" + icon;
		Name.text = name;
	}
}
