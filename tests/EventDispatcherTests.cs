// EventDispatcher: what a listener receives for no, one and several arguments, and removal.
// eEventNone is used because no game code listens to it.
using System;
using System.Collections.Generic;
using Xunit;

public class EventDispatcherTests
{
    private const EventNameList Name = EventNameList.eEventNone;

    [Fact]
    public void ListenerGetsNullTheArgumentOrTheArray()
    {
        List<object> got = new List<object>();
        // The same delegate instance is kept so that it can be removed later.
        Action<object> listener = got.Add;
        object[] several = { 1.0, 2.0, 3.0 };
        EventDispatcher.Instance.AddListenerTrigger(Name, listener);
        try
        {
            EventDispatcher.Instance.InvokeTrigger(Name);
            // A null argument array reaches the listener as null, just like no arguments.
            EventDispatcher.Instance.InvokeTrigger(Name, (object[])null);
            EventDispatcher.Instance.InvokeTrigger(Name, 7);
            // Two or more arguments arrive as one object[] holding them in order.
            EventDispatcher.Instance.InvokeTrigger(Name, "egg", 3);
            // An array passed alone reaches the listener as that same instance.
            EventDispatcher.Instance.InvokeTrigger(Name, several);
        }
        finally
        {
            // The dispatcher is a shared instance, so the listener is removed even if a call
            // throws, keeping it out of other tests.
            EventDispatcher.Instance.RemoveListenerTrigger(Name, listener);
        }

        Assert.Equal(5, got.Count);
        Assert.Null(got[0]);
        Assert.Null(got[1]);
        Assert.Equal(7, got[2]);
        Assert.Equal(new object[] { "egg", 3 }, Assert.IsType<object[]>(got[3]));
        Assert.Same(several, got[4]);
    }

    [Fact]
    public void RemovedListenerIsNotCalledEvenWhenRemovedDuringACall()
    {
        int firstCalls = 0;
        int secondCalls = 0;
        Action<object> second = value => secondCalls++;
        Action<object> first = value =>
        {
            firstCalls++;
            // The listener removes the second one while the dispatcher is still calling the first.
            EventDispatcher.Instance.RemoveListenerTrigger(Name, second);
        };
        EventDispatcher.Instance.AddListenerTrigger(Name, first);
        EventDispatcher.Instance.AddListenerTrigger(Name, second);

        // The second listener was removed mid-call and must not run on this call.
        EventDispatcher.Instance.InvokeTrigger(Name, 1);
        EventDispatcher.Instance.RemoveListenerTrigger(Name, first);
        // Both listeners are gone by now, so this call reaches neither.
        EventDispatcher.Instance.InvokeTrigger(Name, 2);

        Assert.Equal(1, firstCalls);
        Assert.Equal(0, secondCalls);
    }
}
