/*
 * Checks an 18-character identity number, and any other length returns false at once. The first 17
 * characters must all be digits. Each digit is multiplied by the weight at the same index, and the
 * sum modulo 11 decides which final character is accepted.
 */
using UnityEngine;

public static class IDCardVertifyUtils
{
    private static bool vertifySuccess = false;
    public static bool Verification(string ID)
    {
        vertifySuccess = false;
        if (ID.Length == 18)
        {
            vertifySuccess = Resolution(ID);
        }

        return vertifySuccess;
    }

    private static bool Resolution(string ID)
    {
        int[] result = new int[17];
        int[] factorArr = { 7, 9, 10, 5, 8, 4, 2, 1, 6, 3, 7, 9, 10, 5, 8, 4, 2 };
        int sum = 0;
        for (int i = 0; i < result.Length; i++)
        {
            int digit;
            if (!int.TryParse(ID.Substring(i, 1), out digit))
            {
                return false;
            }
            result[i] = digit * factorArr[i];
        }
        for (int i = 0; i < result.Length; i++)
        {
            sum += result[i];
        }
        //最后一位的参数
        string LastNum = ID.Substring(17, 1);
        //总数
        int totalNum = sum;
        return Judge(totalNum, LastNum);
    }

    /// <summary>
    /// 根据输入的身份证号码最后一位来进行判断
    /// </summary>
    /// <param name="LastNum"></param>
    private static bool Judge(int totalNum, string LastNum)
    {
        bool judgeResult = false;
        // The remainder maps to a required last character: 0 needs 1, 1 needs 0, 2 needs x or X,
        // and 3 to 10 need 12 minus the remainder. For example, 3 needs 9 and 10 needs 2.
        int surplusNum = totalNum % 11;
        int intLastNum;
        //判断不是x，或者不是数字的话，就是错误的身份证号码
        if (surplusNum == 2 || int.TryParse(LastNum, out intLastNum))
        {
            if (surplusNum == 0)
            {
                judgeResult = int.Parse(LastNum) == 1;
            }
            else if (surplusNum == 1)
            {
                judgeResult = int.Parse(LastNum) == 0;
            }
            else if (surplusNum == 2)
            {
                judgeResult = LastNum == "x" || LastNum == "X";
            }
            else
            {
                if (surplusNum >= 3 && surplusNum <= 10)
                {
                    int charNum = int.Parse(LastNum);
                    if (surplusNum + charNum == 12)
                    {
                        judgeResult = true;
                    }
                }
            }
        }
        return judgeResult;
    }
}
