/*
 * Checks how the core timing types advance under fixed time steps, how an XmlNode tree writes
 * itself as text, and how ReflectionUtils sets a field by name. Each test builds its own objects
 * and compares the results with values traced from the steps it feeds in.
 */
using System;
using System.Collections.Generic;
using Vortex.Core;
using Vortex.Core.Transitions;
using Vortex.Utils;
using Vortex.Utils.Xml;
using Xunit;

namespace Vortex.Tests.Core
{
    /// <summary>
    /// States, time events, transitions, the XML DOM writer and reflection helpers.
    /// </summary>
    public class CoreTests
    {
        private class Target
        {
            public int Count = 0;
        }

        [Fact]
        public void State_CompletesOnceAndRatioRisesThenFalls()
        {
            var completed = new List<string>();
            var state = new State<string>("closed", 1f, "open", s => completed.Add(s.Value));

            state.Update(0.5f);
            Assert.Equal("closed", state.Value);
            Assert.Equal(0.667f, state.GetRatio(0.25f), 3);
            Assert.Equal(1f, state.GetRatio(0.2f, 0.8f));

            // 0.5 + 0.75 passes the 1-second duration, and the further step after completion must
            // not fire the callback again, so it is recorded once and Progress stays at 1.
            state.Update(0.75f);
            state.Update(1f);
            Assert.Equal("open", state.Value);
            Assert.Equal(1f, state.Progress);
            Assert.Equal(0f, state.GetRatio(0.2f, 0.8f));
            Assert.Equal(new[] { "open" }, completed);
        }

        [Fact]
        public void Timeline_RunsProgressCallbacksAndDropsCompletedEvents()
        {
            var progress = new List<bool>();
            int fired = 0;
            var bar = new ProgressTimeEvent(1f, e => progress.Add(e.IsComplete));
            var once = new TimeEvent(0.5f, e => fired++);
            var timeline = new Timeline();
            timeline.AddEvent(bar);
            timeline.AddEvent(once);

            // Five steps of 0.25: the progress event reports at 0.25, 0.5, 0.75 and 1.0, only the
            // last one complete, and the fifth step finds both events dropped, so neither elapsed
            // time passes its duration.
            for (int i = 0; i < 5; i++)
            {
                timeline.Update(0.25f);
            }

            Assert.Equal(1, fired);
            Assert.Equal(new[] { false, false, false, true }, progress);
            Assert.Equal(0.5f, once.TimeEllapsed);
            Assert.Equal(1f, bar.TimeEllapsed);
        }

        [Fact]
        public void Transition_InterpolatesEasesAndCompletesOnce()
        {
            var eased = new Transition(3, 1f);
            // At a quarter of the duration, Cubic gives 0.25 cubed, 0.015625, and Square gives
            // 0.5.
            eased.Update(0.25f);
            Assert.Equal(0.5f, eased.GetValue(ApproximFunc.Square));
            Assert.Equal(0.015625f, eased.GetValue(ApproximFunc.Cubic));

            var completed = new List<int>();
            var updates = new List<float>();
            var range = new RangeTransition(10f, 30f, 7, 1f, completed.Add);
            range.OnUpdate = (state, value) => updates.Add(value);

            // From 10 to 30: the first step reports 10 + 20 × 0.25 = 15, the second, at 1.25 of
            // the duration, passes 35 to OnUpdate while Value settles at 30, and the third reports
            // and completes nothing.
            range.Update(0.25f);
            range.Update(1f);
            range.Update(1f);

            Assert.Equal(new[] { 15f, 35f }, updates);
            Assert.Equal(new[] { 7 }, completed);
            Assert.Equal(30f, range.Value);
        }

        [Fact]
        public void XmlNode_ToXmlWritesIndentedTreeWithEscapedValues()
        {
            var root = new XmlNode("ui", "scene");
            root.Attributes["id"] = "main";
            root.Value = "not written";
            var item = new XmlNode("item");
            item.Attributes["name"] = "a&b";
            item.Value = "1 < 2";
            var empty = new XmlNode("empty");
            empty.Attributes["x"] = "1";
            root.Children.Add(item);
            root.Children.Add(empty);

            // The root has children and its Value is left out; the prefix joins the name with a
            // colon, each child gets its own tab-indented line, & and < are escaped, and an
            // element with no value and no children closes itself.
            Assert.Equal(
                "<ui:scene id=\"main\">\n\t<item name=\"a&amp;b\">1 &lt; 2</item>\n\t<empty x=\"1\"/>\n</ui:scene>",
                root.ToXml());
        }

        [Fact]
        public void ReflectionUtils_SetsPublicFieldAndRejectsMissingOne()
        {
            var target = new Target();
            ReflectionUtils.SetFieldValue(target, "Count", 5);
            Assert.Equal(5, target.Count);

            // Field lookup is case-sensitive, and the error quotes the name asked for.
            var error = Assert.Throws<ArgumentException>(() => ReflectionUtils.SetFieldValue(target, "count", 1));
            Assert.Contains("'count'", error.Message);
        }
    }
}
