/*
 * A card in the stage editor that records which cards overlap it. parentCards, from CardBase,
 * holds later cards that overlap it, and childCard holds the earlier cards it overlaps. AddParent
 * updates both lists and greys the card while it is covered. The recursive checks IsContainParent
 * and ChildRowNum use isChecked as a visited mark, so StageEditor resets every card's flag before
 * calling them.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class EditorCard : CardBase
{

    [SerializeField]
    Image image;
    public List<EditorCard> childCard = new List<EditorCard>();
    public CardData cardData;
    protected override void Start()
    {
        base.Start();
        // A card with id 0 has no saved links to restore. Each saved parent id is looked up in
        // StageEditor's cards list.
        if(cardData.id != 0)
        {
            foreach (var item in cardData.parents)
            {
                AddParent(StageEditor.Instance.cards.Find(a => a.CardId == item));
            }
        }
    }
    public bool isChecked;


    public void AddParent(EditorCard card)
    {
        parentCards.Add(card);
        if (parentCards.Count > 0)
        {
            image.color = Color.gray;
        }
        else
        {
            image.color = Color.white;
        }
        // Adds the reverse link, so the parent's childCard mirrors this card's parentCards.
        card.AddChild(this);
    } 
    /// <summary>
    /// Removes only this side of the link; StageEditor.DeleteCard deals with the childCard side
    /// itself.
    /// </summary>
    public void RemoveParent(CardBase card)
    {
        parentCards.Remove(card);
        if (parentCards.Count > 0)
        {
            image.color = Color.gray;
        }
        else
        {
            image.color = Color.white;
        }
    }
    public void AddChild(EditorCard card)
    {
        childCard.Add(card);
    }

    /// <summary>
    /// Depth-first search down childCard with no visited mark.
    /// </summary>
    public bool IsContainChild(EditorCard card)
    {
        if (childCard.Contains(card)) return true;
        foreach (var item in childCard)
        {
            if (item.IsContainChild(card)) return true;
        }
        return false;
    }
    /// <summary>
    /// Gives true when it reaches a card that is already marked, or when a parent of this card is
    /// card itself or lies within 100 units of it on both axes. Otherwise it recurses up through
    /// the parents.
    /// </summary>
    public bool IsContainParent(EditorCard card)
    {
        if (isChecked) return true;
        isChecked = true;
        foreach (var item in parentCards)
        {
            var pos = item.transform.localPosition - card.transform.localPosition;
            if ((Mathf.Abs(pos.x) < 100 && Mathf.Abs(pos.y) < 100) || item == card) //同一列的上一个 或者 自身
            {
                return true;
            }
            else if (((EditorCard)item).IsContainParent(card))
                return true;
        }
        return false;
    }
    /// <summary>
    /// Counts the layers beneath this card: one for having children, plus the deepest count among
    /// them. A card that is already marked returns 0. For example, with A over B over C, C gives 0,
    /// B gives 1 and A gives 2.
    /// </summary>
    public int ChildRowNum()
    {
        if (isChecked) return 0;
        isChecked = true;
        int num = 0;
        if (childCard.Count > 0)
        {
            num++;
            int tempChildNum = 0;
            foreach (var item in childCard)
            {
                tempChildNum = Mathf.Max(tempChildNum,item.ChildRowNum());
            }
            num += tempChildNum;
        }
        return num;
    }
}
