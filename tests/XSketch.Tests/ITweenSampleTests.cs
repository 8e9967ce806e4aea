/*
 * Loads the iTween sample level and dumps its objects at timed points. It checks that one cube
 * slides out and back and another turns out and back, and that clicking the link's text opens it
 * as a URL.
 */
using Xunit;

namespace XSketch.Tests
{
    // the iTween sample scripts
    public class ITweenSampleTests
    {
        [Fact]
        public void TheSampleCubesMoveAndTurnThereAndBackAndTheLinkOpensTheITweenPage()
        {
            using (Session session = new Session())
            {
                // The waits set when each of the four object dumps is taken; the link click comes
                // last, so its OpenURL line ends the output.
                string output = session.Run("level iTweenSamples", "screen", "objects", "wait 1.6", "objects", "wait 0.65", "objects",
                    "wait 0.85", "objects", "click http://itween.pixelplacement.com");
                Assert.Contains("label     [0,42 598x22] \"iTween works with C#, JavaScript and Boo. For full documentation and examples visit:\"", output);
                string[] move = Session.Objects(output, "MoveSampleCube"), turn = Session.Objects(output, "RotateSampleCube");
                Assert.StartsWith("MoveSampleCube (-3, 0, 0) rotation (0, 0, 0)", move[0]);
                Assert.StartsWith("RotateSampleCube (3, 0, 0) rotation (0, 0, 0)", turn[0]);
                // each leg waits the delay first: the cube rests 0.1 s, the turning one 0.4 s, at each end
                Assert.StartsWith("MoveSampleCube (-1.25, 0, 0)", move[1]);
                Assert.StartsWith("RotateSampleCube (3, 0, 0) rotation (90, 0, 0)", turn[1]);
                Assert.StartsWith("MoveSampleCube (-3, 0, 0)", move[2]);
                // A turn back to the start may print as 0 or 360 degrees.
                Assert.Matches(@"^RotateSampleCube \(3, 0, 0\) rotation \((0|360), 0, 0\)", turn[3]);
                Assert.EndsWith("OpenURL: http://itween.pixelplacement.com\n", output);
            }
        }
    }
}
