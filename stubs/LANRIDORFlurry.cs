// Stand-in for the analytics service: each event is written to the log.
using UnityEngine;

public class LANRIDORFlurry
{
    public static readonly LANRIDORFlurry Instance = new LANRIDORFlurry();

    public void pSetEventStr(string name)
    {
        Debug.Log("Analytics: " + name);
    }

    public void pSetEventKeyVal(string key, string value)
    {
        Debug.Log("Analytics: " + key + " = " + value);
    }
}
