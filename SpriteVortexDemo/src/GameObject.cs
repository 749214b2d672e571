/*
 * Holds a position and an animation it creates for itself, forwarding update, draw and dispose
 * calls to that animation.
 */
using System;
using Vortex;
using Vortex.Drawing;
using Vector2 = Vortex.Drawing.Vector2;

namespace SpriteVortexDemo
{
    public class GameObject : IDisposable
    {
        private Animation animation;
        public float X;
        public float Y;

        public Vector2 Position
        {
            // Each get builds a new vector, so changing its fields leaves X and Y untouched;
            // assign Position or X and Y to move the object.
            get => new Vector2(this.X, this.Y);
            set
            {
                this.X = value.X;
                this.Y = value.Y;
            }
        }

        public Animation Animation
        {
            get => animation;
            private set => animation = value;
        }

        public GameObject()
        {
            // The animation gets a reference to this object.
            this.Animation = new Animation(this);
        }
        
        public void Dispose()
        {
            this.Animation.Dispose();
        }

        public void Update(float frameTime)
        {
            this.Animation.Update(frameTime);
        }
        
        public void Draw(Canvas2D canvas)
        {
            this.Animation.Draw(canvas);
        }
    }
}
