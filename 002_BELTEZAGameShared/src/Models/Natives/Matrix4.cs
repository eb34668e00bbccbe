using System.Numerics;

namespace BELTEZA.Game.Shared.Models.Natives
{
    /// <summary>
    /// A thin wrapper that converts implicitly to and from System.Numerics.Matrix4x4 with no
    /// copying logic beyond the struct assignment.
    /// </summary>
    public struct Matrix4
    {
        private Matrix4x4 Value;

        /// <summary>
        /// Converts the specified 4x4 matrix to a Matrix4 instance.
        /// </summary>
        /// <param name="matrix">The 4x4 matrix to convert.</param>
        /// <returns>A Matrix4 instance representing the converted 4x4 matrix.</returns>
        public static implicit operator Matrix4(Matrix4x4 matrix)
        {
            return new Matrix4 { Value = matrix };
        }

        /// <summary>
        /// Converts the specified Matrix4 instance to a 4x4 matrix.
        /// </summary>
        /// <param name="matrix">The Matrix4 instance to convert.</param>
        /// <returns>A 4x4 matrix representing the converted Matrix4 instance.</returns>
        public static implicit operator Matrix4x4(Matrix4 matrix)
        {
            return matrix.Value;
        }
    }
}
