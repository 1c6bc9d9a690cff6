/// <summary>
/// Spawns one turret at the boss's position, gives it the boss as owner and finishes within Enter.
/// The boss must be a Boss, and the prefab must carry a Turret.
/// </summary>
public class SpawnTurret : AbstractState
{
    public SpawnTurret(IBoss boss) : base(boss) { }

    public override void Enter()
    {
        base.Enter();
        CreateGun();
        isFinished = true;
    }

    private void CreateGun()
    {
        var b = (Boss)boss;
        var turret = UnityEngine.Object.Instantiate(b.turretPrefab, b.transform.position, UnityEngine.Quaternion.identity);

        // set owner!!! 
        Turret g = turret.GetComponent<Turret>();
        g.Owner = b;

    }

}
