using UnityEngine;

public static class VectorExtensions
{
	/// <summary>
	/// The vector on the ground plane, with y = 0.
	/// </summary>
	public static Vector3 XZ(this Vector3 vector)
	{
		return new Vector3(vector.x, 0f, vector.z);
	}
}
