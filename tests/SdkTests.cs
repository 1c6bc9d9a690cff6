/*
 * Tests the frame-based delivery of MessagingSystem, the static key store DataTransporter and
 * RandomAlternatingProvider. Sends, registrations and unregistrations queue up and take effect on
 * the bus's update. Each test calls Step to advance frames, then checks what Listener recorded.
 * DataTransporter is static, so its tests clear it before and after each one.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading;
using sdk;
using sdk.messaging;
using sdk.messaging.messages;
using Sdk.Misc;
using UnityEngine;
using Xunit;

public class MessagingSystemTests : EngineTest
{
    /// <summary>
    /// Message types are passed as the names of the enum values.
    /// </summary>
    static readonly string T = MessageType.GENERIC.ToString();
    readonly List<string> got = new List<string>();
    readonly MessagingSystem bus;

    public MessagingSystemTests() { bus = new GameObject("bus").AddComponent<MessagingSystem>(); }

    void Listener(IMessage m) { got.Add(((GenericMsg)m).Val); }

    [Fact]
    public void SendRegisterAndUnregisterApplyOnUpdate()
    {
        bus.Register(T, Listener);
        Step();
        bus.SendMsg(T, new GenericMsg("a"));
        // "a" is queued, not delivered, until the next Step.
        Assert.Empty(got);
        Step();
        bus.Unregister(T, Listener);
        // Unregistering is queued too, so "b", sent in the same frame, still arrives, but "c" does
        // not.
        bus.SendMsg(T, new GenericMsg("b"));
        Step();
        bus.SendMsg(T, new GenericMsg("c"));
        Step();
        Assert.Equal(new[] { "a", "b" }, got);
    }

    [Fact]
    public void ListenerRegisteredInTheFrameOfAMessageMissesIt()
    {
        bus.Register(T, Listener);
        // The message is delivered before the registration made in the same frame applies, so "a"
        // is missed.
        bus.SendMsg(T, new GenericMsg("a"));
        Step();
        bus.SendMsg(T, new GenericMsg("b"));
        Step();
        Assert.Equal(new[] { "b" }, got);
    }

    [Fact]
    public void SendMsgImmediatelyReachesOnlyAppliedListeners()
    {
        bus.Register(T, Listener);
        // An immediate send reaches only listeners already applied; this registration is still
        // pending.
        bus.SendMsgImmediately(T, new GenericMsg("a"));
        Step();
        bus.SendMsgImmediately(T, new GenericMsg("b"));
        Assert.Equal(new[] { "b" }, got);
    }

    [Fact]
    public void MessageOfANewTypeSentByAListenerArrivesAtTheNextUpdate()
    {
        string other = MessageType.GAME_OVER.ToString();
        bus.Register(T, m => bus.SendMsg(other, new GenericMsg("x")));
        bus.Register(other, Listener);
        Step();
        bus.SendMsg(T, new GenericMsg("a"));
        Step();
        // The Step at 540 delivers "a", but the forwarded "x" is not delivered in that same
        // update. It arrives within the next two steps.
        Assert.Empty(got);
        Step(2);
        Assert.Equal(new[] { "x" }, got);
    }

    [Fact]
    public void MessagesSentFromAnotherThreadAllArrive()
    {
        int count = 0;
        bus.Register(T, m => count++);
        Step();
        // 20000 sends come from a second thread while the main thread keeps stepping. The extra
        // Step after the worker ends delivers the rest, and none may be lost.
        var worker = new Thread(() => { for (int i = 0; i < 20000; i++) bus.SendMsg(T, new GenericMsg("w")); });
        worker.Start();
        while (worker.IsAlive) Step();
        Step();
        Assert.Equal(20000, count);
    }
}

public class DataTransporterTests : EngineTest
{
    public DataTransporterTests() { DataTransporter.Clear(); }
    public override void Dispose() { DataTransporter.Clear(); base.Dispose(); }

    const DataTransporter.Id Key = DataTransporter.Id.Statistics;

    [Fact]
    public void KeyAddedTwiceIsRefused()
    {
        DataTransporter.Add(Key, "first");
        // A second Add throws and keeps the first value.
        Assert.Throws<InvalidOperationException>(() => DataTransporter.Add(Key, "second"));
        Assert.Equal("first", DataTransporter.Get(Key));
    }

    [Fact]
    public void ReplaceOfAMissingKeyIsRefused()
    {
        Assert.Throws<InvalidOperationException>(() => DataTransporter.Replace(Key, "x"));
        // Get of a key never added throws KeyNotFoundException.
        Assert.Throws<KeyNotFoundException>(() => DataTransporter.Get(Key));
    }

    [Fact]
    public void UnityObjectsAreRefused()
    {
        var go = new GameObject("go");
        Assert.Throws<InvalidOperationException>(() => DataTransporter.Add(Key, go));
        Assert.Throws<InvalidOperationException>(() => DataTransporter.Add(Key, go.transform));
        DataTransporter.Add(Key, "plain");
        // A refused Replace also leaves the old value in place.
        Assert.Throws<InvalidOperationException>(() => DataTransporter.Replace(Key, go));
        Assert.Equal("plain", DataTransporter.Get(Key));
    }
}

public class RandomAlternatingProviderTests
{
    [Fact]
    public void NeverTheSameEntryTwiceInARow()
    {
        // A fixed seed makes the sequence repeat from run to run.
        UnityEngine.Random.InitState(7);
        var p = new RandomAlternatingProvider<string>(new[] { "a", "b", "c" });
        string last = p.Next;
        var seen = new HashSet<string> { last };
        for (int i = 0; i < 300; i++)
        {
            string next = p.Next;
            Assert.NotEqual(last, next);
            seen.Add(last = next);
        }
        // All three entries appear within the 301 draws.
        Assert.Equal(3, seen.Count);
        var ints = new RandomAlternatingProvider<int>(new[] { 1, 2 });
        // The int provider never yields 0, the type's default value.
        Assert.DoesNotContain(0, Enumerable.Range(0, 50).Select(i => ints.Next).ToList());
    }

    [Fact]
    public void FewerThanTwoEntriesAreRefused()
    {
        // One entry cannot alternate, so the constructor throws.
        Assert.Throws<InvalidOperationException>(() => new RandomAlternatingProvider<string>(new[] { "a" }));
    }
}
