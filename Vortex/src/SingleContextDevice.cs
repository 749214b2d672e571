using System;
using System.Drawing;
using System.Windows.Forms;
using Vortex.Drawing;

namespace Vortex
{
  /// <summary>
  /// Drawing device of one window with one context. Drawing goes through System.Drawing into a
  /// back buffer that Present copies onto the window, so the device is never lost.
  /// </summary>
  public class SingleContextDevice : IDisposable
  {
    #region Constructors
    public SingleContextDevice(IntPtr windowHandle, int width, int height, bool fullscreen, bool verticalSync)
    {
      m_Context = new DeviceContext(Control.FromHandle(windowHandle), width, height, fullscreen, verticalSync);
    }

    public void Dispose()
    {
      m_Context.Dispose();
    }
    #endregion

    #region Properties
    public DeviceContext Context
    {
      get { return m_Context; }
    }

    /// <summary>
    /// Always false: a back buffer in memory cannot be lost.
    /// </summary>
    public bool IsLost
    {
      get { return false; }
    }
    #endregion

    #region Methods
    /// <summary>
    /// Applies the configuration given to the context's Reconfigure: a new back buffer of the new
    /// size.
    /// </summary>
    public void Reset()
    {
      m_Context.CreateBackBuffer();
    }
    #endregion

    #region Data members
    private DeviceContext m_Context;
    #endregion
  }

  /// <summary>
  /// The back buffer of a window, its canvas and its performance monitor.
  /// </summary>
  public class DeviceContext : IDisposable
  {
    #region Constructors
    internal DeviceContext(Control window, int width, int height, bool fullscreen, bool verticalSync)
    {
      m_Window = window;
      m_PerfMonitor = new PerfMonitor();
      Reconfigure(width, height, fullscreen, verticalSync);
      CreateBackBuffer();
    }

    public void Dispose()
    {
      m_Canvas.Release();
      m_BackBuffer.Dispose();
    }
    #endregion

    #region Properties
    public Canvas2D Canvas
    {
      get { return m_Canvas; }
    }

    public PerfMonitor PerfMonitor
    {
      get { return m_PerfMonitor; }
    }
    #endregion

    #region Methods
    /// <summary>
    /// Copies the back buffer onto the window.
    /// </summary>
    public void Present()
    {
      if (m_Window != null && !m_Window.IsDisposed)
      {
        using (Graphics graphics = m_Window.CreateGraphics())
        {
          graphics.DrawImageUnscaled(m_BackBuffer, 0, 0);
        }
      }
    }

    /// <summary>
    /// Sets the configuration the next device reset applies. Fullscreen and vertical sync need no
    /// change of a System.Drawing back buffer; only the size does.
    /// </summary>
    public void Reconfigure(int width, int height, bool fullscreen, bool verticalSync)
    {
      m_Width = Math.Max(width, 1);
      m_Height = Math.Max(height, 1);
    }

    internal void CreateBackBuffer()
    {
      Bitmap oldBuffer = m_BackBuffer;
      m_BackBuffer = new Bitmap(m_Width, m_Height);
      if (m_Canvas == null)
      {
        m_Canvas = new Canvas2D(m_BackBuffer);
      }
      else
      {
        m_Canvas.SetTarget(m_BackBuffer);
      }
      if (oldBuffer != null)
      {
        oldBuffer.Dispose();
      }
    }
    #endregion

    #region Data members
    private Control m_Window;
    private Bitmap m_BackBuffer;
    private Canvas2D m_Canvas;
    private PerfMonitor m_PerfMonitor;
    private int m_Width;
    private int m_Height;
    #endregion
  }

  /// <summary>
  /// Frame statistics drawn by the game's advanced debug info.
  /// </summary>
  public class PerfMonitor
  {
    /// <summary>
    /// Draws the FPS line and, below it, the number of draw calls of the last frame.
    /// </summary>
    public void DrawDebugInfo(Canvas2D canvas, Vector2 position, string fpsText)
    {
      canvas.DrawString(SpriteFont.Console, position, fpsText, ColorU.Default);
      canvas.DrawString(SpriteFont.Console, position + new Vector2(0, LINE_HEIGHT),
        String.Format("Draw calls: {0}", canvas.LastFrameDrawCount), ColorU.Default);
    }

    private const float LINE_HEIGHT = 16;
  }
}
