/*
 * Gathers per-tile validation outcomes and reduces them to one level result: any tile whose
 * Validation is not Valid makes the result TileError, otherwise the separately set otherValidation
 * is reported.
 */
using System.Collections.Generic;

namespace DemBuilder
{
    public struct ValidateLevelResult
    {
        public LevelValidationEnum otherValidation { private get; set; }
        private List<ValidationTile> tiles;

        public List<ValidationTile> Tiles 
        {
            get
            {
                // A default struct has a null list, so the getter creates one on first use; an
                // empty list counts as no tile errors.
                tiles ??= new List<ValidationTile>();
                return tiles;
            }

            set
            {
                tiles = value;
            }
        }

        public LevelValidationEnum Validation
        {
            get
            {
                if (Tiles.Find(tile => tile.Validation != ValidationEnum.Valid) != null)
                {
                    return LevelValidationEnum.TileError;
                }
                else
                {
                    return otherValidation;
                }
            }
        }
    }
}
