/*
 * Sorts Waypoint components by squared distance from their transforms to a point fixed at
 * construction, nearest first, with pairs within Mathf.Epsilon comparing as equal. For example,
 * waypoints 2 and 3 units away give 4 and 9, so Compare returns -1.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class WaypointsDistanceComparer : IComparer<Waypoint>
{
    private Vector3 position;

    public WaypointsDistanceComparer(Vector3 pos)
    {
        position = pos;
    }

    public int Compare(Waypoint x, Waypoint y)
    {
        float distanceX = Vector3.SqrMagnitude(x.transform.position - position);
        float distanceY = Vector3.SqrMagnitude(y.transform.position - position);

        if (Mathf.Abs(distanceX - distanceY) < Mathf.Epsilon)
            return 0;

        return distanceX < distanceY ? -1 : 1;
    }
}
