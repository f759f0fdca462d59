/*
 * Shows a long list in an NGUI scroll view with a fixed block of recycled cells, like
 * OptimizeScroll but without a UIGrid. Rows are 240 units tall with four cells each, and nothing
 * here sets the cells' starting positions. The first SetData runs Init to create the block. Later
 * calls keep the current window by renumbering from the first cell's index, and they leave the
 * scroll position alone. Each clip move runs WrapItem, which shifts a whole row to the far end of
 * the block, rebinds it through the item callback and re-sorts the cells with
 * OptimizeScroll.SortByIndex. GetGameObjectById finds a cell by its HeroCard id.
 */
using UnityEngine;
using System.Collections.Generic;
public class OptimizeScrollHero : MonoBehaviour
{
    public bool _firstSet = true;
    private List<object> _dataList = null;
    private System.Action<GameObject, int, object> _onItemSet;

    /// <summary>
    /// 引用UIScrollView和裁剪的UIPanel
    /// </summary>
    private UIScrollView _scrollView;
    private UIPanel _panel;

    /// <summary>
    /// 格子列表
    /// </summary>
    private List<Transform> _childrenList = null;


    /// <summary>
    /// 记录裁剪panel的4个顶点到局域坐标
    /// </summary>
    private Vector3[] _panelCorners = null;

    /// <summary>
    /// 记录格子的高度和每行几个
    /// </summary>
    private float _cellHeight;
    private int _perLine;

    /// <summary>
    /// 预设尺寸模版。使用预设生成格子
    /// </summary>
    private GameObject _template = null;

    /// <summary>
    /// 总的行数，根据裁剪区域的高度与格子高度差计算出来
    /// </summary>
    private int _lineNum;

    /// <summary>
    /// 记录裁切区域的偏差，用于线性计算拖动方向
    /// </summary>
    private Vector2 _panelOffset;

    /// <summary>
    /// 全部数据的个数
    /// </summary>
    private int _dataCnt;

    void Init()
    {
        _scrollView = NGUITools.FindInParents<UIScrollView>(transform);

        _panel = NGUITools.FindInParents<UIPanel>(transform);
        _panel.onClipMove = new UIPanel.OnClippingMoved(this.OnMove);

        _childrenList = new List<Transform>();

        _panelCorners = _panel.localCorners;

        // Row height and row width are constants here. The row count below and WrapItem's wrap
        // distance both derive from 240, and each wrap moves four cells.
        _cellHeight = 240;
        _perLine =4;
        if (_perLine == 0)
        {
            _perLine = 1;
        }

        /// 强制裁减刷新前不起作用
        _scrollView.restrictWithinPanel = false;
        switch (_scrollView.movement)
        {
            case UIScrollView.Movement.Vertical:
                // Example: a clip area 700 high gives ceil(700 / 240) = 3 rows, plus 2 spares = 5
                // rows, so 20 cells.
                _lineNum = Mathf.CeilToInt((_panelCorners[2].y - _panelCorners[0].y) / _cellHeight) + 2;
                break;
            case UIScrollView.Movement.Horizontal:
                _lineNum = Mathf.CeilToInt((_panelCorners[2].x - _panelCorners[0].x) / _cellHeight) + 2;
                break;
            default:
                // Other movement types leave _lineNum at 0 on the first Init, so no cells are
                // made.
                break;
        }

        int number = _perLine * _lineNum;
        for (int i = 0; i < number; ++i)
        {
            // A fresh copy of the template under this object. Nothing in this class sets its
            // starting position; WrapItem only shifts it by whole block heights.
            GameObject cell = NGUITools.AddChild(this.gameObject, _template);

            // 以编号为名字方便排序
            cell.name = string.Format("{0:D3}", i);

            //根据数据个数多少确定是否隐藏
            if (i < _dataCnt)
            {
                if (_onItemSet != null)
                    _onItemSet(cell, i, _dataList[i]);
            }
            else
            {
                // Hidden cells stay in the block, and a later SetData can reactivate them.
                cell.SetActive(false);
            }

            _childrenList.Add(cell.transform);
        }

        //第一次执行时记录位置
        _panelOffset = _panel.clipOffset;
    }

    /// <summary>
    /// 设置数据列表
    /// </summary>
    /// <typeparam name="T">数据列表的类型</typeparam>
    /// <param name="itemSet">优化滚动的回调管理器，用于给每个格子设置数据</param>
    /// <param name="dataList">设置的数据</param>
    /// <param name="addItem">模版对象，格子的预设</param>
    public void SetData<T>(System.Action<GameObject, int, object> itemSet, List<T> dataList, GameObject addItem)
    {
        _template = addItem;

        _onItemSet = itemSet;

        _dataCnt = dataList.Count;

        // 强转
        _dataList = new List<object>();
        for (int i = 0; i < dataList.Count; i++)
        {
            object obj = dataList[i];
            _dataList.Add(obj);
        }

        ///第一次执行时需要执行初始化
        if (_firstSet)
        {
            // Init reads the template, callback and data stored above, so it must come after them.
            Init();
            _firstSet = false;
        }
        else
        {

            ///非第一次执行时，重组格子（clip区域越小格子数越少），设置数据
            int baseIndex = _childrenList.Count > 0 ? int.Parse(_childrenList[0].name) : 0;
            // Renumbers from the first cell's index, so the window keeps its place. Example: 20
            // cells starting at 008 become 008 to 027 and are bound to those entries. Any cell
            // whose index reaches _dataCnt is hidden.
            for (int i = 0; i < _childrenList.Count; i++)
            {
                GameObject obj = _childrenList[i].gameObject;
                int index = baseIndex + i;
                obj.name = string.Format("{0:D3}", index);

                //根据数据个数多少确定是否隐藏
                if (index < _dataCnt)
                {
                    // Reactivation is needed because an earlier call or WrapItem may have hidden
                    // this cell.
                    obj.SetActive(true);
                    if (_onItemSet != null)
                        _onItemSet(obj, index, _dataList[index]);
                }
                else
                {
                    obj.SetActive(false);
                }
            }

        }
    }


    /// <summary>
    /// 移动事件回调
    /// </summary>
    /// <param name="panel">裁剪的UIPanel</param>
    private void OnMove(UIPanel panel)
    {
        //调用刷新方法
        WrapItem();
    }


    /// <summary>
    /// Handles vertical movement only, at most one row per call. It relies on the cell list being
    /// sorted by index, with entry 0 in the top row and the last entry in the bottom row.
    /// </summary>
    private void WrapItem()
    {
        // 获得裁切区域的4个顶点，并找到2个对角线点，计算的到中点
        _panelCorners = _panel.localCorners;
        Vector3 panelcenter = (_panelCorners[0] + _panelCorners[2]) * 0.5f;

        ///记载有多少个格子
        int _childCount = _perLine * _lineNum;

        // 判断数据是青瓷直接还是横线排列，并判断方向
        float _distance;
        Vector2 offset = _panel.clipOffset;

        ///NGUI里的滚动是分垂直和水平，需要对应设置
        switch (_scrollView.movement)
        {
            case UIScrollView.Movement.Vertical:
                //通过裁切区域移动的y坐标,判断是否正在拖动，并约束拖到顶部或底部时不再继续拉动。
                bool IfDraggingPanel = (offset.y - _panelOffset.y) < 0;
                //得到第1项和最后一项
                string fristsName = _childrenList[_childCount - 1].name;
                int fristsIndex = int.Parse(fristsName);
                string lastName = _childrenList[0].name;
                // fristsIndex (from the last entry) is the highest index shown and lastIndex (from
                // entry 0) is the lowest. The restriction below applies only at the ends: lowest
                // index 0 with clipOffset.y not falling, or highest index at or past _dataCnt with
                // it falling.
                int lastIndex = int.Parse(lastName);

                //判断约束条件
                _scrollView.restrictWithinPanel = (lastIndex <= 0 && IfDraggingPanel == false) || (fristsIndex >= (_dataCnt)
                    && IfDraggingPanel == true);

                //获取每行的高度，以判定一定位置触发代码实现效果
                _distance = _cellHeight * _lineNum * 0.5f;



                //判断得到的当前格子卫子裁剪区域中点的距离
                float dis = (_childrenList[0].localPosition.y + transform.localPosition.y) - panelcenter.y;
                /*
                 * 判断：
                 * 一、如果距离大于0格子低于中心，且总列表数据没到底部；
                 * 或者：
                 * 二、如果距离小于0格子高于中心，且总列表数据不在顶部；
                 */
                if (dis > _distance && fristsIndex < _dataCnt)
                {
                    // The top row sits more than half the block above the clip centre. Its four
                    // cells drop by the block height to lie under the bottom row and take the next
                    // indices. Example: 5 rows give _distance = 5 × 240 × 0.5 = 600 and a drop of
                    // 1200, so cells 0–3 become 20–23 when 19 was the highest.
                    for (var i = 0; i < _perLine; i++)
                    {

                        //取得在子列表中，需重置的格子索引号。
                        int resetIndex = (int.Parse(fristsName) + 1 + i);
                        Transform trans = _childrenList[i];
                        Vector3 v3 = trans.localPosition;

                        //对超出裁剪区域的格子进行重置，只重置y坐标，使格子和格子能够垂直堆叠在一起
                        trans.localPosition = new Vector3(v3.x, v3.y - _distance * 2, v3.z);
                        //根据裁切区域的中点，确定并修改格子的名字索引
                        trans.name = string.Format("{0:D3}", resetIndex);

                        //根据裁切区域的中点，确定并修改格子的位置索引关系
                        if (resetIndex >= 0 && resetIndex <= _dataCnt - 1)
                        {
                            trans.gameObject.SetActive(true);
                            if (_onItemSet != null) _onItemSet(trans.gameObject, resetIndex, _dataList[resetIndex]);

                        }
                        else
                        {
                            // Indices at or past _dataCnt are hidden, so the last row is partly
                            // filled when the count is not a multiple of four.
                            trans.gameObject.SetActive(false);
                        }
                    }

                    // Restores ascending order, so the moved row becomes the last entries.
                    _childrenList.Sort(OptimizeScroll.SortByIndex);

                }
                else
                {
                    dis = _childrenList[_childCount - 1].localPosition.y + transform.localPosition.y - panelcenter.y;

                    // The bottom row sits more than half the block below the centre and indices
                    // above 0 exist. The last four entries rise by the block height and take the
                    // four indices just below the current lowest. Example: a lowest index of 20
                    // gives 19 down to 16, from the last entry backwards.
                    if (dis < -_distance && lastIndex > 0)
                    {
                        for (var i = 0; i < _perLine; i++)
                        {
                            //取得在子列表中，需重置的格子索引号。
                            int resetIndex = int.Parse(lastName) - i - 1;
                            Transform trans = _childrenList[_childCount - 1 - i];
                            Vector3 v3 = trans.localPosition;

                            //对超出裁剪区域的格子进行重置，只重置y坐标，使格子和格子能够垂直堆叠在一起
                            trans.localPosition = new Vector3(v3.x, v3.y + _distance * 2, v3.z);

                            //根据裁切区域的中点，确定并修改格子的名字索引
                            trans.name = string.Format("{0:D3}", resetIndex);

                            //刷新裁剪后格子显示的数据
                            if (resetIndex >= 0 && resetIndex <= _dataCnt - 1)
                            {
                                trans.gameObject.SetActive(true);
                                if (_onItemSet != null) _onItemSet(trans.gameObject, resetIndex, _dataList[resetIndex]);
                            }
                            else
                            {
                                trans.gameObject.SetActive(false);
                            }
                        }

                        _childrenList.Sort(OptimizeScroll.SortByIndex);
                    }
                }
                break;
            case UIScrollView.Movement.Horizontal:
                break;
            default:
                break;
        }


        ///记载偏移量,用于进行滚动时候的逻辑判断
        _panelOffset = _panel.clipOffset;
    }

    /// <summary>
    /// Destroys the GameObject of every tracked cell at the end of the frame. _childrenList keeps
    /// its entries and _firstSet is unchanged.
    /// </summary>
    public void ClearChildList()
    {
        if (_childrenList != null)
        {
            if (_childrenList.Count > 0)
            {
                for (int i = 0; i < _childrenList.Count; ++i)
                {
                    GameObject.Destroy(_childrenList[i].gameObject);
                }
            }
        }
    }

    /// <summary>
    /// Searches all tracked cells in order, hidden ones included, comparing the CardId of each
    /// cell's HeroCard. Each cell is expected to carry that component. Returns null when no cell
    /// matches.
    /// </summary>
    public GameObject GetGameObjectById(int id)
    {
        for (int i = 0; i < _childrenList.Count; ++i)
        {
            if(_childrenList[i].GetComponent<HeroCard>().CardId == id)
                return _childrenList[i].gameObject;
        }
        return null;
    }
}
