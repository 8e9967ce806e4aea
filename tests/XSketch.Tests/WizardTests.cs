using Xunit;

namespace XSketch.Tests
{
    public class WizardTests
    {
        [Fact]
        public void StartBuildingLoadsTheSketchSceneWithTheWizardsChoices()
        {
            using (Session session = new Session())
            {
                string output = session.Run("click TRUSSwire 20x20cm", "type Booth 7", "screen",
                    "click start building", "wait 2", "screen", "objects");
                Assert.Contains("\"System: TRUSSwire\"", output);
                Assert.Contains("Scene (0, 0, 0) scale (50, 0.1, 50) material \"SketchSceneMaterial20x20 (Instance)\"", output);
            }
        }
    }
}
