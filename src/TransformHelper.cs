/*
 * Extension helpers over the transform hierarchy: a depth-first search down for a named
 * descendant, walks up the parent chain for a name or component, an eased rotation step, and
 * removal of all children.
 */
using System;
using UnityEngine;

public static class TransformHelper
{
    /// <summary>
    /// 查找子物体
    /// </summary>
    public static Transform FindChildByName(this Transform currentTF, string childName)
    {
        // Direct children, or a slash path, are checked first; only then is each child's subtree
        // searched in child order, so a deep match under an earlier child wins over a later
        // child's grandchild.
        Transform temp = currentTF.Find(childName);
        if (temp != null)
        {
            return temp;
        }
        else
        {
            for (int i = 0; i < currentTF.childCount; i++)
            {
                temp = FindChildByName(currentTF.GetChild(i), childName);
                if (temp != null)
                {
                    return temp;
                }
            }

        }
        return null;
    }
    /// <summary>
    /// 查找父物体
    /// </summary>
    public static Transform FindParentByName(this Transform currentTF, string parentName)
    {
        if (currentTF == null)
        {
            return null;
        }
        Transform temp = null;
        // The start transform itself counts, and the walk returns null once it passes the root.
        if (currentTF.name == parentName)
        {
            temp = currentTF;
        }
        if (temp != null)
        {
            return temp;
        }
        temp = FindParentByName(currentTF.parent, parentName);
        if (temp != null)
        {
            return temp;
        }
        return null;
    }

    /// <summary>
    /// 查找父物体的脚本
    /// </summary>
    [Obsolete("transform中有Unity官方解决方案：transform.GetComponentInParent<T>()")]
    public static T FindParentByComponent<T>(this Transform currentTF)
    {
        if (currentTF == null)
        {
            return default(T);
        }
        T comp = currentTF.GetComponent<T>();

        if (comp != null)
        {
            return comp;
        }
        comp = FindParentByComponent<T>(currentTF.parent);
        if (comp != null)
        {
            return comp;
        }
        return default(T);
    }

    //使垂直于target向量
    public static void LookAtTarget(Vector3 target, Transform transform, float rotationSpeed)
    {
        if (target != Vector3.zero)
        {
            // rotationSpeed is a Lerp fraction per call, not an angle: 0.1 closes a tenth of the
            // remaining turn and 1 or more snaps; a zero vector is skipped since it has no
            // direction.
            Quaternion targetDir = Quaternion.LookRotation(target);
            transform.rotation = Quaternion.Lerp(transform.rotation, targetDir, rotationSpeed);
        }
    }

    //销毁所有子物体
    internal static void DestroyAllChild(this Transform parent)
    {
        if (parent == null)
        {
            return;
        }
        // Runs backwards because DestroyImmediate removes each child at once, which would shift
        // later indices.
        for (int i = parent.childCount - 1; i >= 0; i--)
        {
            GameObject.DestroyImmediate(parent.GetChild(i).gameObject);
        }
    }
}
