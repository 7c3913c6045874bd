/*
 * Shows the country or avatar icon of one role: SetData stores the role, and SetIcon, also run on
 * each enable, picks the texture. The local player gets MainGameData's avatar texture and other
 * roles have their avatar URL downloaded by a coroutine. When no avatar is available, either falls
 * back to the icon of country data 1.
 */
using System.Collections;
using UnityEngine;
using UnityEngine.Networking;
using UnityEngine.UI;

public class ControyItem : MonoBehaviour
{
    [SerializeField] public RawImage icon;
    private Coroutine downc = null;
    private RoleInfo roleInfo;
    public void SetData(RoleInfo roleInfo)
    {
        this.roleInfo = roleInfo;
    }

    public void SetIcon()
    {
        if (roleInfo == null)
        {
            return;
        }
        if (roleInfo.id == MainGameData.Instance.playerID)
        {
            if (MainGameData.Instance.AvatarTexture != null)
            {
                icon.texture = MainGameData.Instance.AvatarTexture;
            }
            else
            {
                icon.texture = Resources.Load<Texture>(ModelDataManager.Instance.GetModelData(CountryDataManager.Instance.GetCountryData(1).icon).model);
            }
        }
        else
        {
            if (!string.IsNullOrEmpty(roleInfo.avatar))
            {
                // Stops an earlier download so a slower, older reply can't overwrite the newer
                // avatar.
                if (downc != null)
                {
                    StopCoroutine(downc);
                    downc = null;
                }
                downc = StartCoroutine(DownLoadPic(roleInfo.avatar));
            }
            else
            {
                icon.texture = Resources.Load<Texture>(ModelDataManager.Instance.GetModelData(CountryDataManager.Instance.GetCountryData(1).icon).model);
            }
        }
    }

    private void OnEnable()
    {
        SetIcon();
    }

    IEnumerator DownLoadPic(string avatar)
    {
        using (UnityWebRequest request = new UnityWebRequest(avatar))
        {
            DownloadHandlerTexture texDl = new DownloadHandlerTexture(true);
            request.downloadHandler = texDl;
            yield return request.SendWebRequest();
            // On an error, the texture already shown stays as it is.
            if (string.IsNullOrEmpty(request.error))
            {
                icon.texture = texDl.texture;
            }
            downc = null;
        }
    }
}
