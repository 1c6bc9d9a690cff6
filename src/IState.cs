using System.Collections.Generic;

/// <summary>
/// One step of the boss's state machine. Follow-up states are linked through Next; the boss picks
/// one of them at random once IsFinished is set.
/// </summary>
public interface IState
{
    bool IsFinished { get; }

    List<IState> FollowUpStates { get; }

    bool Prepare();

    void Enter();

    void Update(float deltaTime);

    void Exit();

    IState Next(IState followUpState);

    bool RemoveFollowUpState(IState state);
}
