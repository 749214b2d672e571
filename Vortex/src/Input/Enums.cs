using System;

namespace Vortex.Input
{
  /// <summary>
  /// Keys the engine checks by name. The values are the virtual-key codes the window reports.
  /// </summary>
  public enum Key
  {
    Enter = 0x0D,
    F12 = 0x7B,
    LeftShift = 0xA0,
    RightShift = 0xA1,
    LeftControl = 0xA2,
    RightControl = 0xA3,
    LeftAlt = 0xA4,
    RightAlt = 0xA5
  }

  /// <summary>
  /// Virtual-key code carried by keyboard events; any key arrives as its code, named or not.
  /// </summary>
  public enum VirtualKey
  {
    Enter = Key.Enter,
    F12 = Key.F12,
    LeftShift = Key.LeftShift,
    RightShift = Key.RightShift,
    LeftControl = Key.LeftControl,
    RightControl = Key.RightControl,
    LeftAlt = Key.LeftAlt,
    RightAlt = Key.RightAlt
  }

  public enum MouseButton
  {
    None = 0,
    Left,
    Right,
    Middle
  }

  /// <summary>
  /// Buttons and keys held while an event happens.
  /// </summary>
  [Flags]
  public enum ModificationKeys
  {
    LeftMouseButton = 1,
    RightMouseButton = 2,
    MiddleMouseButton = 4,
    CtrlButton = 8,
    ShiftButton = 16,
    AltButton = 32
  }

  public enum CursorType
  {
    None,
    Default
  }

  /// <summary>
  /// System shows the operating system's cursor; GameControlled hides it over the window and the
  /// game draws its own.
  /// </summary>
  public enum CursorMode
  {
    System,
    GameControlled
  }

  /// <summary>
  /// Mouse position, in window client coordinates, of a button event.
  /// </summary>
  public class MouseEventInfo
  {
    public MouseEventInfo(int x, int y)
    {
      X = x;
      Y = y;
    }

    public int X { get; private set; }
    public int Y { get; private set; }
  }

  /// <summary>
  /// Mouse position, in window client coordinates, after a move.
  /// </summary>
  public class MouseMoveEventInfo : MouseEventInfo
  {
    public MouseMoveEventInfo(int x, int y) : base(x, y)
    {
    }
  }
}
