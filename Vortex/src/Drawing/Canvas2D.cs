using System;
using System.Collections.Generic;
using System.Drawing;
using System.Drawing.Drawing2D;
using System.Drawing.Imaging;

namespace Vortex.Drawing
{
  /// <summary>
  /// Draws into the device's back buffer with System.Drawing. Every call goes through the current
  /// transformation, which PushMatrix and PopTransformation keep on a stack.
  /// </summary>
  public class Canvas2D
  {
    #region Constructors
    internal Canvas2D(Bitmap target)
    {
      SetTarget(target);
    }
    #endregion

    #region Scene
    /// <summary>
    /// Clears the buffer and the transformation stack. The scene can always begin here.
    /// </summary>
    public bool BeginScene()
    {
      m_Transforms.Clear();
      SetTransform(Matrix2D.Identity);
      m_DrawCount = 0;
      m_Graphics.Clear(Color.Black);
      return true;
    }

    public void EndScene()
    {
      m_Graphics.Flush();
      m_LastFrameDrawCount = m_DrawCount;
    }

    /// <summary>
    /// Number of draw calls in the last finished scene.
    /// </summary>
    internal int LastFrameDrawCount
    {
      get { return m_LastFrameDrawCount; }
    }
    #endregion

    #region Transformation
    /// <summary>
    /// The matrix applies before the current transformation, so what is drawn next is placed in
    /// the matrix's space inside the current one.
    /// </summary>
    public void PushMatrix(ref Matrix2D matrix)
    {
      m_Transforms.Push(m_Transform);
      SetTransform(matrix * m_Transform);
    }

    public void PopTransformation()
    {
      SetTransform(m_Transforms.Pop());
    }

    private void SetTransform(Matrix2D transform)
    {
      m_Transform = transform;
      using (Matrix matrix = transform.ToGdiMatrix())
      {
        m_Graphics.Transform = matrix;
      }
    }
    #endregion

    #region Drawing
    /// <summary>
    /// Fills the rectangle.
    /// </summary>
    public void DrawRect(Rect rect, ColorU color)
    {
      using (Brush brush = new SolidBrush(color.ToColor()))
      {
        m_Graphics.FillRectangle(brush, rect.Left, rect.Top, rect.Width, rect.Height);
      }
      m_DrawCount++;
    }

    /// <summary>
    /// Draws the text with its top-left corner at the location.
    /// </summary>
    public void DrawString(SpriteFont font, Vector2 location, string text, ColorU color)
    {
      using (Brush brush = new SolidBrush(color.ToColor()))
      {
        m_Graphics.DrawString(text, font.Font, brush, location.X, location.Y);
      }
      m_DrawCount++;
    }

    /// <summary>
    /// Draws the text inside the rectangle, placed by the horizontal and vertical flags of the
    /// layout. A missing flag means left or top.
    /// </summary>
    public void DrawTextLayout(SpriteFont font, Rect rect, string text, TextLayout layout, ColorU color)
    {
      using (Brush brush = new SolidBrush(color.ToColor()))
      using (StringFormat format = new StringFormat())
      {
        format.Alignment = ToAlignment(layout, TextLayout.Center, TextLayout.Right);
        format.LineAlignment = ToAlignment(layout, TextLayout.Middle, TextLayout.Bottom);
        m_Graphics.DrawString(text, font.Font, brush, new RectangleF(rect.Left, rect.Top, rect.Width, rect.Height), format);
      }
      m_DrawCount++;
    }

    private static StringAlignment ToAlignment(TextLayout layout, TextLayout center, TextLayout far)
    {
      if ((layout & center) != 0) return StringAlignment.Center;
      return (layout & far) != 0 ? StringAlignment.Far : StringAlignment.Near;
    }

    /// <summary>
    /// Draws the sprite's region unscaled with its top-left corner at the location. A colour other
    /// than white tints it: each channel is multiplied by the colour's.
    /// </summary>
    public void DrawSprite(Vector2 location, Sprite sprite, ColorU color)
    {
      Rect region = sprite.Region;
      RectangleF destination = new RectangleF(location.X, location.Y, region.Width, region.Height);
      Color tint = color.ToColor();

      if (tint.ToArgb() == Color.White.ToArgb())
      {
        m_Graphics.DrawImage(sprite.Texture.Bitmap, destination, new RectangleF(region.Left, region.Top, region.Width, region.Height), GraphicsUnit.Pixel);
      }
      else
      {
        using (ImageAttributes attributes = new ImageAttributes())
        {
          attributes.SetColorMatrix(new ColorMatrix(new float[][] {
            new float[] { tint.R / 255f, 0, 0, 0, 0 },
            new float[] { 0, tint.G / 255f, 0, 0, 0 },
            new float[] { 0, 0, tint.B / 255f, 0, 0 },
            new float[] { 0, 0, 0, tint.A / 255f, 0 },
            new float[] { 0, 0, 0, 0, 1 } }));
          m_Graphics.DrawImage(sprite.Texture.Bitmap, Rectangle.Round(destination),
            region.Left, region.Top, region.Width, region.Height, GraphicsUnit.Pixel, attributes);
        }
      }
      m_DrawCount++;
    }

    /// <summary>
    /// Draws the object's sprite centred on its position; an object without a sprite draws
    /// nothing.
    /// </summary>
    public void DrawObject(SpriteObject spriteObject)
    {
      Sprite sprite = spriteObject.Sprite;
      if (sprite != null)
      {
        Vector2 position = spriteObject.Position;
        DrawSprite(new Vector2(position.X - sprite.Region.Width * 0.5f, position.Y - sprite.Region.Height * 0.5f), sprite, ColorU.Default);
      }
    }
    #endregion

    #region Target
    /// <summary>
    /// Points the canvas at a new back buffer, as after a device reset.
    /// </summary>
    internal void SetTarget(Bitmap target)
    {
      if (m_Graphics != null)
      {
        m_Graphics.Dispose();
      }
      m_Graphics = Graphics.FromImage(target);
      m_Transforms.Clear();
      SetTransform(Matrix2D.Identity);
    }

    internal void Release()
    {
      m_Graphics.Dispose();
    }
    #endregion

    #region Data members
    private Graphics m_Graphics;
    private Matrix2D m_Transform;
    private Stack<Matrix2D> m_Transforms = new Stack<Matrix2D>();
    private int m_DrawCount;
    private int m_LastFrameDrawCount;
    #endregion
  }
}
