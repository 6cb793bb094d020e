// Stand-in for the Unity engine: Animator (parameters, speed, states without clips) and StateMachineBehaviour.
using System;
using System.Collections.Generic;

namespace UnityEngine
{
    public enum AnimatorControllerParameterType { Float = 1, Int = 3, Bool = 4, Trigger = 9 }

    public class AnimatorControllerParameter
    {
        public string name { get; internal set; }
        public AnimatorControllerParameterType type { get; internal set; }
    }

    public struct AnimatorStateInfo { }

    public abstract class StateMachineBehaviour : Object
    {
        public virtual void OnStateEnter(Animator animator, AnimatorStateInfo stateInfo, int layerIndex) { }
        public virtual void OnStateExit(Animator animator, AnimatorStateInfo stateInfo, int layerIndex) { }
    }

    public class Animator : Behaviour
    {
        // there is no controller: each parameter exists once it has been set
        readonly List<AnimatorControllerParameter> order = new List<AnimatorControllerParameter>();
        readonly Dictionary<string, object> values = new Dictionary<string, object>();
        readonly Dictionary<string, List<StateMachineBehaviour>> stateBehaviours = new Dictionary<string, List<StateMachineBehaviour>>();
        // states asked for during a frame: entered in the frame's animator pass, after the scripts' Update
        readonly List<string> pending = new List<string>();
        internal static readonly List<Animator> waiting = new List<Animator>();

        [field: NonSerialized] public float speed { get; set; } = 1f;

        // stand-in only: the state last entered ("" at start) and the last trigger set
        [field: NonSerialized] public string CurrentState { get; private set; } = "";
        [field: NonSerialized] public string LastTrigger { get; private set; } = "";

        public AnimatorControllerParameter[] parameters => order.ToArray();

        /// <summary>
        /// SetTrigger here enters the state of the same name whenever behaviours are registered
        /// under that name, at once outside a frame or in the frame's animator pass, and clears the
        /// trigger; Unity only sets the parameter and leaves any transition to the controller.
        /// </summary>
        public void SetTrigger(string name)
        {
            Set(name, AnimatorControllerParameterType.Trigger, true);
            LastTrigger = name;
            if (stateBehaviours.ContainsKey(name))
            {
                values[name] = false; // the trigger is used up by entering its state
                Play(name);
            }
        }

        public void ResetTrigger(string name) => Set(name, AnimatorControllerParameterType.Trigger, false);
        public void SetBool(string name, bool value) => Set(name, AnimatorControllerParameterType.Bool, value);
        public void SetFloat(string name, float value) => Set(name, AnimatorControllerParameterType.Float, value);
        public void SetInteger(string name, int value) => Set(name, AnimatorControllerParameterType.Int, value);
        public bool GetBool(string name) => values.TryGetValue(name, out object v) && v is bool b && b;

        public void Play(string stateName)
        {
            if (!Engine.inFrame) { Enter(stateName); return; }
            pending.Add(stateName);
            if (!waiting.Contains(this)) waiting.Add(this);
        }

        // stand-in only: Engine.Step's animator pass enters what was asked for before it began
        internal static void EnterPending()
        {
            Animator[] now = waiting.ToArray();
            waiting.Clear();
            foreach (Animator a in now)
            {
                string[] states = a.pending.ToArray();
                a.pending.Clear();
                foreach (string state in states)
                    if (!a.destroyed) a.Enter(state);
            }
        }

        // stand-in only: the behaviours of that state get OnStateEnter/OnStateExit
        public void AddStateBehaviour(string state, StateMachineBehaviour behaviour)
        {
            if (!stateBehaviours.TryGetValue(state, out var list)) stateBehaviours[state] = list = new List<StateMachineBehaviour>();
            list.Add(behaviour);
        }

        void Set(string name, AnimatorControllerParameterType type, object value)
        {
            // An unknown name makes a new parameter here, and GetBool of an unset name quietly
            // gives false; Unity logs a warning for a parameter its controller lacks and creates
            // nothing.
            if (!values.ContainsKey(name)) order.Add(new AnimatorControllerParameter { name = name, type = type });
            values[name] = value;
        }

        void Enter(string state)
        {
            string old = CurrentState;
            CurrentState = state;
            if (!isActiveAndEnabled) return;
            Call(old, false);
            Call(state, true);
        }

        void Call(string state, bool enter)
        {
            if (!stateBehaviours.TryGetValue(state, out var list)) return;
            foreach (StateMachineBehaviour b in list.ToArray())
            {
                try
                {
                    if (enter) b.OnStateEnter(this, default, 0);
                    else b.OnStateExit(this, default, 0);
                }
                catch (Exception e) { Engine.LogException(e); }
            }
        }

        internal void CopyStateBehaviours(Animator source)
        {
            foreach (var pair in source.stateBehaviours)
                stateBehaviours[pair.Key] = new List<StateMachineBehaviour>(pair.Value);
        }
    }
}
