/*
 * Drives the main menu: each button opens its panel or starts the game, and a text shows the
 * player's continent place on the continent-score board. The text is redrawn on enable and
 * whenever MainGameData raises OnRankListChanged, which Start subscribes to. EnterGame and
 * ExitGame swap the game and menu objects inside the loading transition's callback.
 */
using UnityEngine;
using UnityEngine.UI;

public class MainSceneUI : MonoBehaviour
{
    [SerializeField]
    private Button btn_enterGame;
    [SerializeField]
    private Button btn_setup;
    [SerializeField]
    private Button btn_nameCard;
    [SerializeField]
    private Button btn_enterRank;
    [SerializeField]
    private RankUI rankUI;
    [SerializeField]
    private Button btn_skin;
    [SerializeField]
    private CatSkinUI skinUI;
    [SerializeField]
    private int stage_id;
    [SerializeField]
    private MainGame gob_game;
    [SerializeField]
    private GameObject gob_main;
    [SerializeField]
    private SetUPUI setupUI;
    [SerializeField]
    private Button btn_danmu;
    [SerializeField]
    private NameCardUI nameCardUI;
    [SerializeField]
    private Text currentRankText;
    [SerializeField]
    private DanmuUI danmuUI;
    // Start is called before the first frame update
    void Start()
    {
        btn_danmu.AddListener(() =>
        {
            danmuUI.Open();
        });
        btn_enterGame.AddListener(() =>
        {
            EnterGame();
        });
        btn_setup.AddListener(() =>
        {
            setupUI.Open();
        });
        btn_enterRank.AddListener(() =>
        {
            rankUI.Open();
        });
        btn_nameCard.AddListener(() =>
        {
            nameCardUI.Open();
        });
        btn_skin.AddListener(() =>
        {
            skinUI.Open();
        });

        SingleTonBase<MainGameData>.Instance.OnRankListChanged += OnRankListChanged;
    }
    private void OnEnable()
    {
        // Redraws the rank text each time the menu is shown again, such as after ExitGame.
        OnRankListChanged();
    }
    private void OnRankListChanged()
    {

        // Finds the ContinentRanks entry for the player's continent and fills language entry 16
        // with the continent's localized name and its rank, never below 0; no matching entry
        // leaves the text unchanged.
        var data = DataManagerBase<ContinentDataManager,ContinentVO>.Instance.GetContinentDataByID(SingleTonBase<MainGameData>.Instance.Continent);
        foreach (var r in SingleTonBase<MainGameData>.Instance.ContinentRanks)
        {
            if (r.id == data.id)
            {

                currentRankText.text = string.Format(
                    DataManagerBase<LanguageDataManager, LanguageVO>.Instance.GetLanguage(16),
                    DataManagerBase<LanguageDataManager, LanguageVO>.Instance.GetLanguage(data.name),
                    Mathf.Max(0,r.rank));
                break;
            }
        }
    }
    private void EnterGame()
    {
        SingleTonBase<SceneLoading>.Instance.PlayEnter(() =>
        {
            // Runs once the loading transition has played, so the swap happens behind it.
            gob_game.StartGame();
            gob_main.SetActive(false);
        });
    }
    public void ExitGame()
    {
        SingleTonBase<SceneLoading>.Instance.PlayEnter(() =>
        {
            gob_game.gameObject.SetActive(false);
            gob_main.SetActive(true);
            // The menu is active again before the exit transition plays and the main theme sound
            // starts.
            SingleTonBase<SceneLoading>.Instance.PlayExit();

            SingleTonBase<AudioController>.Instance.BGMPlay(DataManagerBase<SoundDataManager, SoundVO>.Instance.GetSound((int)AllEnum.Sounds.Main).sound, 1, true);
        });
    }
}
