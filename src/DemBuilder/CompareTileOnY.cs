/*
 * Orders tiles by their Y coordinate, for use with list sorting. It covers editor TileModels by Y
 * and generator GeneratorTiles by IndexPos.y. Each comparer returns -1, 0 or 1, and can be built
 * inverted to sort the other way.
 */
using System.Collections.Generic;

namespace DemBuilder
{
    public class CompareTileOnY : IComparer<TileModel>
    {
        /// <summary>
        /// When true, the sign of every result is flipped, so larger Y sorts first.
        /// </summary>
        bool Inverse;
        public CompareTileOnY() : this(false)
        {

        }
        public CompareTileOnY(bool inverse)
        {
            Inverse = inverse;
        }

        public int Compare(TileModel t1, TileModel t2)
        {
            var result = 0;

            var x = t1.Y;
            var y = t2.Y;

            if (x > y)
            {
                result = 1;
            }
            else if (x < y)
            {
                result = -1;
            }
            else
            {
                result = 0;
            }
            // Example: Y of 3 against Y of 1 gives 1. With Inverse set, this becomes -1, which
            // places the tile with Y 3 first.
            result = result * (Inverse ? -1 : 1);
            return result;
        }
    }

    public class CompareGenTileOnY : IComparer<GeneratorTile>
    {
        bool Inverse;
        public CompareGenTileOnY() : this(false)
        {

        }
        public CompareGenTileOnY(bool inverse)
        {
            Inverse = inverse;
        }

        public int Compare(GeneratorTile t1, GeneratorTile t2)
        {
            var result = 0;

            var x = t1.IndexPos.y;
            var y = t2.IndexPos.y;

            if (x > y)
            {
                result = 1;
            }
            else if (x < y)
            {
                result = -1;
            }
            else
            {
                result = 0;
            }
            // This is the same flip as in the TileModel comparer; equal y values stay 0 either
            // way.
            result = result * (Inverse ? -1 : 1);
            return result;
        }
    }
}
