/*
 * Selects modules by clicking their banners and checks the highlight colour, Delete, the B key,
 * and right clicks on the top that take away and restore the bottom and banner. It also checks a
 * picture chosen for a banner. Banner canvases are picked out of the object dumps by the banner's
 * fixed position.
 */
using System.IO;
using System.Linq;
using Xunit;

namespace XSketch.Tests
{
    // select and delete modules, toggle banners and bottoms, put a picture on a banner
    public class SelectionTests
    {
        /// <summary>
        /// A left click at the centre of the drawn module's banner.
        /// </summary>
        private static readonly string[] ClickBanner = { "point 10 10 0", "down", "up", "frames 2" };
        /// <summary>
        /// Presses and releases button 1 on the top, which is a right click.
        /// </summary>
        private static readonly string[] RightClickTop = { "point 6 19.7 0.5", "down 1", "up 1", "frames 2" };

        [Fact]
        public void AClickOnABannerSelectsItsModuleAndDeleteRemovesIt()
        {
            using (Session session = new Session())
            {
                // There are three dumps: just after selecting, after a second click and a move
                // away, and after a click plus Escape. Then the selected module gets two right
                // clicks on its top before Delete.
                string output = session.Run(Session.StartBuilding, Session.Draw(0.5f, 0.5f, 20.5f, 0.5f, 20f), ClickBanner, new[] { "objects" },
                    ClickBanner, new[] { "mouse 1200 900", "frames 2", "objects" },
                    ClickBanner, new[] { "key Escape", "mouse 1200 900", "frames 2", "objects" },
                    ClickBanner, RightClickTop, RightClickTop, new[] { "key Delete", "frames 2", "screen", "objects" });
                string[] banners = Session.Objects(output, "Canvas").Where(l => l.Contains("(10.5, 10.2, 0.05)")).ToArray();
                // A selected banner is orange; the other two dumps show the plain colour again.
                Assert.Contains("color (1, 0.5, 0, 1)", banners[0]);
                Assert.Contains("color (0.9, 0.9, 0.8, 1)", banners[1]);
                Assert.Contains("color (0.9, 0.9, 0.8, 1)", banners[2]);
                Assert.Equal(3, banners.Length);
                // Two right clicks on the top leave the module as it was, and Delete still removes
                // it.
                Assert.Equal("", Session.Materials(output).Last());
            }
        }

        [Fact]
        public void DeleteIsRefusedUnderAModuleAndWithNothingSelected()
        {
            using (Session session = new Session())
            {
                // Delete is pressed first with nothing selected, then on the lower module of a
                // stack, then on the top at y 27, then on the lower module again.
                string output = session.Run(Session.StartBuilding, Session.Draw(0.5f, 0.5f, 20.5f, 0.5f, 20f),
                    new[] { "key Delete", "screen" },
                    new[] { "point 6 19.7 0.5", "down", "up", "point 20.5 35 0.5", "frames 3", "down", "up", "frames 3" },
                    ClickBanner, new[] { "key Delete", "frames 2", "screen" },
                    new[] { "point 10 27 0", "down", "up", "key Delete", "frames 2", "screen" }, ClickBanner, new[] { "key Delete", "frames 2", "screen" });
                string[] lists = Session.Materials(output);
                Assert.Contains("Banner A", lists[0]);
                // Deleting the lower module was refused, so both banners remain.
                Assert.Contains("Banner A", lists[1]);
                Assert.Contains("Banner C", lists[1]);
                // once the module on top is deleted, the one below can go too
                Assert.DoesNotContain("Banner C", lists[2]);
                Assert.Equal("", lists[3]);
            }
        }

        [Fact]
        public void BRemovesBottomAndBannerAndARightClickOnTheTopTogglesThem()
        {
            using (Session session = new Session())
            {
                string output = session.Run(Session.StartBuilding, Session.Draw(0.5f, 0.5f, 20.5f, 0.5f, 20f),
                    ClickBanner, new[] { "key B", "frames 2", "screen" }, RightClickTop, new[] { "screen" }, RightClickTop, new[] { "screen" });
                string[] lists = Session.Materials(output);
                // Without its bottom and banner, the list lacks one 90 cm module, one 100 cm
                // module and one connector compared with the full list, which the Replace below
                // restores for the second list.
                string bare = "Modules\n2 x 80 cm\n1 x 90 cm\n3 x 100 cm\n\nCubes\n4\n\n3 Connectors\n\n2 16x60 Feet\n\n";
                Assert.Equal(bare, lists[0]);
                Assert.Equal(bare.Replace("1 x 90 cm\n3 x 100 cm\n\nCubes\n4\n\n3", "2 x 90 cm\n4 x 100 cm\n\nCubes\n4\n\n4")
                    + "Banner A 180 x 190 cm\nBanner B 180 x 190 cm\n", lists[1]);
                // A second right click takes them away again.
                Assert.Equal(bare, lists[2]);
            }
        }

        [Fact]
        public void ARightClickOnABannerPutsTheChosenPictureOnItAndCancelClearsIt()
        {
            using (Session session = new Session())
            {
                File.WriteAllBytes(Path.Combine(session.Data, "logo.png"), new UnityEngine.Texture2D(4, 3).EncodeToPNG());
                string[] rightClickBanner = { "point 10 10 0", "down 1", "up 1", "frames 2" };
                string output = session.Run(Session.StartBuilding, Session.Draw(0.5f, 0.5f, 20.5f, 0.5f, 20f),
                    rightClickBanner, new[] { "screen", "click logo.png", "click OK", "frames 2", "objects" },
                    RightClickTop, RightClickTop, new[] { "objects" },
                    rightClickBanner, new[] { "click Cancel", "frames 2", "objects" });
                // The picture dialog lists the XSketchData folder among its entries.
                Assert.Contains("toggle    [410,416 460x22] \"XSketchData/\"", output);
                string[] banners = Session.Objects(output, "Canvas").Where(l => l.Contains("(10.5, 10.2, 0.05)")).ToArray();
                Assert.EndsWith("color (1, 1, 1, 1) texture \"logo\" 4x3", banners[0]);
                // The picture survives removing and restoring the banner with two right clicks.
                Assert.EndsWith("color (1, 1, 1, 1) texture \"logo\" 4x3", banners[1]);
                // Cancel in the picture dialog returns the banner to its plain colour.
                Assert.EndsWith("color (0.9, 0.9, 0.8, 1)", banners[2]);
            }
        }
    }
}
