/*
 * Shows only the arrow at the given index; an out-of-range index hides all of them.
 */
using UnityEngine;

public class ContientBar : MonoBehaviour
{
    [SerializeField] private GameObject[] arrows;
    public void SetIndex(int index)
    {
        for (int i = 0; i < arrows.Length; i++)
        {
            arrows[i].SetActive(i == index);
        }
    }
}
