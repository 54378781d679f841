/*
 * Holds the active enemy patrol route and places the boss. PlayerRandomPosition sets numPosition
 * in its Awake. Start then moves the boss to startPositionBoss[numPosition] and copies the first
 * five points of the matching enemyPointsN array into enemyPoints. StickManController reads that
 * array every frame.
 */
using System.Collections.Generic;
using UnityEngine;

public class StickManGenerator : MonoBehaviour
{
    static StickManGenerator _instance;
    public Transform[] civilPoints;
    public Transform[][] allPointsCivil;

    public static StickManGenerator Instance
    {

        // The first access searches the scene and caches the result. If no StickManGenerator
        // exists, it returns null.
        get
        {
            if (_instance == null)
            {
                _instance = FindObjectOfType<StickManGenerator>();
            }

            return _instance;

        }
    }

    public Transform[] enemyPoints;

    public Transform[] enemyPoints1;
    public Transform[] enemyPoints2;
    public Transform[] enemyPoints3;
    public Transform[] enemyPoints4;
    public Transform[] enemyPoints5;
    public Transform[] enemyPoints6;

    public List<Transform> startPositionBoss = new List<Transform>();

    public GameObject bossEnemy;

    public int numPosition;

    private void Start()
    {

        bossEnemy.transform.position = startPositionBoss[numPosition].position;
        bossEnemy.SetActive(true);

        // A numPosition outside 0 to 5 leaves enemyPoints as serialized.
        if (numPosition == 0)
        {
            // Indices 0 to 4 are copied, so both enemyPoints and the chosen source array need at
            // least five entries.
            for (int i = 0; i <= 4 ;i++)
            {
                enemyPoints[i] = enemyPoints1[i];
            }
        } else
        if (numPosition == 1)
        {
            for (int i = 0; i <= 4; i++)
            {
                enemyPoints[i] = enemyPoints2[i];
            }
        } else if (numPosition == 2)
        {
            for (int i = 0; i <= 4; i++)
            {
                enemyPoints[i] = enemyPoints3[i];
            }
        } else if (numPosition == 3)
        {
            for (int i = 0; i <= 4; i++)
            {
                enemyPoints[i] = enemyPoints4[i];
            }
        } else if (numPosition == 4)
        {
            for (int i = 0; i <= 4; i++)
            {
                enemyPoints[i] = enemyPoints5[i];
            }
        } else if (numPosition == 5)
        {
            for (int i = 0; i <= 4; i++)
            {
                enemyPoints[i] = enemyPoints6[i];
            }
        }

    }

    void Update()
    {

    }
}
