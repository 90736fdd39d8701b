using System.Collections.Generic;
using UnityEngine;

public static class RandomExtension
{
    #region Random
    /// <summary>
    /// Draws an index with probability proportional to its fitness (roulette wheel).
    /// </summary>
    public static int FitnessProportionateSelection(float[] fitnessArray)
    {
        float total = 0f;

        foreach (float fitness in fitnessArray)
        {
            total += fitness;
        }

        float value = Random.Range(0f, total);

        for (int i = 0; i < fitnessArray.Length; i++)
        {
            value -= fitnessArray[i];

            if (value < 0f)
            {
                return i;
            }
        }

        // The wheel's very end
        return fitnessArray.Length - 1;
    }

    /// <summary>
    /// A uniformly random element of an array or a list.
    /// </summary>
    public static T GetRandomItem<T>(this IList<T> list)
    {
        return list[Random.Range(0, list.Count)];
    }
    #endregion
}
