// Stand-in for the sniper asset: the few parts of it that the scripts call.
using UnityEngine;

public class AS_Environment : MonoBehaviour
{
}

public class AS_ActionCamera : MonoBehaviour
{
    public void TimeSetNow(float t)
    {
        Time.timeScale = t;
    }
}

public class GunHanddle : MonoBehaviour
{
    /// <summary>Whether each gun, by shop item index, has a zoom scope.</summary>
    public bool[] zoomedGuns = new bool[0];

    public bool isCurrentGunZoomed()
    {
        return zoomedGuns[PlayerPrefs.GetInt("selectedItem", 0)];
    }

    public void StopTurning()
    {
        if (SmartBullet.instance != null)
            SmartBullet.instance.StopTurning();
    }
}

/// <summary>Hands the damage to the bot on its object.</summary>
public class DamageManager : MonoBehaviour
{
    public void ApplyDamage(int damage, Vector3 position, float distance)
    {
        GetComponent<Bot>().DamageBot(damage);
    }
}
