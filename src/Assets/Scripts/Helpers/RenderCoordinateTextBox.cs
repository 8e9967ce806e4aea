/*
 * Shows one shared IMGUI box in the bottom-right corner (130x45, placed 145 px from the right and
 * 50 px from the bottom). Its text is set by the renderCoordinateTextBox overloads and
 * renderHeightOfAccessory, and LeanTween fades it in or out. reset and renderTextBox draw through
 * GUI.Box, so they only work when called during OnGUI.
 */
using UnityEngine;

public class RenderCoordinateTextBox
{

    /// <summary>
    /// Text shared by every method; setting it does not draw anything by itself.
    /// </summary>
    private static GUIContent content = new GUIContent();
    private static LTRect rectangle;

    public static void reset() {

        // Created lazily here fully opaque, so that a first reset fades out from visible.
        // renderTextBox creates it transparent so that it fades in.
        if (rectangle == null) {
            rectangle = new LTRect(Screen.width - 145, Screen.height - 50, 130, 45);
            rectangle.setAlpha(1);
        }

        // While alpha is above 0.1 a 0.4 s fade to 0 is started; below that the alpha is forced to
        // exactly 0.
        if (rectangle.alpha > 0.1f) {
            LeanTween.alpha(rectangle, 0, 0.4f).setEase(LeanTweenType.easeOutQuad);
        }
        else {
            rectangle.setAlpha(0);
        }
        GUI.Box(rectangle.rect, content);
        GUI.color = new Color(1, 1, 1, 1);
    }

    public static void renderTextBox() {

        if (rectangle == null) {
            rectangle = new LTRect(Screen.width - 145, Screen.height - 50, 130, 45);
            rectangle.setAlpha(0);
        }

        // Mirror of reset: below 0.9 a fade to 1 starts, otherwise alpha snaps to 1.
        if (rectangle.alpha < 0.9f) {
            LeanTween.alpha(rectangle, 1, 0.4f).setEase(LeanTweenType.easeOutQuad);
        }
        else {
            rectangle.setAlpha(1);
        }

        GUI.Box(rectangle.rect, content);
        GUI.color = new Color(1, 1, 1, 1);
    }

    public static void renderCoordinateTextBox(Vector3 starting, Vector3 width) {
        // The two-point form passes a zero height vector.
        renderCoordinateTextBox(starting, width, Vector3.zero);
    }

    public static void renderCoordinateTextBox(Vector3 starting, Vector3 width, Vector3 height) {
        content.text = ObjectCoordinate.getDimensionsAsString(starting, width, height);
    }

    public static void renderHeightOfAccessory(Vector3 height) {
        // The distance from the point to its projection on y = 0 is |y|, scaled by 10 and rounded.
        // For example, y = 1.23 gives 12. A rounded 2 is then shown as 0.
        float heightF = Mathf.Round(Vector3.Distance(new Vector3(height.x, 0f, height.z), height) * 10f);
        if (heightF == 2) heightF = 0;
        string measure = " cm";
        if (StartupWizard.us) {
            measure = "\"";
            // In US mode the value is divided by US_MEASURES_CONSTANT and rounded again. Zero
            // skips the division and stays 0.
            if (heightF > 0) {
                heightF = Mathf.Round(heightF / Configuration.US_MEASURES_CONSTANT);
            }
        }
        content.text = "Height: " + heightF + measure;
    }
}
