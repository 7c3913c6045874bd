/*
 * Copies the target rect's size onto this rect once, at start.
 */
using UnityEngine;

public class ScaleMatch : MonoBehaviour
{
    [SerializeField] private RectTransform target;
    [SerializeField] private RectTransform self;

    void Start()
    {
        self.sizeDelta = target.sizeDelta;
    }
}
