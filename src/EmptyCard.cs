/*
 * Acts as a slot that stacks incoming cards. The first card becomes its parent. Each later card
 * follows the first-parent chain to its top card, becomes that card's parent and moves to its
 * position.
 */
using DG.Tweening;
using UnityEngine;
using UnityEngine.UI;

public class EmptyCard :CardBase
{
    public override void AddParent(CardBase card)
    {
        if (parentCards.Count > 0)
        {
            var targetFather = parentCards[0];
            while (targetFather.parentCards.Count > 0)
            {
                targetFather = targetFather.parentCards[0];
            }
            targetFather.AddParent(card);
            card.MoveToTempGrid(targetFather.transform.position, transform.parent);
        }
        else
        {
            base.AddParent(card);
            card.MoveToTempGrid(transform.position, transform.parent);
        }
    }
}
