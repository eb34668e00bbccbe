/*
 * Supplies statistics for a character from RPGAgent.Database.Characters. It extends the inherited
 * equipment slot, item type and skill type tallies with the entries listed on the character at
 * Index.
 */
using BELTEZA.Game.RPGCore.Agents;
using BELTEZA.Game.RPGCore.Models.Characters;
using BELTEZA.Game.Shared.Extensions;
using BELTEZA.Game.Shared.Models;
using System.Collections.Generic;

namespace BELTEZA.Game.RPGCore.Models.Statistics.Providers
{
    public class CharacterStatisticsProvider : ReferenceStatisticsProvider<Character>
    {
        protected override bool IncludeAllStatistics => true;
        protected override BulkObservableCollection<Character> ReferenceCollection => RPGAgent.Database.Characters.Items;
        protected override Dictionary<int, int> CacheEquipmentSlots()
        {
            Dictionary<int, int> slots = base.CacheEquipmentSlots();
            // When the lookup gives null, the base tally is returned unchanged. Otherwise each
            // listed slot id adds 1 to its count, so a slot listed twice ends with a count of 2
            // more than the base.
            Character reference = RPGAgent.Database.Characters.GetValueAtIndexOrDefault(Index);
            reference?.EquipmentSlots.ForEach(i =>
                slots.AddOrIncrement(i, 1));
            return slots;
        }

        protected override Dictionary<int, int> CacheItemTypes()
        {
            Dictionary<int,int> types = base.CacheItemTypes();
            Character reference = RPGAgent.Database.Characters.GetValueAtIndexOrDefault(Index);
            reference?.ItemTypes.ForEach(i =>
                types.AddOrIncrement(i, 1));
            return types;
        }

        protected override Dictionary<int, int> CacheSkillTypes()
        {
            Dictionary<int, int> types = base.CacheSkillTypes();
            Character reference = RPGAgent.Database.Characters.GetValueAtIndexOrDefault(Index);
            reference?.SkillTypes.ForEach(i =>
                types.AddOrIncrement(i, 1));
            return types;
        }
    }
}
