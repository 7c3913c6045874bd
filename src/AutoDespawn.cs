/*
 * Returns this object to the Lean pool once it has stayed enabled longer than duration seconds;
 * enabling it again restarts the count.
 */
using Lean.Pool;
using UnityEngine;

public class AutoDespawn : MonoBehaviour
{
    [SerializeField]
    private float duration;
    private float timeCount;

    private void OnEnable()
    {
        timeCount = 0;
    }

    private void Update()
    {
        timeCount += Time.deltaTime;
        if (timeCount > duration)
        {
            LeanPool.Despawn(gameObject);
        }
    }
}
