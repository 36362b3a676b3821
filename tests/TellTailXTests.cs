/*
 * Runs two controls in one test process against a shared mutex and mapped file to check
 * single-instance handover, the shared user string, failure events with their error codes, and
 * adding and removing event handlers. Whichever control executes first under a name becomes the
 * main one, and the other then hands its command data to it.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Threading;
using Stubs;
using TellTailXControl1;
using Xunit;

public class TellTailXTests
{
    /// <summary>
    /// A control as a program gets it here. Each test names its lock and map after itself.
    /// </summary>
    private static TellTailX Create(string name, out ITellTailXEvents_Event events)
    {
        var standIn = new TellTailXStandIn();
        events = ComRuntime.EventsOf<ITellTailXEvents_Event>(standIn);
        TellTailX tail = ComRuntime.CreateInstance<TellTailX>(standIn);
        // Naming the lock and the map after the test keeps each test from seeing the instances of
        // another test.
        tail.MutexName = name;
        tail.MapFileName = name;
        tail.MutexTimeOut = 50;
        return tail;
    }

    [Fact]
    public void SecondaryHandsItsTailToTheMain()
    {
        TellTailX first = Create(nameof(SecondaryHandsItsTailToTheMain), out ITellTailXEvents_Event firstEvents);
        TellTailX second = Create(nameof(SecondaryHandsItsTailToTheMain), out ITellTailXEvents_Event secondEvents);
        var handedOver = new ManualResetEventSlim();
        firstEvents.OnSecondaryInstance += () => handedOver.Set();

        Assert.True(first.Execute());
        Assert.True(first.InMainInstance());
        Assert.True(second.Execute());
        Assert.False(second.InMainInstance());
        // The test waits up to 5000 ms for the event instead of assuming it has fired by the time
        // Execute returns.
        Assert.True(handedOver.Wait(5000));
        string[] args = Environment.GetCommandLineArgs();
        // Both controls live in this process, so the data handed over is the runner's own: its
        // arguments after args[0] joined by spaces, its current directory and the full path of its
        // exe.
        Assert.Equal(string.Join(" ", args.Skip(1)), first.GetCommandTail());
        Assert.Equal(Environment.CurrentDirectory, first.GetWorkingDir());
        Assert.Equal(Path.GetFullPath(args[0]), first.GetSecondaryExe());

        // After the main control resets, the second control's next Execute makes it the main
        // instance.
        first.Reset();
        Assert.True(second.Execute());
        Assert.True(second.InMainInstance());
        second.Reset();
    }

    [Fact]
    public void UserStringIsSharedThroughTheMap()
    {
        TellTailX first = Create(nameof(UserStringIsSharedThroughTheMap), out ITellTailXEvents_Event firstEvents);
        TellTailX second = Create(nameof(UserStringIsSharedThroughTheMap), out ITellTailXEvents_Event secondEvents);
        var raised = new List<string>();
        firstEvents.OnWriteUserString += () => raised.Add("write");
        secondEvents.OnReadUserString += () => raised.Add("read");

        first.SetUserString("shared");
        Assert.Equal("shared", second.GetUserString());
        Assert.Equal(new[] { "write", "read" }, raised);
    }

    [Fact]
    public void FailuresRaiseTheirEventAndLeaveACode()
    {
        // An empty mutex name makes Execute fail, raise OnMutexFailure and leave a nonzero error
        // code; the next case keeps a valid mutex name and empties only the map name.
        TellTailX noMutex = Create("", out ITellTailXEvents_Event noMutexEvents);
        bool mutexFailed = false;
        noMutexEvents.OnMutexFailure += () => mutexFailed = true;
        Assert.False(noMutex.Execute());
        Assert.True(mutexFailed);
        Assert.NotEqual(0u, noMutex.GetErrorCode());

        TellTailX noMap = Create(nameof(FailuresRaiseTheirEventAndLeaveACode), out ITellTailXEvents_Event noMapEvents);
        noMap.MapFileName = "";
        bool mapFailed = false;
        noMapEvents.OnMapFileFailure += () => mapFailed = true;
        Assert.False(noMap.Execute());
        Assert.True(mapFailed);
        Assert.NotEqual(0u, noMap.GetErrorCode());
        noMap.Reset();
    }

    [Fact]
    public void ProviderKeepsOneSinkPerHandler()
    {
        TellTailX tail = Create(nameof(ProviderKeepsOneSinkPerHandler), out ITellTailXEvents_Event events);
        int a = 0, b = 0;
        ITellTailXEvents_OnWriteUserStringEventHandler countA = () => a++;
        ITellTailXEvents_OnWriteUserStringEventHandler countB = () => b++;
        events.OnWriteUserString += countA;
        events.OnWriteUserString += countB;
        tail.SetUserString("1");
        Assert.Equal((1, 1), (a, b));

        events.OnWriteUserString -= countA;
        // This new lambda is a different delegate from countA, so removing it removes nothing;
        // countB alone runs and b reaches 2.
        events.OnWriteUserString -= () => a++;
        tail.SetUserString("2");
        Assert.Equal((1, 2), (a, b));

        events.OnWriteUserString -= countB;
        tail.SetUserString("3");
        Assert.Equal((1, 2), (a, b));
        // Adding countA after all handlers were removed makes it fire again, so a goes from 1 to
        // 2.
        events.OnWriteUserString += countA;
        tail.SetUserString("4");
        Assert.Equal((2, 2), (a, b));
    }
}
