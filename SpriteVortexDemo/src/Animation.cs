using System;
using System.Drawing;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Xml;
using Vortex.Drawing;
using AnimationData = SpriteVortex.Animation;
using Frame = SpriteVortex.Frame;

namespace SpriteVortexDemo
{
    /// <summary>
    /// Plays one animation of an animations file (the format AnimationExporter writes) for its
    /// owner: each frame shows for its own duration, honouring Loop and PingPong.
    /// </summary>
    public class Animation : IDisposable
    {
        private readonly GameObject owner;
        private AnimationData data;
        private Texture texture;
        private Sprite[] sprites;
        private int currentFrame;
        private int direction = 1;
        private float frameElapsed;
        private bool finished;

        public Animation(GameObject owner)
        {
            this.owner = owner;
        }

        /// <summary>
        /// Index, in the loaded animation's frames, of the frame shown now.
        /// </summary>
        public int CurrentFrame => this.currentFrame;

        /// <summary>
        /// Number of animations in an animations file.
        /// </summary>
        public static int CountAnimations(string fileName)
        {
            return ReadRoot(fileName).SelectNodes("Animation").Count;
        }

        /// <summary>
        /// Loads the animation at the given index of an animations file, and its sprite sheet, whose
        /// path the file gives relative to its own folder. Called once; playback starts at the first
        /// frame.
        /// </summary>
        public void Load(string fileName, int index)
        {
            XmlElement root = ReadRoot(fileName);
            XmlElement element = (XmlElement)root.SelectNodes("Animation")[index];

            this.data = new AnimationData
            {
                Name = element.GetAttribute("Name"),
                FrameRate = ParseInt(element, "FrameRate"),
                Loop = bool.Parse(element.GetAttribute("Loop")),
                PingPong = bool.Parse(element.GetAttribute("PingPong"))
            };
            foreach (XmlElement frame in element.SelectNodes("Frames/Frame"))
            {
                this.data.Frames.Add(new Frame
                {
                    Num = ParseInt(frame, "Num"),
                    Region = new Rectangle(ParseInt(frame, "X"), ParseInt(frame, "Y"), ParseInt(frame, "Width"), ParseInt(frame, "Height")),
                    OffSetX = ParseInt(frame, "OffSetX"),
                    OffSetY = ParseInt(frame, "OffSetY"),
                    FrameDuration = float.Parse(frame.GetAttribute("Duration"), CultureInfo.InvariantCulture)
                });
            }

            string folder = Path.GetDirectoryName(Path.GetFullPath(fileName));
            this.texture = new Texture(Path.Combine(folder, root["Texture"].GetAttribute("Path")));
            this.sprites = this.data.Frames
                .Select(frame => new Sprite(this.texture, new Rect(frame.Region.Left, frame.Region.Top, frame.Region.Right, frame.Region.Bottom)))
                .ToArray();
        }

        /// <summary>
        /// Advances playback by the given seconds. Looped animations wrap to the first frame;
        /// ping-pong ones play forward, then back, then forward again if looped. A one-shot stops
        /// on the last frame it plays. A frame of zero duration holds playback.
        /// </summary>
        public void Update(float seconds)
        {
            if (this.sprites == null || this.sprites.Length < 2 || this.finished)
            {
                return;
            }

            this.frameElapsed += seconds;
            float duration = this.data.Frames[this.currentFrame].FrameDuration;
            while (!this.finished && duration > 0 && this.frameElapsed >= duration)
            {
                this.frameElapsed -= duration;
                this.NextFrame();
                duration = this.data.Frames[this.currentFrame].FrameDuration;
            }
        }

        /// <summary>
        /// Draws the current frame with its top-left corner at the owner's position shifted by the
        /// frame's offset.
        /// </summary>
        public void Draw(Canvas2D canvas)
        {
            if (this.sprites == null || this.sprites.Length == 0)
            {
                return;
            }

            Frame frame = this.data.Frames[this.currentFrame];
            canvas.DrawSprite(this.owner.Position + new Vector2(frame.OffSetX, frame.OffSetY), this.sprites[this.currentFrame], ColorU.White);
        }

        public void Dispose()
        {
            this.texture?.Dispose();
            this.texture = null;
            this.sprites = null;
        }

        private void NextFrame()
        {
            int next = this.currentFrame + this.direction;
            if (next >= 0 && next < this.sprites.Length)
            {
                this.currentFrame = next;
            }
            else if (this.data.PingPong && this.direction > 0)
            {
                // Turn at the last frame without showing it twice.
                this.direction = -1;
                this.currentFrame -= 1;
            }
            else if (!this.data.Loop)
            {
                this.finished = true;
            }
            else if (this.data.PingPong)
            {
                this.direction = 1;
                this.currentFrame = 1;
            }
            else
            {
                this.currentFrame = 0;
            }
        }

        private static XmlElement ReadRoot(string fileName)
        {
            XmlDocument document = new XmlDocument();
            document.Load(fileName);
            return document.DocumentElement;
        }

        private static int ParseInt(XmlElement element, string attribute)
        {
            return int.Parse(element.GetAttribute(attribute), CultureInfo.InvariantCulture);
        }
    }
}
