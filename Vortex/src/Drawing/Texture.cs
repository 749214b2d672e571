using System;
using System.Drawing;
using System.IO;
using Vortex.Data;
using Vortex.IO;

namespace Vortex.Drawing
{
  /// <summary>
  /// Image loaded from a file into memory, the source that sprites cut their regions from.
  /// </summary>
  [Entity("Texture")]
  public class Texture : IDisposable
  {
    #region Constructors
    [Constructor]
    public Texture([Param(Path = true)] string file)
    {
      using (Stream stream = new ResourceFile(file).GetStream())
      using (Image image = Image.FromStream(stream))
      {
        // The copy keeps the pixels after the stream is closed, which the image itself would not.
        m_Bitmap = new Bitmap(image);
      }
    }
    #endregion

    #region Properties
    /// <summary>
    /// The whole image: 0, 0 to its width and height.
    /// </summary>
    public Rect Extent
    {
      get { return new Rect(0, 0, m_Bitmap.Width, m_Bitmap.Height); }
    }

    internal Bitmap Bitmap
    {
      get { return m_Bitmap; }
    }
    #endregion

    #region IDisposable
    public void Dispose()
    {
      m_Bitmap.Dispose();
    }
    #endregion

    #region Data members
    private Bitmap m_Bitmap;
    #endregion
  }
}
