using BELTEZA.Game.Shared.Agents;
using BELTEZA.Game.Shared.Models;
using BELTEZA.Game.Shared.Models.Natives;

namespace BELTEZA.Game.RPGCore.Models.Maps
{
    /// <summary>
    /// Places a vehicle of the vehicle database on a map or in the new game's starting vehicles.
    /// </summary>
    public class VehicleConfiguration : Observable, IPosition
    {
        private Vector3D position;
        /// <summary>
        /// -1 means no vehicle is selected.
        /// </summary>
        private int vehicle = -1;

        /// <summary>
        /// Gets or sets the position in tiles.
        /// </summary>
        public Vector3D Position
        {
            get => position;
            set => UpdateProperty(ref position, value);
        }

        /// <summary>
        /// Gets or sets the index into the vehicle database.
        /// </summary>
        public int Vehicle
        {
            get => vehicle;
            set => UpdateProperty(ref vehicle, value);
        }
    }
}
