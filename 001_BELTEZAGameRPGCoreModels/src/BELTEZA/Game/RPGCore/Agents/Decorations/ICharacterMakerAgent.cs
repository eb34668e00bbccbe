/*
 * Contract for building a character from selectable parts: selections are appended or subtracted,
 * parts are stepped through forwards or backwards, and a hero appearance can be changed.
 */
using BELTEZA.Game.RPGCore.Models.Decorations;
using BELTEZA.Game.Shared.Core;

namespace BELTEZA.Game.RPGCore.Agents.Decorations
{
    public interface ICharacterMakerAgent : ICoreInterface
    {
        bool AppendPart(CharacterMakerSelection selection);

        bool ChangeHeroAppearance(HeroAppearance appearance);

        string DisplayNextPart();

        string DisplayPreviousPart();

        bool SubtractPart(CharacterMakerSelection selection);
    }
}
