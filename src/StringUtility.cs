/*
 * Static string helpers: wrapping text in rich-text color tags, lenient number parsing, splitting
 * delimited strings into flat or jagged arrays, de-duplicating and joining separated lists,
 * abbreviating large amounts and detecting CJK ideographs. Most split helpers that take an end
 * separator drop the text after the last one and return null when there is none, so their input is
 * expected to end with that separator. GetArray2Value1 and the single-separator versions convert
 * every piece. Helpers built on Parse or Convert.ChangeType throw on empty or malformed pieces,
 * while ToInt, ToLong and ToFloat fall back to 0.
 */
using UnityEngine;
using System;
using System.Text.RegularExpressions;

public static class StringUtility
{
    /// <summary>
    /// 把字符串变成颜色html字符串
    /// </summary>
    public static string GetColorStr<T>(string colorStr, T content)
    {
        // colorStr is the hex digits without '#', e.g. GetColorStr("ff0000", 5) gives
        // <color=#ff0000>5</color>.
        return string.Format("<color=#{0}>{1}</color>", colorStr, content);
    }

    public static string GetColorStr(string colorStr, string content)
    {
        return string.Format("<color=#{0}>{1}</color>", colorStr, content);
    }
    public static string GetColorStr(string colorStr, int content)
    {
        return GetColorStr(colorStr, content.ToString());
    }
    public static string GetColorStr(string colorStr, float content)
    {
        return GetColorStr(colorStr, content.ToString());
    }
    public static string GetColorStr(Color col, int content)
    {
        return GetColorStr(col, content.ToString());
    }
    public static string GetColorStr(Color col, float content)
    {
        return GetColorStr(col, content.ToString());
    }
    public static string GetColorStr(Color col, string content)
    {
        string red = string.Empty;
        string green = string.Empty;
        string blue = string.Empty;
        // Each channel is scaled to 0..255, truncated and written as two lower-case hex digits,
        // e.g. r 0.5 gives 127, "7f"; alpha is dropped.
        red += ((int)(col.r * 255f)).ToString("x2");
        green += ((int)(col.g * 255f)).ToString("x2");
        blue += ((int)(col.b * 255f)).ToString("x2");
        return "<color=#" + red + green + blue + ">" + content + "</color>";
    }
    /// <summary>
    /// 通过字符串得到颜色
    /// #fff;#ffffff
    /// </summary>
    public static Color GetColorFromHtml(string htmlString)
    {
        Color _col;
        // The success flag is ignored, so a failed parse returns whatever TryParseHtmlString left
        // in the out value.
        ColorUtility.TryParseHtmlString(htmlString, out _col);
        return _col;
    }

    public static int ToInt(this string str)
    {
        int result = 0;
        // TryParse leaves 0 for null, empty or malformed text, so bad input cannot be told from a
        // real 0.
        int.TryParse(str, out result);
        return result;
    }

    public static long ToLong(this string str)
    {
        long result = 0;
        long.TryParse(str, out result);
        return result;
    }

    public static float ToFloat(this string str)
    {
        float result = 0f;
        // Parsing follows the current culture's decimal separator.
        float.TryParse(str, out result);
        return result;
    }
    //用于解析itemid分隔的二维数组
    public static int[] GetIntValue(this string param)
    {
        string[] arr1 = param.Split(new char[] { ';' });
        // The piece after the last ';' is dropped: "1,2;3,4;" splits into three pieces, two rows
        // are read and the result is {1,2,3,4}; without any ';' the result is null.
        int totalOrigin = arr1.Length - 1;
        int k = 0;
        if (totalOrigin > 0)
        {
            string[] arr2 = arr1[0].Split(new char[] { ',' });
            // The array is sized as first-row count times row count, so every row is expected to
            // hold as many entries as the first.
            int[] value = new int[arr2.Length * totalOrigin];
            for (int i = 0; i < totalOrigin; i++)
            {
                arr2 = arr1[i].Split(new char[] { ',' });
                for (int j = 0; j < arr2.Length; j++)
                {
                    value[k++] = int.Parse(arr2[j]);
                }
            }
            return value;
        }
        return null;
    }

    public static int[] GetIntValue1(this string param)
    {
        string[] arr2 = param.Split(new char[] { ',' });
        int[] ids = new int[arr2.Length];
        int j = 0;
        for (int k = 0; k < arr2.Length; k++)
        {
            // Every piece goes through int.Parse, so an empty piece from a doubled or trailing
            // comma throws FormatException.
            ids[j++] = int.Parse(arr2[k]);
        }
        return ids;
    }
    public static int[][] GetInt2Value(this string param)
    {
        string[] arr = param.Split(new char[] { ';' });
        // Same terminator rule as GetIntValue, but rows keep their own lengths: "1,2;3;" gives
        // {{1,2},{3}}.
        int total = arr.Length - 1;
        if (total>0)
        {
            int[][] ids = new int[total][];
            for (int i = 0; i < total; i++)
            {
                string[] arr1 = arr[i].Split(new char[] { ',' });
                int length1 = arr1.Length;
                ids[i] = new int[length1];
                if (length1 > 0)
                {
                    for (int j = 0; j < length1; j++)
                    {
                        ids[i][j] = int.Parse(arr1[j]);
                    }
                }
            }
            return ids;
        }
        return null;
    }
    public static float[] GetFloatValue(this string param)
    {
        string[] arr1 = param.Split(new char[] { ';' });
        int totalOrigin = arr1.Length - 1;
        int k = 0;
        if (totalOrigin > 0)
        {
            string[] arr2 = arr1[0].Split(new char[] { ',' });
            float[] value = new float[arr2.Length * totalOrigin];
            for (int i = 0; i < totalOrigin; i++)
            {
                arr2 = arr1[i].Split(new char[] { ',' });
                for (int j = 0; j < arr2.Length; j++)
                {
                    // float.Parse uses the current culture, like ToFloat.
                    value[k++] = float.Parse(arr2[j]);
                }
            }
            return value;
        }
        return null;
    }

    public static float[] GetFloatValue1(this string param)
    {
        string[] arr2 = param.Split(new char[] { ',' });
        float[] ids = new float[arr2.Length];
        int j = 0;
        for (int k = 0; k < arr2.Length; k++)
        {
            ids[j++] = float.Parse(arr2[k]);
        }
        return ids;
    }

    public static T[] ToArray<T>(this string param, char splitChar)
    {
        string[] arr2 = param.Split(new char[] { splitChar });
        T[] value = new T[arr2.Length];
        int j = 0;
        for (int i = 0; i < arr2.Length; i++)
        {
            // Convert.ChangeType converts each piece with the current culture and T must be a type
            // it supports, e.g. "1|2".ToArray<int>('|') gives {1,2}.
            value[j++] = (T)Convert.ChangeType(arr2[i], typeof(T));
        }
        return value;
    }

    public static T[] ToArray<T>(this string param, char splitChar_Middle, char splitChar_End)
    {
        string[] arr1 = param.Split(new char[] { splitChar_End });
        // Generic form of GetIntValue: same terminator rule, null without an end separator, and
        // sizing from the first row.
        int totalOrigin = arr1.Length - 1;
        int k = 0;
        if (totalOrigin > 0)
        {
            string[] arr2 = arr1[0].Split(new char[] { splitChar_Middle });
            T[] value = new T[arr2.Length * totalOrigin];
            for (int i = 0; i < totalOrigin; i++)
            {
                arr2 = arr1[i].Split(new char[] { splitChar_Middle });
                for (int j = 0; j < arr2.Length; j++)
                {
                    value[k++] = (T)Convert.ChangeType(arr2[j], typeof(T));
                }
            }
            return value;
        }
        return null;
    }

   public static T[][] GetArray2Value<T>(this string param, char splitChar_Middle, char splitChar_End)
    {
        string[] arr = param.Split(new char[] { splitChar_End });
        int total = arr.Length - 1;
        if (total > 0)
        {
            T[][] ids = new T[total][];
            for (int i = 0; i < total; i++)
            {
                string[] arr1 = arr[i].Split(new char[] { splitChar_Middle });
                int length1 = arr1.Length;
                ids[i] = new T[length1];
                if (length1 > 0)
                {
                    for (int j = 0; j < length1; j++)
                    {
                        ids[i][j] = (T)Convert.ChangeType(arr1[j], typeof(T));
                    }
                }
            }
            return ids;
        }
        return null;
    }

   public static T[][] GetArray2Value1<T>(this string param, char splitChar_Middle, char splitChar_End)
    {
        string[] arr = param.Split(new char[] { splitChar_End });
        // Unlike GetArray2Value, every piece including the last becomes a row, so "1,2;3" gives
        // {{1,2},{3}}; a trailing end separator adds an empty piece that fails conversion for
        // numeric T.
        int total = arr.Length;
        if (total > 0)
        {
            T[][] ids = new T[total][];
            for (int i = 0; i < total; i++)
            {
                string[] arr1 = arr[i].Split(new char[] { splitChar_Middle });
                int length1 = arr1.Length;
                ids[i] = new T[length1];
                if (length1 > 0)
                {
                    for (int j = 0; j < length1; j++)
                    {
                        ids[i][j] = (T)Convert.ChangeType(arr1[j], typeof(T));
                    }
                }
            }
            return ids;
        }
        return null;
    }
    /// <summary>
    /// 合并字符串并去掉重复元素
    /// </summary>
    public static string RemoveSameElement(this string content, char separator)
    {
        // Keeps first occurrences in order and drops empty entries; each kept entry is followed by
        // the separator, so "a,b,a,,c" gives "a,b,c,".
        string[] sameAry = content.Split(separator);
        var list = new System.Collections.Generic.List<string>();

        foreach (var s in sameAry)
        {
            if (!list.Contains(s))
            {
                list.Add(s);
            }
        }
        string str = "";
        foreach (var k in list)
        {
            if (!string.IsNullOrEmpty(k))
            {
                str += k + separator;
            }
        }

        return str;
    }
    /// <summary>
    /// 字符串合并 
    /// </summary>
    public static string Combine(char connector, params string[] strs)
    {
        System.Text.StringBuilder strBuilder =new System.Text.StringBuilder();
        foreach(var str in strs)
        {
            // Null or empty parts are skipped and the connector follows every kept part:
            // Combine('_', "a", null, "b") gives "a_b_".
            if (!string.IsNullOrEmpty(str))
            {

                strBuilder.Append( str + connector );
            }
        }

        return strBuilder.ToString();
    }

    public static string GetMoneyStr(long value)
    {
        // Values below 10000, negatives included, are shown in full.
        if (value < 10000)
        {
            return value.ToString();
        }
        else if (value>= 10000 && value < 999500)
        {
            // Example: 12345 gives 12.345, shown with three significant digits as 12.3K; from
            // 999500 the K figure would round up to 1000, so M takes over, and likewise B from
            // 999500000.
            float a = value*1.0f / 1000;
            return a.ToString("G3") +"K";
        }
        else if(value >= 999500 && value < 999500000)
        {
            return ((value*1f)/1000000).ToString("G3") + "M";
        }
        else if(value >=999500000 && value < 999500000000)
        {
            return ((value*1f)/1000000000).ToString("G3") +"B";
        }
        // From 999500000000 upward the amount is logged as an error and "????" is returned.
        Debug.LogError("数量超出上限");
        return "????";
    }

    public static bool ContainChinese(string input)
    {
        string reg = @"[\u4e00-\u9fbb]";
        // True when any character lies in U+4E00..U+9FBB, part of the CJK Unified Ideographs
        // block.
        return Regex.IsMatch(input, reg);
    }


}
