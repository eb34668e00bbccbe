using BELTEZA.Game.Shared.Models;
using BELTEZA.Game.Shared.Models.Natives;
using System.Collections.Generic;

namespace BELTEZA.Game.RPGCore.Models.Maps
{
    /// <summary>
    /// A map: its size, tile layers, lighting defaults and the objects placed on it.
    /// </summary>
    public class Map : Observable
    {
        #region Fields

        private Color ambientLightColor = Color.White;
        private MapLayer baseLayer = new MapLayer();
        private List<Vector3D> battleFocalPoints = new List<Vector3D>();
        private Color directionalLightColor = Color.White;
        private Vector3D directionalLightDirection = new Vector3D(0f, -1f, 0f);
        private List<DoodadReference> doodads = new List<DoodadReference>();
        private List<EncounterRegion> encounters = new List<EncounterRegion>();
        private List<RPGEntity> entities = new List<RPGEntity>();
        private List<EntityReference> entityReferences = new List<EntityReference>();
        private int height;
        private int id;
        private bool isLightingEnabled;
        private List<LightDefinition> lights = new List<LightDefinition>();
        private List<MapLayer> lowerLayers = new List<MapLayer>();
        private int tilesetIndex;
        private List<MapLayer> upperLayers = new List<MapLayer>();
        private List<VehicleConfiguration> vehicleConfigurations = new List<VehicleConfiguration>();
        private int width;
        private bool wrapHorizontal;
        private bool wrapVertical;

        #endregion

        #region Properties

        /// <summary>
        /// Gets or sets the ambient light colour the map starts with.
        /// </summary>
        public Color AmbientLightColor
        {
            get => ambientLightColor;
            set => UpdateProperty(ref ambientLightColor, value);
        }

        /// <summary>
        /// Gets or sets the base layer, addressed as layer 0.
        /// </summary>
        public MapLayer BaseLayer
        {
            get => baseLayer;
            set => UpdateProperty(ref baseLayer, value);
        }

        /// <summary>
        /// Gets or sets the points that battles started on this map can focus on.
        /// </summary>
        public List<Vector3D> BattleFocalPoints
        {
            get => battleFocalPoints;
            set => UpdateProperty(ref battleFocalPoints, value);
        }

        /// <summary>
        /// Gets or sets the directional light colour the map starts with.
        /// </summary>
        public Color DirectionalLightColor
        {
            get => directionalLightColor;
            set => UpdateProperty(ref directionalLightColor, value);
        }

        /// <summary>
        /// Gets or sets the directional light direction the map starts with; (0, -1, 0) points
        /// straight down.
        /// </summary>
        public Vector3D DirectionalLightDirection
        {
            get => directionalLightDirection;
            set => UpdateProperty(ref directionalLightDirection, value);
        }

        /// <summary>
        /// Gets or sets the doodads placed on the map.
        /// </summary>
        public List<DoodadReference> Doodads
        {
            get => doodads;
            set => UpdateProperty(ref doodads, value);
        }

        /// <summary>
        /// Gets or sets the regions where walking counts towards encounters.
        /// </summary>
        public List<EncounterRegion> Encounters
        {
            get => encounters;
            set => UpdateProperty(ref encounters, value);
        }

        /// <summary>
        /// Gets or sets the entities defined on the map.
        /// </summary>
        public List<RPGEntity> Entities
        {
            get => entities;
            set => UpdateProperty(ref entities, value);
        }

        /// <summary>
        /// Gets or sets the placements of database entities on the map.
        /// </summary>
        public List<EntityReference> EntityReferences
        {
            get => entityReferences;
            set => UpdateProperty(ref entityReferences, value);
        }

        /// <summary>
        /// Gets or sets the size of the map along Z, in tiles.
        /// </summary>
        public int Height
        {
            get => height;
            set => UpdateProperty(ref height, value);
        }

        /// <summary>
        /// Gets or sets the identifier of the map.
        /// </summary>
        public int ID
        {
            get => id;
            set => UpdateProperty(ref id, value);
        }

        /// <summary>
        /// Gets or sets whether the map starts with lighting enabled.
        /// </summary>
        public bool IsLightingEnabled
        {
            get => isLightingEnabled;
            set => UpdateProperty(ref isLightingEnabled, value);
        }

        /// <summary>
        /// Gets every layer in draw order from bottom to top: the lower layers, the base layer,
        /// then the upper layers.
        /// </summary>
        [Newtonsoft.Json.JsonIgnore]
        [System.Text.Json.Serialization.JsonIgnore]
        public List<MapLayer> Layers
        {
            get
            {
                var layers = new List<MapLayer>(lowerLayers.Count + 1 + upperLayers.Count);
                layers.AddRange(lowerLayers);
                layers.Add(baseLayer);
                layers.AddRange(upperLayers);
                return layers;
            }
        }

        /// <summary>
        /// Gets or sets the light sources placed on the map.
        /// </summary>
        public List<LightDefinition> Lights
        {
            get => lights;
            set => UpdateProperty(ref lights, value);
        }

        /// <summary>
        /// Gets or sets the layers below the base layer, from the bottom up: the last one is
        /// layer -1.
        /// </summary>
        public List<MapLayer> LowerLayers
        {
            get => lowerLayers;
            set => UpdateProperty(ref lowerLayers, value);
        }

        /// <summary>
        /// Gets or sets the index of the map's tileset in the database.
        /// </summary>
        public int TilesetIndex
        {
            get => tilesetIndex;
            set => UpdateProperty(ref tilesetIndex, value);
        }

        /// <summary>
        /// Gets or sets the layers above the base layer, from the bottom up: the first one is
        /// layer 1.
        /// </summary>
        public List<MapLayer> UpperLayers
        {
            get => upperLayers;
            set => UpdateProperty(ref upperLayers, value);
        }

        /// <summary>
        /// Gets or sets the vehicles placed on the map.
        /// </summary>
        public List<VehicleConfiguration> VehicleConfigurations
        {
            get => vehicleConfigurations;
            set => UpdateProperty(ref vehicleConfigurations, value);
        }

        /// <summary>
        /// Gets or sets the size of the map along X, in tiles.
        /// </summary>
        public int Width
        {
            get => width;
            set => UpdateProperty(ref width, value);
        }

        /// <summary>
        /// Gets or sets whether the map wraps around along X.
        /// </summary>
        public bool WrapHorizontal
        {
            get => wrapHorizontal;
            set => UpdateProperty(ref wrapHorizontal, value);
        }

        /// <summary>
        /// Gets or sets whether the map wraps around along Z.
        /// </summary>
        public bool WrapVertical
        {
            get => wrapVertical;
            set => UpdateProperty(ref wrapVertical, value);
        }

        #endregion
    }
}
