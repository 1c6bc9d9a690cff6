using System.Collections.Generic;

/// <summary>
/// What the states and the cycle master drive on the boss: its orbits, its body, its rotation and
/// its phases.
/// </summary>
public interface IBoss
{
    List<IOrbit> Orbits { get; }

    IExoShape ExoShape { get; }

    void StartRotating(float speed);

    void StartRotating(float speed, Rotate.RotDirection direction);

    void StartRotatingAllOrbitsWithDifferentSpeeds(float minSpeed, float maxSpeed);

    void SetAllPossibleStates(List<IState> states);

    void Grow(int numAdditionalOrbits);

    void EnterNormalState();

    void BeginRage(float intensity);

    void StopRage();
}
