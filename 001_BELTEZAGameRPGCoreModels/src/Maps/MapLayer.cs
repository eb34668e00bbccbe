using BELTEZA.Game.Shared.Models;
using BELTEZA.Game.Shared.Models.Natives;
using System;

namespace BELTEZA.Game.RPGCore.Models.Maps
{
    /// <summary>
    /// One layer of tiles of a map, stored as rows along Z of cells along X.
    /// </summary>
    public class MapLayer : Observable
    {
        #region Fields

        private float baseHeight;
        private Color colorMask = Color.White;
        private bool isHidden;
        private bool isLocked;
        private bool isParallax;
        private float opacity = 1f;
        private CharacterModel parallaxSource;
        private Tile[][] tiles = Array.Empty<Tile[]>();

        #endregion

        #region Constructors

        /// <summary>
        /// Creates a layer with no cells.
        /// </summary>
        public MapLayer()
        {
        }

        /// <summary>
        /// Creates a layer of the given size with an empty tile in every cell.
        /// </summary>
        /// <param name="width">The number of cells along X.</param>
        /// <param name="height">The number of cells along Z.</param>
        public MapLayer(int width, int height)
        {
            tiles = new Tile[height][];
            for (var z = 0; z < height; z++)
            {
                tiles[z] = new Tile[width];
                for (var x = 0; x < width; x++)
                {
                    tiles[z][x] = new Tile();
                }
            }
        }

        #endregion

        #region Properties

        /// <summary>
        /// Gets or sets the height offset of the layer.
        /// </summary>
        public float BaseHeight
        {
            get => baseHeight;
            set => UpdateProperty(ref baseHeight, value);
        }

        /// <summary>
        /// Gets or sets the colour mask applied when the layer is drawn as a parallax image.
        /// </summary>
        public Color ColorMask
        {
            get => colorMask;
            set => UpdateProperty(ref colorMask, value);
        }

        /// <summary>
        /// Gets the number of cells along Z.
        /// </summary>
        [Newtonsoft.Json.JsonIgnore]
        [System.Text.Json.Serialization.JsonIgnore]
        public int Height => tiles.Length;

        /// <summary>
        /// Gets or sets whether the layer is not drawn.
        /// </summary>
        public bool IsHidden
        {
            get => isHidden;
            set => UpdateProperty(ref isHidden, value);
        }

        /// <summary>
        /// Gets or sets whether the editor shows the stored tiles and ignores pending edits.
        /// </summary>
        public bool IsLocked
        {
            get => isLocked;
            set => UpdateProperty(ref isLocked, value);
        }

        /// <summary>
        /// Gets or sets whether the layer is drawn as a parallax image instead of tiles.
        /// </summary>
        public bool IsParallax
        {
            get => isParallax;
            set => UpdateProperty(ref isParallax, value);
        }

        /// <summary>
        /// Gets or sets the opacity of the layer, from 0 to 1.
        /// </summary>
        public float Opacity
        {
            get => opacity;
            set => UpdateProperty(ref opacity, value);
        }

        /// <summary>
        /// Gets or sets the image drawn when the layer is a parallax layer.
        /// </summary>
        public CharacterModel ParallaxSource
        {
            get => parallaxSource;
            set => UpdateProperty(ref parallaxSource, value);
        }

        /// <summary>
        /// Gets or sets the cells, indexed [z][x]; every row has the same length.
        /// </summary>
        public Tile[][] Tiles
        {
            get => tiles;
            set => UpdateProperty(ref tiles, value);
        }

        /// <summary>
        /// Gets the number of cells along X.
        /// </summary>
        [Newtonsoft.Json.JsonIgnore]
        [System.Text.Json.Serialization.JsonIgnore]
        public int Width => tiles.Length > 0 ? tiles[0].Length : 0;

        #endregion

        #region Methods

        /// <summary>
        /// Gets the tile stored at a cell.
        /// </summary>
        /// <param name="x">The X coordinate.</param>
        /// <param name="z">The Z coordinate.</param>
        /// <returns>The stored tile, or null outside the layer or where no tile is stored.</returns>
        public Tile Get(int x, int z)
        {
            if (z < 0 || z >= tiles.Length || x < 0 || x >= tiles[z].Length)
            {
                return null;
            }

            return tiles[z][x];
        }

        /// <summary>
        /// Gets the tile stored at a cell, with the coordinates wrapped around the layer's size.
        /// For example, on a layer 10 wide, X 12 reads X 2 and X -1 reads X 9.
        /// </summary>
        /// <param name="x">The X coordinate.</param>
        /// <param name="z">The Z coordinate.</param>
        /// <returns>The stored tile, or null when the layer has no cells or none is stored.</returns>
        public Tile GetWrapped(int x, int z)
        {
            var width = Width;
            var height = Height;
            if (width == 0 || height == 0)
            {
                return null;
            }

            return Get((x % width + width) % width, (z % height + height) % height);
        }

        /// <summary>
        /// Stores a tile at a cell. A cell outside the layer is left alone.
        /// </summary>
        /// <param name="x">The X coordinate.</param>
        /// <param name="z">The Z coordinate.</param>
        /// <param name="tile">The tile to store.</param>
        public void Set(int x, int z, Tile tile)
        {
            if (z < 0 || z >= tiles.Length || x < 0 || x >= tiles[z].Length)
            {
                return;
            }

            tiles[z][x] = tile;
        }

        #endregion
    }
}
