/*
 * Holds the three labels that UiDiamondToCoin fills on a result row.
 */
using UnityEngine;

public class UiDiamondToCoinItem : MonoBehaviour
{
	public UILabel lbdiamondnum;
	public UILabel lbcoinnum;
    public UILabel lbbaoji;

	public UiDiamondToCoinItem()
	{
	}
}
