/*
 * Hovers the drop-down bar's headers and checks that the item buttons fade in and out and that the
 * File items save and open a sketch. It also checks how Render and Add Accessory act on the
 * current view.
 */
using System.IO;
using System.Linq;
using Xunit;

namespace XSketch.Tests
{
    // the Menu2D drop-down bar
    public class MenuTests
    {
        /// <summary>
        /// Rests the pointer on the File header long enough for its group to show in full.
        /// </summary>
        private static readonly string[] HoverFile = { "mouse 345 10", "wait 0.5" };

        [Fact]
        public void TheFileGroupFadesInAndSavesAndOpensASketch()
        {
            using (Session session = new Session())
            {
                string output = session.Run(Session.StartBuilding, Session.Draw(0.5f, 0.5f, 20.5f, 0.5f, 20f),
                    new[] { "mouse 345 10", "frames 2", "screen", "wait 0.5", "mouse 470 110", "frames 1", "screen", "mouse 800 500", "frames 1", "screen" },
                    HoverFile, new[] { "click Save X-Sketch", "type menu", "click Save", "frames 2" },
                    new[] { "click Menu...", "click Clear", "frames 2" },
                    HoverFile, new[] { "click Open X-Sketch", "click menu", "click Load", "frames 2", "screen" });
                // An item at partial alpha shows the group fades in rather than appearing at once.
                Assert.Contains("button    [300,20 180x20] \"Open X-Sketch\" alpha=0.19", output);
                Assert.Contains("button    [300,100 180x20] \"Exit\"\n", output);
                // Splitting on the Menu button's text cuts the output into pieces; the fourth must
                // list no Exit, so by then the group has closed.
                string[] screens = output.Split("button    [25,460 90x30] \"Menu...\"");
                Assert.DoesNotContain("\"Exit\"", screens[3]);
                Assert.True(File.Exists(Path.Combine(session.Data, "XSketchData", "XML", "menu.xml")));
                Assert.Contains("Banner A 180 x 190 cm", Session.Materials(output).Last());
            }
        }

        [Fact]
        public void TheOtherItemsPrintTheListOfMaterialsAndEditReadsAsWhenTheBarWasMade()
        {
            using (Session session = new Session())
            {
                string output = session.Run(Session.StartBuilding,
                    new[] { "click Menu...", "click Render", "mouse 435 10", "wait 0.5", "screen", "click Add Accessory", "wait 1", "screen" });
                Assert.Contains("button    [390,20 180x20] \"Render\"", output);
                // No stand name was typed, so the file name ends in an underscore; PrintTests
                // types Stand and gets ListOfMaterials_Stand.txt.
                Assert.Contains("OpenURL: file:///" + Path.Combine(session.Data, "PersistentData") + "/ListOfMaterials_.txt", output);
                Assert.DoesNotContain("Load Accessories", output);
            }
        }
    }
}
