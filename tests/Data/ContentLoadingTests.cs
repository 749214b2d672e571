/*
 * Loads XML content files into a ResourceContext and checks the objects it builds. TestBox
 * declares, through attributes, the tag, constructor and handler the loader maps onto, and records
 * its disposal so unloading can be seen. Each test instance writes its files under its own
 * temporary directory, made in the constructor and deleted in Dispose, which xUnit calls after
 * each test.
 */
using System;
using System.Collections.Generic;
using System.IO;
using Vortex.Data;
using Vortex.Drawing;
using Xunit;

namespace Vortex.Tests.Data
{
    /// <summary>
    /// Registers the class under the tag TestBox; the constructor's parameter names, width and day,
    /// are the attributes the tag must carry.
    /// </summary>
    [Entity("TestBox")]
    public class TestBox : IDisposable
    {
        [Constructor]
        public TestBox(int width, DayOfWeek day)
        {
            Width = width;
            Day = day;
        }

        public int Width { get; private set; }
        public DayOfWeek Day { get; private set; }
        public string Label { get; set; }
        public int Height { get; set; }
        public List<TestBox> Children { get; } = new List<TestBox>();
        public bool Disposed { get; private set; }

        /// <summary>
        /// A child element calls this with the object built from the tag nested inside it.
        /// </summary>
        [Handler("child")]
        public void AddChild([Param(Value = true)] TestBox child)
        {
            Children.Add(child);
        }

        /// <summary>
        /// Lets the tests see that unloading or disposing the context disposed the object.
        /// </summary>
        public void Dispose()
        {
            Disposed = true;
        }
    }

    public class ContentLoadingTests : IDisposable
    {
        private readonly string m_dir = Path.Combine(Path.GetTempPath(), "vortex-content-" + Guid.NewGuid().ToString("N"));

        private class Holder
        {
            /// <summary>
            /// ReflectOn fills this private property with the object whose id is ui:box.
            /// </summary>
            [ContextRef("ui:box")]
            private TestBox Box { get; set; }

            public TestBox Get() { return Box; }
        }

        public ContentLoadingTests()
        {
            Directory.CreateDirectory(m_dir);
        }

        private string Write(string name, string body)
        {
            string path = Path.Combine(m_dir, name);
            Directory.CreateDirectory(Path.GetDirectoryName(path));
            File.WriteAllText(path, "<Content>\n" + body + "\n</Content>");
            return path;
        }

        public void Dispose()
        {
            Directory.Delete(m_dir, true);
        }

        [Fact]
        public void LoadsContentFileWithIncludesNamespacesAndUpdates()
        {
            // An included file: relative paths in it, such as a.png, are taken from its own
            // directory, where the bitmap is saved, and it reads the constant w defined by the
            // file that includes it.
            Write("sub/more.xml", @"
  <TestBox id=""other"" width=""1"" day=""sunday"">
    <Prop name=""Label"" value=""from-include""/>
    <child><TestBox width=""$(w)"" day=""monday""/></child>
  </TestBox>
  <Texture id=""tex"" file=""a.png""/>
  <Sprite id=""s"" texture-ref=""tex"" region=""0,0,32,32""/>
  <SpriteList id=""list"">
    <item>${s}</item>
    <item><Sprite texture-ref=""tex"" region=""32,0,64,32""/></item>
  </SpriteList>
  <SpriteFrame3x3 id=""frame"" sprite-ref=""s"" frame-width=""8"" frame-height=""$(w)""/>");
            using (var bitmap = new System.Drawing.Bitmap(64, 32))
            {
                bitmap.Save(Path.Combine(m_dir, "sub", "a.png"));
            }
            // Inside the Namespace, ids get the ui: prefix and ${box.Width} finds ui:box, giving
            // 7. The Update-Object follows the Include, so other.Label already reads from-include;
            // Height comes from element text.
            string main = Write("main.xml", @"
  <Const name=""w"" value=""7""/>
  <Namespace name=""ui"">
    <TestBox id=""box"" width=""$(w)"" day=""friday""/>
    <TestBox id=""copy"" width=""${box.Width}"" day=""Monday""/>
  </Namespace>
  <Include file=""sub/more.xml""/>
  <Update-Object name=""ui:box"">
    <Prop name=""Label"" value=""${other.Label}""/>
    <Property name=""Height"">3</Property>
  </Update-Object>");

            using (ResourceContext context = new ResourceContext())
            {
                context.Load(main);

                TestBox box = context.Get<TestBox>("ui:box");
                // Width is the constant 7, friday is read regardless of case, and Label and Height
                // come from the Update-Object.
                Assert.Equal(new object[] { 7, DayOfWeek.Friday, "from-include", 3 }, new object[] { box.Width, box.Day, box.Label, box.Height });
                Assert.Equal(7, context.Get<TestBox>("ui:copy").Width);
                Assert.Equal(7, context.Get<TestBox>("other").Children[0].Width);
                Assert.Equal(7, context.Resolve<int>("ui:box.Width"));

                Texture texture = context.Get<Texture>("tex");
                SpriteList list = context.Get<SpriteList>("list");
                SpriteFrame3x3 frame = context.Get<SpriteFrame3x3>("frame");
                Assert.Equal(64f, texture.Extent.Right);
                // ${s} puts the sprite object itself into the list, while the second item is built
                // inline.
                Assert.Same(context.Get("s"), list[0]);
                Assert.Equal(new object[] { 2, 32f, texture }, new object[] { list.Count, list[1].Region.Left, list[1].Texture });
                Assert.Equal(new object[] { 8f, 7f, texture }, new object[] { frame.FrameWidth, frame.FrameHeight, frame.Texture });

                Holder holder = new Holder();
                context.ReflectOn(holder);
                Assert.Same(box, holder.Get());

                // Unloading disposes the file's objects, so the texture's Extent throws, and
                // removes every id.
                context.Unload(main);
                Assert.True(box.Disposed);
                Assert.ThrowsAny<Exception>(() => texture.Extent);
                Assert.Empty(context.Ids);

                // Loading works again after an unload, and disposing the context disposes its
                // objects; the using block then disposes the context once more.
                context.Load(main);
                box = context.Get<TestBox>("ui:box");
                context.Dispose();
                Assert.True(box.Disposed);
            }
        }

        [Theory]
        [InlineData(@"<Nope id=""a""/>", "<Nope>", "No entity type")]
        [InlineData(@"<TestBox id=""a"" width=""1""/>", "<TestBox>", "name signature 'width'")]
        [InlineData(@"<TestBox id=""a"" width=""1"" day=""Monday""><Prop name=""Label"" value=""x"">y</Prop></TestBox>", "<TestBox>", "Ambiguous")]
        [InlineData(@"<TestBox id=""1a"" width=""1"" day=""Monday""/>", "<TestBox>", "not valid object id")]
        public void BadContentThrowsNamingTagAndLine(string body, string tag, string cause)
        {
            string file = Write("bad.xml", body);

            using (ResourceContext context = new ResourceContext())
            {
                ContentLoadException ex = Assert.Throws<ContentLoadException>(() => context.Load(file));
                Assert.Contains(tag + " @ (Line: 2,", ex.Message);
                Assert.Contains(cause, ex.Message);
            }
        }

        [Fact]
        public void ExpressionRules()
        {
            using (ResourceContext context = new ResourceContext())
            {
                // Both a and ns:a exist, so with the prefix ns: the prefixed id wins, while b
                // falls back to the plain id.
                context.Add("a", "outer");
                context.Add("ns:a", "inner");
                context.Add("b", "only-outer");
                context.Add("list", new List<int> { 4, 5, 6 });
                context.Add("grid", new List<List<int>> { new List<int> { 1 }, new List<int> { 2, 3 } });
                context.Add("unlabelled", new TestBox(1, DayOfWeek.Monday));

                Assert.Equal("inner", context.ResolveExpression(typeof(string), "ns:", "${a}", false));
                Assert.Equal("only-outer", context.ResolveExpression(typeof(string), "ns:", "${b}", false));
                Assert.Equal(5, context.Resolve<int>("list[1]"));
                // Indexers chain, so grid[1][1] is 3.
                Assert.Equal(3, context.Resolve<int>("grid[1][1]"));
                // A null at the end of a path gives null, but reading a member through it throws.
                Assert.Null(context.Resolve<string>("unlabelled.Label"));
                Assert.Throws<ResourceContextExpressionException>(() => context.ResolveExpression(typeof(int), "", "${unlabelled.Label.Length}", false));
                Assert.Equal(DayOfWeek.Friday, context.ResolveExpression(typeof(DayOfWeek), "", "friday", false));
                // The numbers are left, top, right and bottom, so Right is the third, 3.
                Assert.Equal(3f, ((Rect)context.ResolveExpression(typeof(Rect), "", "1, 2, 3, 4", false)).Right);
            }
        }
    }
}
