/*
 * Orders tiles by their X coordinate, for use with list sorting. It covers editor TileModels by X
 * and generator GeneratorTiles by IndexPos.x. Each comparer returns -1, 0 or 1, and can be built
 * inverted to sort the other way.
 */
using System.Collections.Generic;

namespace DemBuilder
{
    public class CompareTileOnX : IComparer<TileModel>
    {
        /// <summary>
        /// When true, the sign of every result is flipped, so larger X sorts first.
        /// </summary>
        bool Inverse;
        public CompareTileOnX() : this(false)
        {

        }
        public CompareTileOnX(bool inverse)
        {
            Inverse = inverse;
        }

        public int Compare(TileModel t1, TileModel t2)
        {
            var result = 0;

            var x = t1.X;
            var y = t2.X;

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
            // Example: X of 1 against X of 2 gives -1. With Inverse set, -1 * -1 = 1, which places
            // the tile with X 2 first.
            result = result * (Inverse ? -1 : 1);
            return result;
        }
    }
    public class CompareGenTileOnX : IComparer<GeneratorTile>
    {
        bool Inverse;
        public CompareGenTileOnX() : this(false)
        {

        }
        public CompareGenTileOnX(bool inverse)
        {
            Inverse = inverse;
        }

        public int Compare(GeneratorTile t1, GeneratorTile t2)
        {
            var result = 0;

            var x = t1.IndexPos.x;
            var y = t2.IndexPos.x;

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
            // This is the same flip as in the TileModel comparer; equal x values stay 0 either
            // way.
            result = result * (Inverse ? -1 : 1);
            return result;
        }
    }
}
