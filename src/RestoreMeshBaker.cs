using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class RestoreMeshBaker : MonoBehaviour
{
	public GameObject go;

	[SerializeField] private GameObject canvasLoading;

	MB3_MultiMeshBaker[] mbd;

	public int separator;



	List<GameObject> Nextpart=new List<GameObject>();
	public GameObject outres;

	int с;

	private void Awake()
	{
		// The loading canvas stays up until startdir has baked every baker.
		canvasLoading.SetActive(true);
		mbd = go.GetComponentsInChildren<MB3_MultiMeshBaker>();
	}


	public void Bake()
	{

		

		StartCoroutine(startdir(mbd,0,0));
		
	}

	/// <summary>
	/// Bakes each baker's objsToMesh in chunks of Count / separator (at least one object), then moves
	/// to the next baker. With 23 objects and separator 5, col = 4, giving chunks 0-3 up to 16-19,
	/// then 20-22. separator must not be zero.
	/// </summary>
	IEnumerator startdir(MB3_MultiMeshBaker[] mbd,int numparent, int part)
    {
		// Realtime wait, so baking goes on even when timeScale is 0.
		yield return new WaitForSecondsRealtime(0.1f);

		List<GameObject> gototogrb = mbd[numparent].GetComponentInParent<MB3_TextureBaker>().objsToMesh;

		int col = Mathf.Max(gototogrb.Count / separator, 1);

		int lastcount = col + part;


		if (lastcount > gototogrb.Count)
		{
			lastcount = gototogrb.Count;
		}

		for (int l = part; l < lastcount;l++)
        {

			Nextpart.Add(gototogrb[l]);

		}

		mbd[numparent].AddDeleteGameObjects(Nextpart.ToArray(), null, true);

		mbd[numparent].Apply();

		part = col + part;
		// The chunk list is shared, so it is cleared after each Apply.
		Nextpart.Clear();


		if (part < gototogrb.Count )
		{
			StartCoroutine(startdir(mbd,numparent,part));

		}
		else
        {
			numparent++;
			part = 0;
			if (numparent < mbd.Length)
			{
				
				StartCoroutine(startdir(mbd, numparent, part));

			}
			else
			{
				canvasLoading.SetActive(false);
				StopAllCoroutines();

			}

		}

	}


    IEnumerator start(MB3_MultiMeshBaker[] vars,int i)
    {

		yield return new WaitForSeconds(2);
		mbd[i].AddDeleteGameObjects(mbd[i].GetComponentInParent<MB3_TextureBaker>().objsToMesh.ToArray(), null, true);
		mbd[i].Apply();

		if (i + 1 < mbd.Length)
		{
			i++;
			StartCoroutine(start(vars,i));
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
