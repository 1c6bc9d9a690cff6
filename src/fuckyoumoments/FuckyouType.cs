/*
 * The kinds of moment; each IFuckyouMoment reports its own through Type.
 */
namespace fuckyoumoments
{
    public enum FuckyouType
    {
        AsteroidRain,
        BackAndWhite,
        Pixelized,
        RoamingBoss,
        SwarmSpawn,
        TurretSpawn
    }
}
