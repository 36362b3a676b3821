/*
 * Checks the AxTellTailX Windows Forms host while no live control is behind it. The first test
 * expects calls into the host to throw InvalidActiveXStateException. The second test shows that
 * the event multicaster forwards each of the five control events to the host event of the same
 * name, with the host as sender. It attaches one handler per event and calls the multicaster
 * methods in order, so the list records both the order and the sender check.
 */
using System;
using System.Collections.Generic;
using System.Windows.Forms;
using AxTellTailXControl1;
using Xunit;

public class AxTellTailXTests
{
    [Fact]
    public void WithNoControlAttachedMethodsAndPropertiesThrow()
    {
        using (var host = new AxTellTailX())
        {
            Assert.Throws<AxHost.InvalidActiveXStateException>(() => host.Execute());
            Assert.Throws<AxHost.InvalidActiveXStateException>(() => host.MutexName = "x");
        }
    }

    [Fact]
    public void MulticasterRaisesEachEventWithTheHostAsSender()
    {
        using (var host = new AxTellTailX())
        {
            var raised = new List<string>();
            // An entry ends in True only when sender is this host object itself.
            host.OnSecondaryInstance += (sender, e) => raised.Add("secondary " + (sender == host));
            host.OnMapFileFailure += (sender, e) => raised.Add("map " + (sender == host));
            host.OnMutexFailure += (sender, e) => raised.Add("mutex " + (sender == host));
            host.OnWriteUserString += (sender, e) => raised.Add("write " + (sender == host));
            host.OnReadUserString += (sender, e) => raised.Add("read " + (sender == host));
            var multicaster = new AxTellTailXEventMulticaster(host);
            multicaster.OnSecondaryInstance();
            multicaster.OnMapFileFailure();
            multicaster.OnMutexFailure();
            multicaster.OnWriteUserString();
            multicaster.OnReadUserString();
            Assert.Equal(new[] { "secondary True", "map True", "mutex True", "write True", "read True" }, raised);
        }
    }
}
