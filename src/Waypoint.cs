using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// A road waypoint; cars drive from one to a random neighbour.
/// </summary>
public class Waypoint : MonoBehaviour
{
    [SerializeField]
    private List<Waypoint> neighbors = new List<Waypoint>();

    public Waypoint GetRandomNeighbor()
    {
        return neighbors.RandomItem();
    }
}
