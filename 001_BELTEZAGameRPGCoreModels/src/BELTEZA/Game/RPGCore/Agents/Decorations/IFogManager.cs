using BELTEZA.Game.Shared.Core;
using BELTEZA.Game.Shared.Models.Natives;

namespace BELTEZA.Game.RPGCore.Agents.Decorations
{
    /// <summary>
    /// Fog manager agent. Every duration parameter in this contract is in microseconds, not
    /// milliseconds, so one second is passed as 1000000.
    /// </summary>
    public interface IFogManager : ICoreInterface
    {
        /// <summary>
        /// Changes the horizontal offset of the fog over time, used to fake fog movement over time.
        /// </summary>
        /// <param name="target">The offset to target.</param>
        /// <param name="duration">The total duration of the change, in microseconds.</param>
        void ChangeHorizontalOffset(int target, uint duration);

        /// <summary>
        /// Changes the Z clip distance of the fog.
        /// </summary>
        /// <param name="min">The minimum Z distance of the fog.</param>
        /// <param name="max">The maximum Z distance of the fog.</param>
        void ChangeZClip(float min, float max);

        /// <summary>
        /// Changes the color tint of the fog.
        /// </summary>
        /// <param name="r">The red channel, between 0 and 5020.</param>
        /// <param name="g">The green channel, between 0 and 5020.</param>
        /// <param name="b">The blue channel, between 0 and 5020.</param>
        void ChangeColorTint(float r, float g, float b);

        /// <summary>
        /// Changes the fog density.
        /// </summary>
        /// <param name="value">The new, tangent fog density value.</param>
        void ChangeDensity(float value);

        /// <summary>
        /// Calculates and returns the alpha value of a given position and color by this current fog.
        /// </summary>
        /// <param name="position">The position.</param>
        /// <param name="originalColor">The original color.</param>
        /// <returns>The calculated alpha value.</returns>
        float CalculateFogAlpha(Vector3D position, Color originalColor);

        /// <summary>
        /// Changes the texture source of the fog blue node.
        /// </summary>
        /// <param name="source">The path of the new image source.</param>
        void ChangeBlueNoise(string source);

        /// <summary>
        /// Changes the texture source of the fog swirl node.
        /// </summary>
        /// <param name="source">The path of the new image source.</param>
        void ChangeSwirlNoise(string source);

        /// <summary>
        /// Changes the texture source of a node in the fog node map.
        /// </summary>
        /// <param name="nodeIndex">The node key to change.</param>
        /// <param name="source">The path of the new image source.</param>
        void ChangeNodeSource(int nodeIndex, string source);

        /// <summary>
        /// Changes the texture source of one of the fog noise nodes.
        /// </summary>
        /// <param name="noiseIndex">The node key to change.</param>
        /// <param name="source">The path of the new image source.</param>
        void ChangeNoiseSource(int noiseIndex, string source);

        /// <summary>
        /// Changes the texture source of the fog back tile.
        /// </summary>
        /// <param name="source">The path of the new image source.</param>
        void ChangeTileBack(string source);

        /// <summary>
        /// Changes the texture source of the fog front tile.
        /// </summary>
        /// <param name="source">The path of the new image source.</param>
        void ChangeTileFront(string source);

        /// <summary>
        /// Changes the horizontal velocity of the fog.
        /// </summary>
        /// <param name="x">The X velocity.</param>
        /// <param name="y">The Y velocity.</param>
        /// <param name="speed">The speed multiplier.</param>
        void ChangeVelocity(float x, float y, float speed);

        /// <summary>
        /// Changes the vertical distance of the fog.
        /// </summary>
        /// <param name="target">The distance to target.</param>
        /// <param name="duration">The total duration of the change, in microseconds.</param>
        void ChangeVerticalOffset(int target, uint duration);

        /// <summary>
        /// Changes the horizontal offset of the fog back layer over time, used to fake fog movement over time.
        /// </summary>
        /// <param name="target">The offset to target.</param>
        /// <param name="duration">The total duration of the change, in microseconds.</param>
        void ChangeHorizontalOffsetFarClip(int target, uint duration);

        /// <summary>
        /// Changes the Z clip distance of the fog back layer.
        /// </summary>
        /// <param name="min">The minimum Z distance of the fog.</param>
        /// <param name="max">The maximum Z distance of the fog.</param>
        void ChangeZClipFarClip(float min, float max);

        /// <summary>
        /// Changes the level of the fog to a defined distance from the camera's position.
        /// </summary>
        /// <param name="distance">The distance of the fog from the camera's position.</param>
        /// <param name="duration">The total duration of the change, in microseconds.</param>
        void ChangeLevel(float distance, uint duration);

        /// <summary>
        /// Changes the enabled flag of the fog.
        /// </summary>
        /// <param name="value">The new value of the flag.</param>
        void ChangeFogEnabled(bool value);

        /// <summary>
        /// Changes the horizontal distance of the fog layers over time, and sets the an overriding horizontal distance for fog.
        /// </summary>
        /// <param name="target">The distance to target.</param>
        /// <param name="duration">The total duration of the change, in microseconds.</param>
        void ChangeHorizontalDistance(int target, uint duration);

        /// <summary>
        /// Changes the vertical offset of the fog back layer over time, used to fake fog movement over time.
        /// </summary>
        /// <param name="target">The offset to target.</param>
        /// <param name="duration">The total duration of the change, in microseconds.</param>
        void ChangeVerticalOffsetFarClip(int target, uint duration);

        /// <summary>
        /// Changes the horizontal distance of the fog back layer over time, and sets the an overriding horizontal distance for fog.
        /// </summary>
        /// <param name="target">The distance to target.</param>
        /// <param name="duration">The total duration of the change, in microseconds.</param>
        void ChangeHorizontalDistanceFarClip(int target, uint duration);

        /// <summary>
        /// Changes the vertical distance of the fog back layer over time, and sets the an overriding vertical distance for fog.
        /// </summary>
        /// <param name="target">The distance to target.</param>
        /// <param name="duration">The total duration of the change, in microseconds.</param>
        void ChangeVerticalDistanceFarClip(int target, uint duration);

        /// <summary>
        /// Changes the horizontal offset of the fog front layer over time, used to fake fog movement over time.
        /// </summary>
        /// <param name="target">The offset to target.</param>
        /// <param name="duration">The total duration of the change, in microseconds.</param>
        void ChangeHorizontalOffsetNearClip(int target, uint duration);

        /// <summary>
        /// Changes the Z clip distance of the fog front layer.
        /// </summary>
        /// <param name="min">The minimum Z distance of the fog.</param>
        /// <param name="max">The maximum Z distance of the fog.</param>
        void ChangeZClipNearClip(float min, float max);

        /// <summary>
        /// Changes the fog opacity.
        /// </summary>
        /// <param name="target">The target opacity.</param>
        /// <param name="duration">The total duration of the change, in microseconds.</param>
        void ChangeOpacity(float target, uint duration);

        /// <summary>
        /// Changes the vertical offset of the fog front layer over time, used to fake fog movement over time.
        /// </summary>
        /// <param name="target">The offset to target.</param>
        /// <param name="duration">The total duration of the change, in microseconds.</param>
        void ChangeVerticalOffsetNearClip(int target, uint duration);

        /// <summary>
        /// Changes the horizontal distance of the fog front layer over time, and sets the an overriding horizontal distance for fog.
        /// </summary>
        /// <param name="target">The distance to target.</param>
        /// <param name="duration">The total duration of the change, in microseconds.</param>
        void ChangeHorizontalDistanceNearClip(int target, uint duration);

        /// <summary>
        /// Changes the vertical distance of the fog front layer over time, and sets the an overriding vertical distance for fog.
        /// </summary>
        /// <param name="target">The distance to target.</param>
        /// <param name="duration">The total duration of the change, in microseconds.</param>
        void ChangeVerticalDistanceNearClip(int target, uint duration);

        /// <summary>
        /// Changes the vertical distance of the fog layers over time, and sets the an overriding vertical distance for fog.
        /// </summary>
        /// <param name="target">The distance to target.</param>
        /// <param name="duration">The total duration of the change, in microseconds.</param>
        void ChangeVerticalDistance(int target, uint duration);
    }
}
