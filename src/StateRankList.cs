/*
 * Shows one continent's rank card and the roles on it. SetContinentData fills the texts and icon,
 * returns the previous figures and country badges to LeanPool and spawns one figure per role.
 * SetPos then scatters the figures over a grid, seeded by the continent id. MoveTo slides the
 * whole list along x and passes the clicker list to a callback when done; that public list is
 * rebuilt on every SetContinentData.
 */
using System;
using System.Collections.Generic;
using DG.Tweening;
using Lean.Pool;
using UnityEngine;
using UnityEngine.UI;

public class StateRankList : MonoBehaviour
{
    [SerializeField]
    private float x_padding = 0.5f;
    [SerializeField]
    private float y_padding = 0.5f;

    [SerializeField]
    private Text stateText;
    [SerializeField]
    private Text rankText;
    [SerializeField]
    private Text detailText;
    [SerializeField]
    private Image stateIcon;

    /// <summary>
    /// Free grid slots during SetPos; each slot is removed once taken.
    /// </summary>
    private List<Vector3> pos = new List<Vector3>();
    private List<ControyItem> countrys = new List<ControyItem>();
    /// <summary>
    /// Only the latest move tween is kept, so a new MoveTo can kill one that is still running.
    /// </summary>
    private Tween tween;
    public List<OnClickListener> clickers = new List<OnClickListener>();
    [SerializeField]
    private Transform trans;
    [SerializeField]
    private ControyItem gob_controy;

    public void MoveTo(float pos , Action<List<OnClickListener>> callback = null){
        if(tween != null){
            tween.Kill();
        }
        // The callback receives the live clickers list, not a copy.
        tween = transform.DOLocalMoveX(pos,1).OnComplete(()=>{
            callback?.Invoke(clickers);
        });
    }

    public void SetContinentData(ContinentRank data){
        var conti = ContinentDataManager.Instance.GetContinentDataByID(data.id);
        stateText.text = LanguageDataManager.Instance.GetLanguage(conti.name);
        
        rankText.text = string.Format(LanguageDataManager.Instance.GetLanguage(34),data.rank);
        detailText.text = string.Format(LanguageDataManager.Instance.GetLanguage(35),data.passNum);

        // The continent icon is a sprite loaded from the model table path for conti.icon.
        stateIcon.sprite = Resources.Load<Sprite>(ModelDataManager.Instance.GetModelData(conti.icon).model);
        foreach (var item in clickers)
        {
            // Figures and badges from the previous continent go back to the pool before the lists
            // are cleared, so repeated calls reuse objects.
            LeanPool.Despawn(item.gameObject);
        }
        foreach (var item in countrys)
        {
            LeanPool.Despawn(item);
        }
        clickers.Clear();
        countrys.Clear();
        
        if(data.roles != null){
            
            foreach (var item in data.roles)
            {
                var skin = item.skin;
                // The local player's figure uses the currently equipped skin instead of the skin
                // in the role data.
                if(item.id == MainGameData.Instance.playerID){
                    skin = MainGameData.Instance.CurrentSkin;
                }
                // The skin id leads to a catModel id, which leads to a Resources path for the
                // figure prefab, spawned under trans.
                var child = LeanPool.Spawn(Resources.Load<GameObject>(ModelDataManager.Instance.GetModelData(SkinDataManager.Instance.GetSkinData(skin).catModel).model),trans);
                var childClicker = child.GetComponent<OnClickListener>();
                childClicker.SetData(item,true);
                clickers.Add(childClicker);
            }

            // Seeding with the continent id gives the same layout every time this continent is
            // shown.
            SetPos(new System.Random(data.id));
        }
        
    }

    private void SetPos(System.Random random){
        pos.Clear();

        // A 6×6 grid minus its central 2×2 cells yields 32 slots.
        for (int y = 0; y < 6; y++)
        {
            for (int x = 0; x < 6; x++)
            {
                if((x != 2 && x != 3) || (y != 2 && y != 3)){
                    // Subtracting 2.5 paddings centres the grid: with 0.5 padding, x and y run
                    // from -1.25 to 1.25.
                    pos.Add(new Vector3(x_padding * x,y_padding * y,0) - new Vector3(x_padding*2.5f,y_padding*2.5f,0));
                }
            }
        }
        // tempPos keeps the full slot order, so Index is a stable slot number from 0 to 31 even as
        // pos shrinks.
        var tempPos = new List<Vector3>(pos);
        for (int i = 0; i < clickers.Count; i++)
        {

            // Removing the chosen slot at the end of the loop keeps two roles from landing on the
            // same cell.
            int ran = random.Next(0,pos.Count);
            
            clickers[i].transform.localPosition = pos[ran];
            clickers[i].Index = tempPos.IndexOf(pos[ran]);
            var controyChild = LeanPool.Spawn(gob_controy,transform);
            countrys.Add(controyChild);
            // The badge is spawned under this object, offset by (45,10,0) from the figure, and
            // linked back to the clicker for RoleDetailUI.
            controyChild.transform.localPosition = clickers[i].transform.localPosition + new Vector3(45,10,0);
            controyChild.SetData(clickers[i].roleInfo);
            controyChild.SetIcon();
            clickers[i].controyItem = controyChild;
            pos.RemoveAt(ran);
        }

        // Sorting by descending Index puts figures in higher rows first, so lower rows come later
        // in sibling order.
        clickers.Sort((OnClickListener a,OnClickListener b)=>{
            return b.Index.CompareTo(a.Index);
        });
        for (int i = 0; i < clickers.Count; i++)
        {
            clickers[i].transform.SetSiblingIndex(i);
        }
    }
}
