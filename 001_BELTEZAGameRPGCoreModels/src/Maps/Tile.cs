using BELTEZA.Game.Shared.Models.Natives;

namespace BELTEZA.Game.RPGCore.Models.Maps
{
    /// <summary>
    /// One cell of a map layer, drawn as four quarter components, each taken from a cell of a
    /// tileset slot image.
    /// </summary>
    public class Tile
    {
        #region Constants

        /// <summary>
        /// The pixel size of a whole tile.
        /// </summary>
        public const int Dimension = 48;

        /// <summary>
        /// The pixel size of a tile component; tile components are half tiles.
        /// </summary>
        public const int ComponentDimension = Dimension / 2;

        #endregion

        #region Properties

        /// <summary>
        /// Gets or sets the height of the tile above its layer's base height, in tiles.
        /// </summary>
        public float Height { get; set; }

        /// <summary>
        /// Gets whether the tile has nothing to draw or query: every quarter has a negative source.
        /// </summary>
        [Newtonsoft.Json.JsonIgnore]
        [System.Text.Json.Serialization.JsonIgnore]
        public bool IsEmpty => NorthwestSource < 0 && NortheastSource < 0 && SouthwestSource < 0 && SoutheastSource < 0;

        /// <summary>
        /// Gets or sets the cell of the northeast component inside its tileset slot image.
        /// </summary>
        public Point2D Northeast { get; set; }

        /// <summary>
        /// Gets or sets the tileset slot index of the northeast component; negative means empty.
        /// </summary>
        public int NortheastSource { get; set; } = -1;

        /// <summary>
        /// Gets or sets the cell of the northwest component inside its tileset slot image.
        /// </summary>
        public Point2D Northwest { get; set; }

        /// <summary>
        /// Gets or sets the tileset slot index of the northwest component; negative means empty.
        /// </summary>
        public int NorthwestSource { get; set; } = -1;

        /// <summary>
        /// Gets or sets the region number of the tile; 0 means none.
        /// </summary>
        public int Region { get; set; }

        /// <summary>
        /// Gets or sets the shape of the tile as an index into <see cref="TileShape"/>; 0 means none.
        /// </summary>
        public int Shape { get; set; }

        /// <summary>
        /// Gets or sets the cell of the southeast component inside its tileset slot image.
        /// </summary>
        public Point2D Southeast { get; set; }

        /// <summary>
        /// Gets or sets the tileset slot index of the southeast component; negative means empty.
        /// </summary>
        public int SoutheastSource { get; set; } = -1;

        /// <summary>
        /// Gets or sets the cell of the southwest component inside its tileset slot image.
        /// </summary>
        public Point2D Southwest { get; set; }

        /// <summary>
        /// Gets or sets the tileset slot index of the southwest component; negative means empty.
        /// </summary>
        public int SouthwestSource { get; set; } = -1;

        #endregion

        #region Methods

        /// <summary>
        /// Calculates the world height of the tile on a layer.
        /// </summary>
        /// <param name="tileset">The tileset of the map; it may be null.</param>
        /// <param name="layerBaseHeight">The base height of the layer holding the tile.</param>
        /// <returns>The layer's base height plus the tile's own height.</returns>
        public float CalculateHeight(Tileset tileset, float layerBaseHeight) => layerBaseHeight + Height;

        /// <summary>
        /// Creates an independent copy of the tile.
        /// </summary>
        /// <returns>The copy.</returns>
        public Tile Duplicate() => (Tile)MemberwiseClone(); // Every member is a value, so a shallow copy is a deep one.

        #endregion
    }
}
