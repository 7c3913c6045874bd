/*
 * Recycles a small set of item objects in a ScrollRect so that only lines near the viewport exist.
 * Init sizes the content and subscribes to scrolling. Each scroll event turns the content position
 * into a first visible line. setUpdateRectItem then queues items outside a window of ViewCount
 * lines and gives queued or new items the missing data indices. AddItem and DelItem shift the live
 * indices and refill the window, and in the editor OnValidate lays children out by
 * getLocalPositionByIndex.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

[ExecuteInEditMode]
public class ScrollViewportExtend : MonoBehaviour
{
    public delegate void InitialzeItem(GameObject go, int dataIndex);

    public InitialzeItem OnInitialzeItem;
    public System.Action<Vector2> OnValueChange;

    /// <summary>
    /// listItem holds items currently assigned a data index; unUseItem holds items taken out of the
    /// window, still children of content, waiting for createItem to reuse them.
    /// </summary>
    private List<ScrollViewportItemDev> listItem = new List<ScrollViewportItemDev>(); //显示列表
    private Queue<ScrollViewportItemDev> unUseItem = new Queue<ScrollViewportItemDev>(); //缓存列表

    #region 布局属性定制
    /// <summary>
    /// -1 until the first setUpdateRectItem, so the first computed line always counts as a change.
    /// </summary>
    private int curScrollPerLineIndex = -1; //当前滑动索引

    /// <summary>
    /// Items per line; every index and size calculation divides by it, so it must be at least 1.
    /// </summary>
    [Range(0, 50)] [SerializeField] private int maxPerLine = 1;
    [SerializeField] private Vector2 cellSize = Vector2.zero;
    [SerializeField] private Vector2 spacing = Vector2.zero;
    /// <summary>
    /// Number of lines kept alive, so the window holds ViewCount * maxPerLine items; with
    /// FixedRowCount it is also the number of rows per column.
    /// </summary>
    [Range(0, 30)] [SerializeField] public int ViewCount = 5;



    [SerializeField] private Arrangement arrangement = Arrangement.Horizontal;
    [SerializeField] private MyPadding padding;
    [SerializeField] private Constraint constraint;
    #endregion




    public ScrollRect scrollRect;
    [SerializeField] private GameObject ItemPrefab;
    public RectTransform content;


    private int dataCount = 0;
    private RectTransform trans;
    private bool firstLoad = false;

    private float rectWidth = 0;


    private bool isChanging = false;

    private void Awake()
    {
        // Replaces the instances created by the field initialisers, so every component starts with
        // empty collections.
        listItem = new List<ScrollViewportItemDev>();
        unUseItem = new Queue<ScrollViewportItemDev>();
    }

    private void Start()
    {
        // Lets Update set the TopToBottom pivots once, after Start.
        firstLoad = true;
    }

    //获取子物体
    public List<ScrollViewportItemDev> GetListChildren()
    {
        return listItem;
    }

    /// <summary>
    /// Searches only live items in listItem order; queued items are not searched.
    /// </summary>
    public GameObject Find(System.Predicate<GameObject> predicate)
    {
        for (int i = 0; i < listItem.Count; i++)
        {
            if (predicate.Invoke(listItem[i].gameObject))
            {
                return listItem[i].gameObject;
            }
        }

        return null;
    }

    /// <summary>
    /// Reads T from each live item; an item without T passes null to the predicate.
    /// </summary>
    public T Find<T>(System.Predicate<T> predicate) where T : class
    {
        for (int i = 0; i < listItem.Count; i++)
        {
            T t = listItem[i].GetComponent<T>();
            if (predicate.Invoke(t))
            {
                return t;
            }
        }

        return null;
    }

    /// <summary>
    /// Resets scroll to the top left and rebuilds from line 0; existing items are destroyed and
    /// dropped from both lists, so each Init instantiates fresh items.
    /// </summary>
    public void Init(int dataCount)
    {
        if (scrollRect == null || content == null || ItemPrefab == null)
        {
            DebugUtil.LogError("异常：请检测<" + gameObject.name + ">对象上UIWarpContent对应ScrollRect、Content、GoItemPrefab是否存在值..." + scrollRect + " _" + content + " _" + ItemPrefab);
            return;
        }

        if (dataCount < 0)
        {
            return;
        }

        // (0, 1) is the left and top end of the scroll range.
        scrollRect.normalizedPosition = new Vector2(0, 1);

        // Resizes content only when the count differs from the current one.
        setDataCount(dataCount);

        // Clearing first keeps repeated Init calls from stacking handlers; it also drops any other
        // listener on this ScrollRect.
        scrollRect.onValueChanged.RemoveAllListeners();
        scrollRect.onValueChanged.AddListener(onValueChanged);

        // Destroys every child of content, queued items included, so both collections are then
        // emptied of their references.
        DestroyAllChild();
        unUseItem.Clear();
        listItem.Clear();
        setUpdateRectItem(0);
    }

    /// <summary>
    /// 滑到最底
    /// </summary>
    /// <param name="position">滑动距离</param>
    public void showLastPage(float position = 0.001f)
    {
        // Only Horizontal and BottomToTop move the content; for TopToBottom only the refresh below
        // runs.
        Vector2 pos = content.anchoredPosition;
        switch (arrangement)
        {
            case Arrangement.Horizontal:
                content.anchoredPosition = new Vector2(position, pos.y);
                break;
            case Arrangement.BottomToTop:
                content.anchoredPosition = new Vector2(pos.x, position);
                break;
        }
        // 手动触发onValueChanged事件，以便Unity正确更新UI
        onValueChanged(content.anchoredPosition);
    }

    //刷新显示
    public void Fresh()
    {
        // Recomputes the first visible line from the content position and rebuilds only if it
        // changed.
        int tempIndex = getCurScrollPerLineIndex();

        if (tempIndex == curScrollPerLineIndex)
        {
            return;
        }

        setUpdateRectItem(tempIndex);
    }

    //获取坐标位置
    public Vector3 getLocalPositionByIndex(int index)
    {
        float left = 0;
        float top = 0;
        float forward = 0;
        switch (arrangement)
        {
            case Arrangement.Horizontal:
                // Horizontal fills columns top to bottom; e.g. maxPerLine 3, index 7 gives column
                // 2, row 1, and with 100x100 cells, spacing 10 and no padding, (220, -110).
                left = padding.left + (index / maxPerLine) * (cellSize.x + spacing.x);
                top = -padding.top - (index % maxPerLine) * (cellSize.y + spacing.y);
                break;
            case Arrangement.TopToBottom:
                switch (constraint)
                {
                    case Constraint.Flexible:
                        // Row-major: index % maxPerLine is the column and index / maxPerLine the
                        // row.
                        left = padding.left + (index % maxPerLine) * (cellSize.x + spacing.x);
                        top = -padding.top - (index / maxPerLine) * (cellSize.y + spacing.y);
                        break;
                    case Constraint.FixedRowCount:
                        // Column-major by ViewCount; e.g. ViewCount 4, index 9 gives column 2, row
                        // 1.
                        left = padding.left + Mathf.FloorToInt(index / ViewCount) * (cellSize.x + spacing.x);
                        top = -padding.top - (index % ViewCount) * (cellSize.y + spacing.y);
                        break;
                }

                break;
            case Arrangement.BottomToTop:
                // x is measured leftward from the right padding and y upward from the bottom
                // padding.
                left = -padding.right - (index % maxPerLine) * (cellSize.x + spacing.x);
                top = padding.bottom + (index / maxPerLine) * (cellSize.y + spacing.y);
                break;
        }


        return new Vector3(left, top, forward);
    }

    public void setDataCount(int count)
    {
        if (dataCount == count)
        {
            return;
        }

        dataCount = count;
        setUpdateContentSize();
    }

    public void MoveTo(int index)
    {
        // StartCoroutine needs this GameObject to be active; DelayMove waits one frame, sets the
        // position and then rebuilds the window through Fresh.
        StartCoroutine(DelayMove(index));
    }

    private IEnumerator DelayMove(int index)
    {
        yield return null;
        content.anchoredPosition = GetAssignIndexGridPos(index);
        Fresh();
    }

    private void setUpdateContentSize()
    {
        // Number of lines; e.g. 7 entries at 2 per line give 4, and with 100-unit cells, spacing
        // 10 and padding 5 top and bottom the height is 400 + 30 + 10 = 440.
        int realCount = Mathf.CeilToInt((float) dataCount / maxPerLine);

        switch (arrangement)
        {
            case Arrangement.Horizontal:
                // Horizontal treats the lines as columns, so only the width changes.
                content.sizeDelta = new Vector2(cellSize.x * realCount + spacing.x * (realCount - 1) + padding.right + padding.left, content.sizeDelta.y);
                break;
            case Arrangement.TopToBottom:
                switch (constraint)
                {
                    case Constraint.Flexible:
                        content.sizeDelta = new Vector2(content.sizeDelta.x, cellSize.y * realCount + spacing.y * (realCount - 1) + padding.top + padding.bottom);
                        break;
                    case Constraint.FixedRowCount:
                        // Fixed rows keep a constant height of ViewCount rows; the width grows by
                        // one column for every ViewCount items.
                        int columns = Mathf.CeilToInt((float) dataCount / ViewCount);
                        content.sizeDelta = new Vector2(cellSize.x * columns + spacing.x * (columns - 1) + padding.left + padding.right, cellSize.y * ViewCount + spacing.y * (ViewCount - 1) + padding.top + padding.bottom);
                        break;
                }

                break;
            case Arrangement.BottomToTop:
                content.sizeDelta = new Vector2(content.sizeDelta.x, cellSize.y * realCount + spacing.y * (realCount - 1) + padding.top + padding.bottom);
                break;
        }
    }

    private void onValueChanged(Vector2 v2)
    {
        switch (arrangement)
        {
            case Arrangement.Horizontal:
                // Events whose normalised position lies beyond the -0.02..1.02 band, as during
                // overscroll, are ignored.
                if (v2.x > 1.02f || v2.x < -0.02f)
                {
                    return;
                }

                break;
            case Arrangement.TopToBottom:
            case Arrangement.BottomToTop:
                if (v2.y > 1.02f || v2.y < -0.02f)
                {
                    return;
                }

                break;
        }

        int tempIndex = getCurScrollPerLineIndex();
        if (tempIndex == curScrollPerLineIndex)
        {
            return;
        }

        setUpdateRectItem(tempIndex);
        // Fires only when the first visible line changed, not on every scroll event.
        OnValueChange?.Invoke(v2);
    }

    private int getCurScrollPerLineIndex()
    {
        switch (arrangement)
        {
            case Arrangement.Horizontal:
                return Mathf.FloorToInt((Mathf.Clamp(Mathf.Abs(content.anchoredPosition.x) - Mathf.Abs(padding.left), 0f, (Mathf.Abs(content.anchoredPosition.x) - Mathf.Abs(padding.left)))) / (cellSize.x + spacing.x));
            case Arrangement.TopToBottom:
                // Fixed rows scroll sideways: the first visible column's first item, in lines.
                if (constraint == Constraint.FixedRowCount)
                    return Mathf.FloorToInt((Mathf.Clamp(Mathf.Abs(content.anchoredPosition.x) - Mathf.Abs(padding.left), 0f, (Mathf.Abs(content.anchoredPosition.x) - Mathf.Abs(padding.left)))) / (cellSize.x + spacing.x)) * ViewCount / maxPerLine;
                return Mathf.FloorToInt((Mathf.Clamp(Mathf.Abs(content.anchoredPosition.y) - Mathf.Abs(padding.top), 0f, (Mathf.Abs(content.anchoredPosition.y) - Mathf.Abs(padding.top)))) / (cellSize.y + spacing.y));
            case Arrangement.BottomToTop:
                // No clamp here: a position short of padding.bottom floors to a negative line, and
                // setUpdateRectItem ignores it.
                return Mathf.FloorToInt((Mathf.Abs(content.anchoredPosition.y) - Mathf.Abs(padding.bottom)) / (cellSize.y + spacing.y));
        }

        return 0;
    }

    public Vector2 GetAssignIndexGridPos(int index)
    {
        // Cached on the first call, while it is still 0.
        if (rectWidth == 0)
        {
            rectWidth = scrollRect.GetComponent<RectTransform>().sizeDelta.x;
        }

        switch (arrangement)
        {
            case Arrangement.Horizontal:
                int tmpIndex = Mathf.FloorToInt(index / (float) maxPerLine);
                // One line's step is the cell plus the spacing.
                float grid = (cellSize.x + spacing.x) * tmpIndex + padding.right;
                // The last index is pulled back one step plus one unit; e.g. one per line, cell
                // 100, spacing 10 and 10 entries: index 5 gives x -550 and index 9 gives -(990 -
                // 110 - 1) = -879.
                if (index == dataCount - 1)
                {
                    grid = grid - cellSize.x - spacing.x - 1;
                }

                return new Vector2(Mathf.FloorToInt(-grid), content.anchoredPosition.y);
            case Arrangement.TopToBottom:
                int tmpIndex1 = Mathf.FloorToInt(index / (float) maxPerLine);
                float grid1 = (cellSize.y + spacing.y) * tmpIndex1 + padding.top;
                if (index == dataCount - 1)
                {
                    grid1 = grid1 - cellSize.y - spacing.y - 1;
                }

                // Unlike Horizontal, the offset is positive, which moves the content up.
                return new Vector2(content.anchoredPosition.x, Mathf.FloorToInt(grid1));
            case Arrangement.BottomToTop:
                // BottomToTop has no target position and returns the origin.
                return Vector2.zero;
        }

        return Vector2.zero;
    }

    //刷新
    private void setUpdateRectItem(int scrollPerLineIndex)
    {
        // Negative lines come from the BottomToTop calculation and leave the window unchanged.
        if (scrollPerLineIndex < 0)
        {
            return;
        }

        curScrollPerLineIndex = scrollPerLineIndex;
        int dataStartIdx = (curScrollPerLineIndex) * maxPerLine;
        int dataEndIdx = ((curScrollPerLineIndex + ViewCount) * maxPerLine);
        //往空列表中移除不在范围内的item
        for (int i = listItem.Count - 1; i >= 0; i--)
        {
            ScrollViewportItemDev item = listItem[i];
            int itemIdx = item.Index;
            if (itemIdx < dataStartIdx || itemIdx >= dataEndIdx)
            {
                listItem.Remove(item);
                unUseItem.Enqueue(item);
            }
        }

        //添加缺失的item
        for (int i = dataStartIdx; i < dataEndIdx; i++)
        {
            // Indices past the data end are skipped, and each remaining index costs a scan of
            // listItem.
            if ((i < dataCount && (!isExistDataByDataIndex(i))))
            {
                createItem(i);
            }
        }
    }

    private bool isExistDataByDataIndex(int dataIndex)
    {
        if ((listItem == null) || (listItem.Count <= 0))
        {
            return false;
        }

        for (int i = 0; i < listItem.Count; i++)
        {
            if (listItem[i].Index == dataIndex)
            {
                return true;
            }
        }

        return false;
    }

    private void createItem(int dataIndex)
    {
        ScrollViewportItemDev item = null;
        if (unUseItem.Count > 0)
        {
            // Queued items are reused before any new prefab copy is made.
            item = unUseItem.Dequeue();
        }
        else
        {
            item = addChild(ItemPrefab, content).AddComponent<ScrollViewportItemDev>();
        }

        // Unity's bool test is false for a destroyed object, so such an item is dropped instead of
        // being registered.
        if (!item)
        {
            return;
        }

        item.WarpContent = this;
        item.Index = dataIndex;
        listItem.Add(item);
    }

    private GameObject addChild(GameObject goPrefab, Transform parent)
    {
        if ((goPrefab == null) || (parent == null))
        {
            DebugUtil.LogError("异常。UIWarpContent.cs addChild(goPrefab = null  || parent = null)");
            return null;
        }

        GameObject go = GameObject.Instantiate(goPrefab);
        // Matching the parent's layer and parenting with worldPositionStays false keeps the
        // prefab's local transform under content.
        go.layer = parent.gameObject.layer;
        go.transform.SetParent(parent, false);
        return go;
    }

    /// <summary>
    /// 清楚所有子物体
    /// </summary>
    private void DestroyAllChild()
    {
        // Iterates from the end because DestroyImmediate removes each child at once and shrinks
        // childCount.
        for (int i = content.childCount - 1; i >= 0; i--)
        {
            Transform tran = content.GetChild(i);
            if (tran != null)
            {
                DestroyImmediate(tran.gameObject);
            }
        }
    }

    //在Scrollview中添加新的item,整体刷新
    public void AddItem(int dataIndex)
    {
        // dataIndex may equal dataCount, which appends at the end.
        if ((dataIndex < 0) || (dataIndex > dataCount))
        {
            return;
        }

        // isFill is true when an item showing the last data entry is live, meaning the visible
        // range reaches the end, or when no item is live yet.
        bool isFill = listItem.Count == 0;
        for (int i = listItem.Count - 1; i >= 0; i--)
        {
            if (listItem[i].Index >= dataCount - 1)
            {
                isFill = true;
                break;
            }
        }

        // The count grows before indices shift, so the refill below sees the new size.
        setDataCount(dataCount + 1);
        if (isFill)
        {
            // Items at or after the insertion point move up one; the refill then creates an item
            // for the freed index if it lies in the window, e.g. live 0..4 with an insert at 2
            // become 0, 1, 3, 4, 5 plus a new 2.
            for (int i = 0; i < listItem.Count; i++)
            {
                ScrollViewportItemDev item = listItem[i];
                int itemIdx = item.Index;
                if (itemIdx >= dataIndex)
                {
                    item.Index = itemIdx + 1;
                }

                item = null;
            }

            setUpdateRectItem(getCurScrollPerLineIndex());
        }
        else
        {
            for (int i = 0; i < listItem.Count; i++)
            {
                ScrollViewportItemDev item = listItem[i];
                int itemIdx = item.Index;
                if (itemIdx >= dataIndex)
                {
                    item.Index = itemIdx;
                }

                item = null;
            }
        }
    }

    //在Scrollview中删除item
    public void DelItem(int dataIndex)
    {
        if ((dataIndex < 0) || (dataIndex >= dataCount))
        {
            return;
        }

        // True when the live items cover all the data; the removed item is then destroyed,
        // otherwise it is queued with Index -1.
        bool isFill = listItem.Count >= dataCount;
        setDataCount(dataCount - 1);

        for (int i = listItem.Count - 1; i >= 0; i--)
        {
            ScrollViewportItemDev item = listItem[i];
            int itemIdx = item.Index;
            if (itemIdx == dataIndex)
            {
                listItem.Remove(item);
                if (isFill)
                {
                    Destroy(item.gameObject);
                }
                else
                {
                    item.Index = -1;
                    unUseItem.Enqueue(item);
                }
            }

            // Later items move down one, and the refill gives the freed last slot of the window to
            // a queued item; e.g. items 0..9 of 20 with 3 deleted become 0..8, and the queued item
            // becomes 9.
            if (itemIdx > dataIndex)
            {
                item.Index = itemIdx - 1;
            }
        }

        setUpdateRectItem(getCurScrollPerLineIndex());
    }

    /// <summary>
    /// Releases the references and empties both collections before setting them to null.
    /// </summary>
    private void OnDestroy()
    {
        scrollRect = null;
        content = null;
        ItemPrefab = null;
        OnInitialzeItem = null;
        listItem.Clear();
        if (unUseItem != null)
        {
            unUseItem.Clear();
        }

        listItem = null;
        unUseItem = null;
    }

    void Update()
    {
        // Only TopToBottom gets a top-left (0, 1) pivot on content and on this object, set once
        // after Start; ExecuteInEditMode makes this run in the editor too.
        if (arrangement == Arrangement.TopToBottom)

            if (content != null && firstLoad)
            {
                firstLoad = false;
                content.pivot = new Vector2(0, 1);
                gameObject.GetComponent<RectTransform>().pivot = new Vector2(0, 1);
            }
    }


    #region 自动布局
    /// <summary>
    /// Runs in the editor whenever an inspector value changes; the flag lets the following call lay
    /// the children out once.
    /// </summary>
    private void OnValidate()
    {
        isChanging = true;
        SetItemOnEdtor();
    }

    private void SetItemOnEdtor()
    {
        // Outside play mode, places each child of content by its sibling order, previewing the
        // layout the scroll code uses at runtime.
        if (!Application.isPlaying)
            if (content != null && isChanging)
            {
                isChanging = false;
                for (int i = 0; i < content.childCount; i++)
                {
                    var child = content.GetChild(i);
                    if (child != null)
                        child.transform.localPosition = getLocalPositionByIndex(i);
                }
            }
    }
    #endregion


    /// <summary>
    /// Horizontal scrolls sideways in columns, TopToBottom stacks lines downward and BottomToTop
    /// stacks them upward.
    /// </summary>
    public enum Arrangement
    {
        Horizontal = 0,
        TopToBottom = 1,
        BottomToTop = 2
    }

    /// <summary>
    /// Only read for TopToBottom; FixedRowCount turns it into ViewCount rows that grow sideways.
    /// </summary>
    public enum Constraint
    {
        Flexible,
        FixedRowCount
    }

    /// <summary>
    /// Serializable so the inspector can edit it; each arrangement applies the sides with its own
    /// signs.
    /// </summary>
    [System.Serializable]
    public class MyPadding
    {
        public float left;
        public float right;
        public float top;
        public float bottom;
    }
}
