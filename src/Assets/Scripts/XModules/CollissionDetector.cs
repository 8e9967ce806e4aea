/*
 * Checks whether an axis-aligned segment between two points would hit existing xmodules. It scales
 * and places a shared dummy cube collider along the segment and tests it against the colliders of
 * other xmodules' bottom-segment modules and, optionally, their lower cubes. Before every return
 * the dummy cube is shrunk to zero and moved to y 10000.
 */
using System;
using UnityEngine;

public class CollissionDetector {

	public CollissionDetector() {
		
	}

	/// <summary>
	/// Same as the full overload, with cube checks turned on.
	/// </summary>
	public static bool isCollidingWithXModules(Vector3 startingPoint, Vector3 endPoint, string currentXModuleID, string initiatingComponentID) {
		return isCollidingWithXModules (startingPoint, endPoint, currentXModuleID, initiatingComponentID, true);
	}

	public static bool isCollidingWithXModules(Vector3 startingPoint, Vector3 endPoint, string currentXModuleID, string initiatingComponentID, bool checkCubes) {
		GameObject dummyCube = Configuration.getDummyCube();

		// Adjust starting point of objectCoordinate to represent model center
		startingPoint = new Vector3 (startingPoint.x, startingPoint.y + Configuration.GRID_ALIGNMENT_CONSTANT.y, startingPoint.z) + Configuration.CENTER_CONSTANT;
		// Both points are lifted by the grid alignment y and offset by CENTER_CONSTANT. These
		// adjusted points are also the ones tested against the cubes below.
		endPoint = new Vector3 (endPoint.x, endPoint.y + Configuration.GRID_ALIGNMENT_CONSTANT.y, endPoint.z) + Configuration.CENTER_CONSTANT;

		// getWidth gives tenths and adds one module size, and dividing by 10 returns world units.
		// Points 4 apart give 40 plus the module size, divided by 10.
		float width = ObjectCoordinate.getWidth (startingPoint, endPoint) / 10;
		// A segment along x uses this branch, and equal points also land here. A segment along z
		// uses the next one. If both x and z differ, the cube is left as it was.
		if (startingPoint.z == endPoint.z) {
			// The cube is made 0.1 shorter than the computed width and 0.5 in the other two axes.
			// It is anchored at the endpoint with the smaller coordinate.
			dummyCube.transform.localScale = new Vector3 (width - 0.1f, 0.5f, 0.5f);
			Vector3 center = new Vector3 (width, 0.5f, 1f);
			if (startingPoint.x > endPoint.x) {
				dummyCube.transform.position = endPoint + (center / 2) + Configuration.GRID_ALIGNMENT_CONSTANT;
			} else {
				dummyCube.transform.position = startingPoint + (center / 2) + Configuration.GRID_ALIGNMENT_CONSTANT;
			}
		} else if (startingPoint.x == endPoint.x) {
			dummyCube.transform.localScale = new Vector3 (0.5f, 0.5f, width - 0.1f);
			Vector3 center = new Vector3 (1f, 0.5f, width);
			if (startingPoint.z > endPoint.z) {
				dummyCube.transform.position = endPoint + (center / 2) + Configuration.GRID_ALIGNMENT_CONSTANT;
			} else {
				dummyCube.transform.position = startingPoint + (center / 2) + Configuration.GRID_ALIGNMENT_CONSTANT;
			}
		}
		
		XModule[] xmodules = GlobalAbstraction.instance.getAllXModules();
		for (int i = 0; i < xmodules.Length; i++) {
			// skip the current xmodule
			if (currentXModuleID != null && xmodules[i].getID().Equals(currentXModuleID)) {
				// Xmodules without a bottom segment are skipped completely, including their cubes.
				continue;
			}
			
			
			if (xmodules [i].getBottomSegment () != null) {
				for (int j=0; j < xmodules[i].getBottomSegment().getModules().Length; j++) {
					// The first module whose bounds overlap the dummy cube ends the search with
					// true.
					if (xmodules [i].getBottomSegment ().getModules () [j].getModule ().transform.GetComponent<Collider> ().bounds.Intersects (dummyCube.transform.GetComponent<Collider> ().bounds)) {
						resetDummyCubePosition(dummyCube);
						return true;
					}
				}

				// Cubes are tested only when checkCubes is set, the xmodule is not the initiating
				// one and both lower cubes exist. Inactive cubes are ignored.
				if (checkCubes && !xmodules [i].getID ().Equals (initiatingComponentID) && xmodules [i].getLowerRightCube () != null && xmodules [i].getLowerLeftCube () != null) {
					// check intersections with cubes
					if ((xmodules [i].getLowerRightCube ().getCube ().activeSelf && xmodules [i].getLowerRightCube ().getCube ().transform.GetComponent<Collider> ().bounds.Intersects (dummyCube.transform.GetComponent<Collider> ().bounds)) || (xmodules [i].getLowerLeftCube ().getCube ().activeSelf && xmodules [i].getLowerLeftCube ().getCube ().transform.GetComponent<Collider> ().bounds.Intersects (dummyCube.transform.GetComponent<Collider> ().bounds))) {
						// intersects a cube
						if ((xmodules [i].getLowerLeftCube ().getCube ().activeSelf && xmodules [i].getLowerLeftCube ().getCube ().transform.GetComponent<Collider>().bounds.Contains (endPoint)) || (xmodules [i].getLowerRightCube ().getCube ().activeSelf && xmodules [i].getLowerRightCube ().getCube ().transform.GetComponent<Collider>().bounds.Contains (endPoint)) || (xmodules [i].getLowerLeftCube ().getCube ().activeSelf && xmodules [i].getLowerLeftCube ().getCube ().transform.GetComponent<Collider>().bounds.Contains (startingPoint)) || (xmodules [i].getLowerRightCube ().getCube ().activeSelf && xmodules [i].getLowerRightCube ().getCube ().transform.GetComponent<Collider>().bounds.Contains (startingPoint))) {
							// touching a cube
							resetDummyCubePosition(dummyCube);
							// If either adjusted endpoint lies inside an active lower cube, the
							// overlap counts as touching. The method then returns false at once,
							// without examining the remaining xmodules.
							return false;
						}
						resetDummyCubePosition(dummyCube);
						return true;
					}
				}
			}
		}

		resetDummyCubePosition(dummyCube);
		return false;
	}

	/// <summary>
	/// Zero scale and a far y take the shared cube out of the way for the next call.
	/// </summary>
	private static void resetDummyCubePosition(GameObject dummyCube) {
		dummyCube.transform.localScale = new Vector3 (0f, 0f, 0f);
		dummyCube.transform.position = new Vector3 (0f, 10000f, 0f);		
	}
}
