/*
 * Hides the renderer on every MeshFilter object under this one, itself included, then gives its
 * own MeshFilter a new, empty mesh.
 */
using UnityEngine;

public class Building : MonoBehaviour
{

	public void Initialize (int floorsCount)
	{
		
	}

	public void MakeCombineMesh ()
	{
		MeshFilter[] meshFilters = GetComponentsInChildren<MeshFilter> ();
		for (int i = 0; i < meshFilters.Length; i++) {
			Debug.Log("Combine");
			meshFilters [i].gameObject.GetComponent<MeshRenderer> ().enabled = false;
		}
		transform.GetComponent<MeshFilter> ().mesh = new Mesh();
	}
}
