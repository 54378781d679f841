/*
 * Orders transforms by squared distance from a point fixed at construction, nearest first, for use
 * in sorting. Pairs whose squared distances differ by less than Mathf.Epsilon compare as equal.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class DistanceComparer : IComparer<Transform>
{
    private Vector3 position;

    public DistanceComparer(Vector3 pos)
    {
        position = pos;
    }

    public int Compare(Transform x, Transform y)
    {
        // Squared distances keep the same order as real distances without a square root.
        float distanceX = Vector3.SqrMagnitude(x.position - position);
        float distanceY = Vector3.SqrMagnitude(y.position - position);

        if (Mathf.Abs(distanceX - distanceY) < Mathf.Epsilon)
            return 0;

        return distanceX < distanceY ? -1 : 1;
    }
}
