/*
 * These tests turn, pan and zoom the camera with mouse, wheel and key commands, and compare the
 * camera lines that each objects command prints. The camera starts at (0, 40, -60) with rotation
 * (33.69, 0, 0) and fov 60. The tests check the limits of the turn and the zoom, that a pan
 * holding the mouse blocks a turn, and that an open dialog blocks the zoom.
 */
using System.Linq;
using Xunit;

namespace XSketch.Tests
{
    // the camera: turn, pan, zoom, and back to the start
    public class CameraTests
    {
        /// <summary>
        /// Picks the lines PrintObjects starts with "camera ", one for each objects command while
        /// the scene has one camera.
        /// </summary>
        private static string[] Cameras(string output) { return output.Split('\n').Where(l => l.StartsWith("camera ")).ToArray(); }

        [Fact]
        public void DragsTurnAndPanTheCameraTheWheelZoomsAndClearTurnsItBack()
        {
            using (Session session = new Session())
            {
                string output = session.Run(Session.StartBuilding,
                    new[] { "mouse 1100 800", "down", "mouse 1150 800", "mouse 1200 780", "up", "objects" },
                    new[] { "down 1", "mouse 1100 800", "mouse 1050 790", "up 1", "objects" },
                    new[] { "scroll 3", "hold Minus", "frames 5", "release Minus", "objects" },
                    new[] { "click Menu...", "click Clear", "wait 2.5", "objects" });
                string[] cameras = Cameras(output);
                // A left drag to the right turns the yaw to 80 and the pitch to 17.69.
                Assert.Equal("camera (-67.66, 21.91, -11.93) rotation (17.69, 80, 0) fov 60 background (0.85, 0.85, 0.85)", cameras[0]);
                // A right drag moves the position and keeps the rotation.
                Assert.Equal("camera (-61.85, 23.82, -41.37) rotation (17.69, 80, 0) fov 60 background (0.85, 0.85, 0.85)", cameras[1]);
                // Scroll 3 and five frames of held Minus end at fov 69.
                Assert.Contains(" fov 69 ", cameras[2]);
                // Clear restores the start position and rotation but keeps fov 69.
                Assert.Equal("camera (0, 40, -60) rotation (33.69, 0, 0) fov 69 background (0.85, 0.85, 0.85)", cameras[3]);
            }
        }

        [Fact]
        public void TheTurnAndTheZoomAreHeldBetweenTheirLimits()
        {
            using (Session session = new Session())
            {
                string output = session.Run(Session.StartBuilding,
                    new[] { "mouse 1100 800", "down", "mouse 1100 780", "mouse 1100 760", "mouse 1100 740", "up", "objects" },
                    new[] { "mouse 1250 700", "down", "mouse 1250 720", "mouse 1250 740", "mouse 1250 760", "mouse 1250 780", "mouse 1250 800", "up", "objects" },
                    new[] { "scroll 100", "objects", "scroll -200", "objects" });
                string[] cameras = Cameras(output);
                // Moving the mouse up stops the pitch at 17.69, and moving it down stops it at
                // 81.69.
                Assert.Contains("rotation (17.69, 0, 0)", cameras[0]);
                Assert.Contains("rotation (81.69, 0, 0)", cameras[1]);
                // The fov is held between 1 and 150.
                Assert.Contains(" fov 150 ", cameras[2]);
                Assert.Contains(" fov 1 ", cameras[3]);
            }
        }

        [Fact]
        public void WhileAPanOwnsTheMouseTheTurnWaitsAndADialogStopsTheZoom()
        {
            using (Session session = new Session())
            {
                string output = session.Run(Session.StartBuilding,
                    new[] { "mouse 1100 800", "down 1", "down", "mouse 1150 800", "mouse 1200 800", "up", "up 1", "objects" },
                    new[] { "click Menu...", "click File", "click Add Accessory", "scroll 3", "objects" });
                string[] cameras = Cameras(output);
                // With the right button pressed first, the left drag does not turn the camera.
                Assert.Contains("rotation (33.69, 0, 0) fov 60", cameras[0]);
                // The pan still moves it off its start.
                Assert.DoesNotContain("(0, 40, -60)", cameras[0]);
                // With the dialog open, the scroll leaves fov 60.
                Assert.Contains("fov 60", cameras[1]);
            }
        }
    }
}
