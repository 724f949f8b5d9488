/*
 * Checks EventManager's dispatch. Listeners that write to one shared call log show which of them
 * were called, in what order, and where dispatch stopped.
 */
using System.Collections.Generic;
using UnityEngine;
using Xunit;

public class EventManagerTests
{
    class Listener : IEventListener
    {
        public string Name;
        public bool Answer;
        public List<string> Calls;
        /// <summary>
        /// Logs "Name:info" to the shared list and returns Answer, the value that decides whether
        /// dispatch stops.
        /// </summary>
        public bool HandleEvent(IEvent evt) { Calls.Add(Name + ":" + evt.GetEventInfo()); return Answer; }
    }

    [Fact]
    public void SendEventCallsListenersInOrderUntilOneReturnsTrue()
    {
        using var game = new GameHarness();
        var manager = new GameObject().AddComponent<EventManager>();
        var calls = new List<string>();
        Listener Add(string name, bool answer, string evt)
        {
            var l = new Listener { Name = name, Answer = answer, Calls = calls };
            manager.AddListener(l, evt);
            return l;
        }
        Add("a", false, "hit");
        Add("other", true, "miss");
        Add("b", false, "hit");
        // c answers true, so d after it is never called. other listens to a different event and is
        // skipped.
        Add("c", true, "hit");
        Add("d", true, "hit");

        // Adding the component makes it EventManager.Instance.
        Assert.Same(manager, EventManager.Instance);
        Assert.True(manager.SendEvent(new GameEvent("hit", 1)));
        Assert.Equal(new[] { "a:1", "b:1", "c:1" }, calls);

        calls.Clear();
        Add("e", false, "pass");
        Assert.False(manager.SendEvent(new GameEvent("pass", 2)));
        Assert.Equal(new[] { "e:2" }, calls);
        // No listener handled the event, so the result is false, as with only false answers.
        Assert.False(manager.SendEvent(new GameEvent("nobody")));
    }
}
