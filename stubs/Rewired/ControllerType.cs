// Stand-in for Rewired's ControllerType enum: the kinds of controller the game's scripts compare against.
namespace Rewired
{
    public enum ControllerType
    {
        Keyboard,
        Joystick,
    }
}
