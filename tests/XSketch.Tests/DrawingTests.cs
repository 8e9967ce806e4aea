/*
 * Drives a session through scripted input and checks the text it prints: GUI dumps, object dumps
 * with positions, and lists of materials. Pointer commands take world points where y 0 is the
 * floor. The cases cover drawing and stacking, feet at a corner, refused width points, the height
 * cap, and clicks that must start nothing.
 */
using System.Linq;
using System.Text.RegularExpressions;
using Xunit;

namespace XSketch.Tests
{
    // draw an X-module with three clicks, and build one on top
    public class DrawingTests
    {
        /// <summary>
        /// Moves to a floor point and clicks; each width point of a drawing is one such click.
        /// </summary>
        private static string[] Click(float x, float z) { return new[] { $"point {x} 0 {z}", "down", "up" }; }

        [Fact]
        public void ThreeClicksDrawAModuleAndAClickOnItsTopBuildsOneAbove()
        {
            using (Session session = new Session())
            {
                // The first group makes two width clicks and raises the pointer to y 20 with the
                // height still open, the second clicks to fix the height, and the third clicks the
                // top, raises to y 35 and clicks again for the stacked module.
                string output = session.Run(Session.StartBuilding,
                    new[] { "point 0.5 0 0.5", "down", "up", "point 20.5 0 0.5", "down", "up", "point 20.5 20 0.5", "frames 2", "screen" },
                    new[] { "down", "up", "frames 2", "screen", "objects" },
                    new[] { "point 6 19.7 0.5", "down", "up", "point 20.5 35 0.5", "frames 3", "down", "up", "frames 3", "screen", "objects" });
                Assert.Contains("box       [1135,974 130x45] \"Width: 210 cm\\nHeight: 200 cm\"", output);
                string[] lists = Session.Materials(output);
                Assert.Equal("Modules\n2 x 80 cm\n2 x 90 cm\n4 x 100 cm\n\nCubes\n4\n\n4 Connectors\n\n2 16x60 Feet\n\nBanner A 180 x 190 cm\nBanner B 180 x 190 cm\n", lists[1]);
                // The top lies at y 19.7, which is why the third group clicks there to hit it.
                Assert.Contains("UpperRightCorner (20.5, 19.7, 0.5)", output);
                Assert.Contains("ModulesText(Clone) (15.5, 0.7, -0.1) rotation (0, 0, 0) scale (1, 1, 1) text \"90\"", output);
                Assert.Contains("3DText(Clone) (10.5, 10.2, -0.15) rotation (0, 0, 0) scale (1, 1, 1) material \"Default-Material (Instance)\" color (0, 0, 0, 1) text \"A\"", output);
                // the module on top: no bottom of its own, its corners stand on the lower ones
                Assert.Contains("UpperLeftCorner (0.5, 34.7, 0.5)", output);
                // Only the last object dump counts here; a single module already shows two Bottom
                // objects in RenderTests, so two here means the stacked module added none.
                Assert.Equal(2, Session.Objects(output.Substring(output.LastIndexOf("camera")), "Bottom").Length);
                Assert.Contains("Cubes\n6\n", lists[2]);
                Assert.Contains("Banner C 140 x 190 cm", lists[2]);
            }
        }

        [Fact]
        public void FeetAreSmallWhereModulesMeetAtARightAngleAndLargeOtherwise()
        {
            using (Session session = new Session())
            {
                // Draw takes two floor points and a height; the second module starts at the first
                // one's end and runs along z, at a right angle to it.
                string output = session.Run(Session.StartBuilding, Session.Draw(0.5f, 0.5f, 20.5f, 0.5f, 20f), new[] { "screen" },
                    Session.Draw(20.5f, 0.5f, 20.5f, 20.5f, 20f), new[] { "screen" });
                string[] lists = Session.Materials(output);
                Assert.Contains("2 16x60 Feet", lists[0]);
                Assert.Contains("Cubes\n6\n\n7 Connectors\n\n3 16x16 Feet", lists[1]);
            }
        }

        [Fact]
        public void WidthPointsThatBreakTheRulesAreRefused()
        {
            using (Session session = new Session())
            {
                // after each width click the mouse rests on the floor: a taken width point then asks for the height
                string[] rest = { "point -7.5 0 -10.5", "frames 2", "screen", "key Escape" };
                // Escape ends each case, so the next one starts with no drawing.
                string output = session.Run(Session.StartBuilding, Session.Draw(0.5f, 0.5f, 20.5f, 0.5f, 20f),
                    Click(-10.5f, -10.5f), Click(-9.5f, -10.5f), rest, // 10 cm: under CROSSwire's 30 cm
                    Click(-10.5f, -10.5f), Click(22.5f, -10.5f), rest, // 320 cm: past three 100 cm modules
                    Click(10.5f, -9.5f), Click(10.5f, 10.5f), new[] { "point 10.5 0 -6.5", "frames 2", "screen", "key Escape" }, // crosses the module
                    Click(-10.5f, -10.5f), Click(-8.5f, -10.5f), rest); // 20 cm apart: taken
                string[] boxes = Regex.Matches(output, "box +\\[1135,974 130x45\\] \"(.*?)\"").Select(m => m.Groups[1].Value).ToArray();
                // Each refused case rests three units from its first point, so those three boxes
                // read alike and show no height; only the last pair is taken and goes on to ask
                // for the height.
                Assert.Equal(new[] { "Width: 40 cm", "Width: 40 cm", "Width: 40 cm", "Width: 30 cm\\nHeight: 30 cm" }, boxes);
            }
        }

        [Fact]
        public void AModuleTallerThanTheMaximumIsHeldAtIt()
        {
            using (Session session = new Session())
            {
                string output = session.Run(Session.StartBuilding, Session.Draw(0.5f, 0.5f, 20.5f, 0.5f, 95f), new[] { "objects" });
                // Draw asks for a height of 95, yet the corner stays at y 79.7, well short of it.
                Assert.Contains("UpperLeftCorner (0.5, 79.7, 0.5)", output);
            }
        }

        [Fact]
        public void AFirstClickOffTheFloorStartsNothingAndEscapeCancelsADrawing()
        {
            using (Session session = new Session())
            {
                // Moving the pointer would show a line if a drawing had begun; none is in the
                // dump.
                string offTheFloor = session.Run(Session.StartBuilding, Click(30.5f, 0.5f), new[] { "point 3.5 0 0.5", "frames 2", "objects" });
                Assert.DoesNotContain("LineRendererGameObject", offTheFloor);
                string cancelled = session.Run(Session.StartBuilding, Click(0.5f, 0.5f), Click(20.5f, 0.5f),
                    new[] { "point 20.5 20 0.5", "frames 2", "key Escape", "down", "up", "frames 2", "objects", "screen" });
                // The line object stays in the scene, but no Corner exists, so the click after
                // Escape built nothing.
                Assert.Contains("LineRendererGameObject1 (0, 0, 0) rotation (0, 0, 0) scale (1, 1, 1) material \"GUI/Text Shader\" color (1, 1, 1, 1)\n", cancelled);
                Assert.DoesNotContain("Corner", cancelled);
            }
        }
    }
}
