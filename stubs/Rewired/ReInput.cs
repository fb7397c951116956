// Stand-in for Rewired (Rewired.ReInput): the static entry of the input system, made ready by
// InputManager.Awake; joysticks come and go through StandIn.Device. Plain, headless; see README.
using System;
using System.Collections.Generic;

namespace Rewired
{
    public static class ReInput
    {
        internal static InputManager manager;

        public static bool isReady => manager != null;
        public static PlayerHelper players { get; private set; }
        public static ControllerHelper controllers { get; } = new ControllerHelper();

        public static event Action<ControllerStatusChangedEventArgs> ControllerConnectedEvent;
        public static event Action<ControllerStatusChangedEventArgs> ControllerDisconnectedEvent;

        /// <summary>
        /// New players from the manager's data; player 0 owns the keyboard. Joysticks that are
        /// plugged in stay connected but belong to nobody.
        /// </summary>
        internal static void Initialize(InputManager inputManager)
        {
            manager = inputManager;
            players = new PlayerHelper(inputManager);
        }

        internal static void RaiseConnected(Controller controller)
        {
            ControllerConnectedEvent?.Invoke(new ControllerStatusChangedEventArgs(controller));
        }

        internal static void RaiseDisconnected(Controller controller)
        {
            ControllerDisconnectedEvent?.Invoke(new ControllerStatusChangedEventArgs(controller));
        }

        public sealed class PlayerHelper
        {
            readonly List<Player> list = new List<Player>();

            internal PlayerHelper(InputManager data)
            {
                for (int i = 0; i < data.playerCount; i++)
                {
                    list.Add(new Player(i, data));
                }
                list[0].controllers.AddController(controllers.keyboard, false);
            }

            public IList<Player> Players => list.AsReadOnly();

            public Player GetPlayer(int playerId)
            {
                return list[playerId];
            }
        }

        public sealed class ControllerHelper
        {
            readonly List<Joystick> joysticks = new List<Joystick>();
            int nextJoystickId;

            internal readonly Keyboard keyboard = new Keyboard();

            internal ControllerHelper() { }

            public IList<Joystick> Joysticks => joysticks.AsReadOnly();

            public int joystickCount => joysticks.Count;

            public bool IsJoystickAssigned(Joystick joystick)
            {
                if (players == null)
                {
                    return false;
                }
                foreach (Player p in players.Players)
                {
                    if (p.controllers.Joysticks.Contains(joystick))
                    {
                        return true;
                    }
                }
                return false;
            }

            public Joystick GetJoystick(int joystickId)
            {
                return joysticks.Find(j => j.id == joystickId);
            }

            internal int Connect()
            {
                // A new joystick goes to no player here; Rewired can assign it to a player on
                // connect, by its auto-assign settings.
                var joystick = new Joystick(nextJoystickId++);
                joysticks.Add(joystick);
                RaiseConnected(joystick);
                return joystick.id;
            }

            internal void Disconnect(int joystickId)
            {
                Joystick joystick = GetJoystick(joystickId);
                if (joystick == null)
                {
                    return;
                }
                joysticks.Remove(joystick);
                if (players != null)
                {
                    foreach (Player p in players.Players)
                    {
                        p.controllers.Remove(joystick);
                    }
                }
                RaiseDisconnected(joystick);
            }
        }
    }
}
