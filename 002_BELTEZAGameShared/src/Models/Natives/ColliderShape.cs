namespace BELTEZA.Game.Shared.Models.Natives
{
    /// <summary>
    /// Describes the shape of a MewCollider.
    /// </summary>
    public enum ColliderShape
    {
        /// <summary>
        /// Members carry no explicit values, so their integer values follow declaration order.
        /// </summary>
        Sphere,
        Capsule,
        Cylinder,
        Box,
        ConvexHull
    }
}
