/*
 * Holds one day tab of the limited VIP panel: its day number, its root object and three child
 * objects found by name. SetState 0, 1 or 2 shows only Select, Hui or WeiKai; any other value
 * hides all three.
 */
using Client;
using Client.Data;
using UnityEngine;


namespace UI
{
    public class tabItem
    {
        GameObject select;
        GameObject hui;
        GameObject weiKaiQi;
        public GameObject obj;
        public int day;
        public tabItem(int _day, GameObject tab)
        {
            this.day = _day;
            this.obj = tab;
            select = PanelTools.Find(tab, "Select");
            hui = PanelTools.Find(tab, "Hui");
            weiKaiQi = PanelTools.Find(tab, "WeiKai");
        }

        public void SetState(int state)
        {
            select.SetActive(state == 0 ? true : false);
            hui.SetActive(state == 1 ? true : false);
            weiKaiQi.SetActive(state == 2 ? true : false);
        }
    }
}
