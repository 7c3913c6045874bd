/*
 * Swipeable carousel of per-continent ranking lists, built from two StateRankList panels that
 * trade roles. A move slides the visible panel out and places the other one just off-screen on the
 * opposite side. It fills that panel with the target entry of MainGameData.ContinentRanks, slides
 * it to the centre, then swaps the two references so currentRankList is always the one shown.
 * CurrentIndex indexes ContinentRanks and mirrors itself into contientBar. Clicks on the shown
 * list's clickers open roleDetailUI, and the list refreshes on every rank-list change while
 * enabled.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;
using Object = UnityEngine.Object;

public class RankListUI : MonoBehaviour, IEndDragHandler, IBeginDragHandler, IDragHandler
{
    /// <summary>
    /// Compared against the cosine between the swipe and the left direction, so useful values lie
    /// between 0 and 1.
    /// </summary>
    [SerializeField]float dragDistance;
    Vector2 startDragPosition;
    [SerializeField]Button btn_move_left;
    [SerializeField]Button btn_move_right;
    [SerializeField]StateRankList currentRankList;
    [SerializeField]StateRankList otherRankList;
    [SerializeField]float listDistance = 1000;
    [SerializeField]float distance;

    [SerializeField]RoleDetailUI roleDetailUI;

    [SerializeField]Button btn_locate;
    int currentIndex;
    int CurrentIndex
    {
        get
        {
            return currentIndex;
        }
        set 
        {
            currentIndex = value;
            contientBar.SetIndex(currentIndex);
        }
    }

    [SerializeField]ContientBar contientBar;
    public void OnBeginDrag(PointerEventData eventData)
    {
        startDragPosition = eventData.position;
    }
    public void OnDrag(PointerEventData eventData)
    {
    }

    public void OnEndDrag(PointerEventData eventData)
    {
        var delta = eventData.position - startDragPosition;
        // d is 1 for a straight left swipe and -1 for a straight right one. A zero-length drag
        // normalizes to zero and gives 0, so nothing moves. With dragDistance 0.7, a swipe 45° off
        // horizontal (cos ≈ 0.71) still counts.
        var d = Vector2.Dot(delta.normalized, Vector2.left);
        if (d > dragDistance)
        {
            MoveLeft();
        }
        else if (d < -dragDistance)
        {
            MoveRight();
        }
    }

    void MoveLeft()
    {
        // Index 15 is the upper end; MoveLeft brings the next entry in from the right.
        if(CurrentIndex == 15)
            return;
        CurrentIndex++;
        currentRankList.MoveTo(-listDistance, null);
        otherRankList.transform.localPosition = new Vector3(listDistance, 0, 0);
        // SetClickArea runs when the incoming panel reaches the centre, receiving that panel's
        // clickers.
        otherRankList.MoveTo(0, SetClickArea);
        otherRankList.SetContinentData(MainGameData.Instance.ContinentRanks[CurrentIndex]);
        var t = currentRankList;
        currentRankList = otherRankList;
        otherRankList = t;
    }

    void MoveRight()
    {
        // Mirrors MoveLeft, stopping at index 0 and bringing the previous entry in from the left.
        if(CurrentIndex == 0)
            return;
        CurrentIndex--;
        currentRankList.MoveTo(listDistance, null);
        otherRankList.transform.localPosition = new Vector3(-listDistance, 0, 0);
        otherRankList.MoveTo(0, SetClickArea);
        otherRankList.SetContinentData(MainGameData.Instance.ContinentRanks[CurrentIndex]);
        var t = currentRankList;
        currentRankList = otherRankList;
        otherRankList = t;
    }

    public void MoveToContinentRankList(int continetId)
    {
        for (int i = 0; i < MainGameData.Instance.ContinentRanks.Count; i++)
        {
            if(MainGameData.Instance.ContinentRanks[i].id == continetId)
            {
                // The slide direction depends on whether the target lies before or after the
                // current index. An equal index, or an id not in the list, leaves the view
                // unchanged.
                if(CurrentIndex > i)
                {
                    CurrentIndex = i;
                    currentRankList.MoveTo(listDistance, null);
                    otherRankList.transform.localPosition = new Vector3(-listDistance, 0, 0);
                    otherRankList.MoveTo(0, SetClickArea);
                    otherRankList.SetContinentData(MainGameData.Instance.ContinentRanks[CurrentIndex]);
                    var t = currentRankList;
                    currentRankList = otherRankList;
                    otherRankList = t;
                }
                else if(CurrentIndex < i)
                {
                    CurrentIndex = i;
                    currentRankList.MoveTo(-listDistance, null);
                    otherRankList.transform.localPosition = new Vector3(listDistance, 0, 0);
                    otherRankList.MoveTo(0, SetClickArea);
                    otherRankList.SetContinentData(MainGameData.Instance.ContinentRanks[CurrentIndex]);
                    var t = currentRankList;
                    currentRankList = otherRankList;
                    otherRankList = t;
                }
                break;
            }
        }
    }

    public void MoveToSelf()
    {
        MoveToContinentRankList(MainGameData.Instance.Continent);
    }

    void SetClickArea(List<OnClickListener> clickers)
    {
        // OnClick is removed from each clicker in the passed list before being added. Reapplying
        // the same list, as each refresh does, therefore leaves one subscription per clicker.
        if(clickers != null && clickers.Count > 0)
        {
            foreach (var clicker in clickers)
            {
                clicker.OnClick -= OnClick;
            }
        }
        this.clickers = clickers;
        foreach (var clicker in clickers)
        {
            clicker.OnClick += OnClick;
        }
    }

    List<OnClickListener> clickers;

    void OnClick(OnClickListener clicker)
    {
        AudioController.Instance.SoundPlay(DataManagerBase<SoundDataManager, SoundVO>.Instance.GetSound(3).sound);
        roleDetailUI.Open(clicker);
    }

    // Start is called before the first frame update
    void Start()
    {
        btn_move_left.AddListener(MoveLeft, 3);
        btn_move_right.AddListener(MoveRight, 3);
        // OnEnable runs before Start, so the first refresh has already used index 0; this
        // assignment also pushes 0 to contientBar.
        CurrentIndex = 0;
        btn_locate.AddListener(MoveToSelf, 3);
    }

    private void OnEnable() {
        OnRankListChanged();
        MainGameData.Instance.OnRankListChanged += OnRankListChanged;
    }
    private void OnDisable() {
        MainGameData.Instance.OnRankListChanged -= OnRankListChanged;
    }

    void OnRankListChanged()
    {
        // Only the visible panel is refreshed; the hidden one is refilled when it next slides in.
        currentRankList.SetContinentData(MainGameData.Instance.ContinentRanks[CurrentIndex]);
        SetClickArea(currentRankList.clickers);
    }

    // Update is called once per frame
    void Update()
    {
    }
}
