namespace Vortex.Audio
{
    /// <summary>
    /// Interface to sound engines
    /// </summary>
    public interface SoundEngine
    {
        /// <summary>
        /// Master volume
        /// </summary>
        float Volume { get; set; }

        /// <summary>
        /// Get name of current driver
        /// </summary>
        string DriverName { get; }

         /// <summary>
        /// Pause all sounds
        /// </summary>
        void PauseAll();
         /// <summary>
        /// Resume all sounds
        /// </summary>
        void ResumeAll();
         /// <summary>
        /// Stop all sounds
        /// </summary>
        void StopAll();

        #region Playback services

        /// <summary>
        /// Play sound from file
        /// </summary>
        /// <param name="samplePath">File path to sample</param>
        /// <returns>Returns controller for playing sound</returns>
        Sound Play(string samplePath);

        /// <summary>
        /// Play sound from file and repeat it infinitely
        /// </summary>
        /// <param name="samplePath">File path to sample</param>
        /// <returns>Returns controller for playing sound</returns>
        Sound Play(string samplePath, bool looped);

        #endregion
    }
}
