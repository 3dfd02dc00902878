/*
 * Adds an in-place Fisher–Yates shuffle for any IList, drawing from one shared System.Random.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public static class Utils
{
    static System.Random rng = new System.Random();
    public static void Shuffle<T>(this IList<T> list)
    {
        int n = list.Count;
        while (n > 1)
        {
            n--;
            // k is drawn from 0..n, so an element may stay where it is.
            int k = rng.Next(n + 1);
            T value = list[k];
            list[k] = list[n];
            list[n] = value;
        }
    }
}
