/*
 * Serializable pair of an NGUI widget and a data index, default -1.
 */
using UnityEngine;
using UI;

[System.Serializable]
public class BagItemObject {
	public UIWidget widget;
	public int dataIndex = -1;
	
}
