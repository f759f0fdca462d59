/*
 * Manages a scrolling list of item rows that are created from ItemPrefab under GridParent and
 * tracked in BagItemArr. Awake creates the list and sets the panel depth. UpdateUi puts the panel
 * and its clip offset back to fixed values and destroys every tracked row.
 */
using System.Collections.Generic;
using Client.Data;
using Common;
using DataMgr;
using UnityEngine;

namespace UI
{
    public class EquipTransform : UiCommon
    {
        public GameObject ItemPrefab;
        public GameObject GridParent;
        private List<GameObject> BagItemArr;

        private void Awake()
        {
            // The list has to exist before UpdateUi runs, because ClearListItems walks it with no
            // null check.
            BagItemArr = new List<GameObject>();
            InitDepth();
        }

        public void InitDepth()
        {
            GameUIManager.me.SetUIPanelDepth(gameObject);
        }

        //更新数据的时候触发
        public override void UpdateUi()
        {
            gameObject.transform.localPosition = new Vector3(-75f, 363f, 0f);
            GetComponent<UIPanel>().clipOffset = new Vector2(0f, -14f);
            ClearListItems();
        }

        private void AddItem(int index, Equip item)
        {
            var mNewItem = (GameObject)Instantiate(ItemPrefab);
            BagItemArr.Add(mNewItem);
            mNewItem.transform.parent = GridParent.transform;
            mNewItem.transform.localScale = Vector3.one;
            // Rows are stacked 200 units apart going down: index 0 sits at y 0 and index 3 at y
            // -600.
            mNewItem.transform.localPosition = new Vector3(0, 0 - index * 200);
            mNewItem.transform.rotation = Quaternion.identity;
            mNewItem.name = "bagItem" + index;
        }

        //清除显示列表
        private void ClearListItems()
        {
            for (var i = 0; i < BagItemArr.Count; i++)
            {
                var temp = BagItemArr[i];
                Destroy(temp);
            }
            // Clearing after the destroys keeps the list from holding destroyed objects the next
            // time it is walked.
            BagItemArr.Clear();
        }
    }
}
