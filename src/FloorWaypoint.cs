/*
 * Links waypoints into a chain that can be walked both ways, with a busy flag that callers set and
 * clear. When one neighbour is null, each getter returns the other neighbour, so at the end of a
 * chain the walk turns back.
 */
using UnityEngine;

public class FloorWaypoint : MonoBehaviour
{
    [SerializeField]private FloorWaypoint nextWaypoint, previousWaypoint;
    private bool isBusy;
    public bool GetBusyStatus(){return isBusy;}
    public void SetBusy(){isBusy=true;}
    public void SetFree(){isBusy=false;}
    public void SetNextWaypoint(FloorWaypoint wp){nextWaypoint=wp;}
    public void SetPreviousWaypoint(FloorWaypoint wp){previousWaypoint=wp;}
    public bool isNextWaypointExist(){return nextWaypoint!=null;}
    public bool isPreviousWaypointExist(){return previousWaypoint!=null;}
    public FloorWaypoint GetNextWaypoint(){return nextWaypoint==null?previousWaypoint:nextWaypoint;}
    public FloorWaypoint GetPreviousWaypoint(){return previousWaypoint==null?nextWaypoint:previousWaypoint;}
}
