/*
 * Walks a pedestrian between waypoints from TrafficManager with a NavMeshAgent at a random speed,
 * feeding the agent's desired speed to the animator. Update picks a new waypoint on arrival and
 * forces speed 5 while the fear timer runs. Hit plays one of three death animations, hands the
 * body to physics and starts DeathCoroutine, which waits for the body to settle, turns its
 * colliders off and sinks it before removal.
 */
using UnityEngine;
using System.Collections;
using UnityEngine.AI;
using EZObjectPools;
using System;
using System.Collections.Generic;
using Managers;

[RequireComponent(typeof(Rigidbody))]
[RequireComponent(typeof(Animator))]
[RequireComponent(typeof(NavMeshAgent))]
public class HumanController : MonoBehaviour
{
    [SerializeField]
    private float moveSpeedMin = 2f;
    [SerializeField]
    private float moveSpeedMax = 4f;

    private float fearTimer;
    private float speed;
    private Animator animator;
    private NavMeshAgent nav;
    private Rigidbody rigid;

    private void Awake()
    {
        animator = GetComponentInChildren<Animator>();
        rigid = GetComponent<Rigidbody>();
        nav = GetComponent<NavMeshAgent>();
    }

    private void Start()
    {
        nav.enabled = true;
        nav.SetDestination(NewDestination());
        // The random base speed is kept so it can be restored once fear ends.
        speed = UnityEngine.Random.Range(moveSpeedMin, moveSpeedMax);
        nav.speed = speed;
        animator.SetFloat("Speed", 0f);
    }

    private void Update()
    {
        animator.SetFloat("Speed", nav.desiredVelocity.magnitude);

        // Path is calculated but incomplete
        bool pathIncomplete = !nav.pathPending && (nav.pathStatus == NavMeshPathStatus.PathPartial || nav.pathStatus == NavMeshPathStatus.PathInvalid);

        // A new destination is chosen only on arrival; with a partial or invalid path the agent
        // keeps its current one.
        if (!pathIncomplete && nav.hasPath && nav.remainingDistance <= nav.stoppingDistance)
        {
            nav.SetDestination(NewDestination());
        }

        // Fear forces speed 5 whatever the base speed is; 20 seconds after DeathHappened it drops
        // back.
        if (fearTimer > 0f)
        {
            fearTimer -= Time.deltaTime;
            nav.speed = 5f;
        }
        else
        {
            nav.speed = speed;
        }
    }

    private IEnumerator DeathCoroutine()
    {
        nav.enabled = false;
        yield return new WaitForSeconds(1f);

        // It waits until squared speed falls to 0.05 (about 0.22 units/s) or 5 seconds pass,
        // checked once per second, so the body can stay up to about 6 seconds before being frozen.
        float maxDelayTime = Time.time + 5f;

        while (rigid.velocity.sqrMagnitude > 0.05f && maxDelayTime > Time.time)
        {
            yield return new WaitForSeconds(1f);
        }

        // Freezing the body and turning its colliders off lets it sink through the ground without
        // being pushed back.
        rigid.isKinematic = true;

        foreach (Collider collider in GetComponentsInChildren<Collider>())
        {
            collider.enabled = false;
        }
        yield return new WaitForSeconds(4f);

        // Removal is scheduled for 3 seconds later, and the loop sinks the body 0.3 units per
        // second, about 0.9 units in all.
        Destroy(gameObject, 3f);
        while (true)
        {
            yield return new WaitForEndOfFrame();
            transform.position += Vector3.down * Time.deltaTime * 0.3f;
        }
    }

    private Vector3 NewDestination(bool oppositeWay = false)
    {
        // It looks ahead first and falls back to the opposite direction; oppositeWay flips both
        // lookups.
        Transform wp = TrafficManager.Instance.GetNextHumanWaypoint(transform.position, transform.forward * (!oppositeWay ? 1 : -1));
        if (wp == null)
        {
            wp = TrafficManager.Instance.GetNextHumanWaypoint(transform.position, -transform.forward * (!oppositeWay ? 1 : -1));
        }

        if (wp == null)
        {
            Debug.Log("Null wp", gameObject);
            // Debug.Break pauses the editor; if no waypoint was found, the agent's own position is
            // returned so it stays where it is.
            Debug.Break();
        
        }
        
        return wp != null ? wp.position : transform.position;
    }

    /// <summary>
    /// On a nearby death the pedestrian turns toward a waypoint behind it and flees for 20 seconds.
    /// </summary>
    private void DeathHappened(Vector3 pos)
    {
        nav.SetDestination(NewDestination(true));
        fearTimer = 20f;

    }

    public void Hit(int damage, Vector3 velocity, bool isPlayerDamager)
    {
        // An impact faster than 2 turns the body to face against it and plays the hard fall.
        // Weaker hits pick by direction: velocity (0,0,1) against forward (0,0,1) has a dot of 1,
        // so DeathForward plays.
        if (velocity.magnitude > 2f)
        {
            transform.rotation = Quaternion.LookRotation(-velocity, Vector3.up);
            animator.SetTrigger("DeathBackwardHard");
        }
        else if (Vector3.Dot(velocity, transform.forward)>0f)
        {
            animator.SetTrigger("DeathForward");
        }
        else
        {
            animator.SetTrigger("DeathBackward");
        }

        rigid.isKinematic = false;
        rigid.velocity = velocity;
        StartCoroutine(DeathCoroutine());
    }
}
