/*
 * Fills one product entry's icon, name and price label from a ProductData, then its description
 * label. UpdateUi must run before RefreshUi, because RefreshUi reads the stored m_data.
 */
using Client;
using Client.Data;
using UnityEngine;

public class ProductItem : MonoBehaviour
{
    public UISprite pIcon;
    public UILabel pName;
    public UILabel pRMB;
    public UILabel pDesc;
    public ProductData m_data;

    public void UpdateUi(ProductData productData)
    {
        m_data = productData;
        pIcon.spriteName = productData.ProductIcon;
        pName.text = productData.ProductName;
        pRMB.text = productData.Price + StringManager.me.GetById(StringIndex.Name266);
       
    }
    public void RefreshUi()
    {
        // Types 1 and 3 share one format string and differ only in the number passed in, 100 or
        // 300.
        if (m_data.ProductType == 1)
        {
            pDesc.text = string.Format(StringManager.me.GetById(StringIndex.Name880), 100);
        }
        else if (m_data.ProductType == 3)
        {
            pDesc.text = string.Format(StringManager.me.GetById(StringIndex.Name880), 300);
        }
        else
        {
            // Any other type shows the PlusDiamond bonus once this product id is in the player's
            // Product map, and shows the FirstDiamond bonus otherwise.
            if (UserData.me.player.Product.ContainsKey(m_data.Id))
            {
                pDesc.text = StringManager.me.GetById(StringIndex.Name267) + m_data.PlusDiamond + StringManager.me.GetById(StringIndex.Name268);
                // A zero bonus blanks the label instead of showing an amount of zero.
                if (m_data.PlusDiamond == 0)
                {
                    pDesc.text = string.Empty;
                }
            }
            else
            {
                pDesc.text = StringManager.me.GetById(StringIndex.Name269) + m_data.FirstDiamond + StringManager.me.GetById(StringIndex.Name268);
            }
        }
        
    }
}
