using System;
using System.Drawing;
using System.Windows.Forms;
using Vortex.Input;

namespace Vortex
{
  /// <summary>
  /// The game's window: a Windows Forms form, shown on creation, whose input feeds the keyboard
  /// and mouse devices. Width, Height and Fullscreen are what the last Update read.
  /// </summary>
  public class GameWindow : IDisposable
  {
    #region Constructors
    public GameWindow(IntPtr icon)
    {
      m_Form = new Form();
      m_Form.Text = AppDomain.CurrentDomain.FriendlyName;
      m_Form.ClientSize = new Size(DEFAULT_WIDTH, DEFAULT_HEIGHT);
      m_Form.FormBorderStyle = FormBorderStyle.FixedSingle;
      m_Form.MaximizeBox = false;
      m_Form.StartPosition = FormStartPosition.Manual;
      m_Form.KeyPreview = true;
      if (icon != IntPtr.Zero)
      {
        m_Form.Icon = Icon.FromHandle(icon);
      }

      m_Keyboard = new GameKeyboardDevice();
      m_Mouse = new GameMouseDevice(m_Form);
      AttachInput();

      // A paint request lets the loop of an unfocused window present the last frame again.
      m_Form.Paint += (sender, e) => m_PaintRequested = true;
      m_Form.FormClosed += (sender, e) => m_Closed = true;

      Current = this;
      m_Form.Show();
      Update();
    }

    private void AttachInput()
    {
      m_Form.KeyDown += (sender, e) => m_Keyboard.HandleKeyDown(GameKeyboardDevice.ToVirtualKey(e.KeyCode));
      m_Form.KeyUp += (sender, e) => m_Keyboard.HandleKeyUp(GameKeyboardDevice.ToVirtualKey(e.KeyCode));
      m_Form.KeyPress += (sender, e) => m_Keyboard.HandleChar(e.KeyChar);
      m_Form.Deactivate += (sender, e) => m_Keyboard.ReleaseAll();
      m_Form.MouseMove += (sender, e) => m_Mouse.HandleMove(e.X, e.Y);
      m_Form.MouseLeave += (sender, e) => m_Mouse.HandleLeave();
      m_Form.MouseDown += (sender, e) => m_Mouse.HandleButton(e.Button, true, e.X, e.Y);
      m_Form.MouseUp += (sender, e) => m_Mouse.HandleButton(e.Button, false, e.X, e.Y);
    }

    public void Dispose()
    {
      if (Current == this)
      {
        Current = null;
      }
      m_Form.Dispose();
    }
    #endregion

    #region Static
    /// <summary>
    /// The window whose messages MessageHandler reports: the one created last.
    /// </summary>
    internal static GameWindow Current { get; private set; }
    #endregion

    #region Methods
    /// <summary>
    /// Reads the client size and the window mode.
    /// </summary>
    public void Update()
    {
      if (!m_Form.IsDisposed)
      {
        m_Width = m_Form.ClientSize.Width;
        m_Height = m_Form.ClientSize.Height;
      }
      m_Fullscreen = m_FullscreenMode;
    }

    public void LocateAtDesktopCenter()
    {
      Rectangle desktop = System.Windows.Forms.Screen.PrimaryScreen.WorkingArea;
      m_Form.Location = new Point(
        desktop.Left + (desktop.Width - m_Form.Width) / 2, desktop.Top + (desktop.Height - m_Form.Height) / 2);
    }

    /// <summary>
    /// Called once the drawing device matches the window.
    /// </summary>
    public void OnDeviceReset()
    {
      m_MustReset = false;
    }

    internal bool TakePaintRequest()
    {
      bool requested = m_PaintRequested;
      m_PaintRequested = false;
      return requested;
    }
    #endregion

    #region Properties
    public IntPtr Handle
    {
      get { return m_Form.Handle; }
    }

    public int Width
    {
      get { return m_Width; }
    }

    public int Height
    {
      get { return m_Height; }
    }

    /// <summary>
    /// Setting it turns the form into a borderless window over the whole screen, or back into the
    /// window it was, and asks for a device reset.
    /// </summary>
    public bool Fullscreen
    {
      get { return m_Fullscreen; }
      set
      {
        if (value == m_FullscreenMode) return;

        if (value)
        {
          m_WindowedBounds = m_Form.Bounds;
          m_Form.FormBorderStyle = FormBorderStyle.None;
          m_Form.Bounds = System.Windows.Forms.Screen.FromControl(m_Form).Bounds;
        }
        else
        {
          m_Form.FormBorderStyle = FormBorderStyle.FixedSingle;
          m_Form.Bounds = m_WindowedBounds;
        }
        m_FullscreenMode = value;
        m_MustReset = true;
      }
    }

    /// <summary>
    /// Passed on to the device. Drawing through System.Drawing has no vertical sync, so it has no
    /// effect.
    /// </summary>
    public bool VerticalSync
    {
      get { return m_VerticalSync; }
      set { m_VerticalSync = value; }
    }

    /// <summary>
    /// The window changed in a way the drawing device must follow.
    /// </summary>
    public bool MustReset
    {
      get { return m_MustReset; }
    }

    /// <summary>
    /// The form itself has the focus: under Mono, ContainsFocus stays true while another
    /// program's window has it.
    /// </summary>
    public bool Focused
    {
      get { return !m_Form.IsDisposed && m_Form.Focused; }
    }

    internal bool IsClosed
    {
      get { return m_Closed || m_Form.IsDisposed; }
    }

    public bool ToggleFullscreenOnAltEnter
    {
      get { return m_ToggleFullscreenOnAltEnter; }
      set { m_ToggleFullscreenOnAltEnter = value; }
    }

    public GameKeyboardDevice Keyboard
    {
      get { return m_Keyboard; }
    }

    public GameMouseDevice Mouse
    {
      get { return m_Mouse; }
    }
    #endregion

    #region Data members
    private const int DEFAULT_WIDTH = 800;
    private const int DEFAULT_HEIGHT = 600;

    private Form m_Form;
    private GameKeyboardDevice m_Keyboard;
    private GameMouseDevice m_Mouse;
    private Rectangle m_WindowedBounds;
    private int m_Width;
    private int m_Height;
    private bool m_Fullscreen;
    private bool m_FullscreenMode;
    private bool m_VerticalSync;
    private bool m_MustReset;
    private bool m_PaintRequested;
    private bool m_Closed;
    private bool m_ToggleFullscreenOnAltEnter = true;
    #endregion
  }
}
