// Stand-in for the keyboard/pad behind Rewired: the host's input script and the tests set action
// values here; Rewired.Player reads them through its maps. Frames are UnityEngine.Time.frameCount.
using System;
using System.Collections.Generic;
using Rewired;
using UnityEngine;

namespace StandIn
{
    public static class Device
    {
        /// <summary>The action is down from frame <c>down</c> until frame <c>up</c> (exclusive).</summary>
        sealed class State
        {
            public int down = int.MaxValue;
            public int up = int.MaxValue;
            public float value;
        }

        static readonly Dictionary<string, State> states = new Dictionary<string, State>();

        static int next => Time.frameCount + 1;

        /// <summary>Button down during the next frame only, up the frame after.</summary>
        public static void Press(string action)
        {
            State s = Get(action);
            s.down = next;
            s.up = next + 1;
            s.value = 1f;
        }

        /// <summary>Held from the next frame until released; a new value for an action that is
        /// already held changes only the value.</summary>
        public static void Hold(string action, float value = 1f)
        {
            State s = Get(action);
            if (!(s.down <= next && next < s.up))
            {
                s.down = next;
            }
            s.up = int.MaxValue;
            s.value = value;
        }

        /// <summary>Up from the next frame on (an action held but not yet down is down for one
        /// frame).</summary>
        public static void Release(string action)
        {
            State s = Get(action);
            if (s.down != int.MaxValue && s.up == int.MaxValue)
            {
                s.up = Math.Max(next, s.down + 1);
            }
        }

        /// <summary>Plugs in a new joystick (raises ReInput.ControllerConnectedEvent); returns its id.</summary>
        public static int ConnectJoystick()
        {
            return ReInput.controllers.Connect();
        }

        /// <summary>Unplugs the joystick: its player loses it, then ReInput.ControllerDisconnectedEvent.</summary>
        public static void DisconnectJoystick(int id)
        {
            ReInput.controllers.Disconnect(id);
        }

        /// <summary>Everything released (StandIn.Engine.Reset: frames start again at 0).</summary>
        internal static void Clear()
        {
            states.Clear();
        }

        internal static bool IsHeld(string action)
        {
            State s = Get(action);
            return s.down <= Time.frameCount && Time.frameCount < s.up;
        }

        internal static bool IsDown(string action)
        {
            return Get(action).down == Time.frameCount;
        }

        internal static float Axis(string action)
        {
            return IsHeld(action) ? Get(action).value : 0f;
        }

        static State Get(string action)
        {
            if (!states.TryGetValue(action, out State s))
            {
                s = new State();
                states[action] = s;
            }
            return s;
        }
    }
}
