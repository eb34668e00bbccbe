using BELTEZA.Game.RPGCore.Models.Actors;
using BELTEZA.Game.Shared.Core;
using System.Linq;

namespace BELTEZA.Game.RPGCore.Agents.Equipments
{
    /// <summary>
    /// Equipment manager that moves equipment between heroes and the party inventory. Equip takes
    /// an equipment slot while Remove takes an equipment link, so the two calls are not symmetric.
    /// </summary>
    public interface IEquipmentManager : ICoreInterface
    {
        /// <summary>
        /// Equips the specified equipment slot to the hero from inventory.
        /// </summary>
        /// <param name="hero">The hero to equip assign.</param>
        /// <param name="equipmentSlot">The slot containing the equipment to assign to the specified hero.</param>
        /// <returns><c>true</c> if the equipment could be equipped, <c>false</c> otherwise.</returns>
        bool Equip(IHero hero, Models.Items.EquipmentSlot equipmentSlot);

        /// <summary>
        /// Removes the specified equipment from the hero and updates inventory.
        /// </summary>
        /// <param name="hero">The hero to remove equipment from.</param>
        /// <param name="equipmentLink">The equipment link to remove equipment from.</param>
        /// <returns><c>true</c> if the equipment at the specified link could be removed, <c>false</c> otherwise.</returns>
        bool Remove(IHero hero, Models.Items.EquipmentLink equipmentLink);
    }
}
