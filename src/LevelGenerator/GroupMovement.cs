/*
 * Describes how a new group approaches the layout: where it starts and the unit step it takes each
 * move. A group from Left or Right starts 20 cells out on the x axis and steps toward zero, with a
 * random y in −10..10. Up and Down do the same on the y axis. Missed reports when the group has
 * travelled past the threshold on the opposite side, after which ResetStartPosition draws a fresh
 * start.
 */
using UnityEngine;
namespace LevelGenerator { 
    
    internal class GroupMovement
    {
        public int X;
        public int Y;
        public Vector2 Vector;
        public Enums.Direction FromDirection;

        private int randomRangeMin = -10;
        private int randomRangeMax = 10;
        private int positiveStartPosition = 20;
        private int missedThreshold = 20; //Limit that is used to see if the object has missplaced the group. Should be at least positiveStartPosition but can be lower if we want it to count it as missed even when not colliding somewhere

        public GroupMovement(Enums.Direction direction)
        {
            FromDirection = direction;
            ResetStartPosition();
        }

        /// <summary>
        /// Example: Right gives X = 20, step (−1, 0) and a random Y; Left gives X = −20 and step
        /// (1, 0).
        /// </summary>
        public void ResetStartPosition()
        {
            if (FromDirection == Enums.Direction.Left || FromDirection == Enums.Direction.Right)
            {
                X = FromDirection == Enums.Direction.Right ? positiveStartPosition : -positiveStartPosition;
                Vector = new Vector2(FromDirection == Enums.Direction.Right ? -1 : 1, 0);

                Y = GetRandomStartValue();
            }

            else if (FromDirection == Enums.Direction.Up || FromDirection == Enums.Direction.Down)
            {
                X = GetRandomStartValue();

                Y = FromDirection == Enums.Direction.Up ? positiveStartPosition : -positiveStartPosition;
                Vector = new Vector2(0, FromDirection == Enums.Direction.Up ? -1 : 1);
            }
        }

        /// <summary>
        /// A group from Right starts at x 20 and moves down in x, so it has missed once x drops
        /// below −20; each side is tested only along its own travel axis.
        /// </summary>
        internal bool Missed(Vector3 position)
        {
            if ((FromDirection == Enums.Direction.Left && position.x > missedThreshold) ||
                (FromDirection == Enums.Direction.Right && position.x < -missedThreshold) ||
                (FromDirection == Enums.Direction.Up && position.y < -missedThreshold) ||
                (FromDirection == Enums.Direction.Down && position.y > missedThreshold))
            {
                return true;
            }
            return false;
        }

        private int GetRandomStartValue()
        {
            // Unity's integer Range excludes the maximum, hence the +1 so that 10 can be drawn.
            return Random.Range(randomRangeMin, randomRangeMax + 1);
        }
    }
}
