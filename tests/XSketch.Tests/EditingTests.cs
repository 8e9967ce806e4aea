/*
 * Draws a module, then drags its top, an edge, a connector and the bottom, and checks how the
 * corners and the list of materials change. It also checks which drags are refused: past the
 * floor, into another module, beyond the size limits, or on a module that carries another.
 */
using System.Linq;
using Xunit;

namespace XSketch.Tests
{
    // edit a module by dragging its parts
    public class EditingTests
    {
        /// <summary>
        /// Presses, holds for the given seconds before moving, and lets frames pass before and
        /// after the release; edge drags use a shorter hold than top, bottom and connector drags.
        /// </summary>
        private static string[] Drag(string from, string to, string hold = "0.3")
        {
            return new[] { "point " + from, "down", "wait " + hold, "point " + to, "frames 3", "up", "frames 2" };
        }

        [Fact]
        public void DraggingTheTopTheEdgeTheBottomAndAConnectorReshapesTheModule()
        {
            using (Session session = new Session())
            {
                // Hovering the top first dumps the hint and the top's state; the drags then pull
                // the top toward y 30, the right edge toward x 23.5, a connector at x 0.4 down
                // from y 11.15 to 8, and the bottom toward z 10.5.
                string output = session.Run(Session.StartBuilding, Session.Draw(0.5f, 0.5f, 20.5f, 0.5f, 20f),
                    new[] { "point 6 19.7 0.5", "frames 2", "screen", "objects" },
                    Drag("6 19.7 0.5", "6 30 0.5"), new[] { "screen" },
                    Drag("20.5 8 0.5", "23.5 8 0.5", "0.1"), new[] { "screen" },
                    Drag("0.4 11.15 -0.2", "0.4 8 -0.2"), new[] { "screen" },
                    Drag("6 0.7 0.5", "6 -0.5 10.5"), new[] { "screen", "objects" });
                Assert.Contains("\"" + "Adjust heigth: Left click and hold", output);
                // Only the prefix of the colour is fixed.
                Assert.Contains("Top (6, 19.7, 0.5) rotation (0, 0, 0) scale (10, 1, 1) material \"CubeMaterialHorizontal (Instance)\" color (0.", output);
                string[] lists = Session.Materials(output);
                Assert.Contains("Banner A 280 x 190 cm", lists[1]);
                Assert.Contains("Banner A 280 x 220 cm", lists[2]);
                Assert.StartsWith("Modules\n2 x 20 cm\n1 x 70 cm\n", lists[3]);
                Assert.Contains("1 x 130 cm", lists[3]);
                // The bottom drag leaves the list unchanged while the lower corners end up at z
                // 8.5.
                Assert.Equal(lists[3], lists[4]);
                Assert.Contains("LowerLeftCorner (-0.5, 0.7, 8.5)", output);
                Assert.Contains("LowerRightCorner (22.5, 0.7, 8.5)", output);
            }
        }

        [Fact]
        public void DragsPastTheFloorIntoAModuleUnderTheMinimumOrOverTheMaximumAreRefused()
        {
            using (Session session = new Session())
            {
                string output = session.Run(Session.StartBuilding, Session.Draw(0.5f, 0.5f, 20.5f, 0.5f, 20f),
                    Session.Draw(10.5f, -15.5f, 10.5f, -5.5f, 20f), Session.Draw(-20.5f, -20.5f, -0.5f, -20.5f, 20f),
                    Drag("20.5 8 0.5", "25.5 8 0.5", "0.1"), // past the floor's edge
                    Drag("10.5 8 -5.5", "10.5 8 5.5", "0.1"), // into the first module
                    Drag("-0.5 8 -20.5", "12.5 8 -20.5", "0.1"), // 320 cm: over three 100 cm modules
                    Drag("-0.5 8 -20.5", "-19.5 8 -20.5", "0.1"), // 10 cm: under the minimum
                    new[] { "objects" });
                // The corners are expected in drawing order, each still where its module was
                // drawn.
                string[] corners = Session.Objects(output, "LowerRightCorner");
                Assert.Contains("LowerRightCorner (20.5, 0.7, 0.5)", corners[0]);
                Assert.Contains("LowerRightCorner (10.5, 0.7, -5.5)", corners[1]);
                Assert.Contains("LowerRightCorner (-0.5, 0.7, -20.5)", corners[2]);
            }
        }

        [Fact]
        public void AModuleWithOneOnTopDoesNotMove()
        {
            using (Session session = new Session())
            {
                string output = session.Run(Session.StartBuilding, Session.Draw(0.5f, 0.5f, 20.5f, 0.5f, 20f),
                    new[] { "point 6 19.7 0.5", "down", "up", "point 20.5 35 0.5", "frames 3", "down", "up", "frames 3" },
                    Drag("6 0.7 0.5", "6 -0.5 10.5"), Drag("20.5 8 0.5", "23.5 8 0.5", "0.1"), new[] { "objects" });
                Assert.Contains("LowerRightCorner (20.5, 0.7, 0.5)", output);
                // No object may sit at the edge drag's target x.
                Assert.DoesNotContain("(23.5,", output);
            }
        }
    }
}
