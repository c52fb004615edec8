// Stand-in for Rewired's Joystick: only its name is read; none is ever connected.
namespace Rewired
{
    public class Joystick
    {
        public string name { get; set; }

        public Joystick(string name)
        {
            this.name = name;
        }
    }
}
