/*
 * Moves pooled effect objects to a target over time, easing by an AnimationCurve and optionally
 * shrinking their scale to zero. The key-and-prefab overloads reuse an inactive instance from the
 * per-key pool or instantiate the prefab, place it at the start, then call the Transform
 * overloads; those raise OnEffectMoveStart and run a coroutine that raises OnEffectMoveEnd. An
 * instance is reusable only after it is deactivated, which the coroutines do unless autoHide is
 * false.
 */
using System.Collections;
using System.Collections.Generic;
using System;
using UnityEngine;
/// <summary>
/// Maps a transform seen by one camera onto the z = 0 plane of another camera's world space; it
/// keeps only references, so each GetTargetPos call reflects where the transform is now.
/// </summary>
public struct TransCoordinateConvert
{
    private Camera _fromCam;
    private Camera _toCam;
    private Transform _operateTrans;
    public TransCoordinateConvert(Camera fromCam3D, Camera toCamUI, Transform operateTrans)
    {
        _fromCam = fromCam3D;
        _toCam = toCamUI;
        _operateTrans = operateTrans;
    }

    public Vector3 GetTargetPos()
    {
        Vector3 pos = _fromCam.WorldToScreenPoint(_operateTrans.position);
        // The screen point's z is its depth from the first camera and is reused as the distance in
        // front of the second camera, before z is flattened to 0.
        Vector3 targePos = _toCam.ScreenToWorldPoint(pos);
        targePos = new Vector3(targePos.x, targePos.y, 0);
        return targePos;
    }
}
public class MoveToHelper : MonoSingleton<MoveToHelper>
{
    [SerializeField]
    AnimationCurve _curve = AnimationCurve.Linear(0, 0, 1, 1);
    Dictionary<string, List<Transform>> effectDic = new Dictionary<string, List<Transform>>();
    public Action<string> OnEffectMoveStart;
    public Action<string> OnEffectMoveEnd;

    //已知开始位置
    public Transform MoveTo(string key, string goPref, Vector3 beginPos, Vector3 endPos, float duration = 1, Vector3? originScale = null)
    {
        Transform movetrans = GetMoveGo(key, goPref);
        movetrans.gameObject.SetActive(true);
        if (originScale!=null)
        {
            movetrans.localScale = (Vector3)originScale;
        }
        // This instance keeps the parent it was instantiated under or last given; the
        // Transform-based overloads reparent it beside begin instead.
        movetrans.transform.position = beginPos;
        MoveTo(movetrans, endPos, key, duration, originScale);
        return movetrans;
    }
    //开始位置是已有物体
    public Transform MoveTo(string key, string goPref, Transform begin, Vector3 endPos, float duration = 1, Vector3? originScale = null)
    {
        Transform movetrans = GetMoveGo(key, goPref);
        movetrans.gameObject.SetActive(true);
        movetrans.parent = begin.parent;
        movetrans.transform.position = begin.position;
        if (originScale != null)
        {
            movetrans.localScale = (Vector3)originScale;
        }
        MoveTo(movetrans, endPos, key, duration, originScale);
        return movetrans;
    }

    //不同摄像机下坐标转换
    public Transform MoveTo(string key, string goPref, Transform begin, TransCoordinateConvert targetPos, float duration = 1, Vector3? originScale = null)
    {
        Transform movetrans = GetMoveGo(key, goPref);
        movetrans.gameObject.SetActive(true);
        movetrans.parent = begin.parent;
        movetrans.transform.position = begin.position;
        if (originScale != null)
        {
            movetrans.localScale = (Vector3)originScale;
        }
        MoveTo(movetrans, targetPos, key, duration, originScale);
        return movetrans;
    }

    private Transform GetMoveGo(string key, string goPref)
    {

        if (effectDic.ContainsKey(key))
        {
            if (effectDic[key] != null)
            {
                Transform effect = effectDic[key].Find((a) =>
                {
                    return !a.gameObject.activeInHierarchy;
                });
                if (effect != null)
                {
                    return effect;
                }
            }
        }
        // A goPref path that Resources.Load cannot find yields null and Instantiate then throws;
        // new instances become children of this helper.
        Transform trans = GameObject.Instantiate(Resources.Load<GameObject>(goPref), transform).transform;
        if (effectDic.ContainsKey(key))
        {
            effectDic[key].Add(trans);
        }
        else
        {
            effectDic.Add(key, new List<Transform>() { trans });
        }

        return trans;
    }
    //已知目标点,可指定大小转换
    public void MoveTo(Transform moveGo, Vector3 endPos, string key, float duration = 0.2f, Vector3? originScale = null, bool autoHide = true)
    {
        OnEffectMoveStart?.Invoke(key);
        // With autoHide false the object stays active at endPos and GetMoveGo never hands it out
        // again.
        StartCoroutine(MoveToDelay(key, moveGo, endPos, duration, originScale, autoHide));
    }

    //已知目标点，不同摄像机下的三维转UI解决方案。可指定大小转换
    public void MoveTo(Transform moveGo, TransCoordinateConvert targetPos, string key, float duration = 0.2f, Vector3? originScale = null)
    {
        OnEffectMoveStart?.Invoke(key);
        StartCoroutine(MoveToDelay(key, moveGo, targetPos, duration, originScale));
    }
    //已知目标物体。
    public void MoveTo(Transform moveGo, TransCoordinateConvert beginPos, Transform target, string key, float duration = 0.2f, Vector3? originScale = null)
    {
        OnEffectMoveStart?.Invoke(key);
        // Parenting to target first and capturing target.position once means a target that moves
        // later is not followed; this overload also leaves the active state unchanged.
        moveGo.SetParent(target);
        moveGo.transform.position = beginPos.GetTargetPos();
        StartCoroutine(MoveToDelay(key, moveGo, target.position, duration, originScale));
    }

    IEnumerator MoveToDelay(string key, Transform trans, Vector3 endPos, float duration, Vector3? originScale = null, bool autoHide = true)
    {
        Vector3 origin = trans.position;

        float i = 0;

        // i goes from 0 to 1 over the duration; the last frame can stop short of exactly 1, so the
        // end step is applied after the loop. A scale value also shrinks the object to zero as it
        // moves.
        while (i <= 1)
        {
            // Vector3.Lerp clamps its factor, so curve values outside 0..1 stop at origin or
            // endPos; duration 0.5 at 60 fps advances i by about 0.033, roughly 30 frames.
            trans.position = Vector3.Lerp(origin, endPos, _curve.Evaluate(i));

            if (originScale != null)
            {
                trans.localScale = Vector3.Lerp((Vector3)originScale, Vector3.zero, _curve.Evaluate(i));
            }
            // Yielding before the increment shows the start pose on the first frame; a duration of
            // 0 makes i infinite after that frame, so the move finishes in one step.
            yield return null;
            i += Time.deltaTime / duration;
        }
        trans.position = Vector3.Lerp(origin, endPos, _curve.Evaluate(1));
        if (originScale != null)
            trans.localScale = Vector3.Lerp((Vector3)originScale, Vector3.zero, _curve.Evaluate(1));
        if (autoHide)
        {
            trans.gameObject.SetActive(false);
        }
        OnEffectMoveEnd?.Invoke(key);
    }

    IEnumerator MoveToDelay(string key, Transform trans, TransCoordinateConvert targetPos, float duration, Vector3? originScale = null)
    {
        Vector3 origin = trans.position;

        float i = 0;

        while (i <= 1)
        {
            // The target is re-read every frame, so a moving target is tracked; unlike the Vector3
            // version there is no final step at i = 1, and the object is always deactivated.
            trans.position = Vector3.Lerp(origin, targetPos.GetTargetPos(), _curve.Evaluate(i));

            if (originScale != null)
            {
                trans.localScale = Vector3.Lerp((Vector3)originScale, Vector3.zero, _curve.Evaluate(i));
            }
            yield return null;
            i += Time.deltaTime / duration;
        }
        trans.gameObject.SetActive(false);
        OnEffectMoveEnd?.Invoke(key);
    }
}
