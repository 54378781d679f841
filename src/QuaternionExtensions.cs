using UnityEngine;

public static class QuaternionExtensions
{
	/// <summary>
	/// Returns a random rotation quaternion
	/// </summary>
	public static Quaternion RandomYRotation()
	{
		// Yaw is uniform over 0 to 360 degrees; pitch and roll stay zero.
		return Quaternion.Euler(0f, Random.value * 360f, 0f);
	}
}
