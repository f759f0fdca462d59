 /*
  * Holds references for one hero card's name label, property sprite and two extra objects; CardId
  * is hidden from the inspector.
  */
 using UnityEngine;
 using  UI;
 public class HeroCard : MonoBehaviour
 {
     public UILabel CardName;
	 [HideInInspector]
	 public int CardId;


     //卡牌属性
     public UISprite CardPro;

     public GameObject pRedObj;
     public GameObject pRedObj1;
}
