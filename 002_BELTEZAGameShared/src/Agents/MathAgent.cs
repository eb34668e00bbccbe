using System;
using BELTEZA.Game.Shared.Models.Natives;

namespace BELTEZA.Game.Shared.Agents
{
	/// <summary>
	/// An agent that provides various mathematical convenience methods.
	/// </summary>
	public static class MathAgent
	{
		/// <summary>
		/// The default smallest number supported.
		/// </summary>
		public const float Epsilon = 0.0001f;

		/// <summary>
		/// A test of approximate equality between a value and another.
		/// </summary>
		/// <param name="value">The first of the values to compare.</param>
		/// <param name="other">The second of the values to compare.</param>
		/// <param name="epsilon">An optional, custom epsilon.</param>
		/// <returns><c>true</c> if the values are approximately equal, <c>false</c> otherwise.</returns>
		public static bool AreAboutEqual(float value, float other, float epsilon = Epsilon)
		{
			// The exact test comes first so that equal infinities still match: their difference is
			// NaN, and NaN is never less than epsilon.
			return value == other || MathF.Abs(value - other) < epsilon;
		}

		/// <summary>
		/// Constrains a value to not exceed extremes.
		/// </summary>
		/// <param name="value">The value to clamp into a range.</param>
		/// <param name="minimum">The (numerically) lowest-possible value that <paramref name="value"/> can be.</param>
		/// <param name="maximum">The (numerically) highest-possible value that <paramref name="value"/> can be.</param>
		/// <returns>The clampled offer.</returns>
		public static float Clamp(float value, float minimum, float maximum) => MathF.Max(minimum, MathF.Min(maximum, value));

		/// <summary>
		/// Constrains a value to not exceed extremes.
		/// </summary>
		/// <param name="value">The value to clamp into a range.</param>
		/// <param name="minimum">The (numerically) lowest-possible value that <paramref name="value"/> can be.</param>
		/// <param name="maximum">The (numerically) highest-possible value that <paramref name="value"/> can be.</param>
		/// <returns>The clampled offer.</returns>
		public static int Clamp(int value, int minimum, int maximum) => Math.Max(minimum, Math.Min(maximum, value));

		/// <summary>
		/// Converts an angle measured in degrees to radians.
		/// </summary>
		/// <param name="degrees">The angle, measured in degrees, e.g. 90.</param>
		/// <param name="clamp">Normalizes the value to [0, 360] before conversion.</param>
		/// <returns>The angle, measured in radians, e.g. 1.57.</returns>
		public static float ConvertDegreesToRadians(float degrees, bool clamp = true) => degrees == 360 ? MathF.PI * 2 : MathF.PI / 180 * (clamp ? degrees % 360 : degrees);

		/// <summary>
		/// Converts a direction to its equivalent 2D angle, measured in radians.
		/// </summary>
		/// <param name="direction">A direction.</param>
		/// <returns>An angle, measured in radians, that corresponds to the direction.</returns>
		public static float ConvertDirectionToRadians(CardinalDirection direction)
		{
			// Angles run counterclockwise from East at 0, so North is π/2 and South 3π/2. This
			// agrees with ConvertDirectionToVector3D if X = cos(angle) and Z = -sin(angle): North
			// at π/2 gives (0, 0, -1). Any other value falls back to South, not East.
			return direction switch
			{
				CardinalDirection.North => 1.5707964f,
				CardinalDirection.Northeast => 0.7853982f,
				CardinalDirection.East => 0f,
				CardinalDirection.Southeast => 5.4977875f,
				CardinalDirection.South => 4.712389f,
				CardinalDirection.Southwest => 3.926991f,
				CardinalDirection.West => 3.1415927f,
				CardinalDirection.Northwest => 2.3561945f,
				_ => 4.712389f,
			};
		}

		/// <summary>
		/// Converts a direction to a vector representation of it.
		/// </summary>
		/// <param name="direction">A direction.</param>
		/// <returns>A vector representation of the direction.</returns>
		public static Vector3D ConvertDirectionToVector3D(CardinalDirection direction)
		{
			// North is negative Z and East positive X. Diagonals are not normalized, so Northeast
			// has length √2 ≈ 1.414. An unknown value yields Vector3D.Zero, unlike the South
			// fallback of ConvertDirectionToRadians.
			return direction switch
			{
				CardinalDirection.Northwest => new Vector3D(-1, 0, -1),
				CardinalDirection.North => new Vector3D(0, 0, -1),
				CardinalDirection.Northeast => new Vector3D(1, 0, -1),
				CardinalDirection.East => new Vector3D(1, 0, 0),
				CardinalDirection.Southeast => new Vector3D(1, 0, 1),
				CardinalDirection.South => new Vector3D(0, 0, 1),
				CardinalDirection.Southwest => new Vector3D(-1, 0, 1),
				CardinalDirection.West => new Vector3D(-1, 0, 0),
				_ => Vector3D.Zero
			};
		}

		/// <summary>
		/// Converts an angle measured in radians to degrees.
		/// </summary>
		/// <param name="radians">The angle, measured in radians, e.g. 1.57.</param>
		/// <returns>The angle, measured in degrees, e.g. 90.</returns>
		public static float ConvertRadiansToDegrees(float radians) => radians * 180 / MathF.PI;

		/// <summary>
		/// Converts an angle to its logical direction.
		/// </summary>
		/// <param name="radians">An angle, measured in radians.</param>
		/// <returns>A direction that corresponds to the angle.</returns>
		public static CardinalDirection ConvertRadiansToDirection(float radians)
		{
			// Normalize the angle between [0, 2 Pi].
			if (radians < 0)
			{
				// C# % keeps the sign of the dividend, so the remainder lies in (-2π, 0] and
				// adding 2π brings it into (0, 2π]. For example -π/2 becomes 3π/2, South. An exact
				// multiple of -2π becomes 2π, which the final branch treats as East.
				radians = (radians % IGraphicsAgent.TwoPI) + IGraphicsAgent.TwoPI;
			}
			else if (radians > IGraphicsAgent.TwoPI)
			{
				// An angle of exactly 2π is left unchanged and lands in the East branch. For
				// example 7.0 becomes about 0.717, Northeast.
				radians %= IGraphicsAgent.TwoPI;
			}

			// Diagonals take open 30-degree sectors and the four cardinals take closed 60-degree
			// sectors, so a boundary such as exactly 60 degrees resolves to the cardinal. The
			// bands do not overlap.
			if (radians > IGraphicsAgent.EastNortheast && radians < IGraphicsAgent.NorthNortheast) // 30 < $ < 60.
			{
				return CardinalDirection.Northeast;
			}
			else if (radians >= IGraphicsAgent.NorthNortheast && radians <= IGraphicsAgent.NorthNorthwest) // 60 <= $ <= 120.
			{
				return CardinalDirection.North;
			}
			else if (radians > IGraphicsAgent.NorthNorthwest && radians < IGraphicsAgent.WestNorthwest) // 120 < $ < 150.
			{
				return CardinalDirection.Northwest;
			}
			else if (radians >= IGraphicsAgent.WestNorthwest && radians <= IGraphicsAgent.WestSouthwest) // 150 <= $ <= 210.
			{
				return CardinalDirection.West;
			}
			else if (radians > IGraphicsAgent.WestSouthwest && radians < IGraphicsAgent.SouthSouthwest) // 210 < $ < 240.
			{
				return CardinalDirection.Southwest;
			}
			else if (radians >= IGraphicsAgent.SouthSouthwest && radians <= IGraphicsAgent.SouthSoutheast) // 240 <= $ <= 300.
			{
				return CardinalDirection.South;
			}
			else if (radians > IGraphicsAgent.SouthSoutheast && radians < IGraphicsAgent.EastSoutheast) // 300 < $ < 330.
			{
				return CardinalDirection.Southeast;
			}
			else // East.
			{
				// Anything not caught above lands here: angles up to 30 degrees, angles from 330
				// degrees up to and including 2π, and NaN, since every comparison with NaN is
				// false.
				return CardinalDirection.East;
			}
		}

		/// <summary>
		/// Interpolates between two numbers.
		/// </summary>
		/// <param name="start">The first of the two numbers to interpolate between.</param>
		/// <param name="end">The second of the two numbers to interpolate between.</param>
		/// <param name="scale">A number in the range of [0, 1]. At 0, the <paramref name="start"/> is selected; at 1, the <paramref name="end"/> is selected.</param>
		/// <returns>The value, between the two numbers, selected by <paramref name="scale"/>.</returns>
		public static int Interpolate(int start, int end, float scale) => (int) (start + (end - start) * scale);

		/// <summary>
		/// A test of approximate zero.
		/// </summary>
		/// <param name="value">The value to test.</param>
		/// <param name="epsilon">An optional, custom epsilon.</param>
		/// <returns><c>true</c> if <paramref name="value"/> is approximately zero, <c>false</c> otherwise.</returns>
		public static bool IsBasicallyZero(float value, float epsilon = Epsilon) => Math.Abs(value) < epsilon;

		/// <summary>
		/// A test of position in relation to a face plane.
		/// </summary>
		/// <param name="point">The test point.</param>
		/// <param name="facePointA">The first coordinate/vertex comprising the edges of the collision face plane.</param>
		/// <param name="facePointB">The second coordinate/vertex comprising the edges of the collision face plane.</param>
		/// <param name="facePointC">The third coordinate/vertex comprising the edges of the collision face plane.</param>
		/// <returns><c>true</c> if the specified <paramref name="point"/> is on the same side of the collision face plane formed by the 3D <paramref name="facePointA"/>, <paramref name="facePointB"/> and <paramref name="facePointC"/>, <c>false</c> otherwise.</returns>
		public static bool IsPointOnSameSideOfFace(Vector3D point, Vector3D facePointA, Vector3D facePointB, Vector3D facePointC)
		{
			// Precalculate;
			// Plane i=0.
			var a = (facePointB.Y - facePointA.Y) * (facePointC.Z - facePointA.Z) - (facePointB.Z - facePointA.Z) * (facePointC.Y - facePointA.Y);

			// Plane j=0.
			var b = (facePointB.Z - facePointA.Z) * (facePointC.X - facePointA.X) - (facePointB.X - facePointA.X) * (facePointC.Z - facePointA.Z);

			// Plane k=0.
			var e = (facePointB.X - facePointA.X) * (facePointC.Y - facePointA.Y) - (facePointB.Y - facePointA.Y) * (facePointC.X - facePointA.X);

			// a, b and e are the components of the cross product (B - A) × (C - A), a normal to
			// the face. g, i and j are the point relative to A.
			var g = point.X - facePointA.X;
			var i = point.Y - facePointA.Y;
			var j = point.Z - facePointA.Z;
			// A non-negative dot product puts the point on the side the normal faces, or on the
			// plane itself. The winding order of A, B and C picks that side: swapping B and C
			// flips the result for points off the plane.
			return a * g + b * i + e * j >= 0;
		}

		/// <summary>
		/// Translates a value in a range [<paramref name="minimum"/>, <paramref name="maximum"/>] to [0, 1].
		/// </summary>
		/// <param name="value">The value to normalize.</param>
		/// <param name="minimum">The (presumed) lowest value.</param>
		/// <param name="maximum">The (presumed) highest value.</param>
		/// <returns>A number in the range [0, 1] that corresponds to the proportional <paramref name="value"/> in the range [<paramref name="minimum"/>, <paramref name="maximum"/>].</returns>
		public static float Normalize(float value, float minimum, float maximum)
		{
			// There is no clamping. With minimum 10 and maximum 20, a value of 15 gives 0.5 and 25
			// gives 1.5. Equal bounds divide by zero in float, giving infinity or NaN rather than
			// throwing.
			return (value - minimum) / (maximum - minimum);
		}

		/// <summary>
		/// A unique entropy-based random number generator for this class.
		/// </summary>
		private static Random Randomizer { get; } = new((int) DateTime.Now.Ticks);

		/// <summary>
		/// Retrieves a random boolean value, any true or false may be returned.
		/// </summary>
		/// <returns>A random boolean value.</returns>
		public static bool RandomBool() => RandomInteger(2) == 1;

		/// <summary>
		/// Retrieves a pseudorandom number in the range [0, 1).
		/// </summary>
		/// <returns>A pseudorandom number in the range [0, 1).</returns>
		public static float RandomFloat() => (float) Randomizer.NextDouble();

		/// <summary>
		/// Retrieves a pseudorandom number in the range [0, <paramref name="maximum"/>].
		/// </summary>
		/// <param name="maximum">The maximum.</param>
		/// <returns>A pseudorandom number in the range [0, <paramref name="maximum"/>].</returns>
		public static float RandomFloat(float maximum) => RandomFloat() * maximum;

		/// <summary>
		/// Retrieves a pseudorandom number in the range [<paramref name="minimum"/>, <paramref name="maximum"/>].
		/// </summary>
		/// <param name="minimum">The inclusive minimum.</param>
		/// <param name="maximum">The inclusive maximum.</param>
		/// <returns>A pseudorandom number in the range [<paramref name="minimum"/>, <paramref name="maximum"/>].</returns>
		public static float RandomFloat(float minimum, float maximum) => Math.Abs(maximum - minimum) * RandomFloat() + Math.Min(minimum, maximum);

		/// <summary>
		/// Retrieves a pseudorandom zero or positive integer.
		/// </summary>
		/// <returns>A pseudorandom zero or positive integer.</returns>
		public static int RandomInteger() => Randomizer.Next();

		/// <summary>
		/// Retrieves a pseudorandom integer in the range [0, <paramref name="maximum"/>).
		/// </summary>
		/// <param name="maximum">An exclusive maximum.</param>
		/// <returns>A pseudorandom integer in the range [0, <paramref name="maximum"/>).</returns>
		public static int RandomInteger(int maximum) => Randomizer.Next(maximum);

		/// <summary>
		/// Retrieves a pseudorandom integer in the range [<paramref name="minimum"/>, <paramref name="maximum"/>].
		/// </summary>
		/// <param name="minimum">The inclusive minimum.</param>
		/// <param name="maximum">The inclusive maximum.</param>
		/// <returns>A pseudorandom integer in the range [<paramref name="minimum"/>, <paramref name="maximum"/>].</returns>
		public static int RandomInteger(int minimum, int maximum) => Randomizer.Next(Math.Min(minimum, maximum) - 1, Math.Max(minimum, maximum)) + 1;

		/// <summary>
		/// Retrieves a pseudorandom chance step.
		/// </summary>
		/// <returns><c>-1</c> or <c>1</c>, randomly, where the negative value could also be described as odds and the positive value described as evens.</returns>
		public static int RandomNegation() => RandomInteger() % 2 == 1 ? -1 : 1;

		/// <summary>
		/// Retrieves a pseudorandom rate of success.
		/// </summary>
		/// <param name="target">The target success rate as a whole integer in the range of [1, 100]. Values less than or equal to <c>0</c> will return <c>false</c>; <c>100</c> will return <c>true</c>.</param>
		/// <returns><c>true</c> if the <paramref name="target"/> rate of success was a success, <c>false</c> otherwise.</returns>
		public static bool RandomSuccessCheck(int target) => target > 0 && RandomInteger(100) < target;
	}
}
