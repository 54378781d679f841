/*
 * Drives a car either through the RCC controller component, when a player controls it, or through
 * a simple waypoint-following AI that writes steer, motor and brake torque straight into the wheel
 * colliders. Awake turns RCC off and takes the centre of mass from a child named "COM". Activate
 * hands the car to the player, and EnableAi sets the AI flag and its target waypoint. In
 * FixedUpdate the AI steers toward the waypoint, box-casts ahead at intervals to set danger and
 * stop flags, and compares squared speed to a squared target chosen from those states. Trigger
 * callbacks advance waypoints and count brake zones, and Update copies the wheel-collider poses
 * onto the visible wheels.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using Managers;

namespace Controllers
{
    public class CarController : MonoBehaviour
    {
        public Transform ExitPointTransform;

        [SerializeField]
        private GameObject exhaust;

        [SerializeField]
        private GameObject explodePrefab;

        [SerializeField]
        private GameObject firePrefab;

        [SerializeField]
        private Material destroyedMaterial;

        [Header("AI")]
        [SerializeField]
        private float maxSteerAngle = 30f;

        [SerializeField]
        private float maxSpeed = 15f;

        [SerializeField]
        private float maxBrakeZoneSpeed = 10f;

        [SerializeField]
        private float maxInDangerSpeed = 10f;

        [SerializeField]
        private float inMaxTurnSpeed = 3f;

        [SerializeField]
        private float dangerDistance = 30f;

        [SerializeField]
        private float stopDistance = 10f;

        /// <summary>
        /// Seconds between box casts, so obstacle detection does not run on every physics step.
        /// </summary>
        [SerializeField]
        private float raycastDelay = 1f;

        [SerializeField]
        private int damageOnCollision = 10;

        [SerializeField]
        private float removeAfterDestroyDelay = 20f;

        /// <summary>
        /// Lower bound of the random wait between catching fire and exploding in DestroyCoroutine;
        /// the next field is the upper bound.
        /// </summary>
        [SerializeField]
        private float explodeAfterBurnDelayMin = 2f;

        [SerializeField]
        private float explodeAfterBurnDelayMax = 5f;

        [SerializeField]
        private float damageOnDestroy = 40f;

        [SerializeField]
        private float damageRadiusOnDestroy = 10f;

        [SerializeField]
        private float impulseOnDestroy = 15f;


        private bool isAiControling;
        private bool isPlayerControlling;

        private RCCCarControllerV2 rcc;
        private Rigidbody rigid;

        private AudioSource engineSoundSource;

        private Waypoint currentWaypoint;

        /// <summary>
        /// Number of BrakeZone triggers the car is currently inside, so overlapping zones keep it
        /// slowed until the last one is left.
        /// </summary>
        private int brakeZoneCount;
        private bool isDangerZone;
        private bool isStopZone;

        /// <summary>
        /// Starts at 0, so the first AI physics step always casts at once.
        /// </summary>
        private float nextRaycastTime;

        public bool IsPlayerControlling
        {
            get { return isPlayerControlling; }
        }

        private void Awake()
        {
            rcc = GetComponent<RCCCarControllerV2>();
            rigid = GetComponent<Rigidbody>();
            rcc.enabled = false;
            // Requires a child named "COM", otherwise Find returns null and this line throws.
            rigid.centerOfMass = transform.Find("COM").transform.localPosition;
        }

        private void Start()
        {
            exhaust.SetActive(false);
        }

        private void FixedUpdate()
        {
            // Parked case: no AI, no RCC and a non-kinematic body; holding the rear brakes at 1000
            // keeps the car from rolling.
            if (isAiControling == false && rigid.isKinematic == false && rcc.enabled == false)
            {
                rcc.RearRightWheelCollider.brakeTorque = 1000f;
                rcc.RearLeftWheelCollider.brakeTorque = 1000f;

                return;
            }

            if (isAiControling == false)
                return;

            if (nextRaycastTime < Time.time)
            {
                Raycast();
                nextRaycastTime = Time.time + raycastDelay;
            }

            // Vector3.Angle is unsigned, so it is clamped to maxSteerAngle and the sign comes from
            // the right-vector dot. For a waypoint 45° to the left, min(45, 30) = 30 and a
            // negative dot makes it -30.
            Vector3 waypointDir = currentWaypoint.transform.position - transform.position;

            float angle = Mathf.Min(Vector3.Angle(transform.forward, waypointDir), maxSteerAngle);

            if (Vector3.Dot(transform.right, waypointDir) < 0f)
                angle *= -1f;

            Steer(angle);

            // Targets are squared so they can be compared with sqrMagnitude without a square root;
            // maxSpeed 15 gives 225.
            float speed = maxSpeed * maxSpeed;
            float velocity = rigid.velocity.sqrMagnitude;

            // A turn sharper than 15° replaces the target instead of capping it (3 gives 9); the
            // later checks can only lower it further.
            if (Mathf.Abs(angle) > 15f)
                speed = inMaxTurnSpeed * inMaxTurnSpeed;

            if (brakeZoneCount>0)
                speed = Mathf.Min(speed, maxBrakeZoneSpeed * maxBrakeZoneSpeed);

            if (isDangerZone)
                speed = Mathf.Min(speed, maxInDangerSpeed * maxInDangerSpeed);

            if (isStopZone)
                speed = 0f;

            // A band of 0.8 to 1.2 times the squared target stops the car flipping between
            // throttle and brake. With 225 it accelerates below 180 and brakes above 270. In a
            // stop zone the target is 0, so any motion brakes at once with full force.
            if (velocity < speed * 0.8f)
            {
                Accelerate(rcc.engineTorque);
                Brake(0f, true);
            }
            else if (velocity > speed * 1.2f)
            {
                Accelerate(0f);
                Brake(rcc.brake, isStopZone);
            }
            else
            {
                Accelerate(0f);
                Brake(0f, true);
            }
        }

        private void Update()
        {
            ApplyVisual();
        }

        /// <summary>
        /// Each front wheel snaps to the target once within 5°; otherwise it eases by
        /// fixedDeltaTime*3 of the gap, about 6% per 0.02 s step.
        /// </summary>
        private void Steer(float angle)
        {
            if (Mathf.Abs(rcc.FrontLeftWheelCollider.steerAngle - angle) < 5f)
                rcc.FrontLeftWheelCollider.steerAngle = angle;
            else
                rcc.FrontLeftWheelCollider.steerAngle = Mathf.Lerp(rcc.FrontLeftWheelCollider.steerAngle, angle, Time.fixedDeltaTime * 3f);

            if (Mathf.Abs(rcc.FrontRightWheelCollider.steerAngle - angle) < 5f)
                rcc.FrontRightWheelCollider.steerAngle = angle;
            else
                rcc.FrontRightWheelCollider.steerAngle = Mathf.Lerp(rcc.FrontRightWheelCollider.steerAngle, angle, Time.fixedDeltaTime * 3f);
        }

        /// <summary>
        /// FWD drives only the front wheels and RWD only the rear; any other wheel type splits the
        /// torque in half across all four. Torque eases toward the target by fixedDeltaTime*2 of
        /// the gap each call.
        /// </summary>
        private void Accelerate(float motor)
        {
            if (rcc._wheelTypeChoise == RCCCarControllerV2.WheelType.FWD)
            {
                rcc.FrontLeftWheelCollider.motorTorque = Mathf.Lerp(rcc.FrontLeftWheelCollider.motorTorque, motor, Time.fixedDeltaTime * 2f);
                rcc.FrontRightWheelCollider.motorTorque = Mathf.Lerp(rcc.FrontRightWheelCollider.motorTorque, motor, Time.fixedDeltaTime * 2f);
            }
            else if (rcc._wheelTypeChoise == RCCCarControllerV2.WheelType.RWD)
            {
                rcc.RearLeftWheelCollider.motorTorque = Mathf.Lerp(rcc.RearLeftWheelCollider.motorTorque, motor, Time.fixedDeltaTime * 2f);
                rcc.RearRightWheelCollider.motorTorque = Mathf.Lerp(rcc.RearRightWheelCollider.motorTorque, motor, Time.fixedDeltaTime * 2f);
            }
            else
            {
                rcc.RearLeftWheelCollider.motorTorque = Mathf.Lerp(rcc.RearLeftWheelCollider.motorTorque, motor * 0.5f, Time.fixedDeltaTime * 2f);
                rcc.RearRightWheelCollider.motorTorque = Mathf.Lerp(rcc.RearRightWheelCollider.motorTorque, motor * 0.5f, Time.fixedDeltaTime * 2f);
                rcc.FrontLeftWheelCollider.motorTorque = Mathf.Lerp(rcc.FrontLeftWheelCollider.motorTorque, motor * 0.5f, Time.fixedDeltaTime * 2f);
                rcc.FrontRightWheelCollider.motorTorque = Mathf.Lerp(rcc.FrontRightWheelCollider.motorTorque, motor * 0.5f, Time.fixedDeltaTime * 2f);
            }
        }

        /// <summary>
        /// With extreme true the brake torque is set at once, which is how brakes are released
        /// instantly; otherwise it eases by fixedDeltaTime*5 of the gap.
        /// </summary>
        private void Brake(float brake, bool extreme)
        {
            rcc.FrontLeftWheelCollider.brakeTorque = (extreme == true) ? brake : Mathf.Lerp(rcc.FrontLeftWheelCollider.brakeTorque, brake, Time.fixedDeltaTime * 5f);
            rcc.FrontRightWheelCollider.brakeTorque = (extreme == true) ? brake : Mathf.Lerp(rcc.FrontRightWheelCollider.brakeTorque, brake, Time.fixedDeltaTime * 5f);
            rcc.RearLeftWheelCollider.brakeTorque = (extreme == true) ? brake : Mathf.Lerp(rcc.RearLeftWheelCollider.brakeTorque, brake, Time.fixedDeltaTime * 5f);
            rcc.RearRightWheelCollider.brakeTorque = (extreme == true) ? brake : Mathf.Lerp(rcc.RearRightWheelCollider.brakeTorque, brake, Time.fixedDeltaTime * 5f);
        }

        /// <summary>
        /// Runs every frame whether the car is under player or AI control, so the wheel meshes
        /// follow the collider suspension and spin.
        /// </summary>
        private void ApplyVisual()
        {
            Vector3 position;
            Quaternion quaternion;

            rcc.FrontLeftWheelCollider.GetWorldPose(out position, out quaternion);
            rcc.FrontLeftWheelTransform.position = position;
            rcc.FrontLeftWheelTransform.rotation = quaternion;

            rcc.FrontRightWheelCollider.GetWorldPose(out position, out quaternion);
            rcc.FrontRightWheelTransform.position = position;
            rcc.FrontRightWheelTransform.rotation = quaternion;

            rcc.RearLeftWheelCollider.GetWorldPose(out position, out quaternion);
            rcc.RearLeftWheelTransform.position = position;
            rcc.RearLeftWheelTransform.rotation = quaternion;

            rcc.RearRightWheelCollider.GetWorldPose(out position, out quaternion);
            rcc.RearRightWheelTransform.position = position;
            rcc.RearRightWheelTransform.rotation = quaternion;
        }

        private void Raycast()
        {
            Ray ray = new Ray(transform.position, transform.forward);

            // The box has half-extents 0.75 by 1 by 0.75, and the inverted mask skips the Ground
            // and Ignore Raycast layers.
            RaycastHit[] hits =
                Physics.BoxCastAll(transform.position, new Vector3(0.75f, 1f, 0.75f), transform.forward, transform.rotation, dangerDistance, ~LayerMask.GetMask(new[] { "Ground", "Ignore Raycast" }));

            // The flags are cleared before each cast, so only the latest cast decides danger and
            // stop.
            isDangerZone = false;
            isStopZone = false;

            foreach (RaycastHit hit in hits)
            {
                // The squared distance to the hit point is compared with the squared danger and
                // stop radii.
                float distance = Vector3.SqrMagnitude(hit.point - transform.position);

                if (distance < dangerDistance * dangerDistance)
                    isDangerZone = true;

                if (distance < stopDistance * stopDistance)
                {
                    isStopZone = true;
                }
            }
        }

        private void OnTriggerEnter(Collider other)
        {
            if (isAiControling == true)
            {
                Waypoint waypoint = other.GetComponent<Waypoint>();
                if (waypoint != null)
                {
                    // Only the waypoint the car is heading to advances the route; passing through
                    // other waypoints is ignored.
                    if (currentWaypoint == waypoint)
                    {
                        currentWaypoint = waypoint.GetRandomNeighbor();
                    }
                }

                if (other.CompareTag("BrakeZone"))
                {
                    brakeZoneCount++;
                }
            }

            if (rigid.velocity.magnitude < 2f)
            {
                return;
            }
        }

        private void OnTriggerExit(Collider other)
        {
            if (isAiControling == true)
            {
                if (other.CompareTag("BrakeZone"))
                {
                    // Clamped at 0 because an exit can arrive for a zone that was entered while
                    // the AI was off and never counted.
                    if ((brakeZoneCount = brakeZoneCount - 1) < 0)
                        brakeZoneCount = 0;
                }
            }
        }

        /// <summary>
        /// Handing control to or from the player always turns the AI off.
        /// </summary>
        public void Activate(bool activate)
        {
            isAiControling = false;
            rcc.enabled = activate;
            isPlayerControlling = activate;

            // The engine is toggled only when its running state differs from the requested one.
            if (rcc.engineRunning != activate)
            {
                rcc.KillOrStartEngine();
            }
        }

        /// <summary>
        /// When enabling, nextWp must not be null, because FixedUpdate reads currentWaypoint's
        /// position on every AI step.
        /// </summary>
        public void EnableAi(bool enable, Waypoint nextWp)
        {
            isAiControling = enable;
            currentWaypoint = nextWp;
            // Moves motor torque one eased step toward zero rather than cutting it.
            Accelerate(0f);

            if (engineSoundSource != null)
            {
                Destroy(engineSoundSource);
            }
        }

        /// <summary>
        /// Adds the given velocity straight to the rigidbody as an instant change.
        /// </summary>
        public void Hit(int damage, Vector3 velocity, bool isPlayerDamager)
        {
            rigid.velocity += velocity;
        }

        private IEnumerator DestroyCoroutine()
        {
            // Turns the AI off first, so FixedUpdate stops driving a burning car.
            EnableAi(false, null);
            float explodeDelay = Random.Range(explodeAfterBurnDelayMin, explodeAfterBurnDelayMax);
            // The fire is parented to the car and lives explodeDelay plus removeAfterDestroyDelay
            // seconds; with 3 and 20, both the fire and the car are gone at 23 s.
            Destroy(Instantiate(firePrefab, transform.position, Quaternion.identity, transform), removeAfterDestroyDelay + explodeDelay);
            yield return new WaitForSeconds(explodeDelay);

            // After the explosion delay, the parent objects of the front-right wheel collider and
            // wheel mesh are hidden, and the first MeshRenderer found gets the destroyed material.
            rcc.FrontRightWheelCollider.transform.parent.gameObject.SetActive(false);
            rcc.FrontRightWheelTransform.parent.gameObject.SetActive(false);
            GetComponentInChildren<MeshRenderer>().sharedMaterial = destroyedMaterial;
            Destroy(gameObject, removeAfterDestroyDelay);
        }

        private void OnDestroy()
        {
        }
    }
}
