/*
 * Base boss state that the attack states extend. It tracks elapsed time and a finished flag, and
 * on entry it starts the boss's default rotation unless a subclass turns that off. It also holds a
 * list of follow-up states for the state machine to move to. Subclasses set isFinished themselves,
 * and Enter clears it and elapsed so a state can be entered again.
 */
using System.Collections.Generic;
using UnityEngine;

// base state, does nothing
public class AbstractState : IState
{
    protected bool needsPreparation;
    public bool NeedsPreparation
    {
        get { return needsPreparation; }
    }

    protected bool isFinished;
    public bool IsFinished
    {
        get { return isFinished; }
    }

    protected IBoss boss;
    protected float duration = 0;
    protected float elapsed = 0;
    protected List<IState> followUpStates = new List<IState>();
    public List<IState> FollowUpStates
    {
        get { return followUpStates; }
    }

    protected List<IOrbit> relevantOrbits = new List<IOrbit>();

    private bool enableDefaultBossRotation = true;
    public bool EnableDefaultBossRotation
    {
        get { return enableDefaultBossRotation; }
        protected set { enableDefaultBossRotation = value; }
    }

    public AbstractState(IBoss boss)
    {
        this.boss = boss;
    }

    /// <summary>
    /// Returns true here, so a state without requirements can always be entered; subclasses
    /// override this to gather what they need and report whether the boss can run them.
    /// </summary>
    public virtual bool Prepare()
    {
        return true;
    }

    public virtual void Enter()
    {
        isFinished = false;
        elapsed = 0;
        if (EnableDefaultBossRotation)
        {
            boss.StartRotating(Boss.DEFAULT_ROT_SPEED, Rotate.RotDirection.Right);
        }
    }

    public virtual void Update(float deltaTime)
    {
        elapsed += deltaTime;
    }

    public virtual void Exit()
    {
    }

    /// <summary>
    /// Appends the follow-up and returns that same state, so transitions chain: a.Next(b).Next(c)
    /// makes b follow a and c follow b.
    /// </summary>
    public IState Next(IState followUpState)
    {
        this.followUpStates.Add(followUpState);
        return followUpState;
    }

    /*
     * Caution: Removing a state might end up in a broken state machine!
     * Whether this is true or not really depends on whether you use
     * this at all. ;)
     */
    public bool RemoveFollowUpState(IState state)
    {
        // Remove returns false when the state isn't in the list; that case is logged as an error
        // and the result is passed back to the caller.
        bool success = this.followUpStates.Remove(state);
        if(!success)
        {
            Debug.LogError("Couldn't remove state " + state + 
                " because it wasn't a follow up state."
            );
        }
        return success;
    }
}
