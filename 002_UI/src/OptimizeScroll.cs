/*
 * Shows a long list in an NGUI scroll view with a fixed block of recycled cells under a UIGrid.
 * The first SetData runs Init, which sizes the block from the clip area, names each cell with its
 * data index and passes the visible cells to the item callback. Init also hooks the panel's
 * clip-move event, so each scroll step runs WrapItem. WrapItem moves a row that has drifted too
 * far from the clip centre to the other end of the block and rebinds it to the next or previous
 * indices. Cell names are the data indices: WrapItem parses them back and keeps the cell list
 * sorted by them.
 */
using UnityEngine;
using System.Collections.Generic;
[RequireComponent(typeof(UIGrid))]
public class OptimizeScroll : MonoBehaviour
{
    public bool _firstSet = true;
    private List<object> _dataList = null;
    /// <summary>
    /// Receives a cell, its data index and its item, and is called only for indices below _dataCnt.
    /// When it is null, cells are only shown or hidden.
    /// </summary>
    private System.Action<GameObject, int, object> _onItemSet;

    /// <summary>
    /// 引用UIGrid , UIScrollView, 和裁剪的UIPanel
    /// </summary>
    private UIGrid _grid;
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
        _grid = transform.GetComponent<UIGrid>();


        //强制使项排序按名称排序
        _grid.sorting = UIGrid.Sorting.Alphabetic;

        // Both lookups search upward from this object, so the grid has to sit below a UIScrollView
        // and its clipping UIPanel.
        _scrollView = NGUITools.FindInParents<UIScrollView>(transform);

        _panel = NGUITools.FindInParents<UIPanel>(transform);
        // Plain assignment replaces any handler that is already on the panel.
        _panel.onClipMove = new UIPanel.OnClippingMoved(this.OnMove);

        _childrenList = new List<Transform>();

        _panelCorners = _panel.localCorners;

        _cellHeight = _grid.cellHeight;
        _perLine = _grid.maxPerLine;
        if (_perLine == 0)
        {
            _perLine = 1;
        }

        /// 强制裁减刷新前不起作用
        _scrollView.restrictWithinPanel = false;
        switch (_scrollView.movement)
        {
            case UIScrollView.Movement.Vertical:
                // Rows needed to cover the clip height, plus two spares. Example: height 600 and
                // cellHeight 240 give ceil(2.5) = 3, plus 2 = 5 rows, which is 20 cells at 4 per
                // line.
                _lineNum = Mathf.CeilToInt((_panelCorners[2].y - _panelCorners[0].y) / _cellHeight) + 2;
                break;
            case UIScrollView.Movement.Horizontal:
                _lineNum = Mathf.CeilToInt((_panelCorners[2].x - _panelCorners[0].x) / _cellHeight) + 2;
                break;
            // For any other movement, _lineNum is still 0 on the first Init, so no cells are
            // created.
            default:
                break;
        }

        int number = _perLine * _lineNum;
        for (int i = 0; i < number; ++i)
        {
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
                // Cells past the end of the data are kept but hidden. A later SetData reactivates
                // them when its list is long enough.
                cell.SetActive(false);
            }

            // Creation order equals ascending name order, and WrapItem relies on that to find the
            // top and bottom rows.
            _childrenList.Add(cell.transform);
        }

        //第一次执行时记录位置
        _panelOffset = _panel.clipOffset;

        //首次排序
        _grid.Reposition();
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
            Init();
            _firstSet = false;
        }
        else
        {

            ///非第一次执行时，重组格子（clip区域越小格子数越少），设置数据
            for (int i = 0; i < _childrenList.Count; i++)
            {
                // Renumbers every cell from 0 whatever the current scroll is. The number of cells
                // stays as Init made it.
                GameObject obj = _childrenList[i].gameObject;
                obj.name = string.Format("{0:D3}", i);

                //根据数据个数多少确定是否隐藏
                if (i < _dataCnt)
                {
                    obj.SetActive(true);
                    if (_onItemSet != null)
                        _onItemSet(obj, i, _dataList[i]);
                }
                else
                {
                    obj.SetActive(false);
                }
            }
            // Lays the cells out again in name order and moves the view back to its start to match
            // the renumbering.
            _grid.Reposition();
            _scrollView.ResetPosition();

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
    /// Orders cells by the numeric value of their index names.
    /// </summary>
    internal static int SortByIndex(Transform a, Transform b)
    {
        return int.Parse(a.name).CompareTo(int.Parse(b.name));
    }

    /// <summary>
    /// Recycles at most one row per clip move, and only for vertical movement. The list must be
    /// sorted by index, so entry 0 is in the top row and the last entry is in the bottom row.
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
                // The last list entry holds the highest index shown, so fristsIndex is the maximum
                // and lastIndex (taken from entry 0) is the minimum.
                int fristsIndex = int.Parse(fristsName);
                string lastName = _childrenList[0].name;
                // IfDraggingPanel means clipOffset.y fell since the last call. The restriction
                // below is on only at the ends: lowest index 0 while the offset did not fall, or
                // highest index at or past _dataCnt while it fell.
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
                    // The top row is more than half a block above the centre and data remains
                    // below it. Each of its cells drops by the full block height (2 × _distance)
                    // to sit under the bottom row and takes the next index. Example: 5 rows of 240
                    // give a drop of 1200, and cells 0–3 become 20–23.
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
                            trans.gameObject.SetActive(false);
                        }
                    }

                    // The moved cells now hold the highest indices, so sorting puts them last and
                    // entry 0 is again in the top row.
                    _childrenList.Sort(SortByIndex);

                }
                else
                {
                    dis = _childrenList[_childCount - 1].localPosition.y + transform.localPosition.y - panelcenter.y;

                    // The bottom row is more than half a block below the centre and lower indices
                    // exist. The last _perLine entries rise by the block height and take the
                    // indices just under the current lowest. Example: a lowest index of 20 gives
                    // 19, 18, 17 and 16 to the last four entries, counting backwards.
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

                        _childrenList.Sort(SortByIndex);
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
    /// Destroys the GameObject of each tracked cell at the end of the frame. The list entries and
    /// _firstSet are left unchanged.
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
}
