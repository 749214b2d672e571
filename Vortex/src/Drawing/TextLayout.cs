using System;

namespace Vortex.Drawing
{
  /// <summary>
  /// Placement of text inside a rectangle: one horizontal and one vertical flag.
  /// </summary>
  [Flags]
  public enum TextLayout
  {
    Left = 1,
    Center = 2,
    Right = 4,
    Top = 8,
    Middle = 16,
    Bottom = 32
  }
}
