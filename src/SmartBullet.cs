/*
 * A bullet the player can steer. Shoot starts its flight and slows timeScale to 0.1. FixedUpdate
 * pushes it along its current forward direction, and the Turn methods set a yaw angular velocity.
 * Going past maxDistance or hitting a wall or bot calls Die. Die hands control back through
 * GameManager, destroys the bullet and tells SmartBulletCam to stop following.
 */
using UnityEngine;
using PoliceSniper;

public class SmartBullet : MonoBehaviour
{

	public static SmartBullet instance;

	[SerializeField] private Rigidbody rb;
	[SerializeField] private float bulletSpeed = 10f;
	[SerializeField] private float maxDistance = 100f;

	bool isShooted;
	Vector3 startPosition;

	float turnPower;

	[SerializeField] GameObject bloodFx;
	[SerializeField] GameObject rockFx;

	void Awake()
	{
		instance = this;
		startPosition = transform.position;


	}

	public void Shoot()
	{
		isShooted = true;
		Time.timeScale = 0.1f;

	}

	private void FixedUpdate()
	{
		if(isShooted)
		{
			// The velocity is set again every physics step, so the rotation from the turn methods
			// changes the flight direction.
			rb.velocity = transform.forward * bulletSpeed;
			// startPosition is taken in Awake, so this distance is measured from where the bullet
			// spawned.
			float distance = (transform.position - startPosition).magnitude;
			if (distance > maxDistance)
			{
				Die();
			}
		}
	}

	public void TurnRight(float pwr)
	{
		rb.angularVelocity = new Vector3(0, pwr * Time.deltaTime, 0);
	}
	public void TurnLeft(float pwr)
	{
		rb.angularVelocity = new Vector3(0, -pwr * Time.deltaTime, 0);
	}
	public void StopTurning()
	{
		rb.angularVelocity = new Vector3(0, 0, 0);
	}

	private void Die()
	{
		GameManager.instance.TryReturnToGame();
		Destroy(gameObject);
		SmartBulletCam.instance.StopHere();

	}

	private void OnTriggerEnter(Collider other)
	{
		// A "Finish" hit spawns the rock effect, and a "Bot" hit applies 100 damage and spawns
		// blood. Colliders with other tags are ignored.
		if (other.CompareTag("Finish") || other.CompareTag("Bot"))
		{
			if (other.CompareTag("Finish"))
			{
				Debug.Log("Попал в стенку");
				Instantiate(rockFx, transform.position, transform.rotation);
			}

			if (other.CompareTag("Bot"))
			{
				Debug.Log("Попал в ботов");
				other.GetComponent<DamageManager>().ApplyDamage(100, transform.position, 1);
				Instantiate(bloodFx, transform.position, transform.rotation);
			}
			Die();
		}
	}
}
