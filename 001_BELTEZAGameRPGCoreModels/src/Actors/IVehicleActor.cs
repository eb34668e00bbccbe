using BELTEZA.Game.RPGCore.Models.DataManagement.States;
using BELTEZA.Game.RPGCore.Models.Maps;
using BELTEZA.Game.RPGCore.Models.Scripts;
using BELTEZA.Game.Shared.Models.Scripts;
using System.Collections.Generic;
using System.Linq;

namespace BELTEZA.Game.RPGCore.Models.Actors
{
    /// <summary>
    /// Represents a vehicle actor agent.
    /// </summary>
    public interface IVehicleActor : IActor, IScriptHandler
    {
        /// <summary>
        /// Represents whether or not the character riding this vehicle is visible.
        /// </summary>
        bool IsCharacterVisible { get; set; }

        /// <summary>
        /// The collection of passengers on board.
        /// </summary>
        IReadOnlyList<IActor> Passengers { get; set; }

        /// <summary>
        /// The vehicle of this vehicle actor.
        /// </summary>
        Vehicle Vehicle { get; }

        /// <summary>
        /// The embedded script handler of this vehicle.
        /// </summary>
        VehicleActorScriptHandler VehicleScriptHandler { get; }

        /// <summary>
        /// Whether or not the boarding conditions of this vehicle are met.
        /// </summary>
        bool AreBoardingConditionsMet();

        /// <summary>
        /// Whether or not the deboarding conditions of this vehicle are met.
        /// </summary>
        bool AreDeboardingConditionsMet();

        /// <summary>
        /// Allows a set of actors to board on this vehicle.
        /// </summary>
        /// <param name="actors">The collection of actors to board on.</param>
        void Board(IEnumerable<IActor> actors);

        /// <summary>
        /// Lets the passengers leave this vehicle.
        /// </summary>
        void Deboard();

        /// <summary>
        /// Sets up the vehicle actor with a given vehicle state.
        /// </summary>
        /// <param name="persistedVehicle">The state to load vehicle data from.</param>
        /// <param name="map">The map containing the vehicle.</param>
        void Setup(PersistedVehicle persistedVehicle, Map map);

        /// <summary>
        /// Sets up the vehicle actor with a given vehicle state.
        /// </summary>
        /// <param name="state">The vehicle state to load the data from.</param>
        void Setup(VehicleState state);

        /// <summary>
        /// Converts this vehicle actor instance to a <see cref="VehicleState"/>.
        /// </summary>
        /// <returns>The vehicle state representing this vehicle.</returns>
        VehicleState ToState();
    }
}
