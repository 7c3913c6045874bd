/*
 * Runs one round of a triple-matching card board. StartGame resets the counters and calls
 * InitStage, which spawns NormalCards from a stage asset, gives them types in runs of three, and
 * lets ShuffleCards mix the types. A click goes through CardBase.Select into AddCard, which files
 * the card next to others of its type in the bar, clears a type once three are present, and checks
 * for loss or completion. cards holds the board, selectedCards the bar and tempCards the cards
 * parked by UseTempCardsTool. Emptying all three on the first layout loads the second; emptying
 * them on the second wins.
 */
using System;
using System.Collections.Generic;
using DG.Tweening;
using UnityEngine;
using UnityEngine.UI;

public class MainGame : SingleTonBase<MainGame>
{
    [SerializeField]
    private GameObject gob_opmask;
    public Transform cardMoveParent;
    [SerializeField]
    private GraphicRaycaster mainuiCanvas;
    public List<CardBase> cards = new List<CardBase>();
    [SerializeField]
    private NormalCard card;
    /// <summary>
    /// These are the bar's slot positions. An index past the end wraps, so slot idx uses
    /// gridPoses[idx % gridPoses.Length].
    /// </summary>
    [SerializeField]
    private Transform[] gridPoses;
    /// <summary>
    /// 临时卡组
    /// </summary>
    [SerializeField]
    private List<CardBase> tempCardList = new List<CardBase>();
    /// <summary>
    /// 已使用的卡片
    /// </summary>
    public HashSet<CardBase> tempCards = new HashSet<CardBase>();

    /// <summary>
    /// 已选中的卡片
    /// </summary>
    private List<CardBase> selectedCards = new List<CardBase>();
    public RectTransform groupTrans;
    public RectTransform gridTrans;
    /// <summary>
    /// Bar capacity. StartGame overwrites it from the baseCardMaxNum config entry, and a bar that
    /// reaches this count ends the game.
    /// </summary>
    private int cardMaxNum = 7;
    public int TimeCount
    {
        get
        {
            return (int) timeCount;
        }
    }

    public bool IsPause { get; set; }
    /// <summary>
    /// Number of same-type cards in the bar that clears them.
    /// </summary>
    private const int cardDeleteLimmit = 3;
    [SerializeField]
    private int stageId = 1;

    /// <summary>
    /// The card most recently moved into the bar. UseCardReturnTool can undo only this card. It is
    /// nulled after an undo or when the card is parked in a temp slot.
    /// </summary>
    private CardBase lastCard;

    // 统计计时
    [SerializeField]
    float timeCount;

    [SerializeField]
    private GameObject gob_progress;
    [SerializeField]
    private Button btn_setUp;
    [SerializeField]
    private SetUPUI setupUI;
    [SerializeField]
    private MainUI mainui;
    [SerializeField]
    private Transform tipsTrans;

    public void AddCard(CardBase card)
    {
        //队列卡达到上限
        if (selectedCards.Contains(card) || selectedCards.Count >= cardMaxNum)
        {
            return;
        }
        //加入到选择栏
        var idx = selectedCards.Count;
        // The new card goes just after the last bar card of the same type, or at the end if none
        // matches, so equal types stay adjacent. For example, bar types [A,B,B,C] plus a new B
        // give idx 3 and the result [A,B,B,B,C].
        for (int i = selectedCards.Count - 1; i >= 0; i--)
        {
            if (selectedCards[i].CardType == card.CardType)
            {
                idx = i + 1;
                break;
            }
        }
        selectedCards.Insert(idx, card);
        //移动到相应位置
        if (cards.Contains(card))
        {
            cards.Remove(card);
        }
        lastCard = card;
        // sameCards is collected after the insertion, so it includes the new card, and exactly
        // three triggers the clear.
        var sameCards = selectedCards.FindAll(a => a.CardType == card.CardType);
        // Destroying the three waits for this card's move callback, so it finishes its flight
        // before the bar is laid out again.
        selectedCards[idx].MoveTo(gridPoses[idx >= gridPoses.Length ? idx % gridPoses.Length : idx].position, gridTrans, () =>
        {
            //同种类型3个清理
            if (sameCards.Count == cardDeleteLimmit)
            {
                foreach (var item in sameCards)
                {
                    item.Remove();
                }
                //播放音效
                SingleTonBase<AudioController>.Instance.SoundPlay(DataManagerBase<SoundDataManager, SoundVO>.Instance.GetSound((int)SoundID.pair).sound);
                ResetChildsPos();
            }
        });

        //后续卡片往前移
        for (int i = idx + 1; i < selectedCards.Count; i++)
        {
            // Every card after idx is sent to its new slot, one index higher than before.
            selectedCards[i].MoveTo(gridPoses[i >= gridPoses.Length ? i % gridPoses.Length : i].position, gridTrans);
        }
        // The bar bookkeeping changes immediately rather than in the callback. The win and loss
        // checks below therefore already see the three cards gone, and IsRemoved makes
        // UseCardReturnTool refuse them.
        if (sameCards.Count == cardDeleteLimmit)
        {
            foreach (var item in sameCards)
            {
                item.IsRemoved = true; 
                selectedCards.Remove(item);
                if (tempCards.Contains(item))
                {
                    tempCards.Remove(item);
                }
            }
        }

        //结算
        if (selectedCards.Count >= cardMaxNum)
        {
            // Because AddCard returns early on a full bar, this is reached only when the insertion
            // filled the last slot without a clear.
            mainui.GameOver();
        }
        else if (selectedCards.Count == 0 && cards.Count == 0 && tempCards.Count == 0)
        {
            // An empty board on the first layout starts the second layout instead of winning.
            if(passOne)
            {
                SingleTonBase<MainGameData>.Instance.PassNum++;
                SingleTonBase<MainGameData>.Instance.PassNumToday++;
                IsPause = true;
                mainui.GameWin();
                GameAnalyticsManager.SetEvent("关卡通过");
            }
            else
            {
                StartCoroutine(StartNextLevel());
            }
        }
    }

    /// <summary>
    /// False during the stage's first layout (stage1Model and stage1Item) and true during the
    /// second.
    /// </summary>
    private bool passOne;

    private System.Collections.IEnumerator StartNextLevel()
    {
        // Raycasting stays off until the slide-in completes, so the new layout cannot be clicked
        // mid-animation.
        mainuiCanvas.enabled = false;
        passOne = true;
        yield return new WaitForSeconds(0.5f);
        gob_progress.SetActive(true);
        // The new group starts 800 units to the right, and DOAnchorPos below slides it back to
        // zero over 1.2 seconds.
        groupTrans.anchoredPosition = new Vector2(800, 0);
        InitStage(DataManagerBase<StageDataManager, StageVO>.Instance.GetStageDataByID(stageId));
        yield return new WaitForSeconds(0.2f);
        groupTrans.DOAnchorPos(Vector2.zero, 1.2f).OnComplete(()=> 
        {
            foreach (var item in cards)
            {
                // ResetPos records each card's position after the slide as the home that
                // BackToGroup returns to.
                item.ResetPos();
            }
            mainuiCanvas.enabled = true;
        });
        yield return new WaitForSeconds(1f);
        tipsTrans.gameObject.SetActive(true);
        tipsTrans.DOShakeScale(0.2f, 0.2f, 10, 90, true);
        yield return new WaitForSeconds(2.5f);
        // The tip pops with a shake, stays for 2.5 seconds, then shrinks to zero and hides.
        // StartGame restores its scale for the next round.
        tipsTrans.DOScale(0, 0.3f).OnComplete(()=> 
        {
            tipsTrans.gameObject.SetActive(false);
        }); 
    }

    private void Start()
    {
        btn_setUp.AddListener(() => 
        {
            setupUI.Open();
        });
        Application.targetFrameRate = 60;
    }

    public void StartGame()
    {
        GameAnalyticsManager.SetEvent("关卡参与");
        stageId = SingleTonBase<MainGameData>.Instance.CurrentStage;
        timeCount = 0;
        IsPause = false;
        SingleTonBase<MainGameData>.Instance.TryNum++;
        SingleTonBase<MainGameData>.Instance.TryNumToday++;
        passOne = false;
        gameObject.SetActive(true);
        gob_progress.SetActive(false);
        InitStage(DataManagerBase<StageDataManager, StageVO>.Instance.GetStageDataByID(stageId));
        // This is read after InitStage, and the config text must parse as an int or StartGame
        // throws.
        cardMaxNum = int.Parse(DataManagerBase<ConfigDataManager, ConfigureVO>.Instance.GetConfigData((int)ConfigID.baseCardMaxNum).configure);
        SingleTonBase<AudioController>.Instance.BGMPlay(DataManagerBase<SoundDataManager, SoundVO>.Instance.GetSound((int)SoundID.main_backgrond).sound);
        SingleTonBase<SceneLoading>.Instance.PlayExit();
        tipsTrans.gameObject.SetActive(false);
        tipsTrans.localScale = Vector3.one;
        mainui.ResetAdState();
    }

    /// <summary>
    /// Destroys every board, parked and bar card and empties the three sets before building the
    /// chosen layout.
    /// </summary>
    public void InitStage(StageData data)
    {
        foreach (var item in cards)
        {
            Destroy(item.gameObject);
        }
        foreach (var item in tempCards)
        {
            Destroy(item.gameObject);
        }
        foreach (var item in selectedCards)
        {
            Destroy(item.gameObject);
        }
        foreach (var item in tempCardList)
        {
            // Temp slots are kept across stages, so only their parent lists are reset.
            item.parentCards.Clear();
        }
        cards.Clear();
        tempCards.Clear();
        selectedCards.Clear();
        // passOne selects the second layout's model and, below, its item list.
        StageInfoData stageMdoel = Resources.Load<StageInfoData>("StageData/"+ (passOne ? data.stage2Model : data.stage1Model));
        int itemIdx = -1;
        for (int i = 0; i < stageMdoel.cardData.Count; i++)
        {
            var c = Instantiate(card, groupTrans);
            c.transform.SetAsLastSibling();
            // Stage coordinates are scaled by 1.3 into local positions.
            c.transform.localPosition = new Vector3(stageMdoel.cardData[i].pos.x * 1.3f, stageMdoel.cardData[i].pos.y * 1.3f, 0);
            c.gameObject.SetActive(true);
            c.cardData = stageMdoel.cardData[i];
            c.CardId = stageMdoel.cardData[i].id;
            // Types go out in runs of three: cards 0-2 get item 0, cards 3-5 get item 1, and so
            // on, wrapping to item 0 when the list runs out. Each type's count is therefore a
            // multiple of three whenever the card count is.
            if (i % 3 == 0)
            {
                itemIdx++;
                if(itemIdx >= (passOne ? data.stage2Item.Length : data.stage1Item.Length))
                {
                    itemIdx = 0;
                }
            }
            c.CardType = passOne ? data.stage2Item[itemIdx] : data.stage1Item[itemIdx];
            cards.Add(c);
        }

        // ShuffleCards only swaps types between pairs of cards, so each type keeps its count.
        ShuffleCards();
    }

    /// <summary>
    /// 展开临时卡组的卡牌
    /// </summary>
    private void ResetChildsPos()
    {
        // Sends every bar card to the slot matching its current index, closing the gaps left by
        // clears, undos and parking.
        for (int i = 0; i < selectedCards.Count; i++)
        {
            selectedCards[i].MoveTo(gridPoses[i >= gridPoses.Length ? i % gridPoses.Length : i].position, gridTrans);
        }
    }

    private void Update()
    {
        if (!IsPause)
        {
            // TimeCount truncates this to whole seconds, and it does not advance while IsPause is
            // set.
            timeCount += Time.deltaTime;
        }
    }

    /// <summary>
    /// 回退上一次选择的卡牌
    /// </summary>
    /// <returns></returns>
    public bool UseCardReturnTool()
    {
        // Undo works only on a lastCard that has not already been cleared as part of a triple.
        if (lastCard != null && !lastCard.IsRemoved)
        {
            selectedCards.Remove(lastCard);
            // A card parked in tempCards stays tracked there and is not added back to cards.
            if (!tempCards.Contains(lastCard))
                cards.Add(lastCard);
            // BackToGroup fires OnCardBack, so the cards it covered re-add it as a parent, and
            // NormalCard flies it back to its stored position.
            lastCard.BackToGroup();
            lastCard = null;
            ResetChildsPos();
            return true;
        }
        return false;
    }

    public void Xuming()
    {
        UseTempCardsTool();
    }

    // 重玩
    public void Replay()
    {
        SingleTonBase<SceneLoading>.Instance.PlayEnter(()=> 
        {
            StartGame();
        });
    }

    /// <summary>
    /// 选择三个卡牌后，将剩余卡牌放到临时处
    /// </summary>
    /// /// <returns></returns>
    public bool UseTempCardsTool()
    {
        if(selectedCards.Count == 0)
        {
            return false;
        }
        SingleTonBase<AudioController>.Instance.SoundPlay(DataManagerBase<SoundDataManager, SoundVO>.Instance.GetSound((int)SoundID.remove_card).sound);
        // Moves bar cards from the front, one per temp slot, until either the slots or the bar
        // cards run out. For example, three slots and five bar cards park the first three and
        // leave two.
        for (int i = 0; i < tempCardList.Count; i++)
        {
            if (selectedCards.Count > 0)
            {
                // lastCard is nulled when it leaves the bar this way, so undo cannot pull it back
                // out of a temp slot.
                if (lastCard == selectedCards[0])
                {
                    lastCard = null;
                }
                // The card clears its own subscribers and becomes a parent of slot i, and the
                // slot's AddParent decides where the card lands.
                selectedCards[0].MoveToTempGrid(tempCardList[i]);
                tempCards.Add(selectedCards[0]);
                selectedCards.RemoveAt(0);
                
                ResetChildsPos();
            }
        }
        return true;
    }

    /// <summary>
    /// 洗牌
    /// </summary>
    /// <returns></returns>
    public bool UseShuffleCardsTool()
    {
        // One card or none leaves nothing to swap, so the tool reports failure.
        if(cards.Count <= 1)
        {
            return false;
        }
        SingleTonBase<AudioController>.Instance.SoundPlay(DataManagerBase<SoundDataManager, SoundVO>.Instance.GetSound((int)SoundID.refresh).sound);
        StartCoroutine(ShuffleCardIE());
        return true;
    }

    private void ShuffleCards()
    {
        //洗牌
        gob_opmask.SetActive(true);
        // Pairs the first remaining card with a random other one, swaps their types and removes
        // both from the working list. Positions never change. Four cards make two swaps, and with
        // an odd count one card keeps its type.
        List<CardBase> tempcards = new List<CardBase>(cards);
        while (tempcards.Count > 1)
        {
            var id = tempcards[0].CardType;
            // The integer upper bound is exclusive, so any index except 0 can be picked.
            var targetIdx = UnityEngine.Random.Range(1, tempcards.Count);
            tempcards[0].CardType = tempcards[targetIdx].CardType;
            tempcards[targetIdx].CardType = id;
            tempcards.RemoveAt(targetIdx);
            tempcards.RemoveAt(0);
        }
        gob_opmask.SetActive(false);
    }

    private System.Collections.IEnumerator ShuffleCardIE()
    {
        // Spreads the cards evenly around a circle centred one unit above groupTrans. With 12
        // cards they sit 30 degrees apart, each offset 0.8 to 1.2 outward with up to 0.5 of
        // sideways jitter.
        float dAngle = 360f / cards.Count;
        for (int i = cards.Count - 1; i >= 0; i--)
        {
            var pos = Quaternion.Euler(0, 0, dAngle * i) * new Vector3(UnityEngine.Random.Range(-0.5f, 0.5f), UnityEngine.Random.Range(0.8f, 1.2f), 0);
            cards[i].MoveToPos(groupTrans.position + pos + Vector3.up, groupTrans);
            cards[i].OnShuffle();
        }
        // The 0.4-second wait matches the time MoveToPos gives each card to arrive.
        yield return new WaitForSeconds(0.4f);
        float rotateTime = 1.5f;
        while (rotateTime > 0)
        {
            rotateTime -= Time.deltaTime;
            for (int i = 0; i < cards.Count; i++)
            {
                // Rotates every card about the circle's centre at 360 degrees per second for 1.5
                // seconds, about one and a half turns.
                cards[i].trans.position = Quaternion.Euler(0, 0, Time.deltaTime * 360) *(cards[i].trans.position-groupTrans.position - Vector3.up) +Vector3.up+ groupTrans.position;
            }
            yield return null;
        }

        for (int i = 0; i < cards.Count; i++)
        {
            // Each card flies back to its stored position, and ShuffleCards then swaps the types,
            // so only the pictures change places.
            cards[i].OnShuffleEnd();
        }
        ShuffleCards();
    }
}
