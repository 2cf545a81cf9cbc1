/*
 * Array helpers, mostly extension methods: a membership test, plus methods that copy slices into
 * new arrays (sub-range, concatenation, splitting by a list of lengths, cutting off a head). Apart
 * from Contains, each method allocates new arrays and fills them with Array.Copy. Only
 * CutHeadByLength changes a caller's variable, by reassigning the array passed by ref.
 */
using System;
using System.Collections.Generic;

public static class ArrayEx
{
    public static bool Contains<T>(this Array array, T obj)
    {
        for (int i = 0; i < array.Length; i++)
        {
            // GetValue returns a boxed object and Equals is called on it, so a null element throws
            // instead of matching.
            if (array.GetValue(i).Equals(obj))
            {
                return true;
            }
        }
        return false;
    }

    public static T[] SubArray<T>(this T[] array, int sourceStart, int length)
    {
        T[] copy = new T[length];
        Array.Copy(array, sourceStart, copy, 0, length);
        return copy;
    }

    public static T[] Concat<T>(this T[] array, T[] anotherArray)
    {
        T[] copy = new T[array.Length + anotherArray.Length];
        Array.Copy(array, 0, copy, 0, array.Length);
        Array.Copy(anotherArray, 0, copy, array.Length, anotherArray.Length);
        return copy;
    }

    /// <summary>
    /// 按照长度列表依次拆分，超出部分截断，拆完即停止
    /// </summary>
    /// <typeparam name="T"></typeparam>
    /// <param name="array"></param>
    /// <param name="lengthList"></param>
    /// <returns></returns>
    public static List<T[]> SplitByLength<T>(this T[] array, params int[] lengthList)
    {
        List<T[]> result = new List<T[]>();
        int index = 0;
        foreach (int length in lengthList)
        {
            int currentLength = length;
            // The last piece is clamped. For example, an array of 5 with lengths (2, 4) gives
            // pieces of 2 and 3; any further lengths are skipped because the loop breaks at the
            // end.
            if (index + length > array.Length)
            {
                currentLength = array.Length - index;
            }

            T[] copy = new T[currentLength];
            Array.Copy(array, index, copy, 0, currentLength);
            result.Add(copy);

            index += currentLength;
            if (index >= array.Length)
            {
                break;
            }
        }
        // If the lengths add up to less than the array, the trailing elements are not returned.
        return result;
    }

    /// <summary>
    /// 从头按数量去掉元祖中的一部分，返回去掉的那部分并改变元数组
    /// </summary>
    /// <typeparam name="T"></typeparam>
    /// <param name="array"></param>
    /// <param name="length"></param>
    /// <returns></returns>
    public static T[] CutHeadByLength<T>(ref T[] array, int length)
    {
        if (length > array.Length)
        {
            length = array.Length;
        }

        T[] head = new T[length];
        T[] body = new T[array.Length - length];
        Array.Copy(array, 0, head, 0, length);
        Array.Copy(array, length, body, 0, array.Length - length);
        // The caller's array becomes the remainder. For example, length 2 on {a, b, c} returns {a,
        // b} and leaves {c}; an oversized length returns everything and leaves an empty array.
        array = body;
        return head;
    }
}
