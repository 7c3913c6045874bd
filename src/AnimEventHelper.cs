/*
 * Relays three parameterless methods, usable as animation event targets, to assignable Action
 * fields; each method does nothing while its field is null.
 */
using System;
using UnityEngine;

public class AnimEventHelper : MonoBehaviour
{
    public Action OnAnimEndCall;
    public Action OnAttackCall;
    public Action OnBeHitEndCall;
    public void OnAnimEnd()
    {
        if (OnAnimEndCall != null)
        {
            OnAnimEndCall();
        }
    }

    public void OnAttack()
    {
        if (OnAttackCall != null)
        {
            OnAttackCall();
        }
    }

    public void BeHitEnd()
    {
        if (OnBeHitEndCall != null)
        {
            OnBeHitEndCall();
        }
    }
}
