namespace Vortex.Audio
{
    /// <summary>
    /// Event delegate for sound events
    /// </summary>
    /// <param name="sound">Source sound</param>
    public delegate void SoundEventHandler(Sound sound);

    /// <summary>
    /// Interface to sounds in vortex audio
    /// </summary>
    public interface Sound
    {
        /// <summary>
        /// Check whether sound is finished (stopped by itself)
        /// </summary>
        bool Finished { get; }
        
        /// <summary>
        /// Check whether sound is paused
        /// </summary>
        bool Paused { get; }

        /// <summary>
        /// Whether to repeat sound infinitely
        /// </summary>
        bool Looped { get; set; }

        /// <summary>
        /// Sound output pan (should be in -1 .. 1)
        /// </summary>
        float Pan { get; set; }

        /// <summary>
        /// Sound playback speed (should be in range -1 .. 1)
        /// </summary>
        float PlaybackSpeed { get; set; }

        /// <summary>
        /// Length of audio track in milliseconds
        /// </summary>
        uint Length { get; }

        /// <summary>
        /// Playback position of sound
        /// </summary>
        uint Position { get; set; }

        /// <summary>
        /// Playback volume
        /// </summary>
        float Volume { get; set; }

        /// <summary>
        /// Event is raised when sound is finished playing itself
        /// </summary>
        event SoundEventHandler OnFinish;

        /// <summary>
        /// Event is raised when sound is stopped forcibly by user code
        /// </summary>
        event SoundEventHandler OnStop;

        /// <summary>
        /// Stop playback
        /// </summary>
        void Stop();

        /// <summary>
        /// Stop playback and mute volume
        /// </summary>
        void Pause();

        /// <summary>
        /// Resume paused playback
        /// </summary>
        void Resume();

        /// <summary>
        /// Mute volume
        /// </summary>
        void Mute();
    }

}
