/*
 * Round-trips three animations through AnimationExporter into an XML file beside a blank sprite
 * sheet. It then loads each one by index into the demo's GameObject and checks the frames produced
 * by fixed time steps. The expected strings show looping back to frame 0, ping-pong reversing at
 * the last frame, and a non-looping animation holding its final frame.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.IO;
using System.Linq;
using SpriteVortexDemo;
using Xunit;

namespace SpriteVortex.Tests
{
    public class DemoAnimationTests
    {
        [Fact]
        public void FramesFollowDurationsLoopAndPingPong()
        {
            // A unique temp folder keeps runs apart; the finally block deletes it even when an
            // assertion fails.
            string dir = Path.Combine(Path.GetTempPath(), Guid.NewGuid().ToString());
            Directory.CreateDirectory(Path.Combine(dir, "sheets"));
            try
            {
                // A real 32 x 16 image is written under sheets/ for the exporter to reference.
                using (var sheet = new Bitmap(32, 16))
                {
                    sheet.Save(Path.Combine(dir, "sheets", "sheet.png"));
                }
                string file = Path.Combine(dir, "anims.xml");
                var animations = new List<Animation>
                {
                    AnimationExporterTests.MakeAnimation("Loop", true, false, 3),
                    AnimationExporterTests.MakeAnimation("PingPong", true, true, 3),
                    AnimationExporterTests.MakeAnimation("Once", false, false, 3)
                };
                // Frame 1 of Loop now lasts three steps. With the other frames lasting one step
                // each, the sequence is 0, then 1 three times, then 2, wrapping to 0 and 1.
                animations[0].Frames[1].FrameDuration = 0.3f;
                AnimationExporter.ExportAnimations(animations, Path.Combine(dir, "sheets", "sheet.png"), file);

                Assert.Equal(3, SpriteVortexDemo.Animation.CountAnimations(file));
                Assert.Equal("0 1 1 1 2 0 1", Play(file, 0));
                // PingPong runs 0 1 2, turns back through 1 to 0, then rises again.
                Assert.Equal("0 1 2 1 0 1 2", Play(file, 1));
                // Once stops on its last frame, 2.
                Assert.Equal("0 1 2 2 2 2 2", Play(file, 2));
            }
            finally
            {
                Directory.Delete(dir, true);
            }
        }

        /// <summary>
        /// Frame indices seen at the start and after each of six steps of 0.1 s (a little more, so
        /// float rounding cannot hold a frame back).
        /// </summary>
        private static string Play(string file, int index)
        {
            using (var gameObject = new GameObject())
            {
                // The index picks the exported animation in list order: 0 Loop, 1 PingPong, 2
                // Once.
                gameObject.Animation.Load(file, index);
                // The frame before any update is recorded first, giving seven entries in all.
                var seen = new List<int> { gameObject.Animation.CurrentFrame };
                for (int step = 0; step < 6; step++)
                {
                    gameObject.Animation.Update(0.1001f);
                    seen.Add(gameObject.Animation.CurrentFrame);
                }
                return string.Join(" ", seen);
            }
        }
    }
}
