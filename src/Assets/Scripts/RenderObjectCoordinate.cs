using UnityEngine;

/// <summary>
/// Stateless drawer reached through the single static instance; the constructor is private.
/// </summary>
public class RenderObjectCoordinate {

	public static RenderObjectCoordinate instance = new RenderObjectCoordinate();

	private RenderObjectCoordinate() {

	}

	/**
	 * Draws the lines of the container defined by the vectors. It uses the lineRenderers defined in Configuration.cs . 
	 */ 
	public void renderLines(ObjectCoordinate objectCoordinate) {
		renderLines (objectCoordinate.getStartingPoint (), objectCoordinate.getWidthPoint (), objectCoordinate.getHeightPoint ());
	}
	
	/**
	 * Draws the lines of the container defined by the vectors. It uses the lineRenderers defined in Configuration.cs . 
	 */ 
	public void renderLines(Vector3 startingPoint, Vector3 widthPoint, Vector3 heightPoint) {
		// Uses indices 0 to 4, so Configuration.getLineRenderers must return at least five
		// renderers.
		GameObject[] lineRenderers = Configuration.getLineRenderers ();
		// Top corner above the start, so the box shows two vertical edges, the bottom and top
		// edges, and a diagonal from heightPoint back to startingPoint.
		Vector3 startingPointAtHeight = new Vector3 (startingPoint.x, heightPoint.y, startingPoint.z);
		DrawLines.drawLine (lineRenderers [0], startingPoint, widthPoint);
		DrawLines.drawLine (lineRenderers [1], widthPoint, heightPoint);
		DrawLines.drawLine (lineRenderers [2], heightPoint, startingPoint);
		DrawLines.drawLine (lineRenderers [3], startingPoint, startingPointAtHeight);
		DrawLines.drawLine (lineRenderers [4], startingPointAtHeight, heightPoint);
	}
	
	/**
	 * Draws a single line between the vectors. It uses the first lineRenderer defined in Configuration.cs . 
	 */ 
	public void renderLine(Vector3 from, Vector3 to) {
		GameObject[] lineRenderers = Configuration.getLineRenderers ();
		// Shares renderer 0 with the bottom edge of renderLines, so one replaces the other's line.
		DrawLines.drawLine (lineRenderers [0], from, to);
	}

	/**
	 * Clears current line renderer definitions (i.e. hides them).
	 */
	public void clearLines() {
		GameObject[] lineRenderers = Configuration.getLineRenderers ();
		for (int i = 0; i < lineRenderers.Length; i++) {
			DrawLines.clearLines(lineRenderers[i]);
		}
	}

}
