/*
 * Drives the start-up wizard through scripted clicks in a Session and checks substrings of the
 * printed screens and object lines. Each test builds a fresh Session, so the wizard always starts
 * from the copied default data. For drawn sketches, the last material list, taken from the final
 * screen, shows the parts counted for the drawing.
 */
using System.Linq;
using Xunit;

namespace XSketch.Tests
{
    // the start-up wizard configures the sketch and starts building
    public class WizardTests
    {
        [Fact]
        public void StartBuildingFadesAndOpensTheSketchWithTheWizardsChoices()
        {
            using (Session session = new Session())
            {
                // Objects are printed before and after starting; screens are taken half a second
                // after the click and again two seconds after it, so one catches the fade midway
                // and one after it.
                string output = session.Run("click TRUSSwire 20x20cm", "mouse 145 609", "down", "up", "type Booth 7",
                    "mouse 96 218", "down", "up", "objects", "click start building", "wait 0.5", "screen", "wait 1.5", "screen", "objects");
                // The expected tiling is one tenth of the scale on both axes: 70 gives 7 and 50
                // gives 5.
                Assert.Contains("scale (70, 0.1, 50) material \"SketchSceneMaterial20x20 (Instance)\" color (1, 1, 1, 1) tiling (7, 5) offset (0, 0)", output);
                // The full-screen box at half alpha is the fade in progress.
                Assert.Contains("box       [0,0 1280x1024] \"\" alpha=0.5", output);
                // The name typed into the wizard appears as the sketch title.
                Assert.Contains("label     [0,15 1280x50] \"Booth 7\"", output);
                Assert.Contains("\"System: TRUSSwire\"", output);
                Assert.Contains("Scene (0, 0, 0) rotation (0, 0, 0) scale (70, 0.1, 50) material \"SketchSceneMaterial20x20 (Instance)\" color (1, 1, 1, 1) tiling (7, 5)", output);
            }
        }

        [Fact]
        public void ALongestModuleBetweenTheAllowedOnesIsRoundedToOne()
        {
            using (Session session = new Session())
            {
                // CROSSwire: the slider at 160 cm gives 150 cm, so a 2.9 m span is 150 + 140 cm
                string output = session.Run(new[] { "mouse 179 487", "down", "up", "screen" }, Session.StartBuilding,
                    Session.Draw(-10.5f, 0.5f, 19.5f, 0.5f, 20f), new[] { "screen" });
                Assert.Contains("textfield [175,445 40x20] \"150\"", output);
                // Last() takes the list from the final screen, after the drawing.
                Assert.Contains("2 x 140 cm\n4 x 150 cm", Session.Materials(output).Last());
            }
        }

        [Fact]
        public void UsUnitsKeepTheFloorToMultiplesOf40Inches()
        {
            using (Session session = new Session())
            {
                // 333 inches on the length slider is kept at 320, i.e. 8 times 40 inches
                string output = session.Run(new[] { "click US", "mouse 104.7 174", "down", "up", "screen" }, Session.StartBuilding,
                    Session.Draw(0.5f, 0.5f, 20.5f, 0.5f, 20f), new[] { "screen", "objects" });
                Assert.Contains("label     [45,132 100x30] \"length (in)\"", output);
                Assert.Contains("textfield [175,132 40x20] \"320\"", output);
                Assert.Contains("label     [45,220 200x30] \"Size (in²):  64000\"", output);
                Assert.Contains("Scene (0, 0, 0) rotation (0, 0, 0) scale (50, 0.1, 80)", output);
                // Once US is chosen, the material list gives its sizes in inches.
                Assert.Contains("2 6x24\" Feet\n\nBanner A 70 x 74\"", Session.Materials(output).Last());
            }
        }
    }
}
