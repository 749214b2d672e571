using System.Threading;
using System.Windows.Forms;

namespace Vortex
{
  /// <summary>
  /// What the last HandleMessage call found.
  /// </summary>
  public struct MessageInfo
  {
    /// <summary>
    /// The window asked to be repainted.
    /// </summary>
    public bool IsPaintMessage;
    /// <summary>
    /// The game window was closed.
    /// </summary>
    public bool IsQuitMessage;
  }

  /// <summary>
  /// Pumps the window messages of the game loop's thread.
  /// </summary>
  public static class MessageHandler
  {
    /// <summary>
    /// Handles every pending message. Returns true when a frame may run, false once the game
    /// window is closed.
    /// </summary>
    public static bool HandleMessage(out MessageInfo info)
    {
      Application.DoEvents();

      info = new MessageInfo();
      GameWindow window = GameWindow.Current;
      if (window != null)
      {
        info.IsPaintMessage = window.TakePaintRequest();
        info.IsQuitMessage = window.IsClosed;
      }
      return !info.IsQuitMessage;
    }

    /// <summary>
    /// Blocks briefly, so the loop of an unfocused window does not spin while it waits for input.
    /// </summary>
    public static void WaitMessage()
    {
      Thread.Sleep(WAIT_INTERVAL);
    }

    private const int WAIT_INTERVAL = 20;
  }
}
