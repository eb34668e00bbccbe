/*
 * Empty abstract base for control effects, with only a protected parameterless constructor.
 */
namespace BELTEZA.Game.Shared.Models.Controls.Effects
{
    public abstract class BaseControlEffect
    {
        #region Constructor

        protected BaseControlEffect()
        { 
        }

        #endregion

        #region Methods

        #endregion
    }
}
