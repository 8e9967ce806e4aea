/*
 * These tests build a scene through Session, whose Run takes lists of Host commands and returns
 * the text they print, and then check the screen and object lines in that text. In the first test,
 * a counter is added through the menu and the file dialog, moved with a left drag, raised with a
 * right drag, turned with a right click, deselected by a click elsewhere and deleted with the
 * Delete key. The second test checks that Cancel in the dialog adds nothing and that a second
 * counter raises the count in the list.
 */
using System.Linq;
using Xunit;

namespace XSketch.Tests
{
    // accessories: add, move, raise, rotate, select and delete
    public class AccessoryTests
    {
        /// <summary>
        /// "click Counter" picks the dialog entry named Counter, since the load dialog lists file
        /// names without their extension, and "click Load" finishes the dialog.
        /// </summary>
        private static readonly string[] AddCounter = { "click Menu...", "click File", "click Add Accessory", "click Counter", "click Load", "frames 2" };

        [Fact]
        public void AnAddedAccessoryIsMovedRaisedTurnedDeselectedAndDeleted()
        {
            using (Session session = new Session())
            {
                // the right drag ends beside the counter: it still rises only in the plane through it that faces the camera
                string output = session.Run(Session.StartBuilding, AddCounter, new[] { "wait 0.3", "screen", "objects" },
                    new[] { "point 0 1 -30", "down", "wait 0.3", "point 0 0 -30", "frames 1", "point 5 0 -26", "frames 2", "up", "frames 2", "objects" },
                    new[] { "point 5 1 -26", "down 1", "wait 0.3", "point 6 4 -26", "frames 3", "screen", "up 1", "frames 2" },
                    new[] { "point 5 4 -26", "down 1", "up 1", "wait 1", "objects" },
                    new[] { "point 0 0 10", "down", "up", "wait 0.5", "objects" },
                    new[] { "point 5 4 -26", "down", "up", "wait 0.5", "key Delete", "frames 2", "screen", "objects" });
                Assert.Equal("Accessories\n1 Counter\n\n", Session.Materials(output)[0]);
                string[] counter = Session.Objects(output, "Counter|0");
                // Just after it is added, the counter sits at (0, 1, -30) with color (1, 0.5, 0,
                // 1).
                Assert.Equal("Counter|0 (0, 1, -30) rotation (0, 0, 0) scale (0.1, 0.1, 0.1) material \"Default-Material (Instance)\" color (1, 0.5, 0, 1)", counter[0]);
                Assert.StartsWith("Counter|0 (5, 1, -26) rotation (0, 0, 0)", counter[1]);
                // During the right drag, a box near the bottom right reports the height.
                Assert.Contains("box       [1135,974 130x45] \"Height: 40 cm\"", output);
                // The right click turns the counter 90 degrees about y and keeps the raised height
                // of 4.
                Assert.StartsWith("Counter|0 (5, 4, -26) rotation (0, 90, 0)", counter[2]);
                // The click on empty ground at (0, 0, 10) turns its color white.
                Assert.EndsWith("color (1, 1, 1, 1)", counter[3]);
                // Five objects commands give four Counter|0 lines, because after Delete the
                // counter is no longer drawn.
                Assert.Equal(4, counter.Length);
                Assert.Equal("", Session.Materials(output).Last());
            }
        }

        [Fact]
        public void CancelAddsNothingAndASecondAccessoryIsCountedInTheList()
        {
            using (Session session = new Session())
            {
                string output = session.Run(Session.StartBuilding,
                    new[] { "click Menu...", "click File", "click Add Accessory", "click Cancel", "frames 2", "screen" },
                    new[] { "click File", "click Add Accessory", "click Counter", "click Load", "frames 2" },
                    new[] { "click File", "click Add Accessory", "click Counter", "click Load", "frames 2", "screen" });
                string[] lists = Session.Materials(output);
                // Cancel leaves the accessory list empty.
                Assert.Equal("", lists[0]);
                // Two counters read "2 Counter's".
                Assert.Equal("Accessories\n2 Counter's\n\n", lists[1]);
            }
        }
    }
}
