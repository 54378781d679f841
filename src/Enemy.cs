/*
 * A Bot that always reports itself as a SWAT target and runs the inherited StateBehaviour once per
 * frame.
 */
using UnityEngine;
using UnityEngine.AI;
using Controllers;

public class Enemy : Bot
{
    private bool isAgressive;
    
    [SerializeField]
    private float stayMinTime;
    [SerializeField]
    private float stayMaxTime;
    [SerializeField]
    private float curStayTimer;
    
    private const int stayChance=50;

    public override bool isSwatShouldTargetThisBot()
    {
        return true;
    }

    void Update()
    {
        StateBehaviour();
    }
}
