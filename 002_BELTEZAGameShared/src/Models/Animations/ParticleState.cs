namespace BELTEZA.Game.Shared.Models.Animations
{
    /// <summary>
    /// Lifecycle stage of a particle, in order Birth, Alive, Death; None means no stage has been
    /// assigned.
    /// </summary>
    public enum ParticleState
    {
        /// <summary>
        /// No state.
        /// </summary>
        None,

        /// <summary>
        /// Particle is being created.
        /// </summary>
        Birth,

        /// <summary>
        /// Particle is active.
        /// </summary>
        Alive,

        /// <summary>
        /// Particle is expiring.
        /// </summary>
        Death
    }
}
