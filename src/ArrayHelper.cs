/*
 * Linear array searches that return true at the first element whose Equals matches; a null element
 * throws when it is reached.
 */
using System;

public static class ArrayHelper
{
    public static bool ContainsItem<T>(this T[] arr, T element)
    {
        for (int i = 0; i < arr.Length; i++)
        {
            if (arr[i].Equals(element))
            {
                return true;
            }
        }

        return false;
    }

    /// <summary>
    /// Chosen for string arrays; string.Equals compares ordinally.
    /// </summary>
    public static bool ContainsItem(this string[] arr, string element)
    {
        for (int i = 0; i < arr.Length; i++)
        {
            if (arr[i].Equals(element))
            {
                return true;
            }
        }

        return false;
    }
}
