/*
 * Drives one scene character through a small state machine: walking to a target point on the
 * NavMesh, standing, shooting at another Bot, and dying. Start chooses run or stay depending on
 * whether targetPoint is set. StateBehaviour does the per-state work using Time.deltaTime, so it
 * expects a per-frame caller. Shoot links two bots so the target fires back. Damage leads to Die,
 * whose dead state raises DieHandler, reports to MissionController and destroys the object.
 */
using System;
using UnityEngine;
using UnityEngine.AI;
using UnityEngine.Serialization;

public class Bot : MonoBehaviour {


    protected Animator animator;

    [Header("Cumtomize PARAM")]
    [SerializeField]
    ParticleSystem shootParticle;


    [Header("Only for Viev ")]
    [SerializeField]
    protected State state;

    public enum State {
        run,
        stay,
        shoot,
        dead
    }

    public Bot shootTarget;

    float moveSpeed = 1f;
    protected float turnSpeed = 6f;

    public Transform targetPoint;
    public BotGenerator.BotType type;

    public bool Ishideout;

    public bool isEnemy;
    public bool isBoss;

    public bool isCivil;
    public int countCivil;

    /// <summary>
    /// Set by Shoot and cleared when leaving shoot; IShootForYou checks it so a bot already firing
    /// is not retargeted.
    /// </summary>
    bool isTargetCaptured;

    /// <summary>
    /// Set on leaving stay; afterwards reaching the goal in run no longer switches back to stay.
    /// </summary>
    bool alreadyStayedHere;

    protected NavMeshAgent agent;


    protected float waypointReachDistance = .1f;

    [SerializeField]
    protected float hp = 12;

    protected bool moveForward;

    PenaltyPanel penaltyPanel;



    public event DieDelegate DieHandler;

    public delegate void DieDelegate(Bot bot);

    void Start() {
        agent = GetComponent<NavMeshAgent>();
        animator = GetComponent<Animator>();
        penaltyPanel = FindObjectOfType<PenaltyPanel>();

        if (targetPoint != null) {
            SetState(Bot.State.run);
        }
        else {
            SetState(Bot.State.stay);
        }


        agent.speed = moveSpeed;
    }

    /// <summary>
    /// Handlers run first, and the object is removed half a second later. A boss also pays out and
    /// wins the mission, a civilian adds a penalty, and the type switch reports the casualty kind;
    /// other types report nothing.
    /// </summary>
    protected void DieEvent() {
        if (DieHandler != null) {
            DieHandler(this);
        }
        Destroy(this.gameObject, .5f);
        if (isBoss == true) {
            MissionController.instance.Earn(MissionController.instance.cost);
            MissionController.instance.Win();
        }

        if (isCivil == true) {
            penaltyPanel.ShowPenalty("Civil");
            MissionController.instance.KillCivil();
        }

        switch (type) {
            case BotGenerator.BotType.terrorist:
                MissionController.instance.OnTerroristDown();
                break;
            case BotGenerator.BotType.hostage:
                MissionController.instance.OnHostageDown();
                break;
            case BotGenerator.BotType.swat:
                MissionController.instance.OnSwatDown();
                break;
        }
    }




    public virtual bool isEnemyShouldTargetThisBot() {
        return false;
    }

    public virtual bool isSwatShouldTargetThisBot() {
        return false;
    }


    public virtual bool isAlive() {
        return hp > 0;
    }

    /// <summary>
    /// Damage after hp reaches zero is ignored, so this path calls Die at most once. For example,
    /// hp 0.01 and dmg 0.02 give -0.01, then Die sets hp to 0.
    /// </summary>
    public virtual void DamageBot(float dmg, Bot bot = null) {
        if (hp > 0) {
            hp -= dmg;

            if (hp <= 0) {
                Die();
            }
        }

    }



    public virtual void StateBehaviour() {
        switch (state) {
            case State.run:
                // Normalised by moveSpeed; a velocity of 0.5 with moveSpeed 1 sends 0.5 to the
                // animator.
                animator.SetFloat("speed", agent.velocity.magnitude / moveSpeed);

                if (pathComplete() && !alreadyStayedHere) {
                    SetState(State.stay);
                }
                break;
            case State.stay:
                break;
            case State.shoot:
                // Shoot always assigns shootTarget before entering this state, so it is set here.
                if (shootTarget.isAlive()) {


                    Vector3 direction = shootTarget.transform.position - transform.position;
                    // Zeroing height keeps the turn about the vertical axis only.
                    direction.y = 0;

                    Quaternion rotate = Quaternion.LookRotation(direction);

                    // At 60 fps with turnSpeed 6, each frame closes about a tenth of the remaining
                    // angle.
                    transform.rotation = Quaternion.Slerp(transform.rotation, rotate, Time.deltaTime * turnSpeed);

                    // Damage equals the frame time, so the target loses 1 hp per second of fire;
                    // the default 12 hp lasts about 12 seconds. The shooter passes itself, so a
                    // hostage can split the damage among its shooters.
                    shootTarget.DamageBot(Time.deltaTime, this);
                }
                else {
                    // Once the target is dead, the bot resumes walking if it has a target point,
                    // and otherwise stands.
                    if (targetPoint == null) {
                        SetState(State.stay);
                    } else {
                        SetState(State.run);
                    }
                        
                }
                break;
            case State.dead:
                break;
            default:
                throw new ArgumentOutOfRangeException();
        }
    }

    protected bool pathComplete() {

        // Done when within stoppingDistance of targetPoint and either the agent has no path or it
        // has stopped. targetPoint must be non-null.
        if (Vector3.Distance(targetPoint.position, agent.transform.position) <= agent.stoppingDistance) {
            if (!agent.hasPath || agent.velocity.sqrMagnitude == 0f) {
                return true;
            }
        }

        return false;
    }


    public void SetState(State state) {

        // Re-entering the current state is ignored, so entry actions such as the particle start do
        // not repeat. Run may be entered again: the state starts at run, and Start must still set
        // the destination.
        if (state == this.state && state != State.run) {
            return;
        }

        // Exit actions of the old state run first, then entry actions of the new one.
        switch (this.state) {
            case State.run:
                animator.SetFloat("speed", 0);

                break;
            case State.stay:
                alreadyStayedHere = true;
                break;
            case State.shoot:
                shootParticle.Stop();
                isTargetCaptured = false;
                break;
            case State.dead:

                break;
            default:
                throw new ArgumentOutOfRangeException();
        }
        switch (state) {
            case State.run:
                if(agent != null && targetPoint != null)
                {
                    agent.SetDestination(targetPoint.position);
                    agent.Resume();
                }
                break;
            case State.stay:
                break;
            case State.shoot:
                shootParticle.Play();
                break;
            case State.dead:
                // Gives the animator a random value in [0, 1] along with the Die trigger.
                animator.SetFloat("deathAnimation", UnityEngine.Random.Range(0.0f, 1.0f));
                animator.SetTrigger("Die");
                DieEvent();
                break;
            default:
                throw new ArgumentOutOfRangeException("state", state, null);
        }

        // The new state is stored only after the entry actions, so it is still the old state while
        // DieEvent runs.
        this.state = state;
    }

    /// <summary>
    /// For A.Shoot(B) where B has no target, B.IShootForYou(A) calls B.Shoot(A). There
    /// A.shootTarget is already B, so the exchange stops after one return call.
    /// </summary>
    public virtual void Shoot(Bot botEnemy) {
        shootTarget = botEnemy;

        if (botEnemy.shootTarget == null) {
            botEnemy.IShootForYou(this);
        }
        isTargetCaptured = true;
        SetState(State.shoot);
    }


    public virtual void IShootForYou(Bot enemy) {
        if (!isTargetCaptured) {
            Shoot(enemy);
        }
    }


    /// <summary>
    /// Forcing hp to zero makes isAlive false even when Die is called directly.
    /// </summary>
    public virtual void Die() {
        hp = 0;

        if (state != State.dead) {
            SetState(State.dead);
        }

    }
}
