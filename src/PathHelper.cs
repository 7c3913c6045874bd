/*
 * Builds absolute paths by prefixing Application.dataPath and a slash to each relative path,
 * singly or for every array entry in order.
 */
using System.Collections.Generic;
using UnityEngine;

public class PathHelper
{
    public static List<string> GetAsbPaths(string[] relativePaths)
    {

        List<string> list = new List<string>();
        foreach (var item in relativePaths)
        {
            list.Add(GetAsbPaths(item));
        }

        return list;
    }

    public static string GetAsbPaths(string relativePath)
    {
        return Application.dataPath + "/" + relativePath;
    }
}
