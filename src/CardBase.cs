/*
 * Base class for the board's stacked cards. Each card keeps in parentCards the cards lying on top
 * of it and subscribes to their removal and return events, so the list shrinks when a covering
 * card is picked and grows again when that card comes back. Select hands the card to MainGame and
 * then fires OnCardRemoved. Remove clears both events, spawns a particle effect and destroys the
 * object. The movement and shuffle hooks are empty here, for subclasses to fill.
 */
using System;
using System.Collections.Generic;
using Lean.Pool;
using UnityEngine;

public abstract class CardBase : MonoBehaviour
{
    /// <summary>
    /// 相同ID卡片会消除
    /// </summary>
    [SerializeField]
    protected int cardType = 0;
    public int CardId { get; set; }
    public virtual int CardType
    {
        get { return cardType; }
        set { cardType = value; }
    }

    public List<CardBase> parentCards = new List<CardBase>();

    public Action<CardBase> OnCardRemoved;
    public Action<CardBase> OnCardBack;

    public bool IsRemoved { get; set; }

    public Transform trans;
    protected virtual void Start()
    {
        trans = transform;
    }

    public virtual void AddParent(CardBase card)
    {
        parentCards.Add(card);
        card.OnCardRemoved += OnParentRemoveFromGroup;
        card.OnCardBack += OnParentBackToGroup;
    }

    protected virtual void OnParentRemoveFromGroup(CardBase parent)
    {
        parentCards.Remove(parent);
    }

    protected virtual void OnParentBackToGroup(CardBase parent)
    {
        parentCards.Add(parent);
    }

    /// <summary>
    /// 消除
    /// </summary>
    public virtual void Remove()
    {
        // Both events are emptied first, so no cards stay subscribed to a card that is about to be
        // destroyed.
        OnCardRemoved = null;
        OnCardBack = null;
        IsRemoved = true;
        LeanPool.Spawn(Resources.Load<GameObject>("FX_Particle"), trans.position, Quaternion.identity, transform.parent);
        Destroy(gameObject);
    }

    public void Select()
    {
        MainGame.Instance.AddCard(this);
        // This fires after AddCard, so the cards beneath drop this parent and may become
        // selectable.
        OnCardRemoved?.Invoke(this);
    }

    public virtual void ResetPos()
    {

    }

    public virtual void BackToGroup()
    {
        OnCardBack?.Invoke(this);
    }

    public virtual void MoveToTempGrid(CardBase childCard)
    {
        // The card drops its own subscribers and then registers itself as a parent of childCard,
        // which decides where the card goes.
        OnCardBack = null;
        OnCardRemoved = null;
        childCard.AddParent(this);
    }

    public virtual void MoveTo(Vector3 pos, Transform parent, Action callback = null, float delay = 0)
    {

    }

    public virtual void MoveToTempGrid(Vector3 pos, Transform parent, Action callback = null, float delay = 0)
    {

    }

    public virtual void OnShuffle()
    {

    }

    public virtual void OnShuffleEnd()
    {

    }

    public virtual void MoveToPos(Vector3 pos, Transform parent)
    {

    }
}
