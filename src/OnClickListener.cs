/*
 * Raises a click event that carries this component, and shows role data on an icon, which is set
 * opaque white and, for the local player's role, can pulse its alpha.
 */
using System;
using DG.Tweening;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;

public class OnClickListener : MonoBehaviour, IPointerClickHandler, IEventSystemHandler
{
	public int Index;

	public RoleInfo roleInfo;

	[SerializeField]
	private Image icon;

	[SerializeField]
	private AnimationCurve curve;

	private Tween t;

	public ControyItem controyItem;

	public event Action<OnClickListener> OnClick;

	public void OnPointerClick(PointerEventData eventData)
	{
		this.OnClick?.Invoke(this);
	}

	public void SetData(RoleInfo roleInfo, bool shan = true)
	{
		this.roleInfo = roleInfo;
		// Killing the old tween first stops an earlier fade loop from running on after new data
		// arrives.
		if (t != null)
		{
			t.Kill();
			t = null;
		}
		if (roleInfo.id == SingleTonBase<MainGameData>.Instance.playerID)
		{
			icon.color = Color.white;
			if (shan)
			{
				t = icon.DOFade(0.5f, 1.6f).SetDelay(1f).SetLoops(int.MaxValue)
					.SetEase(curve);
			}
		}
		else
		{
			icon.color = Color.white;
		}
	}
}
