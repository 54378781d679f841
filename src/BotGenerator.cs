using UnityEngine;

public class BotGenerator : MonoBehaviour
{
    public enum BotType
    {
        civil,
        terrorist,
        hostage,
        swat
    }
}
