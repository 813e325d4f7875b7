/*
 * Builds a one-axis carousel. On awake it spawns items under a grid behind an empty centre marker
 * that stays child 0, and then runs a per-frame state machine. A drag or either step button starts
 * an eased fling (Lerp_Move) whose speed drops each frame. When the fling stops, the bar pulls an
 * overshot end back or slides the nearest item onto the centre at a fixed speed. At rest it
 * enlarges that item and lays the others out at fixed spacing. Items are children 1..n, so public
 * indices are offset by one, and EventSnap reports true at rest and false while moving.
 */
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using UnityEngine.EventSystems;

public class SnapBar : MonoBehaviour, IDragHandler, IPointerDownHandler, IPointerUpHandler
{
    /// <summary>
    /// Spacing between neighbouring item centres, in design pixels. Init scales it once by the ratio
    /// of screen size to design size on the scroll axis.
    /// </summary>
    [Header("間隔距離"), Range(0, 2500)]
    public float contentMargin = 200;

    /// <summary> 內容物大小 </summary>
    [Header("內容物大小"), Range(0, 2)]
    public float contentsScale = 1;

    /// <summary> 放大狀態大小 </summary>
    [Header("放大狀態大小"), Range(0, 2)]
    public float snapScale = 0.25f;


    /// <summary> UI滾動控制 (橫向、縱向) </summary>
    public SnapUI uI;

    /// <summary> 子代物件列表的Grid (Transform) </summary>
    public Transform contentsGrid;
    /// <summary> 格式的名片(內容物本身,GameObject) </summary>
    public GameObject contentPrefab;
    /// <summary> 需要複製生成格式的數量 </summary>
    public int contentNumber = 10;

    /// <summary>
    /// Starts as None, and snapIndex starts at 0, the centre marker itself. Until a move or
    /// SetSnapIndex picks an item, the first item is laid out one margin from the centre.
    /// </summary>
    private ScrollState scrollState;
    /// <summary> 現在最接近鎖定點的格式 </summary>
    private int snapIndex;
    /// <summary> 鎖定點之當前速度 </summary>
    private float currentSpeed;
    /// <summary> 滾動值 </summary>
    private Vector3 touchPoint, dragPoint;
    /// <summary> 方向向量 </summary>
    private Vector3 direction;

    /// <summary> 滾動狀態 </summary>
    public enum ScrollState { None, Lerp_Move, Clamp_Snap, Clamp_Left, Clamp_Right, Clamp_Top, Clamp_Bot }

    /// <summary> 與中心點的距離 </summary>
    private List<float> distances;

    /// <summary>
    /// Set by a press at rest and cleared on release at rest or when a drag starts a fling. While
    /// it is set, the idle re-layout in OnContentsSort is paused.
    /// </summary>
    private bool isTouching;

    /// <summary>
    /// Receives true when the bar comes to rest and false whenever a moving state is entered.
    /// </summary>
    public delegate void OnSnap(bool isStatus);

    /// <summary>
    /// Static, so every SnapBar instance raises the same event and subscribers cannot tell which
    /// bar fired it.
    /// </summary>
    public static event OnSnap EventSnap;

    /// <summary>
    /// Init runs once, so margin scaling, listener registration and item spawning are not repeated
    /// when the object is re-enabled.
    /// </summary>
    void Awake() => Init();

    /// <summary>
    /// Motion runs first, so OnContentsSort sees this frame's positions and any switch to None made
    /// during this step.
    /// </summary>
    void Update()
    {
        OnBarControl();
        OnContentsSort();
    }

    /// <summary>
    /// 初始化: 設定偏向螢幕解析度。設定橫向/縱向之按鈕監裝載事件。複製生成多個格式(instantiate)。設定狀態
    /// </summary>
    private void Init()
    {
        var value = 0f;
        switch (uI.scrollKind)
        {
            case SnapUI.Scroll_Kind.Horizontal:
                value = Screen.width / uI.originScreen.x;
                break;

            case SnapUI.Scroll_Kind.Vertical:
                value = Screen.height / uI.originScreen.y;
                break;
        }

        // E.g. on a 720-wide screen with the 1080 design width the ratio is about 0.667, so a
        // margin of 200 becomes about 133.
        contentMargin *= value;

        if (uI.btnOlder != null)
        {
            uI.btnOlder.onClick.AddListener(MoveOlder);
        }

        if (uI.btnPrev != null)
        {
            uI.btnPrev.onClick.AddListener(MovePrev);
        }

        // Without a prefab the bar keeps its button listeners but builds no items, no distance
        // list and no initial state.
        if (contentPrefab == null)
        {
            return;
        }

        distances = new List<float>();

        // The marker is created before any item so that it becomes child 0 when the grid starts
        // empty. Every layout, distance and end check measures against it, and nothing ever moves
        // it.
        var centerObj = new GameObject();
        centerObj.name = "Center";
        centerObj.transform.SetParent(contentsGrid);
        centerObj.transform.position = contentsGrid.position;
        // distances is kept parallel to the children, one slot per child, with slot 0 for the
        // marker.
        distances.Add(0);

        for (int i = 0; i < contentNumber; i++)
        {
            var go = Instantiate(contentPrefab, contentsGrid);
            // Each item gets a SnapChild that forwards its drags and presses to this bar and turns
            // short taps into stage selection.
            go.AddComponent<SnapChild>();
            go.GetComponent<SnapChild>().SetSnapRect(this);
            distances.Add(0);
        }

        // Entering None here sets the step buttons for the starting index and raises
        // EventSnap(true).
        OnChangeState(ScrollState.None);
    }

    #region 滾動排序(放大狀態控制)

    /// <summary>
    /// 滾動排序(放大狀態控制)
    /// </summary>
    private void OnContentsSort()
    {
        if (contentsGrid.childCount <= 1)
            return;

        // Re-layout runs only at rest with no finger down. It puts the snapped item on the marker
        // and enlarges it to contentsScale + snapScale, e.g. 1 + 0.25 = 1.25, which also removes
        // any overshoot left by the fixed-speed snap.
        if (!isTouching && scrollState.Equals(ScrollState.None))
        {
            //放大座標確認
            contentsGrid.GetChild(snapIndex).position = contentsGrid.GetChild(0).position;
            //放大狀態
            contentsGrid.GetChild(snapIndex).localScale = new Vector3(contentsScale + snapScale, contentsScale + snapScale);

            // Children are visited in ascending order. Items after the snapped one read a
            // neighbour already placed in this pass, so they settle in one frame. Items before it
            // read their next neighbour's position from before this pass, so that side settles one
            // item per frame.
            for (int i = 0; i < contentsGrid.childCount; i++)
            {
                if (i != 0 && i != snapIndex)
                {
                    switch (uI.scrollKind)
                    {
                        case SnapUI.Scroll_Kind.Horizontal:
                            // Lower indices sit to the left and every item takes the snapped
                            // item's y. E.g. with margin 200 and snapped child 3 at x 540, child 2
                            // goes to 340, child 1 to 140, child 4 to 740 and child 5 to 940.
                            if (i <= snapIndex - 1)
                            {
                                contentsGrid.GetChild(i).position = new Vector3(contentsGrid.GetChild(i + 1).position.x - contentMargin, contentsGrid.GetChild(snapIndex).position.y);
                            }
                            else if (i >= snapIndex + 1)
                            {
                                contentsGrid.GetChild(i).position = new Vector3(contentsGrid.GetChild(i - 1).position.x + contentMargin, contentsGrid.GetChild(snapIndex).position.y);
                            }

                            break;

                        case SnapUI.Scroll_Kind.Vertical:
                            // Lower indices sit above, each one margin higher than the next, and
                            // every item takes the snapped item's x.
                            if (i < snapIndex)
                            {
                                contentsGrid.GetChild(i).position = new Vector3(contentsGrid.GetChild(snapIndex).position.x, contentsGrid.GetChild(i + 1).position.y + contentMargin);
                            }
                            else if (i > snapIndex)
                            {
                                contentsGrid.GetChild(i).position = new Vector3(contentsGrid.GetChild(snapIndex).position.x, contentsGrid.GetChild(i - 1).position.y - contentMargin);
                            }

                            break;
                    }

                    //縮小狀態
                    contentsGrid.GetChild(i).localScale = new Vector3(contentsScale, contentsScale);
                }
            }
        }
    }

    #endregion

    #region 尋找最近點,距離判斷

    /// <summary>
    /// Stores in snapIndex the child index of the item whose straight-line distance to the marker
    /// is smallest.
    /// </summary>
    private void OnNearestChecking()
    {
        //設定與中心點的距離
        for (int i = 0; i < contentsGrid.childCount; i++)
        {
            if (i != 0)
            {
                // Requires distances to have a slot for every child; the list is sized only once,
                // in Init.
                var distance = Vector3.Distance(contentsGrid.GetChild(i).position, contentsGrid.GetChild(0).position);
                distances[i] = distance;
            }
        }

        var lists = new List<float>();

        //距離判斷
        for (int i = 0; i < distances.Count; i++)
        {
            if (i != 0)
            {
                lists.Add(distances[i]);
            }
        }

        // Min throws on an empty sequence; the only caller, MoveChilds, runs only when at least
        // one item exists.
        var nearestPoint = lists.Min();

        // Because the comparison is <= and the scan runs upward, a tie goes to the higher index.
        // E.g. children 2 and 3 both at distance 100 select 3.
        for (int i = 0; i < distances.Count; i++)
        {
            if (i != 0 && distances[i] <= nearestPoint)
            {
                snapIndex = i;
            }
        }
    }

    #endregion

    #region 滑動按鈕控制

    /// <summary>
    /// 滑動按鈕控制
    /// </summary>
    private void OnSlideButtonControl()
    {
        // Acts only when both buttons are assigned. At the first item btnOlder, which brings lower
        // indices in, is hidden, and at the last item btnPrev is hidden; the other button is shown.
        // At a middle index both are shown. With a single item, the first-item branch wins.
        if (uI.btnOlder != null && uI.btnPrev != null)
        {
            if (snapIndex == 1)
            {
                uI.btnOlder.gameObject.SetActive(false);
                uI.btnPrev.gameObject.SetActive(true);
            }
            else if (snapIndex == contentsGrid.childCount - 1)
            {
                uI.btnPrev.gameObject.SetActive(false);
                uI.btnOlder.gameObject.SetActive(true);
            }
            else
            {
                uI.btnOlder.gameObject.SetActive(true);
                uI.btnPrev.gameObject.SetActive(true);
            }
        }
    }

    #endregion

    #region 切換狀態

    /// <summary>
    /// 切換狀態
    /// </summary>
    /// <param name="state"></param>
    private void OnChangeState(ScrollState state)
    {
        scrollState = state;

        if (state.Equals(ScrollState.None))
        {
            // Re-basing touchPoint on the last drag position means a drag still going when motion
            // ends measures its next direction from where it last was, not from the original
            // press.
            touchPoint = dragPoint;
            OnSlideButtonControl();

            if (EventSnap == null)
            {
                return;
            }

            EventSnap(true);
        }
        else
        {
            // Any non-rest state raises false, including a change from one moving state to
            // another.
            if (EventSnap == null)
            {
                return;
            }

            EventSnap(false);
        }
    }

    #endregion

    #region 啟用滾動控制

    /// <summary>
    /// 啟用滾動控制
    /// </summary>
    private void OnBarControl()
    {
        if (contentsGrid.childCount <= 1)
            return;

        switch (scrollState)
        {
            case ScrollState.None:
                break;

            // Eased fling: the step shrinks by lerpValue every frame. E.g. width 1080, margin 200
            // and speedRate 10 give a start of (1080 - 200) / 10 * 0.8 = 70.4. Steps then go
            // 70.15, 69.9 and so on for about 282 frames, after which the end and snap checks take
            // over.
            case ScrollState.Lerp_Move:
                if (currentSpeed > 0)
                {
                    currentSpeed -= uI.lerpValue;
                    MoveChilds(currentSpeed);
                }
                else
                {
                    OnClampChecking();
                }
                break;

            // Moves at a fixed speedRate per frame along the normalized direction. It stops once
            // the snapped item reaches or passes the centre in that direction, so it can overshoot
            // by up to one step until OnContentsSort re-centres it.
            case ScrollState.Clamp_Snap:
                switch (uI.scrollKind)
                {
                    case SnapUI.Scroll_Kind.Horizontal:
                        if (direction.x < 0 && contentsGrid.GetChild(snapIndex).position.x <= contentsGrid.GetChild(0).position.x)
                        {
                            OnChangeState(ScrollState.None);
                        }
                        else if (direction.x > 0 && contentsGrid.GetChild(snapIndex).position.x >= contentsGrid.GetChild(0).position.x)
                        {
                            OnChangeState(ScrollState.None);
                        }
                        else
                        {
                            MoveChilds(uI.speedRate);
                        }
                        break;

                    case SnapUI.Scroll_Kind.Vertical:
                        if (direction.y < 0 && contentsGrid.GetChild(snapIndex).position.y <= contentsGrid.GetChild(0).position.y)
                        {
                            OnChangeState(ScrollState.None);
                        }
                        else if (direction.y > 0 && contentsGrid.GetChild(snapIndex).position.y >= contentsGrid.GetChild(0).position.y)
                        {
                            OnChangeState(ScrollState.None);
                        }
                        else
                        {
                            MoveChilds(uI.speedRate);
                        }
                        break;
                }
                break;

            // End clamps: the list was pushed past its first item (Left, Top) or its last item
            // (Right, Bot). It slides at speedRate until that end item reaches the centre, and
            // OnContentsSort then aligns the nearest item.
            case ScrollState.Clamp_Left:
                if (contentsGrid.GetChild(1).position.x <= contentsGrid.GetChild(0).position.x)
                {
                    OnChangeState(ScrollState.None);
                }
                else
                {
                    MoveChilds(uI.speedRate);
                }
                break;

            case ScrollState.Clamp_Right:
                if (contentsGrid.GetChild(contentsGrid.childCount - 1).position.x >= contentsGrid.GetChild(0).position.x)
                {
                    OnChangeState(ScrollState.None);
                }
                else
                {
                    MoveChilds(uI.speedRate);
                }
                break;

            case ScrollState.Clamp_Top:
                if (contentsGrid.GetChild(1).position.y >= contentsGrid.GetChild(0).position.y)
                {
                    OnChangeState(ScrollState.None);
                }
                else
                {
                    MoveChilds(uI.speedRate);
                }
                break;

            case ScrollState.Clamp_Bot:
                if (contentsGrid.GetChild(contentsGrid.childCount - 1).position.y <= contentsGrid.GetChild(0).position.y)
                {
                    OnChangeState(ScrollState.None);
                }
                else
                {
                    MoveChilds(uI.speedRate);
                }
                break;
        }
    }

    #endregion

    #region 越界檢查

    /// <summary>
    /// 越界檢查
    /// </summary>
    private void OnClampChecking()
    {
        if (contentsGrid.childCount <= 1)
            return;

        switch (uI.scrollKind)
        {
            case SnapUI.Scroll_Kind.Horizontal:
                // A first item right of the centre means the list went too far right, so it is
                // pulled back left. A last item left of the centre means it went too far left.
                if (contentsGrid.GetChild(1).position.x > contentsGrid.GetChild(0).position.x)
                {
                    direction = new Vector3(contentsGrid.GetChild(0).position.x - contentsGrid.GetChild(1).position.x, 0);
                    OnChangeState(ScrollState.Clamp_Left);
                }
                else if (contentsGrid.GetChild(contentsGrid.childCount - 1).position.x < contentsGrid.GetChild(0).position.x)
                {
                    direction = new Vector3(contentsGrid.GetChild(0).position.x - contentsGrid.GetChild(contentsGrid.childCount - 1).position.x, 0);
                    OnChangeState(ScrollState.Clamp_Right);
                }
                else
                {
                    // Otherwise the offset from the snapped item to the centre gives the snap
                    // direction. A zero offset means the item already sits there, so the bar goes
                    // straight to rest.
                    direction = new Vector3(contentsGrid.GetChild(0).position.x - contentsGrid.GetChild(snapIndex).position.x, 0);

                    if (direction != Vector3.zero)
                    {
                        OnChangeState(ScrollState.Clamp_Snap);
                    }
                    else
                    {
                        OnChangeState(ScrollState.None);
                    }
                }

                break;

            case SnapUI.Scroll_Kind.Vertical:
                // Mirrors the horizontal case with earlier items above: a first item below the
                // centre is pulled up, and a last item above it is pushed down.
                if (contentsGrid.GetChild(1).position.y < contentsGrid.GetChild(0).position.y)
                {
                    direction = new Vector3(0, contentsGrid.GetChild(0).position.y - contentsGrid.GetChild(1).position.y);
                    OnChangeState(ScrollState.Clamp_Top);
                }
                else if (contentsGrid.GetChild(contentsGrid.childCount - 1).position.y > contentsGrid.GetChild(0).position.y)
                {
                    direction = new Vector3(0, contentsGrid.GetChild(0).position.y - contentsGrid.GetChild(contentsGrid.childCount - 1).position.y);
                    OnChangeState(ScrollState.Clamp_Bot);
                }
                else
                {
                    direction = new Vector3(0, contentsGrid.GetChild(0).position.y - contentsGrid.GetChild(snapIndex).position.y);

                    if (direction != Vector3.zero)
                    {
                        OnChangeState(ScrollState.Clamp_Snap);
                    }
                    else
                    {
                        OnChangeState(ScrollState.None);
                    }
                }

                break;
        }

        // The raw offsets are normalized only here, after the state is chosen, so the clamp states
        // move exactly speedRate per frame. Normalizing keeps the sign that the stop checks in
        // OnBarControl read.
        direction.Normalize();
    }

    #endregion

    #region 讓細胞們移動(底層函數)

    /// <summary>
    /// 讓細胞們移動(底層函數)
    /// </summary>
    /// <param name="speed"></param>
    private void MoveChilds(float speed)
    {
        if (contentsGrid.childCount <= 1)
            return;

        // Every item except the marker moves by the same step, so the spacing is kept while
        // moving. Scale is reset so the enlarged item shrinks as soon as motion starts.
        for (int i = 0; i < contentsGrid.childCount; i++)
        {
            if (i != 0)
            {
                contentsGrid.GetChild(i).Translate(direction * speed);

                //縮小狀態
                contentsGrid.GetChild(i).localScale = new Vector3(contentsScale, contentsScale);
            }
        }

        // Recomputing the nearest item on every step keeps snapIndex current for the Clamp_Snap
        // stop check and for button visibility.
        OnNearestChecking();
        OnSlideButtonControl();
    }

    #endregion

    #region 切換物件(按鈕事件)

    /// <summary>
    /// 切換上一個物件(按鈕事件)
    /// </summary>
    private void MovePrev()
    {
        // Moves items left or up, which brings higher indices toward the centre. The state is not
        // checked, so a press during motion restarts the eased move at full speed; the speed is
        // 80% of (screen size minus margin) / speedRate, as for a drag.
        switch (uI.scrollKind)
        {
            case SnapUI.Scroll_Kind.Horizontal:
                direction = new Vector3(-1, 0);
                currentSpeed = ((Screen.width - contentMargin) / uI.speedRate) * 80 / 100;
                break;

            case SnapUI.Scroll_Kind.Vertical:
                direction = new Vector3(0, 1);
                currentSpeed = ((Screen.height - contentMargin) / uI.speedRate) * 80 / 100;
                break;
        }

        OnChangeState(ScrollState.Lerp_Move);
    }

    /// <summary>
    /// 切換下一個物件(按鈕事件)
    /// </summary>
    private void MoveOlder()
    {
        // Mirror of MovePrev: items move right or down, which brings lower indices toward the
        // centre.
        switch (uI.scrollKind)
        {
            case SnapUI.Scroll_Kind.Horizontal:
                direction = new Vector3(1, 0);
                currentSpeed = ((Screen.width - contentMargin) / uI.speedRate) * 80 / 100;
                break;

            case SnapUI.Scroll_Kind.Vertical:
                direction = new Vector3(0, -1);
                currentSpeed = ((Screen.height - contentMargin) / uI.speedRate) * 80 / 100;
                break;
        }

        OnChangeState(ScrollState.Lerp_Move);
    }

    #endregion

    #region 拖曳/觸碰 螢幕管理(拖曳事件觸發)

    /// <summary>
    /// 拖曳管理(拖曳事件觸發)
    /// </summary>
    public void OnDrag(PointerEventData eventData)
    {
        // dragPoint is recorded even while moving, so OnChangeState(None) can re-base touchPoint
        // on it.
        dragPoint = eventData.position;

        // Only a drag at rest starts a fling. The drag sets only the direction; the speed is the
        // same fixed start as the step buttons, whatever the drag length.
        if (!scrollState.Equals(ScrollState.None))
        {
            return;
        }

        switch (uI.scrollKind)
        {
            case SnapUI.Scroll_Kind.Horizontal:
                direction = new Vector3(dragPoint.x - touchPoint.x, 0);
                currentSpeed = ((Screen.width - contentMargin) / uI.speedRate) * 80 / 100;
                break;

            case SnapUI.Scroll_Kind.Vertical:
                direction = new Vector3(0, dragPoint.y - touchPoint.y);
                currentSpeed = ((Screen.height - contentMargin) / uI.speedRate) * 80 / 100;
                break;
        }

        // A drag with no movement along the axis leaves a zero direction, so the fling moves
        // nothing and the end and snap checks decide what follows.
        direction.Normalize();

        // OnPointerUp must run while the state is still None, because its guard would otherwise
        // leave isTouching set.
        OnPointerUp(eventData);
        OnChangeState(ScrollState.Lerp_Move);
    }

    /// <summary>
    /// 觸碰螢幕管理
    /// </summary>
    public void OnPointerDown(PointerEventData eventData)
    {
        // Presses during motion are ignored, so touchPoint keeps its earlier value and the layout
        // pause is not set.
        if (!scrollState.Equals(ScrollState.None))
        {
            return;
        }

        touchPoint = eventData.position;
        isTouching = true;
    }

    /// <summary>
    /// 離開螢幕管理
    /// </summary>
    public void OnPointerUp(PointerEventData eventData)
    {
            if (!scrollState.Equals(ScrollState.None))
            {
                return;
            }

        isTouching = false;
    }

    #endregion

    /// <summary>
    /// 清除 events & childs
    /// </summary>
    public void ClearContents()
    {
        // Destroy is deferred to the end of the frame, so childCount and the child indices stay
        // stable during this loop. The marker and the distances list are kept.
        for (int i = 0; i < contentsGrid.childCount; i++)
            if (i != 0)
                Destroy(contentsGrid.GetChild(i).gameObject);
    }

    /// <summary>
    /// 輸入滾輪當前索值
    /// </summary>
    /// <param name="value">index</param>
    public void SetSnapIndex(int value)
    {
        // Takes a zero-based item index and adds one to skip the marker, e.g. 2 selects child 3.
        // Nothing moves here; OnContentsSort lays out around the new index on the next idle frame,
        // and GetChild fails there for a value outside 0 to item count minus one.
        snapIndex = value + 1;
    }

    /// <summary>
    /// 取得滾動滾輪是否置中
    /// </summary>
    /// <returns>是否置中</returns>
    public int GetSnapIndex()
    {
        // Converts the child index back to a zero-based item index, e.g. child 3 gives 2. It
        // returns -1 while snapIndex still points at the marker.
        return snapIndex - 1;
    }
}
