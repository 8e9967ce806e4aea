/*
 * Prints the list of materials to a text file, and the screen to a PNG wrapped in an HTML page
 * that prints itself. It checks each file's content and the URL that was opened, and that
 * Materials is disabled in the rendered view.
 */
using System.IO;
using Xunit;

namespace XSketch.Tests
{
    // the list of materials, and printing it and the screen
    public class PrintTests
    {
        [Fact]
        public void PrintWritesTheListOfMaterialsAndAScreenshotPageAndOpensThem()
        {
            using (Session session = new Session())
            {
                // The stand name typed in the wizard becomes part of the list's file name.
                string output = session.Run(new[] { "mouse 145 609", "down", "up", "type Stand" }, Session.StartBuilding,
                    Session.Draw(0.5f, 0.5f, 20.5f, 0.5f, 20f),
                    new[] { "click Menu...", "click Print", "click Materials", "wait 1" },
                    new[] { "click Print", "click Screen", "frames 1", "screen", "wait 1", "screen" });
                string printed = Path.Combine(session.Data, "PersistentData");
                Assert.Contains("OpenURL: file:///" + printed + "/ListOfMaterials_Stand.txt", output);
                // The printed list uses CRLF line ends and starts with the system's name; the body
                // matches the list DrawingTests expects for one module.
                Assert.Equal("System: CROSSwire\r\n\r\nModules\r\n2 x 80 cm\r\n2 x 90 cm\r\n4 x 100 cm\r\n\r\nCubes\r\n4\r\n\r\n4 Connectors\r\n\r\n"
                    + "2 16x60 Feet\r\n\r\nBanner A 180 x 190 cm\r\nBanner B 180 x 190 cm\r\n", File.ReadAllText(Path.Combine(printed, "ListOfMaterials_Stand.txt")));

                Assert.Contains("OpenURL: file:///" + printed + "/unityPrint.html", output);
                // The page prints itself on load and shows the screenshot by its file URL.
                Assert.Equal("<html><body onLoad=\"window.print()\"><img src=\"file:///" + printed + "/screenshot.png\"/></body></html>",
                    File.ReadAllText(Path.Combine(printed, "unityPrint.html")));
                byte[] png = File.ReadAllBytes(Path.Combine(printed, "screenshot.png"));
                // Only the first 26 bytes are compared, against a fixed header.
                Assert.Equal(new byte[] { 137, 80, 78, 71, 13, 10, 26, 10, 0, 0, 0, 13, 73, 72, 68, 82, 0, 0, 5, 0, 0, 0, 4, 0, 8, 2 }, png[..26]);
                // while the screen is taken the menu and the list are away, then they come back
                string[] lists = Session.Materials(output);
                // Only one list appears across both screen dumps.
                Assert.Single(lists);
                Assert.Contains("button    [25,460 90x30] \"Menu...\"", output.Substring(output.LastIndexOf("OpenURL")));
            }
        }

        [Fact]
        public void MaterialsCannotBePrintedInTheRenderedView()
        {
            using (Session session = new Session())
            {
                string output = session.Run(Session.StartBuilding, Session.Draw(0.5f, 0.5f, 20.5f, 0.5f, 20f),
                    new[] { "click Menu...", "click Render", "click Print", "screen", "click Materials", "wait 1" });
                // In the rendered view the Print group offers Materials as disabled.
                Assert.Contains("button    [125,575 150x30] \"Materials\" disabled", output);
                // With Materials disabled, no file URL is opened.
                Assert.DoesNotContain("OpenURL", output);
            }
        }
    }
}
