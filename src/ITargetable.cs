using UnityEngine;

public interface ITargetable
{

    /// <summary>
    /// The handler is passed the destroyed target itself, so one handler can serve many targets.
    /// </summary>
    void AddListenerDestroyed(System.Action<ITargetable> handler);

    void RemoveListenerDestroyed(System.Action<ITargetable> handler);

    /// <summary>
    /// Used by ShooterWeapon to determine where to aim.
    /// </summary>
    /// <returns></returns>
    Vector3 GetCenter();

    /// <summary>
    /// Should return true if this target is usable, i.e. not dead, exhausted etc.
    /// </summary>
    /// <returns></returns>
    bool CanTarget();

}
