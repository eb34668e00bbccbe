using BELTEZA.Game.Shared.Agents;
using System;

namespace BELTEZA.Game.Shared.Models.Natives
{
    /// <summary>
    /// Represents a color with red, green, blue, and alpha (transparency) components.
    /// </summary>
    public struct Color : IEquatable<Color>
    {
        /// <summary>
        /// Represents the color black with full alpha.
        /// </summary>
        public static Color Black = new Color(0f, 0f, 0f, 1f);

        /// <summary>
        /// Represents the color grayscale with full alpha.
        /// </summary>
        public static Color Grayscale = new Color(-1f, -1f, -1f, 1f);

        /// <summary>
        /// Represents a color that is fully transparent.
        /// </summary>
        public static Color TransparentBlack = new Color(0f, 0f, 0f, 0f);

        /// <summary>
        /// Represents a color that is fully transparent and white.
        /// </summary>
        public static Color TransparentWhite = new Color(1f, 1f, 1f, 0f);

        /// <summary>
        /// Represents the color white with full alpha.
        /// </summary>
        public static Color White = new Color(1f, 1f, 1f, 1f);

        /// <summary>
        /// Gets or sets the red component of the Color.
        /// </summary>
        /// <remarks>The value for the red component is expected to be between 0.0 and 1.0.</remarks>

        public float Red { get; set; }
        /// <summary>
        /// Gets or sets the green component of the Color.
        /// </summary>
        /// <remarks>The value for the green component is expected to be between 0.0 and 1.0.</remarks>
        public float Green { get; set; }
        /// <summary>
        /// Gets or sets the blue component of the Color.
        /// </summary>
        /// <remarks>The value for the blue component is expected to be between 0.0 and 1.0.</remarks>
        public float Blue { get; set; }
        /// <summary>
        /// Gets or sets the alpha component of the Color.
        /// </summary>
        /// <remarks>The value for the alpha component is expected to be between 0.0 and 1.0.</remarks>
        public float Alpha { get; set; }

        /// <summary>
        /// Initializes a new instance of the <see cref="Color"/> struct with the specified RGB values and full alpha.
        /// </summary>
        /// <param name="r">The red component of the color (0.0 to 1.0).</param>
        /// <param name="g">The green component of the color (0.0 to 1.0).</param>
        /// <param name="b">The blue component of the color (0.0 to 1.0).</param>
        public Color(float r, float g, float b)
            : this(r, g, b, 1f)
        {

        }

        /// <summary>
        /// Initializes a new instance of the <see cref="Color"/> struct with the specified RGBA values.
        /// </summary>
        /// <param name="r">The red component of the color (0.0 to 1.0).</param>
        /// <param name="g">The green component of the color (0.0 to 1.0).</param>
        /// <param name="b">The blue component of the color (0.0 to 1.0).</param>
        /// <param name="a">The alpha component of the color (0.0 to 1.0).</param>
        public Color(float r, float g, float b, float a)
        {
            // The float constructor stores components as given, with no clamping, so values
            // outside 0 to 1 are kept; Grayscale relies on this to hold -1 in each colour channel.
            Red = r;
            Green = g;
            Blue = b;
            Alpha = a;
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="Color"/> struct with the specified RGB values and full alpha.
        /// </summary>
        /// <param name="r">The red component of the color (0 to 255).</param>
        /// <param name="g">The green component of the color (0 to 255).</param>
        /// <param name="b">The blue component of the color (0 to 255).</param>
        public Color(int r, int g, int b)
            : this(r, g, b, 255)
        {

        }

        /// <summary>
        /// Initializes a new instance of the <see cref="Color"/> struct with the specified RGBA values.
        /// </summary>
        /// <param name="r">The red component of the color (0 to 255).</param>
        /// <param name="g">The green component of the color (0 to 255).</param>
        /// <param name="b">The blue component of the color (0 to 255).</param>
        /// <param name="a">The alpha component of the color (0 to 255).</param>
        public Color(int r, int g, int b, int a)
        {
            // Each byte-range component is divided by 255, so 255 becomes 1.0 and 128 becomes
            // about 0.502; values outside 0 to 255 are not clamped and give results outside 0 to
            // 1.
            Red = r / 255f;
            Green = g / 255f;
            Blue = b / 255f;
            Alpha = a / 255f;
        }

        /// <summary>
        /// Determines whether the current color has the same RGBA values as another color.
        /// </summary>
        /// <param name="other">The color to compare with the current color.</param>
        /// <returns>True if the specified color has the same RGBA values as the current color; otherwise, false.</returns>
        public bool Equals(Color other) =>
            Red == other.Red &&
            Green == other.Green &&
            Blue == other.Blue &&
            Alpha == other.Alpha;

        /// <summary>
        /// Adds the specified color to the current color and returns the result.
        /// </summary>
        /// <param name="color">The color to add to the current color.</param>
        /// <returns>A new <see cref="Color"/> instance representing the sum of the two colors.</returns>
        public Color Add(Color color) =>
            Add(color.Red, color.Green, color.Blue, color.Alpha);

        /// <summary>
        /// Adds the specified RGBA values to the current color and returns the result.
        /// </summary>
        /// <param name="r">The red component of the color to add.</param>
        /// <param name="g">The green component of the color to add.</param>
        /// <param name="b">The blue component of the color to add.</param>
        /// <param name="a">The alpha component of the color to add.</param>
        /// <returns>A new <see cref="Color"/> instance representing the sum of the current color and the provided RGBA values.</returns>
        public Color Add(float r, float g, float b, float a) =>
            new Color(Red + r, Green + g, Blue + b, Alpha + a);

        /// <summary>
        /// Interpolates between the current color and the specified color based on the given scale factor.
        /// </summary>
        /// <param name="other">The color to interpolate towards.</param>
        /// <param name="scale">The scale factor ranging from 0.0 to 1.0 representing the interpolation factor.</param>
        /// <returns>A new <see cref="Color"/> instance representing the interpolated color between the current color and the specified color.</returns>
        public Color Interpolate(Color other, float scale) =>
            new Color(
                Red + ((other.Red - Red) * scale),
                Green + ((other.Green - Green) * scale),
                Blue + ((other.Blue - Blue) * scale),
                Alpha + ((other.Alpha - Alpha) * scale)
            );

        /// <summary>
        /// Multiplies the current color by the specified color and returns the result.
        /// </summary>
        /// <param name="color">The color to multiply with.</param>
        /// <returns>A new <see cref="Color"/> instance representing the product of the two colors.</returns>
        public Color Multiply(Color color) =>
            Multiply(color.Red, color.Green, color.Blue, color.Alpha);

        /// <summary>
        /// Multiplies the current color by the specified RGBA values and returns the result.
        /// </summary>
        /// <param name="r">The red component of the color to multiply.</param>
        /// <param name="g">The green component of the color to multiply.</param>
        /// <param name="b">The blue component of the color to multiply.</param>
        /// <param name="a">The alpha component of the color to multiply.</param>
        /// <returns>A new <see cref="Color"/> instance representing the product of the current color and the provided RGBA values.</returns>
        public Color Multiply(float r, float g, float b, float a) =>
            new Color(Red * r, Green * g, Blue * b, Alpha * a);

        /// <summary>
        /// Generates a random color.
        /// </summary>
        public static Color Random() => new Color(MathAgent.RandomFloat(), MathAgent.RandomFloat(), MathAgent.RandomFloat());
    }
}
