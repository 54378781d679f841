using System;
using Controllers;
using UnityEngine;
using System.Collections.Generic;
public class Hostage : Bot
{
    
    public enum State
    {
        walk,
        stay,
        run,
        dead
         
    }
    
    private State myState=State.walk;
    private const int  runAwayChance=5;
    public bool isRunningAway;
    public List<Bot>countOfShooters=new List<Bot>();

    // Update is called once per frame
    private void Update()
    {
        StateBehaviour();
    }

    void StateBehaviour()
    {
                
    }

    public void SetState(State state)
    {
        switch (myState)
        {
            case State.walk:
                animator.SetFloat("speed",0);
                break;
            case State.stay:
                break;
            case State.dead:
                break;
            case State.run:
                break;
            default:
                throw new ArgumentOutOfRangeException();
        }
        switch (state)
        {
            case State.walk:
                break;
            case State.stay:
                break;
            case State.dead:
                animator.SetTrigger("Die");
                break;
            case State.run:
                isRunningAway = true;
                break;
            default:
                throw new ArgumentOutOfRangeException("state", state, null);
        }

        myState = state;
    }

    bool  CheckForRun()
    {
        if(!isRunningAway)
        {
            int chance = UnityEngine.Random.Range(0, 100);
            // Range(0,100) with <= 5 gives six values out of 100, about a 6% chance.
            if( chance<=runAwayChance)
            {
                SetState(State.run);
                return true;
            }    
        }
        return false;
    }

    /// <summary>
    /// Enemies target a hostage only after it has started running away.
    /// </summary>
    public override bool isEnemyShouldTargetThisBot()
    {
        return isRunningAway;
    }

    public override void Die()
    {
        base.Die();
        // base.Die() has already raised DieEvent; this only moves the hostage's own state to dead.
        if(myState!= State.dead)
        SetState(State.dead);
    }

    public override void DamageBot(float dmg, Bot bot = null)
    {
        // Each distinct shooter is counted once.
        if (bot != null && !countOfShooters.Exists(item => item == bot))
            countOfShooters.Add(bot);
        if (hp > 0)
        {
            // Damage is split by the number of distinct shooters: two shooters dealing 10 each
            // remove 5 each. With no shooter recorded, as for the player's shots, it is taken whole.
            hp -= dmg / Mathf.Max(countOfShooters.Count, 1);
            if (hp<=0)
            {
                Die();

            }
        }
    }
}
