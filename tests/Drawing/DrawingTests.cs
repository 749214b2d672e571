/*
 * Checks sprite sets cut from a texture or copied from a list, where a ParticleSystem places
 * particles and when it emits and drops them, and how bounds and hit testing follow a parent's
 * translation, rotation and scale. The Emit helper returns the positions of 200 particles, so
 * random placement is checked over many samples.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using Vortex.Drawing;
using Vortex.Drawing.Particles;
using Vortex.SceneGraph;
using Vortex.SceneGraph.Gui;
using Xunit;

namespace Vortex.Tests.Drawing
{
    /// <summary>
    /// Sprite sets, particle emission and the transformations used for hit testing.
    /// </summary>
    public class DrawingTests
    {
        private class Dot : BaseParticle
        {
            public Dot(float timeToLive) : base(timeToLive) { }
        }

        private class DotProvider : IParticleProvider
        {
            /// <summary>
            /// Large enough that no particle expires in the placement tests; public so a test can
            /// change it between emissions.
            /// </summary>
            public float TimeToLive = 1e6f;

            public BaseParticle CreateParticle()
            {
                return new Dot(TimeToLive);
            }
        }

        private static List<Vector2> Emit(EmitterParameters emitter)
        {
            var system = new ParticleSystem(emitter, new DotProvider());
            system.Emit(200);
            return system.Collection.Particles.Select(p => p.Position).ToList();
        }

        [Fact]
        public void SpriteFrame3x3_CutsNineSlicesRowByRow()
        {
            string dir = Path.Combine(Path.GetTempPath(), "vortex-frame-" + Guid.NewGuid().ToString("N"));
            Directory.CreateDirectory(dir);
            string path = Path.Combine(dir, "frame.png");
            try
            {
                using (var bitmap = new System.Drawing.Bitmap(64, 64))
                {
                    bitmap.Save(path, System.Drawing.Imaging.ImageFormat.Png);
                }
                using (var texture = new Texture(path))
                {
                    // A 64×64 texture with 8-pixel edges: slices go row by row, so 0 is the
                    // top-left corner, 4 the middle from 8 to 56, and 8 the bottom-right corner;
                    // regions print as left, top, right, bottom.
                    SpriteGrid frame = new SpriteFrame3x3(texture, 8, 8);

                    Assert.Equal(9, frame.Count);
                    Assert.Equal("0,0,8,8", frame[0].Region.ToString());
                    Assert.Equal("8,8,56,56", frame[4].Region.ToString());
                    Assert.Equal("56,56,64,64", frame[8].Region.ToString());
                }
            }
            finally
            {
                Directory.Delete(dir, true);
            }
        }

        [Fact]
        public void SpriteList_CopyIsIndependentOfPrototype()
        {
            var a = new Sprite(null, new Rect(0, 0, 1, 1));
            var b = new Sprite(null, new Rect(1, 0, 2, 1));
            var c = new Sprite(null, new Rect(2, 0, 3, 1));
            var prototype = new SpriteList(a, b);
            // The copy takes its own list, so adding to the copy and removing from the prototype
            // leave the other unchanged.
            var copy = new SpriteList(prototype);

            copy.Add(c);
            prototype.Remove(a);

            Assert.Equal(new[] { b }, prototype.List);
            Assert.Equal(new[] { a, b, c }, copy.List);
            Assert.Equal(2, copy.IndexOf(c));
            Assert.Same(b, copy[1]);
        }

        [Fact]
        public void Emit_PlacesParticlesByRegionType()
        {
            var at = new Vector2(5, 7);

            var point = Emit(new EmitterParameters { RegionType = EmitterRegionType.Point, Location = at });
            Assert.All(point, p => Assert.Equal("(5, 7)", p.ToString()));

            // With no RegionType set, the range is a ring of radius 10 to 20 round the location;
            // the bounds allow 0.001 for rounding.
            var ring = Emit(new EmitterParameters { Location = at, DistributionRange = new Range(10, 20) });
            Assert.All(ring, p => Assert.InRange(Math.Sqrt((p.X - 5) * (p.X - 5) + (p.Y - 7) * (p.Y - 7)), 9.999, 20.001));

            // A rectangular region 40 wide and 10 high centred on (5, 7): X from -15 to 25, Y from
            // 2 to 12.
            var rect = Emit(new EmitterParameters { RegionType = EmitterRegionType.Rectangular, Location = at, DistributionRange = new Range(40, 10) });
            Assert.All(rect, p => Assert.InRange(p.X, -15.001f, 25.001f));
            Assert.All(rect, p => Assert.InRange(p.Y, 1.999f, 12.001f));
        }

        [Fact]
        public void Update_EmitsWholePulsesAndCarriesTheRest()
        {
            var emitter = new EmitterParameters { RegionType = EmitterRegionType.Point, Rate = 20, PulseAmount = 5 };
            var system = new ParticleSystem(emitter, new DotProvider());

            // At 20 per second, 0.625 s makes 12.5 particles due; two whole pulses of 5 give 10.
            // The next 0.125 s adds no pulse, and a further 0.0625 s completes one, so the rest
            // was carried between updates.
            system.Update(0.625f);
            Assert.Equal(10, system.Collection.Count);
            system.Update(0.125f);
            Assert.Equal(10, system.Collection.Count);
            system.Update(0.0625f);
            Assert.Equal(15, system.Collection.Count);
        }

        [Fact]
        public void Update_DropsParticlesWhoseTimeToLiveHasPassed()
        {
            var provider = new DotProvider { TimeToLive = 1000 };
            // With Continous off, Update emits nothing and only lifetimes change the count: two
            // particles live 1000 and one 3000, so after 1000 in total only the 3000 one is left.
            var system = new ParticleSystem(provider) { Continous = false };
            system.Emit(2);
            provider.TimeToLive = 3000;
            system.Emit(1);

            system.Update(500);
            Assert.Equal(3, system.Collection.Count);
            system.Update(500);
            Assert.Equal(3000f, Assert.Single(system.Collection.Particles).TimeToLive);
        }

        [Fact]
        public void Widget_BoundsAreCentredOnLocation()
        {
            var widget = new Widget { Location = new Vector2(30, 0), Size = new Vector2(20, 10) };

            // Size is centred on Location: 30 ± 10 across and 0 ± 5 down.
            Assert.Equal("20,-5,40,5", widget.Bounds.ToString());
        }

        [Fact]
        public void FindElementAtPoint_GoesThroughScaledRotatedTranslatedParent()
        {
            var parent = new Element { Location = new Vector2(100, 50), Rotation = (float)Math.PI / 2, Scaling = new Vector2(2, 2) };
            var child = new Widget { Location = new Vector2(30, 0), Size = new Vector2(20, 10) };
            parent.AddChild(child);

            // The child's centre (30, 0) scales to (60, 0), turns a quarter to (0, 60) and moves
            // to (100, 110). Its box spans 90 to 130 in Y and 90 to 110 in X on screen, so 129 and
            // 109 hit while 131 and 111 miss.
            Assert.Same(child, parent.FindElementAtPoint(new Vector2(100, 110)));
            Assert.Same(child, parent.FindElementAtPoint(new Vector2(100, 129)));
            Assert.Same(child, parent.FindElementAtPoint(new Vector2(109, 110)));
            Assert.Null(parent.FindElementAtPoint(new Vector2(100, 131)));
            Assert.Null(parent.FindElementAtPoint(new Vector2(111, 110)));
            // A point at the parent's own origin returns the parent itself.
            Assert.Same(parent, parent.FindElementAtPoint(new Vector2(100, 50)));
        }
    }
}
