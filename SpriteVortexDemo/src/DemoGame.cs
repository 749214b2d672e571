using System.Collections.Generic;
using Vortex;
using Vortex.Drawing;

namespace SpriteVortexDemo
{
    /// <summary>
    /// Shows each animation of one animations file side by side: each object stands at the centre
    /// of an equal column of the window, and the frame offsets place the sprite around it.
    /// </summary>
    public class DemoGame : Game
    {
        private readonly string fileName;
        private readonly List<GameObject> objects = new List<GameObject>();

        public DemoGame(string fileName)
        {
            this.fileName = fileName;
        }

        protected override void Load()
        {
            int count = Animation.CountAnimations(this.fileName);
            float columnWidth = (float)Game.Window.Width / count;
            for (int i = 0; i < count; i++)
            {
                GameObject gameObject = new GameObject();
                this.objects.Add(gameObject);
                gameObject.Animation.Load(this.fileName, i);
                gameObject.Position = new Vector2(columnWidth * (i + 0.5f), Game.Window.Height * 0.5f);
            }
        }

        protected override void Update(GameTime time)
        {
            foreach (GameObject gameObject in this.objects)
            {
                gameObject.Update(time.FrameTime);
            }
        }

        protected override void Render(Canvas2D canvas)
        {
            foreach (GameObject gameObject in this.objects)
            {
                gameObject.Draw(canvas);
            }
        }

        protected override void Unload()
        {
            foreach (GameObject gameObject in this.objects)
            {
                gameObject.Dispose();
            }
            this.objects.Clear();
        }
    }
}
