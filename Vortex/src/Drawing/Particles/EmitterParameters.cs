namespace Vortex.Drawing.Particles
{
    /// <summary>
    /// Settings structure identifies various parameters for particles emitter.
    /// </summary>
    public class EmitterParameters
    {
        public Vector2 Location;    // where the spray is emitting particles
        public Range DistributionRange;// area around location wehere particles spawn
        public float Rate;          // Particles per minute
        public float PulseAmount;
        public float Direction;     // angle in which the particles are flying
        public EmitterRegionType RegionType;

        #region Constructor

        /// <summary>
        /// Defaults: radial region spawning from 0 to 50 around Location, pulse amount 1 and 500
        /// particles per minute. Location and Direction keep their zero defaults.
        /// </summary>
        public EmitterParameters()
        {
            RegionType = EmitterRegionType.Radial;
            DistributionRange = new Range(0.0f, 50.0f);
            PulseAmount = 1.0f;
            Rate = 500;
        }

        #endregion

        #region Public methods

        public EmitterParameters Clone()
        {
            return (EmitterParameters)this.MemberwiseClone();
        }

        #endregion
    }
}
