/*
 * Mouse-driven editor for a stage's card layout, kept in a StageInfoData asset. Left click places
 * a card snapped to the x_range and y_range grid inside the allowed area. Alt with left click
 * deletes the most recently added card within 50 units of the pointer, and right click deletes the
 * last card in the list. Each new card becomes a parent of the earlier cards within 100 units on
 * both axes, and the editor shows the card count and the depth of the deepest stack. Save writes
 * positions, ids and parent ids back to the asset, and Refresh rebuilds every link and renumbers
 * ids from 1 before saving.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
public class StageEditor : SingleTonBase<StageEditor>
{
    /// <summary>
    /// x轴偏移
    /// </summary>
    public int x_range = 50;
    /// <summary>
    /// y轴偏移
    /// </summary>
    public int y_range = 50;
    public StageInfoData stageInfoData;
    public List<EditorCard> cards = new List<EditorCard>();
    [SerializeField]
    private Transform arrow;
    [SerializeField]
    private EditorCard card;
    [SerializeField]
    private Transform cardGroup;
    [SerializeField]
    private Text text;
    [SerializeField]
    private Text rowNumText;
    /// <summary>
    /// The next id to hand out; ids rise in placement order.
    /// </summary>
    private int cardId = 1;
    private int rowNum = 0;
    private void Start()
    {
        // Takes the last saved card's id plus one, so saved ids 1, 2, 5 give 6; with no saved
        // cards it starts at 1.
        cardId = stageInfoData.cardData.Count > 0 ? stageInfoData.cardData[stageInfoData.cardData.Count - 1].id + 1 : 1;
        foreach (var item in stageInfoData.cardData)
        {
            CardData cardData = item;
            // Links are not built here; each EditorCard restores its parents from cardData in its
            // own Start.
            var result = Instantiate(card, cardGroup);
            result.transform.localPosition = new Vector3(cardData.pos.x, cardData.pos.y, 0);
            result.gameObject.SetActive(true);
            result.cardData = cardData;
            result.CardId = cardData.id;
            cards.Add(result);
        }
        text.text = cards.Count.ToString()+"张";
        // CheckRowNum waits a frame so that the new cards' Start methods, which restore links,
        // have run before the depth is measured.
        StartCoroutine(CheckRowNum());
    }

    IEnumerator CheckRowNum()
    {
        yield return null;
        foreach (var item in cards)
        {
            item.isChecked = false;
        }
        // Marks are reset once for the whole loop, so a card already counted under one stack
        // returns 0 when it is reached again; the largest value is kept.
        for (int i = cards.Count - 1; i >= 0; i--)
        {
            if(cards[i].childCard!=null)
                rowNum = Mathf.Max(rowNum, cards[i].ChildRowNum());
        }
        // ChildRowNum counts layers beneath a card, so one is added for the top card itself; a
        // lone card shows 1.
        rowNumText.text = (rowNum + 1).ToString() + "层";

    }

    public void Clear()
    {
        cardId = 1;
        foreach (var item in cards)
        {
            Destroy(item.gameObject);
        }
        cards.Clear();
        // Empties the asset's list at once, without waiting for Save.
        stageInfoData.cardData.Clear();
        rowNum = 0;
        text.text = cards.Count.ToString() + "张";
        rowNumText.text = (rowNum + 1).ToString() + "层";
    }
    public void Save()
    {
        // Rewrites the whole list in the order of cards, storing each parent by its CardId.
        stageInfoData.cardData.Clear();
        foreach (var item in cards)
        {
            int[] parents = new int[item.parentCards.Count];
            for (int i = 0; i < item.parentCards.Count; i++)
            {
                parents[i] = item.parentCards[i].CardId;
            }
            stageInfoData.cardData.Add(new CardData(new Vector2(item.transform.localPosition.x, item.transform.localPosition.y), item.CardId, parents));
        }
    }

    public void SetXRange(int range)
    {
        x_range = range;
    }
    public void SetYRange(int range)
    {
        y_range = range;
    }
    private void Update()
    {
        // Holding Alt turns a left click into a deletion. Setting z to 0 keeps the arrow on the
        // plane the cards use.
        if (Input.GetMouseButtonDown(0))
        {
            if (Input.GetKey(KeyCode.LeftAlt) || Input.GetKey(KeyCode.RightAlt))
            {
                arrow.position = Camera.main.ScreenToWorldPoint(Input.mousePosition);
                Vector3 pos = arrow.localPosition;
                arrow.localPosition = new Vector3(pos.x, pos.y, 0);
                // Searches newest first and deletes at most one card.
                for (int i = cards.Count-1; i >=0; i--)
                {
                    if(Vector3.Distance(cards[i].transform.localPosition , arrow.localPosition) < 50)
                    {
                        DeleteCard(cards[i]);
                        break;
                    }              
                }
                return;
            }
            arrow.position = Camera.main.ScreenToWorldPoint(Input.mousePosition);
       
            // Clicks below the template card or outside x -350 to 350 place nothing.
            if (arrow.localPosition.y < card.transform.localPosition.y || arrow.localPosition.x < -350 || arrow.localPosition.x > 350)
            {
                return;
            }
            
            Vector3 pos2 = arrow.localPosition;
            // Snaps to the grid: with x_range 50, an x of 137 gives RoundToInt(2.74) = 3, so the
            // card goes at 150.
            arrow.localPosition = new Vector3(Mathf.RoundToInt(pos2.x / x_range) * x_range , Mathf.RoundToInt(pos2.y / y_range) * y_range, 0);
            // A click on the same grid point as the last card in the list is ignored; other cards
            // are not checked.
            if (cards.Count > 0 && cards[cards.Count - 1].transform.localPosition == arrow.localPosition)
                return;
            EditorCard result = Instantiate(card, cardGroup);
            result.transform.localPosition = arrow.localPosition;
            result.gameObject.SetActive(true);
            AddCard(result);

        }
        else if (Input.GetMouseButtonDown(1))
        {
            if (cards.Count == 0) return;
            DeleteCard(cards[cards.Count - 1]);
        }
    }

    /// <summary>
    /// Each earlier card within 100 units on both axes gets the new card as a parent, unless
    /// IsContainParent finds it already linked through the new card or a card near it. Marks are
    /// reset once before the loop, so marks set by one test carry over into the next.
    /// </summary>
    private void AddCard(EditorCard _card)
    {
        foreach (var item in cards)
        {
            item.isChecked = false;
        }
        for (int i = cards.Count - 1; i >= 0; i--)
        {
            var pos = cards[i].transform.localPosition - _card.transform.localPosition;
            if (Mathf.Abs(pos.x) <100 && Mathf.Abs(pos.y) < 100 && !cards[i].IsContainParent(_card))
            {               
                cards[i].AddParent(_card);
            }
        }
        cards.Add(_card);
       // The id is handed out only after linking.
       _card.CardId = cardId++;
        text.text = cards.Count.ToString() + "张";
        // Reset again because ChildRowNum shares isChecked with IsContainParent.
        foreach (var item in cards)
        {
            item.isChecked = false;
        }
        if (_card.childCard != null)
        {
            // Only the new card's stack is measured, so rowNum can grow here but never shrinks.
            rowNum = Mathf.Max(rowNum, _card.ChildRowNum());
            rowNumText.text = (rowNum + 1).ToString() + "层";
        }
    }
    /// <summary>
    /// Deleting a card also rebuilds every card added after it. Their links are dropped, they are
    /// taken out of cards, and then they are added back one at a time in their old order with
    /// AddCard's overlap test. This recomputes the stacks as if the deleted card had never been
    /// placed, and their CardId values stay the same.
    /// </summary>
    public void DeleteCard(EditorCard card)
    {
        // Unlinks the deleted card from the cards it covers; later cards that cover it are rebuilt
        // below.
        foreach (var item in card.childCard)
        {
            item.RemoveParent(card);
        }
        int index = cards.IndexOf(card);
        cards.Remove(card);
        Destroy(card.gameObject);
        if (index < cards.Count)
        {
            var list = cards.GetRange(index, cards.Count - index);
            foreach (var item in list)
            {
                foreach (var item2 in item.childCard)
                {
                    item2.RemoveParent(item);
                }
            }
            cards.RemoveRange(index, cards.Count - index);

            while (list.Count > 0)
            {
                list[0].parentCards.Clear();
                list[0].childCard.Clear();

                foreach (var item in cards)
                {
                    item.isChecked = false;
                }
                for (int i = cards.Count - 1; i >= 0; i--)
                {
                    var pos = cards[i].transform.localPosition - list[0].transform.localPosition;
                    if (Mathf.Abs(pos.x) < 100 && Mathf.Abs(pos.y) < 100 && !cards[i].IsContainParent(list[0]))
                    {
                        cards[i].AddParent(list[0]);
                    }
                }
                cards.Add(list[0]);
                list.RemoveAt(0);
            }

        }
        text.text = cards.Count.ToString() + "张";
        // rowNum is reset and recomputed over all cards, unlike in AddCard, so the depth can fall
        // after a deletion.
        rowNum = 0;
        foreach (var item in cards)
        {
            item.isChecked = false;
        }
        for (int i = cards.Count - 1; i >= 0; i--)
        {
            if (cards[i].childCard != null)
                rowNum = Mathf.Max(rowNum, cards[i].ChildRowNum());
        }
        rowNumText.text = (rowNum + 1).ToString() + "层";
    }

    /// <summary>
    /// Runs every card back through AddCard in list order, which renumbers them 1, 2, 3 and so on,
    /// then saves the new ids to the asset.
    /// </summary>
    public void Refresh()
    {
        cardId = 1;
        List<EditorCard> temp = new List<EditorCard>(cards);
        foreach (var item in temp)
        {
            item.parentCards.Clear();
            item.childCard.Clear();
        }
        cards.Clear();
        foreach (var item in temp)
        {
            AddCard(item);
        }

        Save();
    }
}
