// Stand-in for Rewired.Player: reports only the actions host/ or a test presses through PressButton / ReleaseButton.
using System.Collections.Generic;
using UnityEngine;

namespace Rewired
{
    public class Player
    {
        /// <summary>State of one action. A frame number is the Time.frameCount of the frame that reports it.</summary>
        private class ActionState
        {
            public bool held;
            public int pressFrame = -1;
        }

        private readonly Dictionary<string, ActionState> actions = new Dictionary<string, ActionState>();

        public string name { get; }
        public ControllerHelper controllers { get; } = new ControllerHelper();

        public Player(string name)
        {
            this.name = name;
        }

        /// <summary>True during the frame after the action was pressed.</summary>
        public bool GetButtonDown(string actionName)
        {
            return actions.TryGetValue(actionName, out ActionState s) && s.pressFrame == Time.frameCount;
        }

        /// <summary>True while the action is held, and during the frame after a press even if it was already released.</summary>
        public bool GetButton(string actionName)
        {
            return actions.TryGetValue(actionName, out ActionState s) && (s.held || s.pressFrame == Time.frameCount);
        }

        /// <summary>Always false: no controller is connected.</summary>
        public bool IsCurrentInputSource(string actionName, ControllerType controllerType)
        {
            return false;
        }

        /// <summary>Stand-in method: presses the action; GetButtonDown reports it during the next frame only.</summary>
        public void PressButton(string actionName)
        {
            ActionState s = State(actionName);
            if (s.held)
            {
                return;
            }
            s.held = true;
            s.pressFrame = Time.frameCount + 1;
        }

        /// <summary>Stand-in method: releases the action.</summary>
        public void ReleaseButton(string actionName)
        {
            State(actionName).held = false;
        }

        /// <summary>Stand-in method: releases every action.</summary>
        public void ClearInput()
        {
            actions.Clear();
        }

        private ActionState State(string actionName)
        {
            if (!actions.TryGetValue(actionName, out ActionState s))
            {
                s = new ActionState();
                actions[actionName] = s;
            }
            return s;
        }

        public class ControllerHelper
        {
            private static readonly List<Joystick> none = new List<Joystick>();

            /// <summary>Always 0: no joystick is connected.</summary>
            public int joystickCount => 0;
            public IList<Joystick> Joysticks => none.AsReadOnly();
        }
    }
}
