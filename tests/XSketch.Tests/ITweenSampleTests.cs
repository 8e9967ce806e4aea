using Xunit;

namespace XSketch.Tests
{
    // issue 16: the iTween sample scripts
    public class ITweenSampleTests
    {
        [Fact]
        public void TheSampleCubesMoveAndTurnThereAndBackAndTheLinkOpensTheITweenPage()
        {
            using (Session session = new Session())
            {
                string output = session.Run("level iTweenSamples", "screen", "objects", "wait 0.5", "objects", "wait 0.6", "objects",
                    "wait 0.3", "objects", "wait 0.7", "objects", "wait 0.3", "objects", "click http://itween.pixelplacement.com");
                Assert.Contains("label     [0,42 598x22] \"iTween works with C#, JavaScript and Boo. For full documentation and examples visit:\"", output);
                string[] move = Session.Objects(output, "MoveSampleCube"), turn = Session.Objects(output, "RotateSampleCube");
                Assert.StartsWith("MoveSampleCube (-3, 0, 0) rotation (0, 0, 0)", move[0]);
                Assert.StartsWith("MoveSampleCube (-2.75, 0, 0)", move[1]);
                Assert.StartsWith("MoveSampleCube (-1, 0, 0)", move[2]);
                Assert.StartsWith("MoveSampleCube (-3, 0, 0)", move[4]);
                Assert.StartsWith("RotateSampleCube (3, 0, 0) rotation (0, 0, 0)", turn[0]);
                Assert.StartsWith("RotateSampleCube (3, 0, 0) rotation (90, 0, 0)", turn[3]);
                Assert.Matches(@"^RotateSampleCube \(3, 0, 0\) rotation \((0|360), 0, 0\)", turn[5]);
                Assert.EndsWith("OpenURL: http://itween.pixelplacement.com\n", output);
            }
        }
    }
}
