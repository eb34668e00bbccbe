/*
 * Extends an embedded scene with a single Setup call taking a UserInterface and a bool array of
 * control visibility.
 */
using BELTEZA.Game.Shared.Core;
using BELTEZA.Game.Shared.Models.UserInterfaces;

namespace BELTEZA.Game.Shared.Models.Scenes.Embedded
{
    public interface ISceneUserInterface : ISceneEmbedded, ICoreInterface
    {
        #region Instance Methods
        void Setup(UserInterface userInterface, bool[] controlVisibility);
        #endregion
    }
}
