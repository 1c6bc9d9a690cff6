using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using sdk.messaging;
using UnityEngine;
using Xunit;

public class BossTests : EngineTest
{
    readonly Boss boss;

    public BossTests()
    {
        new GameObject("bus").AddComponent<MessagingSystem>();
        new GameObject("AutoReviver").AddComponent<AutoReviver>().enabled = false;
        var go = new GameObject("boss", typeof(Rotate));
        new GameObject("Mi").transform.SetParent(go.transform);
        boss = go.AddComponent<Boss>();
        Step();
    }

    public override void Dispose()
    {
        Object.Destroy(boss.gameObject);
        Step();
        base.Dispose();
    }

    /// <summary>A state that counts its entries and finishes when told.</summary>
    class Probe : AbstractState
    {
        public int Entered;
        public Probe(IBoss boss) : base(boss) { }
        public override void Enter() { base.Enter(); Entered++; }
        public void Finish() { isFinished = true; }
    }

    /// <summary>
    /// Follows each state's single follow-up and joins the type names, so Wait, then SpawnTurret,
    /// then Wait gives "Wait SpawnTurret Wait"; the loop stops at the first state without exactly
    /// one follow-up, and the Assert.Empty fails the test if that state branches rather than ends
    /// the chain.
    /// </summary>
    static string Chain(IState s)
    {
        var types = new List<string> { s.GetType().Name };
        for (; s.FollowUpStates.Count == 1; s = s.FollowUpStates[0]) types.Add(s.FollowUpStates[0].GetType().Name);
        Assert.Empty(s.FollowUpStates);
        return string.Join(" ", types);
    }

    [Fact]
    public void SequenceFactoryLinksEachChainInOrder()
    {
        Assert.Equal("Wait PrepareSpiralShoot SpiralShoot Wait Shuffle", Chain(SequenceFactory.CreateSpiralSequence(boss)));
        Assert.Equal("ShootNTimesWithAnyOrbit Wait ShootNTimesWithAnyOrbit", Chain(SequenceFactory.CreateRandomShotsSequence(boss)));
        Assert.Equal("Wait ShootOnceWillAllOrbits", Chain(SequenceFactory.CreateShootOnceWithAll(boss)));
        Assert.Equal("Wait Wait ChaosShoot Wait ChaosShoot Wait ChaosShoot", Chain(SequenceFactory.CreateChaoticSequence(boss)));
        Assert.Equal("Wait StartStop Wait", Chain(SequenceFactory.CreateStartStopSequence(boss)));
        Assert.Equal("Wait LeftRight Wait ShootWithAll Wait LeftRight Wait ShootWithAll Wait", Chain(SequenceFactory.CreateLeftRightSequence(boss)));
        Assert.Equal("Wait RotateBody Wait", Chain(SequenceFactory.CreateRotateBody(boss)));
        Assert.Equal("Wait SpawnTurret Wait", Chain(SequenceFactory.CreateTurretSpawnState(boss)));
        Assert.Equal("Wait SpawnTurret SpawnTurret SpawnTurret SpawnTurret Wait", Chain(SequenceFactory.CreateTurretSpawnStateMultiple(boss)));
    }

    /// <summary>
    /// a is the root's only choice and b is a's follow-up: two frames after EnterNormalState only a
    /// has been entered, giving (1, 0); once a finishes, one frame enters b, giving (1, 1); once b
    /// finishes, having no follow-up, control returns to the root, which can only pick a again,
    /// giving (2, 1).
    /// </summary>
    [Fact]
    public void FinishedStateMovesToItsFollowUpElseBackToTheRoot()
    {
        var a = new Probe(boss);
        var b = new Probe(boss);
        a.Next(b);
        boss.SetAllPossibleStates(new List<IState> { a });
        boss.EnterNormalState();
        Step(2);
        Assert.Equal((1, 0), (a.Entered, b.Entered));
        a.Finish();
        Step();
        Assert.Equal((1, 1), (a.Entered, b.Entered));
        b.Finish();
        Step(2);
        Assert.Equal((2, 1), (a.Entered, b.Entered));
    }

    [Fact]
    public void TurretStatesAreForbiddenUntilCycleMasterSaysTurretsAreActive()
    {
        // godState and TurretsActive are private, so the test reads them by reflection: the root
        // state and the static delegate through which CycleMaster announces active turrets.
        var root = (IState)typeof(Boss).GetField("godState", BindingFlags.NonPublic | BindingFlags.Instance).GetValue(boss);
        var turretsActive = (BoolDelegate)typeof(CycleMaster).GetField("TurretsActive", BindingFlags.NonPublic | BindingFlags.Static).GetValue(null);
        // Counts the root's choices whose first follow-up is a SpawnTurret; both turret chains
        // from SequenceFactory start with Wait and then SpawnTurret.
        int TurretStates() => root.FollowUpStates.Count(s => s.FollowUpStates.Count > 0 && s.FollowUpStates[0] is SpawnTurret);
        Assert.Equal(0, TurretStates());
        Assert.Equal(8, root.FollowUpStates.Count);
        // Calling the delegate with true adds exactly one turret chain, taking the root from 8
        // choices to 9.
        turretsActive(true);
        Assert.Equal(1, TurretStates());
        Assert.Equal(9, root.FollowUpStates.Count);
    }
}
