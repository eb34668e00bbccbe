using BELTEZA.Game.Shared.Core;
using BELTEZA.Game.Shared.Models.Resources;

namespace BELTEZA.Game.RPGCore.Agents.Decorations
{
    /// <summary>
    /// Sky manager agent controlling the sky tint, texture and vertical offset.
    /// </summary>
    public interface ISkyManager : ICoreInterface
    {
        /// <summary>
        /// Changes the color tint of the sky.
        /// </summary>
        /// <param name="red">The red tint value.</param>
        /// <param name="green">The green tint value.</param>
        /// <param name="blue">The blue tint value.</param>
        void ChangeSkyColorTint(float red, float green, float blue);

        /// <summary>
        /// Changes the sky's texture source.
        /// </summary>
        /// <param name="source">The path to the image source.</param>
        void ChangeSkyTexture(string source);

        /// <summary>
        /// Changes the vertical offset of the sky.
        /// </summary>
        /// <param name="value">The target vertical offset.</param>
        void ChangeSkyVerticalOffset(float value);

        /// <summary>
        /// Applies a Cyclone Color Script to each vertex of the skybox.
        /// </summary>
        void UpdateSkyColors();
    }
}
