/*
 * Static helpers that draw a single two-point segment, or clear it, on the LineRenderer attached
 * to a given object.
 */
using UnityEngine;

public class DrawLines
{

    public static void drawLine(GameObject gameObject, Vector3 startPoint, Vector3 endPoint) {
        // The cast throws InvalidCastException if the object's Renderer is not a LineRenderer.
        LineRenderer lineRenderer = (LineRenderer)gameObject.GetComponent<Renderer>();
        lineRenderer.SetVertexCount(2);
        lineRenderer.SetPosition(0, startPoint);
        lineRenderer.SetPosition(1, endPoint);
    }

    public static void clearLines(GameObject gameObject) {
        LineRenderer lineRenderer = (LineRenderer)gameObject.GetComponent<Renderer>();
        // Setting zero vertices removes the drawn segment without removing the component.
        lineRenderer.SetVertexCount(0);
    }

}
