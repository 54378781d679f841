// Stand-in for the ad SDK, which is not rebuilt here. No ad network is reachable, so every load
// reports false and no ad is shown.
using System;
using System.Collections.Generic;
using UnityEngine;

/// <summary>Sits on the SDK object; at each of its Updates it tells the listeners added since that nothing loaded.</summary>
public class GBNHZinit : MonoBehaviour
{
    static readonly List<Action<bool>> waiting = new List<Action<bool>>();

    public static void AddOnLoadListener(Action<bool> listener)
    {
        waiting.Add(listener);
    }

    public static void RemoveOnLoadListener(Action<bool> listener)
    {
        waiting.Remove(listener);
    }

    void Update()
    {
        var told = waiting.ToArray();
        waiting.Clear();
        foreach (var listener in told)
            listener(false);
    }
}

public class GBNHZshow
{
    public static readonly GBNHZshow Instance = new GBNHZshow();

    public void Show(string placement)
    {
        Debug.Log("Ads: no ad is shown for " + placement);
    }
}
