/*
 * Draws a 250×90 box 30 pixels right of the mouse, flipping mouse y to top-down GUI coordinates.
 */
using UnityEngine;

public class RenderTooltipBox 
{
	private static GUIContent content = new GUIContent();

	public static void renderTextBox(Vector3 mousePosition, string textToDisplay) 
	{
		content.text = textToDisplay;
		GUI.Box(new Rect(mousePosition.x + 30, Screen.height - mousePosition.y, 250, 90), content);
	}
}
