/*
 * Awake places the player at a randomly chosen start transform and saves the index in PlayerPrefs.
 * It also hands the index to StickManGenerator, which then picks the matching patrol route and
 * boss position in its Start.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

public class PlayerRandomPosition : MonoBehaviour
{
	public int rand;

	public List <Transform> startPos = new List<Transform>();
	public GameObject fsMain;




    void Awake()
    {

        // With int arguments, Random.Range excludes the upper bound, so rand runs from 0 to Count
        // - 1. An empty list makes the indexing below throw.
        rand = UnityEngine.Random.Range(0,startPos.Count);

        if (rand == PlayerPrefs.GetInt("lastStartPos", 0) && rand == startPos.Count)
        {
            if (rand != 0 )
            {
                rand--;
            }
            else
            {
                rand++;
            }

        }

        transform.position = startPos[rand].position;
        transform.localRotation = startPos[rand].rotation;
        PlayerPrefs.SetInt("lastStartPos", rand);
        StickManGenerator.Instance.numPosition = rand;
    }

    void Start()
    {
        fsMain.transform.localRotation = startPos[rand].rotation;
    }
    void Update()
	{
		
	}
}
