using System.Diagnostics;

namespace Vortex
{
  /// <summary>
  /// Game clock. UpdateFrame ends a frame and measures it; the time the clock spends paused is not
  /// counted in any frame.
  /// </summary>
  public class GameTime
  {
    #region Constructors
    public GameTime()
    {
      m_Watch.Start();
    }
    #endregion

    #region Properties
    /// <summary>
    /// Seconds the last frame took, paused time excluded.
    /// </summary>
    public float FrameTime
    {
      get { return m_FrameTime; }
    }

    /// <summary>
    /// Frames per second, measured over about half a second of running time.
    /// </summary>
    public float Fps
    {
      get { return m_Fps; }
    }

    public bool Paused
    {
      get { return !m_Watch.IsRunning; }
    }
    #endregion

    #region Methods
    public void Pause()
    {
      m_Watch.Stop();
    }

    public void Resume()
    {
      m_Watch.Start();
    }

    public void UpdateFrame()
    {
      double now = m_Watch.Elapsed.TotalSeconds;
      m_FrameTime = (float)(now - m_FrameStart);
      m_FrameStart = now;

      m_FpsFrames++;
      if (now - m_FpsStart >= FPS_INTERVAL)
      {
        m_Fps = (float)(m_FpsFrames / (now - m_FpsStart));
        m_FpsStart = now;
        m_FpsFrames = 0;
      }
    }
    #endregion

    #region Data members
    private const double FPS_INTERVAL = 0.5;
    /// <summary>
    /// Runs only while the clock is not paused, so its time is the game's running time.
    /// </summary>
    private Stopwatch m_Watch = new Stopwatch();
    private double m_FrameStart;
    private double m_FpsStart;
    private int m_FpsFrames;
    private float m_FrameTime;
    private float m_Fps;
    #endregion
  }
}
