// Stand-in for the car physics asset: it holds the wheels and the engine values; it drives nothing.
using UnityEngine;

public class RCCCarControllerV2 : MonoBehaviour
{
    public enum WheelType
    {
        FWD,
        RWD,
        AWD
    }

    public WheelCollider FrontLeftWheelCollider;
    public WheelCollider FrontRightWheelCollider;
    public WheelCollider RearLeftWheelCollider;
    public WheelCollider RearRightWheelCollider;

    public Transform FrontLeftWheelTransform;
    public Transform FrontRightWheelTransform;
    public Transform RearLeftWheelTransform;
    public Transform RearRightWheelTransform;

    public WheelType _wheelTypeChoise = WheelType.RWD;
    public float engineTorque = 1500f;
    public float brake = 2500f;
    public bool engineRunning;

    public void KillOrStartEngine()
    {
        engineRunning = !engineRunning;
    }
}
