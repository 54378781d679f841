using System.Collections.Generic;
using System.Linq;
using UnityEngine;

public class BotController : MonoBehaviour
{
    public static BotController instance;

    void Awake()
    {
        instance = this;
    }

    /// <summary>
    /// The living bots of the scene other than the asking one.
    /// </summary>
    public List<Bot> GetBots(Bot bot)
    {
        return FindObjectsOfType<Bot>().Where(other => other != bot && other.isAlive()).ToList();
    }
}
