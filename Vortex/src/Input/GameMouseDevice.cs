using System;
using System.Drawing;
using System.Windows.Forms;
using Vortex.Drawing;

namespace Vortex.Input
{
  /// <summary>
  /// Mouse state of the game window, in client coordinates. The window's events update it and
  /// raise the device's events; Update also polls the cursor so the position stays current.
  /// </summary>
  public class GameMouseDevice
  {
    #region Constructors
    internal GameMouseDevice(Control control)
    {
      m_Control = control;
    }
    #endregion

    #region Properties
    public int X
    {
      get { return m_X; }
    }

    public int Y
    {
      get { return m_Y; }
    }

    public Vector2 Location
    {
      get { return new Vector2(m_X, m_Y); }
    }

    public bool InWindow
    {
      get { return m_InWindow; }
    }

    public bool LeftDown
    {
      get { return m_LeftDown; }
    }

    public bool RightDown
    {
      get { return m_RightDown; }
    }

    public bool MiddleDown
    {
      get { return m_MiddleDown; }
    }

    /// <summary>
    /// GameControlled hides the system cursor, so only the game's cursor shows.
    /// </summary>
    public CursorMode CursorMode
    {
      get { return m_CursorMode; }
      set
      {
        if (value != m_CursorMode)
        {
          if (value == CursorMode.GameControlled)
          {
            Cursor.Hide();
          }
          else
          {
            Cursor.Show();
          }
        }
        m_CursorMode = value;
      }
    }

    /// <summary>
    /// The cursor the game draws in GameControlled mode; the scene sets it from the hovered
    /// element.
    /// </summary>
    public CursorType CursorType
    {
      get { return m_CursorType; }
      set { m_CursorType = value; }
    }
    #endregion

    #region Methods
    /// <summary>
    /// Reads the cursor position from the system, in case the window missed a move.
    /// </summary>
    public void Update()
    {
      if (!m_Control.IsDisposed)
      {
        Point point = m_Control.PointToClient(Control.MousePosition);
        m_X = point.X;
        m_Y = point.Y;
        m_InWindow = m_Control.ClientRectangle.Contains(point);
      }
    }
    #endregion

    #region Window input
    internal void HandleMove(int x, int y)
    {
      m_X = x;
      m_Y = y;
      m_InWindow = true;
      if (OnMove != null)
      {
        OnMove(new MouseMoveEventInfo(x, y));
      }
    }

    internal void HandleLeave()
    {
      m_InWindow = false;
    }

    internal void HandleButton(MouseButtons button, bool down, int x, int y)
    {
      m_X = x;
      m_Y = y;
      Action<MouseEventInfo> handler = null;
      switch (button)
      {
        case MouseButtons.Left:
          m_LeftDown = down;
          handler = down ? OnLeftButtonDown : OnLeftButtonUp;
          break;
        case MouseButtons.Right:
          m_RightDown = down;
          handler = down ? OnRightButtonDown : OnRightButtonUp;
          break;
        case MouseButtons.Middle:
          m_MiddleDown = down;
          break;
      }
      if (handler != null)
      {
        handler(new MouseEventInfo(x, y));
      }
    }

    #endregion

    #region Events
    public event Action<MouseMoveEventInfo> OnMove;
    public event Action<MouseEventInfo> OnLeftButtonDown;
    public event Action<MouseEventInfo> OnLeftButtonUp;
    public event Action<MouseEventInfo> OnRightButtonDown;
    public event Action<MouseEventInfo> OnRightButtonUp;
    #endregion

    #region Data members
    private Control m_Control;
    private int m_X;
    private int m_Y;
    private bool m_InWindow;
    private bool m_LeftDown;
    private bool m_RightDown;
    private bool m_MiddleDown;
    private CursorMode m_CursorMode = CursorMode.System;
    private CursorType m_CursorType = CursorType.Default;
    #endregion
  }
}
