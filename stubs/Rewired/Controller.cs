// Stand-in for Rewired (Rewired.Controller, Joystick, Keyboard, ControllerType,
// ControllerStatusChangedEventArgs): the devices a player can own. Plain, headless; see README.

namespace Rewired
{
    public enum ControllerType
    {
        Keyboard = 0,
        Mouse = 1,
        Joystick = 2,
        Custom = 20
    }

    public abstract class Controller
    {
        internal Controller(int id, ControllerType type)
        {
            this.id = id;
            this.type = type;
        }

        public int id { get; }
        public ControllerType type { get; }
    }

    public sealed class Joystick : Controller
    {
        internal Joystick(int id) : base(id, ControllerType.Joystick) { }
    }

    public sealed class Keyboard : Controller
    {
        internal Keyboard() : base(0, ControllerType.Keyboard) { }
    }

    public sealed class ControllerStatusChangedEventArgs
    {
        internal ControllerStatusChangedEventArgs(Controller controller)
        {
            controllerId = controller.id;
            controllerType = controller.type;
        }

        public int controllerId { get; }
        public ControllerType controllerType { get; }
    }
}
