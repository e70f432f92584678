// Replaces the PlayMaker state-machine plug-in (HutongGames.PlayMaker): named states with actions and event transitions.
using System;
using System.Collections;
using System.Collections.Generic;
using HutongGames.PlayMaker;
using UnityEngine;

namespace HutongGames.PlayMaker
{
    /// <summary>
    /// States are built in code with AddState and AddTransition, not in an editor, and the first
    /// state added is always the start state; actions here get only OnEnter and OnExit, with no
    /// per-frame update calls as in PlayMaker.
    /// </summary>
    [AttributeUsage(AttributeTargets.Class)]
    public sealed class ActionCategoryAttribute : Attribute
    {
        /// <summary>
        /// The category is ignored in this stub, whereas PlayMaker keeps it to group the action in
        /// its editor.
        /// </summary>
        public ActionCategoryAttribute(string category)
        {
        }
    }

    public abstract class FsmStateAction
    {
        internal PlayMakerFSM fsm;
        internal FsmState state;
        internal bool finished;

        public virtual void OnEnter()
        {
        }

        public virtual void OnExit()
        {
        }

        /// <summary>Once every action of the state has finished, the FSM gets FINISHED.</summary>
        public void Finish()
        {
            finished = true;
            fsm.OnActionFinished(state);
        }

        public Coroutine StartCoroutine(IEnumerator routine)
        {
            return fsm.StartCoroutine(routine);
        }

        public void StopCoroutine(Coroutine routine)
        {
            fsm.StopCoroutine(routine);
        }
    }

    internal sealed class FsmState
    {
        public string name;
        public FsmStateAction[] actions;
        public readonly Dictionary<string, string> transitions = new Dictionary<string, string>();
    }
}

public class PlayMakerFSM : MonoBehaviour
{
    private readonly List<FsmState> states = new List<FsmState>();
    private readonly Queue<string> pendingEvents = new Queue<string>();
    private FsmState currState;
    private bool startPending;
    private bool isRunning;

    public void AddState(string name, params FsmStateAction[] actions)
    {
        var state = new FsmState { name = name, actions = actions };
        foreach (var action in actions)
        {
            action.fsm = this;
            action.state = state;
        }
        states.Add(state);
    }

    public void AddTransition(string fromState, string eventName, string toState)
    {
        states.Find(s => s.name == fromState).transitions[eventName] = toState;
    }

    /// <summary>
    /// Events sent while a state is being entered or exited wait in a queue and are applied, in order, once that
    /// change is over.
    /// </summary>
    public void SendEvent(string eventName)
    {
        pendingEvents.Enqueue(eventName);
        Run();
    }

    private void OnEnable()
    {
        startPending = states.Count > 0;
        Run();
    }

    private void OnDisable()
    {
        startPending = false;
        pendingEvents.Clear();
        ExitState();
    }

    internal void OnActionFinished(FsmState state)
    {
        if (state == currState && Array.TrueForAll(state.actions, a => a.finished))
        {
            SendEvent("FINISHED");
        }
    }

    private void Run()
    {
        if (isRunning)
        {
            return;
        }
        isRunning = true;
        try
        {
            while (startPending || pendingEvents.Count > 0)
            {
                if (startPending)
                {
                    startPending = false;
                    EnterState(states[0]);
                    continue;
                }
                string eventName = pendingEvents.Dequeue();
                string next;
                if (currState != null && currState.transitions.TryGetValue(eventName, out next))
                {
                    ExitState();
                    EnterState(states.Find(s => s.name == next));
                }
            }
        }
        finally
        {
            isRunning = false;
        }
    }

    private void EnterState(FsmState state)
    {
        currState = state;
        foreach (var action in state.actions)
        {
            action.finished = false;
        }
        foreach (var action in state.actions)
        {
            // An action may have disabled the FSM, which left the state.
            if (currState != state)
            {
                break;
            }
            action.OnEnter();
        }
    }

    private void ExitState()
    {
        var state = currState;
        if (state == null)
        {
            return;
        }
        currState = null;
        foreach (var action in state.actions)
        {
            action.OnExit();
        }
    }
}
