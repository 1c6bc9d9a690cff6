using System.Collections.Generic;

/// <summary>
/// The boss body: the shapes on its rim, its radius, and the rage shake.
/// </summary>
public interface IExoShape
{
    List<Shape> Shapes { get; }

    float BodyRadius { get; set; }

    void Initialize();

    void startRage(float intensity);

    void stopRage();
}
