namespace DemBuilder
{
    public class ValidationTile : TileModel
    {
        public ValidationEnum Validation { get; set; }

        public ValidationTile()
        {
            Validation = ValidationEnum.Valid;
        }

        /// <summary>
        /// Copies the tile, its ID included, and sets its validation.
        /// </summary>
        public ValidationTile(TileModel tile, ValidationEnum validation)
        {
            Type = tile.Type;
            Sign = tile.Sign;
            X = tile.X;
            Y = tile.Y;
            ID = tile.ID;
            Validation = validation;
        }
    }
}
