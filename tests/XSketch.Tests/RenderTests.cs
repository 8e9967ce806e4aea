/*
 * Switches to the rendered view and back, checking the camera, the floor and the CROSSwire models
 * placed for each part. It also clears a sketch that holds an accessory, and restarts and exits
 * through the menu.
 */
using System.Linq;
using Xunit;

namespace XSketch.Tests
{
    // render view and back, clear, restart and exit
    public class RenderTests
    {
        [Fact]
        public void RenderPutsTheSystemsModelsInPlaceAndSketchBringsTheSketchBack()
        {
            using (Session session = new Session())
            {
                string output = session.Run(Session.StartBuilding, Session.Draw(0.5f, 0.5f, 20.5f, 0.5f, 20f),
                    new[] { "click Menu...", "click Render", "frames 2", "screen", "objects" },
                    new[] { "click Sketch", "frames 2", "screen", "objects" });
                // The same button rect reads Sketch in the rendered view and Render in the sketch,
                // so its last occurrence splits the output into the two views.
                int sketch = output.LastIndexOf("button    [25,615 90x30]");
                string rendered = output.Substring(0, sketch), back = output.Substring(sketch);
                Assert.Contains("button    [25,615 90x30] \"Sketch\"", rendered);
                // The rendered view has its own camera pose and a darker background than the
                // sketch.
                Assert.Contains("camera (0, 40, -60) rotation (33.69, 0, 0) fov 60 background (0.2, 0.2, 0.25)", rendered);
                Assert.Contains("Scene (0, 0, 0) rotation (0, 0, 0) scale (50, 0.1, 50) material \"RenderSceneMaterial\"", rendered);
                // The model counts match the list DrawingTests expects for this module: 4 cubes, 2
                // feet, four 100 cm, two 90 cm and two 80 cm modules, and 4 connectors.
                Assert.Equal(4, Session.Objects(rendered, "Crosswire_cube(Clone)").Length);
                Assert.Equal(2, Session.Objects(rendered, "Crosswire_foot_16x60cm(Clone)").Length);
                Assert.Equal(4, Session.Objects(rendered, "Crosswire_100 cm(Clone)").Length);
                Assert.Equal(2, Session.Objects(rendered, "Crosswire_90 cm(Clone)").Length);
                Assert.Equal(2, Session.Objects(rendered, "Crosswire_80 cm(Clone)").Length);
                Assert.Equal(4, Session.Objects(rendered, "Crosswire_connector(Clone)").Length);
                // the connector models sit on the beam's and the pillar's axis, offset along them
                Assert.Contains("Crosswire_connector(Clone) (11, 0.7, 0.4) rotation (0, 0, 270)", rendered);
                Assert.Contains("Crosswire_connector(Clone) (20.4, 11.1, 0.4) rotation (0, 0, 0)", rendered);
                // Bottoms and banner letters appear only in the sketch view.
                Assert.Empty(Session.Objects(rendered, "Bottom"));
                Assert.Empty(Session.Objects(rendered, "3DText(Clone)"));

                Assert.Contains("button    [25,615 90x30] \"Render\"", back);
                Assert.Contains("background (0.85, 0.85, 0.85)", back);
                Assert.Empty(Session.Objects(back, "Crosswire_cube(Clone)"));
                // Back in the sketch, the models are gone and the bottoms and letters return.
                Assert.Equal(2, Session.Objects(back, "Bottom").Length);
                Assert.Equal(2, Session.Objects(back, "3DText(Clone)").Length);
            }
        }

        [Fact]
        public void ClearEmptiesTheSketchAndBannerLettersStartAgainAtA()
        {
            using (Session session = new Session())
            {
                string output = session.Run(Session.StartBuilding, Session.Draw(0.5f, 0.5f, 20.5f, 0.5f, 20f),
                    new[] { "click Menu...", "click File", "click Add Accessory", "click Counter", "click Load", "frames 2" },
                    new[] { "click Clear", "frames 2", "screen", "objects", "mouse 1200 900", "down", "up" }, Session.Draw(0.5f, 0.5f, 20.5f, 0.5f, 20f), new[] { "screen" });
                string[] lists = Session.Materials(output);
                Assert.Equal("", lists[0]);
                // The only object dump comes right after Clear, so neither the counter nor any
                // corner may appear in it.
                Assert.DoesNotContain("Counter|0", output);
                Assert.DoesNotContain("Corner", output);
                // The module drawn after Clear takes the letters A and B again.
                Assert.Contains("Banner A 180 x 190 cm\nBanner B 180 x 190 cm\n", lists[1]);
            }
        }

        [Fact]
        public void RestartFadesBackToTheWizardAndExitEndsTheProgram()
        {
            using (Session session = new Session())
            {
                string output = session.Run(Session.StartBuilding, Session.Draw(0.5f, 0.5f, 20.5f, 0.5f, 20f),
                    new[] { "click Menu...", "click Restart", "wait 0.5", "screen", "wait 1", "screen" },
                    Session.StartBuilding, new[] { "screen", "click Menu...", "click Exit", "screen" });
                // Half a second into Restart, the fade is partway through.
                Assert.Contains("alpha=0.5", output);
                Assert.Contains("button    [25,639 250x30] \"<b>start building</b>\"", output);
                Assert.Equal("", Session.Materials(output).Last());
                // After Exit, the last dump ends with this empty top-bar button.
                Assert.EndsWith("button    [570,0 710x20] \"\"\n", output);
            }
        }
    }
}
