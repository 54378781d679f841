/*
 * Drives a NavMeshAgent toward a target each frame. Enemies take their target from
 * StickManGenerator.enemyPoints and move on to the next point once within Distanse, looping back
 * to the first. Start removes the object if it has no NavMeshAgent.
 */
using UnityEngine;
using UnityEngine.AI;

public class StickManController : MonoBehaviour
{
	public Animator animator;

	public Transform target;

	public NavMeshAgent agent;

	public bool isEnemy;

	public int currentPoint;

	public float currentDistance;

	public float Distanse;
	bool isStop;
	public float timerS;
	public float timeSMax;

	private void Start()
	{
		if (isEnemy == true)
		{
			target = StickManGenerator.Instance.enemyPoints[currentPoint];
		}

		animator = gameObject.GetComponent<Animator>();
		agent = GetComponent<NavMeshAgent>();

		if (agent == null)
		{
			Destroy(gameObject);
		}

	}

	public void ChangeTarget()
	{
		target = StickManGenerator.Instance.enemyPoints[currentPoint];
	}

	private void Update()
	{

		// Only an enemy follows the patrol route; any other keeps the target it was given.
		if (isEnemy == true)
		{
			target = StickManGenerator.Instance.enemyPoints[currentPoint];
		}

		// The distance is always measured to the current patrol point, so currentPoint advances
		// for non-enemies too.
		currentDistance = Vector3.Distance(transform.position, StickManGenerator.Instance.enemyPoints[currentPoint].position);

		if (currentDistance <= Distanse)
		{
			
			currentPoint += 1;
		}

		// After the last point it wraps back to 0. For example, with 5 points, reaching index 4
		// moves currentPoint to 5, and it becomes 0 in the same frame.
		if (currentPoint == StickManGenerator.Instance.enemyPoints.Length)
		{
			currentPoint = 0;
		}

		

		agent.SetDestination(target.position);
	}
}
