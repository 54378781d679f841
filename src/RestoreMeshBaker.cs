using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class RestoreMeshBaker : MonoBehaviour
{
	public GameObject go;

	[SerializeField] private GameObject canvasLoading;

	MB3_MultiMeshBaker[] bakers;

	public int separator;



	List<GameObject> chunk=new List<GameObject>();
	public GameObject outres;

	int с;

	private void Awake()
	{
		// The loading canvas stays up until BakeInChunks has baked every baker.
		canvasLoading.SetActive(true);
		bakers = go.GetComponentsInChildren<MB3_MultiMeshBaker>();
	}


	public void Bake()
	{

		

		StartCoroutine(BakeInChunks(bakers,0,0));
		
	}

	/// <summary>
	/// Bakes each baker's objsToMesh in chunks of Count / separator (at least one object), then moves
	/// to the next baker. With 23 objects and separator 5, chunkSize = 4, giving chunks 0-3 up to 16-19,
	/// then 20-22. separator must not be zero.
	/// </summary>
	IEnumerator BakeInChunks(MB3_MultiMeshBaker[] bakers,int bakerIndex, int part)
    {
		// Realtime wait, so baking goes on even when timeScale is 0.
		yield return new WaitForSecondsRealtime(0.1f);

		List<GameObject> objectsToMesh = bakers[bakerIndex].GetComponentInParent<MB3_TextureBaker>().objsToMesh;

		int chunkSize = Mathf.Max(objectsToMesh.Count / separator, 1);

		int chunkEnd = chunkSize + part;


		if (chunkEnd > objectsToMesh.Count)
		{
			chunkEnd = objectsToMesh.Count;
		}

		for (int l = part; l < chunkEnd;l++)
        {

			chunk.Add(objectsToMesh[l]);

		}

		bakers[bakerIndex].AddDeleteGameObjects(chunk.ToArray(), null, true);

		bakers[bakerIndex].Apply();

		part = chunkSize + part;
		// The chunk list is shared, so it is cleared after each Apply.
		chunk.Clear();


		if (part < objectsToMesh.Count )
		{
			StartCoroutine(BakeInChunks(bakers,bakerIndex,part));

		}
		else
        {
			bakerIndex++;
			part = 0;
			if (bakerIndex < bakers.Length)
			{
				
				StartCoroutine(BakeInChunks(bakers, bakerIndex, part));

			}
			else
			{
				canvasLoading.SetActive(false);
				StopAllCoroutines();

			}

		}

	}


    IEnumerator BakeEachWhole(MB3_MultiMeshBaker[] vars,int i)
    {

		yield return new WaitForSeconds(2);
		bakers[i].AddDeleteGameObjects(bakers[i].GetComponentInParent<MB3_TextureBaker>().objsToMesh.ToArray(), null, true);
		bakers[i].Apply();

		if (i + 1 < bakers.Length)
		{
			i++;
			StartCoroutine(BakeEachWhole(vars,i));
		}
		else
        {
			StopAllCoroutines();

		}
	}

	void Update()
	{
		
	}
}
