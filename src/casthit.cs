/*
 * A plain value struct that pairs an index and a distance with a name.
 */
using UnityEngine;

internal struct casthit
{
    public int index;
    public float distance;
    public string name;

}
