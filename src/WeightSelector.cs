/*
 * Extension that picks a list element with probability proportional to its weight, or returns
 * default with probability nullChance.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;


public static class WeightSelector
{
    public static T GetRandomByWeight<T>(this List<T> elements, float nullChance = 0f) where T : Weightable
    {
        var sum = elements.Sum(x => x.GetWeight());
        // Weights summing to 3 with nullChance 0.25 give a range of 4, so points above 3 return
        // default.
        var randomPoint = UnityEngine.Random.value * (sum + sum * ((nullChance) / (1 - nullChance)));

        var iterPoint = 0f;

        return elements.Where(x => (iterPoint += x.GetWeight()) > randomPoint).FirstOrDefault();
    }
    public interface Weightable
    {
        float GetWeight();
    }
}
