/*
 * Implements a clickable board card. Its type selects the sprite through item and model data, and
 * it turns grey while any card covers it. A click counts only when nothing covers the card and it
 * is not already headed for the bar. MoveTo flies the card with DOTween under cardMoveParent and
 * reparents it on arrival, and BackToGroup returns it to origPos. MoveToPos and Update drive the
 * straight-line motion used during shuffling.
 */
using System;
using DG.Tweening;
using UnityEngine;
using UnityEngine.UI;

public class NormalCard : CardBase
{
    /// <summary>
    /// 节点卡
    /// </summary>
    [SerializeField]
    private Image card;
    [SerializeField]
    private Image bg;
    public override int CardType
    {
        get => base.CardType;
        set
        {
            base.CardType = value;
            // Setting the type reloads the sprite, so the type swaps made by ShuffleCards redraw
            // the cards.
            card.sprite = Resources.Load<Sprite>(DataManagerBase<ModelDataManager, ModelVO>.Instance.GetModelData(DataManagerBase<ItemDataManager, ItemVO>.Instance.GetItemData(CardType).icon).model);
        }
    }
    private Tween tween;
    private bool canSelect = true;
    private Transform origTransParent;
    public CardData cardData;
    private Vector3 origPos;

    protected override void Start()
    {
        base.Start();
        // Reapplies the serialized type so the sprite is loaded before play.
        CardType = cardType;
        origPos = transform.position;
        origTransParent = transform.parent;
        // Cards with id 0 skip parent linking. Other cards look up each parent id among MainGame's
        // cards, so those cards must exist by the time Start runs.
        if (cardData.id != 0)
        {
            foreach (var parent in cardData.parents)
            {
                AddParent(MainGame.Instance.cards.Find(a => a.CardId == parent));
            }
        }
    }

    public override void ResetPos()
    {
        base.ResetPos();
        origPos = transform.position;
        origTransParent = transform.parent;
    }

    public override void AddParent(CardBase card)
    {
        base.AddParent(card);
        SetColor();
    }

    // 点击卡片按钮，将该卡片添加到存储中
    public void OnClick()
    {
        if (parentCards.Count == 0 && canSelect)
        {
            Select();
            // canSelect blocks repeat clicks while the card is in the bar. Moving it back or to a
            // temp slot sets it true again.
            canSelect = false;
            SingleTonBase<AudioController>.Instance.SoundPlay(DataManagerBase<SoundDataManager, SoundVO>.Instance.GetSound((int)SoundID.click).sound);
        }
    }

    public override void MoveToTempGrid(Vector3 pos, Transform parent, Action callback = null, float delay = 0)
    {
        base.MoveToTempGrid(pos, parent, callback, delay);
        MoveTo(pos, parent, callback, delay);
        // The temp slot becomes the card's new home, so later returns go there rather than to the
        // board.
        origPos = pos;
        origTransParent = parent;
        canSelect = true;
    }

    public override void MoveToTempGrid(CardBase childCard)
    {
        base.MoveToTempGrid(childCard);
        canSelect = true;
    }

    public override void MoveTo(Vector3 pos, Transform parent, Action callback = null, float delay = 0)
    {
        base.MoveTo(pos, parent, callback, delay);
        // Killing the running tween stops an earlier move from completing, so its reparenting and
        // callback never fire.
        if (tween != null)
        {
            tween.Kill();
        }
        // The card travels under cardMoveParent and joins parent only when the tween completes.
        transform.SetParent(MainGame.Instance.cardMoveParent);
        tween = transform.DOMove(pos, 0.5f).SetDelay(delay).OnComplete(() =>
        {
            callback?.Invoke();
            transform.SetParent(parent);
        });
    }

    public override void BackToGroup()
    {
        base.BackToGroup();
        if (tween != null)
        {
            tween.Kill();
        }
        transform.SetParent(MainGame.Instance.cardMoveParent);
        tween = transform.DOMove(origPos, 0.5f).OnComplete(delegate
        {
            transform.SetParent(origTransParent);
            SingleTonBase<AudioController>.Instance.SoundPlay(DataManagerBase<SoundDataManager, SoundVO>.Instance.GetSound((int)SoundID.backcard).sound);
        });
        canSelect = true;
    }

    protected override void OnParentRemoveFromGroup(CardBase parent)
    {
        base.OnParentRemoveFromGroup(parent);
        SetColor();
    }

    protected override void OnParentBackToGroup(CardBase parent)
    {
        base.OnParentBackToGroup(parent);
        SetColor();
    }

    private void SetColor()
    {
        if (parentCards.Count == 0)
        {
            card.color = Color.white;
            bg.color = Color.white;
        }
        else
        {
            card.color = Color.grey;
            bg.color = Color.grey;
        }
    }

    public override void OnShuffle()
    {
        base.OnShuffle();
        card.color = Color.white;
        bg.color = Color.white;
    }

    public override void OnShuffleEnd()
    {
        base.OnShuffleEnd();
        // Returns the card to origPos under groupTrans and restores the grey or white colour that
        // OnShuffle had set to white.
        MoveToPos(origPos, MainGame.Instance.groupTrans);
        SetColor();
    }

    private Vector3 targetPos = new Vector3(0, 0, 0);
    private float speed;
    /// <summary>
    /// 用作洗牌时候的移动
    /// </summary>
    public override void MoveToPos(Vector3 pos, Transform parent)
    {
        base.MoveToPos(pos, parent);
        targetPos = pos;
        trans.SetParent(parent);
        // Speed is chosen so the card covers the distance in 0.4 seconds. For example, 2 units
        // gives 5 units per second.
        speed = Vector3.Distance(trans.position, targetPos) / 0.4f;
    }

    private void Update()
    {
        // A zero targetPos means no pending move, and reaching the target resets it to zero.
        if(targetPos != Vector3.zero)
        {
            trans.position = Vector3.MoveTowards(trans.position, targetPos, Time.deltaTime * speed);
            if (trans.position == targetPos)
            {
                targetPos = Vector3.zero;
            }
        }
    }
}
