/*
 * Saves sketches to XML through the File menu, reopens them and opens a template, then checks the
 * files on disk, the dialogs, and that the lists of materials and object dumps come back
 * unchanged. Before a run, PNG files are written into the session's data folder, so the picture
 * and template steps have something to load. Other cases cover IDs across Open, US units, a comma
 * locale, and saves that are cancelled or have no name.
 */
using System.IO;
using System.Linq;
using Xunit;

namespace XSketch.Tests
{
    // save a sketch, open it again, and open a template
    public class FileTests
    {
        /// <summary>
        /// Clicks the module's top, raises the pointer and clicks again, stacking a second module.
        /// </summary>
        private static readonly string[] OnTop = { "point 6 19.7 0.5", "down", "up", "point 20.5 35 0.5", "frames 3", "down", "up", "frames 3" };
        /// <summary>
        /// Right-clicks the banner, picks logo.png in the picture dialog and confirms.
        /// </summary>
        private static readonly string[] PictureOnBanner = { "point 10 10 0", "down 1", "up 1", "frames 2", "click logo.png", "click OK", "frames 2" };
        private static readonly string[] AddCounter = { "click File", "click Add Accessory", "click Counter", "click Load", "frames 2" };

        [Fact]
        public void ASavedSketchOpensAgainWithItsModulesPictureAndAccessories()
        {
            using (Session session = new Session())
            {
                // A 4x3 texture, the size the reloaded banner later reports.
                File.WriteAllBytes(Path.Combine(session.Data, "logo.png"), new UnityEngine.Texture2D(4, 3).EncodeToPNG());
                string[] moveConnector = { "point 11.1 0.7 -0.2", "down", "wait 0.3", "point 15.1 0.7 -0.2", "frames 3", "up", "frames 2" };
                // The steps run in this order: build and stack, move a connector, add the picture
                // and counter, and save as booth. Then clear and reopen booth, try to delete the
                // lower module through its banner, and save again under the name again.
                string output = session.Run(Session.StartBuilding, Session.Draw(0.5f, 0.5f, 20.5f, 0.5f, 20f), OnTop, moveConnector, PictureOnBanner,
                    new[] { "click Menu..." }, AddCounter,
                    new[] { "click File", "click Save X-Sketch", "type booth", "click Save", "wait 7", "screen" },
                    new[] { "click Menu...", "click Clear", "frames 2", "click File", "click Open X-Sketch", "screen", "click booth", "click Load", "frames 3", "screen", "objects" },
                    new[] { "point 10 10 0", "down", "up", "key Delete", "frames 2", "screen" },
                    new[] { "click Menu...", "click File", "click Save X-Sketch", "type again", "click Save", "frames 2" });
                // Saved sketches and their copied pictures go under XSketchData/XML in the data
                // folder.
                string xml = Path.Combine(session.Data, "XSketchData", "XML");
                Assert.True(File.Exists(Path.Combine(xml, "Pictures", "logo.png")));
                Assert.Contains("<child>", File.ReadAllText(Path.Combine(xml, "booth.xml")));
                Assert.Contains("<child>", File.ReadAllText(Path.Combine(xml, "again.xml")));
                // The message shows the path without the .xml extension.
                Assert.Contains("label     [415,1016 350x30] \"Your sketch: '" + xml + "/booth' was saved\"", output);
                Assert.Contains("toggle    [410,342 460x22] \"booth\"", output);
                string[] lists = Session.Materials(output);
                // The plain module in DrawingTests lists no 50 cm module; here one is expected
                // after the connector drag.
                Assert.Contains("1 x 50 cm", lists[0]);
                Assert.Contains("Accessories\n1 Counter\n\nBanner A 180 x 190 cm", lists[0]);
                // The empty second list is the one taken after Clear; the third, taken after the
                // reopen, must equal the first.
                Assert.Equal("", lists[1]);
                Assert.Equal(lists[0], lists[2]);
                // The picture comes back on the banner at its 4x3 size.
                Assert.Contains("Canvas (10.5, 10.2, 0.05) rotation (0, 180, 0) scale (19, 18, 0.1) material \"CanvasMaterial (Instance)\" color (1, 1, 1, 1) texture \"logo\" 4x3", output);
                Assert.Contains("Counter|1 (0, 1, -30)", output);
                // the lower module still carries the one on top
                Assert.Equal(lists[0], lists[3]);
            }
        }

        // the module drawn before Open moves the ID counter on; the one drawn after must take no saved ID
        [Fact]
        public void AnOpenedStackIsDeletedTopThenBottomBesideAModuleDrawnAfterOpen()
        {
            using (Session session = new Session())
            {
                session.Run(Session.StartBuilding, Session.Draw(0.5f, 0.5f, 20.5f, 0.5f, 20f), OnTop,
                    new[] { "click Menu...", "click File", "click Save X-Sketch", "type ids", "click Save", "frames 2" });
                // front draws a module in front of the stack; delete clicks at the pointer's
                // position and presses Delete.
                string[] front = Session.Draw(-20.5f, -19.5f, -0.5f, -19.5f, 20f), delete = { "down", "up", "key Delete", "frames 2" };
                string output = session.Run(Session.StartBuilding, front,
                    new[] { "click Menu...", "click File", "click Open X-Sketch", "click ids", "click Load", "frames 3", "down", "up" }, front,
                    new[] { "point 10 27 0" }, delete, new[] { "point 10 10 0" }, delete, new[] { "point -10.5 10 -20" }, delete, new[] { "screen" });
                // The last list must be empty, so every module left was removed. The top goes
                // before the one below it, since SelectionTests shows Delete is refused on a
                // module with another on top.
                Assert.Equal("", Session.Materials(output).Last());
            }
        }

        [Fact]
        public void ATemplateOpensAndRedrawsTheSketchWithItsPictures()
        {
            // where the decimal separator is a comma too
            using (Session session = new Session { Locale = "de_DE.UTF-8" })
            {
                // Corner.xml is read from this folder, so the template must already be there.
                string templates = Path.Combine(session.Data, "XSketchData", "Templates");
                Directory.CreateDirectory(Path.Combine(templates, "Pictures"));
                File.WriteAllBytes(Path.Combine(templates, "Pictures", "logo.png"), new UnityEngine.Texture2D(4, 3).EncodeToPNG());
                string corner = File.ReadAllText(Path.Combine(templates, "Corner.xml"));
                // Replace fills every empty CanvasBackImagePath element with the picture's name.
                File.WriteAllText(Path.Combine(templates, "Corner.xml"), corner.Replace("<CanvasBackImagePath />", "<CanvasBackImagePath>logo.png</CanvasBackImagePath>"));
                string output = session.Run(Session.StartBuilding,
                    new[] { "click Menu...", "click File", "click Open Template", "screen", "click Corner", "click Load", "frames 2", "screen", "objects" });
                Assert.Equal(2, Session.Objects(output, "Canvas").Count(l => l.EndsWith("color (1, 1, 1, 1) texture \"logo\" 4x3")));
                Assert.Contains("box       [390,312 500x400] \"Load Templates\"", output);
                Assert.Contains("label     [0,15 1280x50] \"Corner stand\"", output);
                Assert.Equal("Modules\n3 x 30 cm\n4 x 90 cm\n10 x 100 cm\n\nCubes\n6\n\n10 Connectors\n\n3 16x16 Feet\n\nBanner A 230 x 190 cm\n"
                    + "Banner B 230 x 190 cm\nBanner C 230 x 190 cm\nBanner D 230 x 190 cm\n", Session.Materials(output).Last());
            }
        }

        [Fact]
        public void TheFloorOfASketchInUsUnitsComesBack()
        {
            using (Session session = new Session())
            {
                // Chooses US and clicks a wizard position before building; the floor is dumped,
                // saved, and dumped again after Restart and Open.
                string output = session.Run(new[] { "click US", "mouse 104.7 174", "down", "up" }, Session.StartBuilding,
                    new[] { "objects", "click Menu...", "click File", "click Save X-Sketch", "type us", "click Save", "frames 2" },
                    new[] { "click Menu...", "click Restart", "wait 1.5" }, Session.StartBuilding,
                    new[] { "click Menu...", "click File", "click Open X-Sketch", "click us", "click Load", "frames 2", "objects" });
                // Both dumps show a 50 by 80 floor, while RenderTests, with no US choice, finds 50
                // by 50.
                Assert.Equal(2, Session.Objects(output, "Scene").Count(l => l.Contains("scale (50, 0.1, 80)")));
            }
        }

        [Fact]
        public void CancelChangesNothingAndSaveWithoutANameDoesNothing()
        {
            using (Session session = new Session())
            {
                // Save is clicked with no name typed and then cancelled; Open is cancelled too.
                string output = session.Run(Session.StartBuilding, Session.Draw(0.5f, 0.5f, 20.5f, 0.5f, 20f),
                    new[] { "click Menu...", "click File", "click Save X-Sketch", "click Save", "frames 2", "screen", "click Cancel", "frames 2" },
                    new[] { "click File", "click Open X-Sketch", "click Cancel", "frames 2", "screen" });
                Assert.Contains("box       [390,312 500x400] \"Save X-Sketch\"", output);
                // The nameless save wrote no file.
                Assert.Empty(Directory.GetFiles(Path.Combine(session.Data, "XSketchData", "XML")));
                // The drawn module is still there after both cancels.
                Assert.Contains("Banner A 180 x 190 cm", Session.Materials(output).Last());
            }
        }
    }
}
