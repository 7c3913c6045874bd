/*
 * Dislike outcomes: a selected position with its value, a cancel, or a refusal.
 */
using UnityEngine;

namespace ByteDance.Union
{
	public interface ABUDislikeInteractionListener
	{
		void OnSelected(int position, string value);

		void OnCancel();

		void OnRefuse();
	}
}
