using System;
using System.Windows.Forms;

namespace Vortex.Input
{
  /// <summary>
  /// Keyboard state of the game window. Events fire as the window reports keys; IsDown follows
  /// them at once, while IsPressed tells what went down between the last two Update calls.
  /// </summary>
  public class GameKeyboardDevice
  {
    #region State
    /// <summary>
    /// Ends an input frame: the keys that went down since the previous call become the pressed
    /// set.
    /// </summary>
    public void Update()
    {
      bool[] pressed = m_Pressed;
      m_Pressed = m_PressedSinceUpdate;
      m_PressedSinceUpdate = pressed;
      Array.Clear(m_PressedSinceUpdate, 0, KEY_COUNT);
    }

    public bool IsDown(Key key)
    {
      return m_Down[(int)key];
    }

    public bool IsPressed(Key key)
    {
      return m_Pressed[(int)key];
    }

    /// <summary>
    /// Both keys are down and at least one of them went down in the last input frame, so holding
    /// Alt and pressing Enter matches once.
    /// </summary>
    public bool IsPressedCombination(Key first, Key second)
    {
      return IsDown(first) && IsDown(second) && (IsPressed(first) || IsPressed(second));
    }
    #endregion

    #region Window input
    /// <summary>
    /// A key held down repeats its OnKeyDown, but counts as pressed only once.
    /// </summary>
    internal void HandleKeyDown(int code)
    {
      code &= KEY_COUNT - 1;
      if (!m_Down[code])
      {
        m_Down[code] = true;
        m_PressedSinceUpdate[code] = true;
      }
      if (OnKeyDown != null)
      {
        OnKeyDown((VirtualKey)code);
      }
    }

    internal void HandleKeyUp(int code)
    {
      code &= KEY_COUNT - 1;
      m_Down[code] = false;
      if (OnKeyUp != null)
      {
        OnKeyUp((VirtualKey)code);
      }
    }

    internal void HandleChar(char charCode)
    {
      if (OnChar != null)
      {
        OnChar(charCode);
      }
    }

    /// <summary>
    /// Forms reports Alt, Control and Shift without their side; they count as the left key.
    /// </summary>
    internal static int ToVirtualKey(Keys keyCode)
    {
      switch (keyCode)
      {
        case Keys.Menu: return (int)Key.LeftAlt;
        case Keys.ControlKey: return (int)Key.LeftControl;
        case Keys.ShiftKey: return (int)Key.LeftShift;
        default: return (int)keyCode;
      }
    }

    /// <summary>
    /// Losing focus lets every key go, since the window hears no more releases.
    /// </summary>
    internal void ReleaseAll()
    {
      Array.Clear(m_Down, 0, KEY_COUNT);
    }
    #endregion

    #region Events
    public event Action<VirtualKey> OnKeyDown;
    public event Action<VirtualKey> OnKeyUp;
    public event Action<char> OnChar;
    #endregion

    #region Data members
    private const int KEY_COUNT = 256;
    private bool[] m_Down = new bool[KEY_COUNT];
    private bool[] m_Pressed = new bool[KEY_COUNT];
    private bool[] m_PressedSinceUpdate = new bool[KEY_COUNT];
    #endregion
  }
}
