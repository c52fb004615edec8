// Stand-in for Rewired's ReInput: gives the one player "Player"; no controller is connected.
using UnityEngine;

namespace Rewired
{
    public static class ReInput
    {
        /// <summary>The only player; its name is "Player".</summary>
        private static readonly Player player = new Player("Player");

        public static PlayerHelper players { get; } = new PlayerHelper();
        public static ControllerHelper controllers { get; } = new ControllerHelper();

        static ReInput()
        {
            Engine.Resetting += () => player.ClearInput();
        }

        public class PlayerHelper
        {
            /// <summary>The one player for "Player"; any other name gives null.</summary>
            public Player GetPlayer(string name)
            {
                return name == player.name ? player : null;
            }
        }

        public class ControllerHelper
        {
            /// <summary>Always Keyboard: no other controller is connected.</summary>
            public ControllerType GetLastActiveControllerType()
            {
                return ControllerType.Keyboard;
            }
        }
    }
}
