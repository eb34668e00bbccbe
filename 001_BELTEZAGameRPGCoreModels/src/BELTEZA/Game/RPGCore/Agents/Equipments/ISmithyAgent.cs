/*
 * Forging and upgrading contract: a forgeable selection and an upgrade realization are held as
 * settable state, with methods to list forgeable candidates, forge, upgrade and realize costs.
 */
using BELTEZA.Game.Shared.Core;
using System.Collections.Generic;

namespace BELTEZA.Game.RPGCore.Agents.Equipments
{
    public interface ISmithyAgent : ICoreInterface
    {
        Models.ForgeableItemSelection ForgeableItemSelection { get; set; }
        Models.Upgrades.UpgradeRealization UpgradeRealization { get; set; }

        bool Forge();

        bool ForgeEquipment(Models.Items.Equipment originalEquipment);

        void RealizeCosts();

        List<Models.ForgeableItemSelection> RetrieveForgeableEquipment();

        bool Upgrade(Models.Items.Equipment originalEquipment);
    }
}
