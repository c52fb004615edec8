/*
 * A tile carrying a validation outcome, which the parameterless constructor starts at Valid.
 */
namespace DemBuilder
{
    public class ValidationTile : TileModel
    {
        public ValidationEnum Validation { get; set; }

        public ValidationTile()
        {
            Validation = ValidationEnum.Valid;
        }

        public ValidationTile(TileModel tile, ValidationEnum validation)
        {
        }
    }
}
