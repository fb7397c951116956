// Stand-in for Rewired (Rewired.Player): reads the actions of StandIn.Device (the keyboard) through
// the player's enabled maps. Plain, headless; see README.
using System.Collections.Generic;
using System.Linq;
using StandIn;

namespace Rewired
{
    public sealed class Player
    {
        readonly InputManager data;

        internal Player(int id, InputManager data)
        {
            this.id = id;
            this.data = data;
            controllers = new ControllerHelper(this);
        }

        public int id { get; }
        public ControllerHelper controllers { get; }

        public bool GetButtonDown(string actionName)
        {
            return Reads(actionName) && Device.IsDown(actionName);
        }

        public bool GetButton(string actionName)
        {
            return Reads(actionName) && Device.IsHeld(actionName);
        }

        public float GetAxis(string actionName)
        {
            return Reads(actionName) ? Device.Axis(actionName) : 0f;
        }

        /// <summary>
        /// Only the keyboard gives input; it reaches the player through the keyboard map of the
        /// action's category ("UI" for the manager's uiActions, else "Default") while that map is
        /// enabled. An action the manager does not know logs an error.
        /// </summary>
        bool Reads(string actionName)
        {
            if (!data.actions.Contains(actionName))
            {
                UnityEngine.Debug.LogError("Rewired: The Action \"" + actionName + "\" does not exist.");
                return false;
            }
            string category = data.uiActions.Contains(actionName) ? ControllerHelper.MapHelper.UI : ControllerHelper.MapHelper.Default;
            return controllers.hasKeyboard && controllers.maps.IsEnabled(ControllerType.Keyboard, category);
        }

        public sealed class ControllerHelper
        {
            readonly Player player;
            readonly List<Controller> list = new List<Controller>();

            internal ControllerHelper(Player player)
            {
                this.player = player;
                maps = new MapHelper();
            }

            public MapHelper maps { get; }

            public IList<Joystick> Joysticks => list.OfType<Joystick>().ToList().AsReadOnly();

            public int joystickCount => list.OfType<Joystick>().Count();

            internal bool hasKeyboard => list.OfType<Keyboard>().Any();

            public void AddController(Controller controller, bool removeFromOtherPlayers)
            {
                if (removeFromOtherPlayers)
                {
                    foreach (Player p in ReInput.players.Players)
                    {
                        if (p != player)
                        {
                            p.controllers.Remove(controller);
                        }
                    }
                }
                if (!list.Contains(controller))
                {
                    list.Add(controller);
                }
            }

            internal void Remove(Controller controller)
            {
                list.Remove(controller);
            }

            /// <summary>
            /// One map per controller type and category; every player starts with its default
            /// keyboard and joystick maps loaded and enabled.
            /// </summary>
            public sealed class MapHelper
            {
                internal const string Default = "Default";
                internal const string UI = "UI";

                sealed class Map
                {
                    public ControllerType controllerType;
                    public string categoryName;
                    public bool enabled;
                }

                readonly List<Map> maps = new List<Map>();

                internal MapHelper()
                {
                    LoadDefaultMaps(ControllerType.Keyboard);
                    LoadDefaultMaps(ControllerType.Joystick);
                }

                /// <summary>
                /// Replaces the maps of that controller type with its defaults, all enabled.
                /// </summary>
                public void LoadDefaultMaps(ControllerType controllerType)
                {
                    maps.RemoveAll(m => m.controllerType == controllerType);
                    foreach (string category in new[] { Default, UI })
                    {
                        maps.Add(new Map { controllerType = controllerType, categoryName = category, enabled = true });
                    }
                }

                public void SetMapsEnabled(bool state, string categoryName)
                {
                    foreach (Map m in maps)
                    {
                        if (m.categoryName == categoryName)
                        {
                            m.enabled = state;
                        }
                    }
                }

                internal bool IsEnabled(ControllerType controllerType, string categoryName)
                {
                    return maps.Any(m => m.controllerType == controllerType && m.categoryName == categoryName && m.enabled);
                }
            }
        }
    }
}
