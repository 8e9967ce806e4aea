/*
 * Turns mouse positions into world points and snaps them to the grid step chosen by the static
 * toggles on StartupWizard. It also builds XModule frames out of Unity primitives and checks
 * whether a proposed position is valid. When a connector moves, it resizes the two modules on
 * either side of it. A typical edit goes: mouse, then a ray from the first camera, then a hit on
 * the scene or on a plane through the XModule, then snapping, then validation, and finally
 * drawXModule assembles the GameObject hierarchy and rotates it into place. Vector3.zero doubles
 * as the "no hit" result that the validators reject. Almost every method branches on the grid
 * toggles in the same order (10x10, 15x15, 20x20, then a 2.5 step), so a new grid size has to be
 * added to each of those chains.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Stateless bag of static helpers; the grid toggles, prefabs, materials and limits all come from
/// StartupWizard, Configuration and GlobalAbstraction.
/// </summary>
public class GraphicUtils
{

	public GraphicUtils ()
	{
	}

	/// <summary>
	/// Returns the transform of the nearest collider under the screen point, or null when the ray
	/// from the first camera hits nothing.
	/// </summary>
	public static Transform getTransformClickedOn(Vector3 mousePosition) {
		if (Camera.allCameras != null) {
			// Camera.allCameras lists the enabled cameras, so index 0 is whichever enabled camera
			// Unity lists first; every ray in this class starts from that same camera.
			Ray myRay = Camera.allCameras[0].ScreenPointToRay (mousePosition);
			RaycastHit hit;
			if (Physics.Raycast (myRay, out hit)) {
				return hit.transform;
			}
		}
		return null;
	}

	/// <summary>
	/// Finds where the mouse ray meets the scene object named INVISIBLE_SCENE_CONST and returns
	/// that world point, or Vector3.zero when there is no such hit.
	/// </summary>
	public static Vector3 findXZMousePositionOnScene(Vector3 mousePosition) {
		if (Camera.allCameras != null) {
			Ray myRay = Camera.allCameras[0].ScreenPointToRay (mousePosition);
            // RaycastAll returns every collider along the ray in no guaranteed order, so the loop
            // below searches by name instead of taking the first hit.
            RaycastHit[] hits = Physics.RaycastAll(myRay);
            // Only 1 to 3 hits are accepted; with 4 or more colliders under the cursor the method
            // gives up and returns zero, which makes picking fail when the cursor is over a
            // crowded spot.
            if (hits != null && hits.Length > 0 && hits.Length < 4) {
				for(int i = 0; i < hits.Length; i++) {
					if(hits[i].transform.name.Equals(Configuration.INVISIBLE_SCENE_CONST)) {
						// The first hit whose name matches wins; the point lies on that collider's
						// surface, so its y is whatever the scene object's surface height is
						// there.
						return hits[i].point;
					}
				}
            }
		}
		// Vector3.zero is the "not found" value; checkBoundsAndCollisionAtStartingPoint and
		// checkBoundsAndCollisionAtWidthPoint reject exactly this value.
		return Vector3.zero;
	}
	
	/// <summary>
	/// Same search as findXZMousePositionOnScene but with no upper limit on the number of hits, so
	/// the scene point is found even when several objects cover it.
	/// </summary>
	public static Vector3 findXZMousePositionOnSceneThroughAllObjects(Vector3 mousePosition) {
		if (Camera.allCameras != null) {
			Ray myRay = Camera.allCameras[0].ScreenPointToRay (mousePosition);
			RaycastHit[] hits = Physics.RaycastAll(myRay);
			if (hits != null && hits.Length > 0) {
				for(int i = 0; i < hits.Length; i++) {
					if(hits[i].transform.name.Equals(Configuration.INVISIBLE_SCENE_CONST)) {
						return hits[i].point;
					}
				}
			}
		}
		return Vector3.zero;
	}
	
	/// <summary>
	/// Projects the mouse onto a plane that contains origin and point and is turned with the
	/// camera, so a drag reads heights on a plane facing roughly toward the viewer. Returns
	/// Vector3.zero when the ray misses the plane.
	/// </summary>
	public static Vector3 calculatePosInWorldCoordWithPlaneRotation (Vector3 origin, Vector3 point, Vector3 mousePosition) {
  		// Third plane point, 10 units along world +x from origin, before the camera rotation is
  		// applied to it.
  		Vector3 XDirection = new Vector3(origin.x + 10.0f, origin.y, origin.z);
		Quaternion rotation = Camera.allCameras[0].transform.rotation;
		Vector3 eulerAngles = rotation.eulerAngles;
		Quaternion qAngles = Quaternion.Euler(eulerAngles);
		// Rotates the +x offset by the camera's rotation around origin. With a camera yawed 90
		// degrees, the offset (10,0,0) becomes (0,0,-10), so the plane swings with the view.
		Vector3 newXDirection = origin + qAngles*(XDirection - origin);
		Plane p;
		p = new Plane();
		// Set3Points needs three non-collinear points; if point lies on the line from origin along
		// the rotated x offset, the plane is degenerate.
		p.Set3Points(origin, point, newXDirection);
	   
		Ray myRay = Camera.allCameras[0].ScreenPointToRay(mousePosition);
		float rayDistance = -1;
		// Plane.Raycast is false when the ray runs parallel to the plane or meets it behind the
		// camera; both cases fall through to Vector3.zero.
		if (p.Raycast(myRay, out rayDistance)) {
			// A second ray is built from the same mouse position; it is identical to myRay, so
			// GetPoint(rayDistance) lands on the plane.
			Vector3 positionInWorldCoord = Camera.allCameras[0].ScreenPointToRay(mousePosition).GetPoint(rayDistance);
		  return positionInWorldCoord;
		}
		return Vector3.zero;	
	}

	/// <summary>
	/// Projects the mouse onto the vertical plane through origin and point, which callers use to
	/// read the height the cursor points at in the XModule's own plane.
	/// </summary>
	public static Vector3 calculatePosInWorldCoord (Vector3 origin, Vector3 point, Vector3 mousePosition) {
  		Plane p;
		p = new Plane();
		// A point 10 units straight above origin makes the plane vertical. Example: origin (0,0,0)
		// and point (5,0,0) give the plane z = 0, so the result's z stays 0 and only x and y
		// follow the mouse.
		Vector3 point3 = new Vector3(origin.x, origin.y + 10, origin.z);
		p.Set3Points(origin, point, point3);
	   
		Ray myRay = Camera.allCameras[0].ScreenPointToRay(mousePosition);
		float rayDistance = -1;
		if (p.Raycast(myRay, out rayDistance)) {
			Vector3 positionInWorldCoord = Camera.allCameras[0].ScreenPointToRay(mousePosition).GetPoint(rayDistance);
		  return positionInWorldCoord;
		}
		return Vector3.zero;	
	}

	/// <summary>
	/// Intersects the mouse ray with the plane through the coordinate's starting, width and height
	/// points, that is, the face of an XModule as it stands. Returns Vector3.zero on a miss.
	/// </summary>
	public static Vector3 findPositionOnFakePlane(ObjectCoordinate oc, Vector3 mousePosition) {
		// The three-point Plane constructor orients the normal by the winding of the points;
		// Plane.Raycast still finds hits from either side.
		Plane p = new Plane(oc.getStartingPoint(), oc.getWidthPoint(), oc.getHeightPoint());
	   
		Ray myRay = Camera.allCameras[0].ScreenPointToRay(mousePosition);
		float rayDistance = -1;
		if (p.Raycast(myRay, out rayDistance)) {
			Vector3 positionInWorldCoord = Camera.allCameras[0].ScreenPointToRay(mousePosition).GetPoint(rayDistance);
		  return positionInWorldCoord;
		}
		return Vector3.zero;
	}
	
	/// <summary>
	/// Rounds y to the nearest multiple of the active grid step (1, 1.5, 2, or 2.5 as the
	/// fallback), leaving x and z unchanged.
	/// </summary>
	public static Vector3 snapY(Vector3 origin) {
		if(StartupWizard.toggle10x10) {
			// 10x10: plain round-half-up. y = 2.6 gives remainder 0.6, so Ceil gives 3; y = 2.4
			// gives 2.
			float remainder = origin.y - Mathf.Floor(origin.y);
			float yPos = remainder >= 0.5 ? Mathf.Ceil(origin.y) : Mathf.Floor(origin.y);
			return new Vector3(origin.x, yPos, origin.z);
		} else if(StartupWizard.toggle15x15) {
			// C# % keeps the sign of the dividend. For y = 2.4, the remainder is 0.9, which is at
			// least 0.75, so the result is 2.4 - 0.9 + 1.5 = 3.0. For y = 2.0, the remainder is
			// 0.5, so the result is 1.5.
			float remainder = origin.y % 1.5f;
			float newYPos = 0;
			if(remainder >= 0.75f) {
				newYPos = origin.y - remainder + 1.5f;
			} else {
				newYPos = origin.y - remainder;
			}
			return new Vector3(origin.x, newYPos, origin.z);
		} else if(StartupWizard.toggle20x20) {
			// Step 2 with halfway point 1: y = 3.2 gives remainder 1.2, so the result is 4; y =
			// 2.8 gives remainder 0.8, so the result is 2.
			float remainder = origin.y % 2;
			float newYPos = 0;
			if(remainder >= 1.0f) {
				newYPos = origin.y - remainder + 2f;
			} else {
				newYPos = origin.y - remainder;
			}
			return new Vector3(origin.x, newYPos, origin.z);
		}
		// Fallback step 2.5 for any state where none of the three toggles is set, including the
		// 25x25 toggle. y = 4.0 gives remainder 1.5, at least 1.25, so the result is 5.0.
		float remainder2 = origin.y % 2.5f;
		float newYPos2 = 0;
		if(remainder2 >= 1.25f) {
			newYPos2 = origin.y - remainder2 + 2.5f;
		} else {
			newYPos2 = origin.y - remainder2;
		}
		return new Vector3(origin.x, newYPos2, origin.z);
	}

	/// <summary>
	/// Snaps a point to the centre of a grid cell; see snap3DBetweenGridLines(Vector3).
	/// </summary>
	public static Vector3 snap3D(Vector3 origin) {
		return snap3DBetweenGridLines(origin);
	}
	
	/// <summary>
	/// Snap that also knows where a drag started and how far it has gone; see the three-argument
	/// snap3DBetweenGridLines.
	/// </summary>
	public static Vector3 snap3D(Vector3 origin, Vector3 startingPoint, float distance) {
		return snap3DBetweenGridLines(origin, startingPoint, distance);
	}

	/// <summary>
	/// Snaps only x, using the grid rule in snapCoordinate, which depends on both the toggle and
	/// the width slider.
	/// </summary>
	public static Vector3 snapX(Vector3 origin) {
		float newXPos = snapCoordinate(origin.x);
		return new Vector3(newXPos, origin.y, origin.z);
	}

	/// <summary>
	/// Snaps only z to the grid. Unlike snapCoordinate, the 20x20 branch always shifts by one unit
	/// instead of consulting the slider parity.
	/// </summary>
	public static Vector3 snapZ(Vector3 origin) {
		float newZPos = 0;
		float coordinate = origin.z;
		if(StartupWizard.toggle10x10) {
			// Same round-half-up as snapY: z = 4.5 gives 5, and z = 4.49 gives 4.
			float remainder = coordinate - Mathf.Floor(coordinate);
			newZPos = remainder >= 0.5 ? Mathf.Ceil(origin.z) : Mathf.Floor(origin.z);
		} else if(StartupWizard.toggle15x15) {
			// Same 1.5-step rounding as snapY; z = 0.8 gives remainder 0.8, so the result is 1.5.
			float remainder = coordinate % 1.5f;
			if(remainder >= 0.75f) {
				newZPos = coordinate - remainder + 1.5f;
			} else {
				newZPos = coordinate - remainder;
			}
		}  else if(StartupWizard.toggle20x20) {
			// Subtracting 1 from z % 2 moves the target onto odd integers. z = 2.4 gives remainder
			// 0.4, then -0.6, so the result is 3.0; z = 3.4 gives remainder 1.4, then 0.4, so the
			// result is 3.0.
			float remainder = coordinate % 2;
			remainder--;
			if(Mathf.Abs(remainder) >= 1) {
				if(coordinate > 0) {
					newZPos = coordinate - remainder + 2;
				} else {
					newZPos = coordinate - remainder - 2;
				}
			} else {
				newZPos = coordinate - remainder;
			}
		}  else {
			// Fallback 2.5 step, identical to the end of snapY.
			float remainder = coordinate % 2.5f;
			
			if(remainder >= 1.25f) {
				newZPos = coordinate - remainder + 2.5f;
			} else {
				newZPos = coordinate - remainder;
			}
		}
		return new Vector3(origin.x, origin.y, newZPos);
	}

	/// <summary>
	/// Shared rounding for one coordinate. The rule for the 10x10, 15x15 and fallback grids matches
	/// snapY; the 20x20 rule depends on the width slider.
	/// </summary>
	private static float snapCoordinate(float coordinate) {
		if(StartupWizard.toggle10x10) {
			float remainder = coordinate - Mathf.Floor(coordinate);
			return remainder >= 0.5 ? Mathf.Ceil(coordinate) : Mathf.Floor(coordinate);
		} else if(StartupWizard.toggle15x15) {
			float remainder = coordinate % 1.5f;
			float newCoordinate = 0;
			if(remainder >= 0.75f) {
				newCoordinate = coordinate - remainder + 1.5f;
			} else {
				newCoordinate = coordinate - remainder;
			}
			
			return newCoordinate;
		} else if(StartupWizard.toggle20x20) {
			float remainder = coordinate % 2;
			float newCoordinate = 0;
			// An odd width slider shifts the target from even to odd integers, as in snapZ. With
			// an even slider: x = 2.6 gives remainder 0.6, so the result is 2.0; x = 3.4 gives
			// remainder 1.4, which is at least 1, so the result is 3.4 - 1.4 + 2 = 4.0.
			if(StartupWizard.getWidthSliderValue() % 2 != 0) {
				remainder--;
			}
			if(Mathf.Abs(remainder) >= 1) {
				// Negative inputs produce negative remainders, so the step of 2 is subtracted
				// rather than added to move away from zero.
				if(coordinate > 0) {
					newCoordinate = coordinate - remainder + 2;
				} else {
					newCoordinate = coordinate - remainder - 2;
				}
			} else {
				newCoordinate = coordinate - remainder;
			}
			return newCoordinate;
		} else {
			// Fallback 2.5 step: x = 3.0 gives remainder 0.5, so the result is 2.5.
			float remainder = coordinate % 2.5f;
			
			float newCoordinate = 0;
			if(remainder >= 1.25f) {
				newCoordinate = coordinate - remainder + 2.5f;
			} else {
				newCoordinate = coordinate - remainder;
			}
			return newCoordinate;
		}
	}

	/// <summary>
	/// Moves x and z to the centre of the grid cell containing them and always returns y = 0. If
	/// none of the four toggles is set, x and z both stay 0.
	/// </summary>
	public static Vector3 snap3DBetweenGridLines(Vector3 origin) {

		float newXPos = 0;
		float newZPos = 0;

		if(StartupWizard.toggle10x10) {
			// Cell centres sit at half-integers: x = 2.3 gives 2.5, and x = -0.2 gives -0.5.
			newXPos = Mathf.Floor(origin.x) + 0.5f;
			newZPos = Mathf.Floor(origin.z) + 0.5f;
		} else if(StartupWizard.toggle15x15) {
			// The int cast truncates toward zero, so the centre is chosen away from zero. x = 2.0
			// gives index 1, so the result is 1.5 + 0.75 = 2.25; x = -2.0 gives index -1, so the
			// result is -1.5 - 0.75 = -2.25.
			int modula = (int) (origin.x / 1.5f);
			newXPos = modula * 1.5f;
			// Exactly 0 is kept at 0 rather than moved to a cell centre.
			if(origin.x == 0) {
				newXPos = 0;
			} else if(origin.x > 0) {
				newXPos += 0.75f;
			} else if(origin.x < 0) {
				newXPos -= 0.75f; 
			}
			int modulaZ = (int) (origin.z / 1.5f);
			newZPos = modulaZ * 1.5f;

			if(origin.z == 0) {
				newZPos = 0;
			} else if(origin.z > 0) {
				newZPos += 0.75f;
			} else if(origin.z < 0) {
				newZPos -= 0.75f; 
			}
			
		}  else if(StartupWizard.toggle20x20) {
			// Floors to an integer, then nudges it onto odd or even integers depending on the
			// slider parity.
			newXPos = Mathf.Floor(origin.x);
			newZPos = Mathf.Floor(origin.z);

			// Even width slider: even integers move up by 1, so x = 2.7 gives floor 2 and then 3,
			// and x = 3.2 stays 3. An odd slider instead lifts odd values, so 3 becomes 4.
			if(StartupWizard.getWidthSliderValue() % 2 == 0) {
				if(newXPos % 2 == 0) {
					newXPos += 1;
				}
			} else {
				if(newXPos % 2 != 0) {
					newXPos += 1;
				}
			}

			if(StartupWizard.getLengthSliderValue() % 2 == 0) {
				if(newZPos % 2 == 0) {
					newZPos += 1;
				}
			} else {
				if(newZPos % 2 != 0) {
					newZPos += 1;
				}
			}

		}  else if(StartupWizard.toggle25x25) {
			// Truncates toward zero on a 2.5 step and then adds or subtracts half a step. x = 3.0
			// gives index 1, so the result is 2.5 + 1.25 = 3.75.
			int modulaX = (int) (origin.x / 2.5f);
			int modulaZ = (int) (origin.z / 2.5f);
			
			newXPos = modulaX * 2.5f;
			newZPos = modulaZ * 2.5f;
			// Whatever the slider value, a non-negative x gets +1.25 and a negative x gets -1.25.
			if(StartupWizard.getWidthSliderValue() % 2.5f == 0) {
				if(origin.x >= 0) {
					newXPos += 1.25f;
				} else if(origin.x < 0) {
					newXPos -= 1.25f;
				}
			} else {
				if(origin.x >= 0) {
					newXPos += 1.25f;
				} else if(origin.x < 0) {
					newXPos -= 1.25f;
				}
			}

			if(StartupWizard.getLengthSliderValue() % 2.5f == 0) {
				if(origin.z >= 0) {
					newZPos += 1.25f;
				} else if(origin.z < 0) {
					newZPos -= 1.25f;
				}
			} else {
				if(origin.z >= 0) {
					newZPos += 1.25f;
				} else if(origin.z < 0) {
					newZPos -= 1.25f;
				}
			}
			
		}
		// y is forced to 0, so the result lies on the scene floor.
		return new Vector3(newXPos , 0, newZPos);
	}
	
	/// <summary>
	/// Variant used while dragging from startingPoint over distance. Only 20x20 differs from the
	/// one-argument version: there the moving coordinate is offset by the remainder of distance.
	/// </summary>
	public static Vector3 snap3DBetweenGridLines(Vector3 origin, Vector3 startingPoint, float distance) {
		if(StartupWizard.toggle10x10) {
			// Same half-integer cell centre as the one-argument 10x10 branch.
			return new Vector3(Mathf.Floor(origin.x) + 0.5f , 0, Mathf.Floor(origin.z) + 0.5f);
		}
		else if(StartupWizard.toggle15x15) {
			return snap3DBetweenGridLines(origin);
		} else if(StartupWizard.toggle20x20) {
			// For distance = 5, the remainder is 1, so the moving coordinate shifts by 1 unit
			// toward the drag direction.
			float remainder = (distance % 2);

			// An unchanged z means the drag runs along x. Example: origin.x = 6 and start.x = 2
			// gives 6 - 1 + 2 = 7, with z rounded to a whole number.
			if(origin.z == startingPoint.z) {
				if(origin.x < startingPoint.x) {
					return new Vector3(origin.x + remainder - 2, 0 , Mathf.Round(origin.z));
				} else {
					return new Vector3(origin.x - remainder + 2 , 0 , Mathf.Round(origin.z));
				}
			} else {
				// Otherwise the drag is treated as running along z, and x is rounded to a whole
				// number.
				if(origin.z < startingPoint.z) {
					return new Vector3(Mathf.Round(origin.x) , 0, origin.z + remainder - 2);
				} else {
					return new Vector3(Mathf.Round(origin.x), 0, origin.z - remainder + 2);
				}
			}
		}
		// The 15x15 grid and the fallback grids reuse the one-argument cell-centre snap.
		return snap3DBetweenGridLines(origin);
	}
	
	/// <summary>
	/// Floors x and z to whole units and drops y to 0. Since x - floor(x) lies in [0,1), the Ceil
	/// branch is taken only if the subtraction rounds to exactly 1.
	/// </summary>
	public static Vector3 snap3DWithin10x10(Vector3 origin) {
		float newX = 0;
		float newZ = 0;
		float newY = 0;
		float remainderX = origin.x - Mathf.Floor(origin.x);
		float remainderZ = origin.z - Mathf.Floor(origin.z);
		newX = remainderX == 1 ? Mathf.Ceil(origin.x) : Mathf.Floor(origin.x);
		newZ = remainderZ == 1 ? Mathf.Ceil(origin.z) : Mathf.Floor(origin.z);
		newY = 0;
		return new Vector3(newX, newY, newZ);
	}

	/// <summary>
	/// Tests whether pos, scaled by 1000, lies strictly inside the bounds on x and z; y is ignored.
	/// Example: pos.x = 0.5 is compared as 500 against bounds.min.x and bounds.max.x.
	/// </summary>
	public static bool boundsCheckingXZ(Bounds bounds, Vector3 pos) {
		if (pos.x * 1000f > bounds.min.x) {
			if (pos.x * 1000f < bounds.max.x) {
				if (pos.z * 1000f > bounds.min.z) {
					if(pos.z * 1000f < bounds.max.z) {
						return true;
					}
				}
			}
		}
		return false;
	}
	
	/// <summary>
	/// True when y is at least the grid's minimum XModule height above yStartingPoint.
	/// checkMinHeigthBounds passes both values already multiplied by 10.
	/// </summary>
	public static bool boundsCheckingY(float y, float yStartingPoint) {
		if(StartupWizard.toggle10x10) {
			return y >= Configuration.MIN_HEIGHT_OF_XMODULE_CROSSWIRE + yStartingPoint;
		}
		else if(StartupWizard.toggle15x15) {
			return y >= Configuration.MIN_HEIGHT_OF_XMODULE_OEM + yStartingPoint;
		} else if(StartupWizard.toggle20x20) {
			return y >= Configuration.MIN_HEIGHT_OF_XMODULE_TRUSSWIRE + yStartingPoint;
		}
		return y >= Configuration.MIN_HEIGHT_OF_XMODULE_TECHWIRE + yStartingPoint;
	}

	/// <summary>
	/// Builds the whole GameObject for an XModule. It creates four corner cubes, then the top,
	/// right, left and (when there is no parent) bottom segments, then the banner canvases and, in
	/// sketch mode, their ID labels. The finished object is rotated to face the width point. Parts
	/// are positioned in unrotated world space relative to the starting point, so the rotation must
	/// come last.
	/// </summary>
	public static XModule drawXModule(XModuleConfiguration configuration) {
		ObjectCoordinate oc = configuration.getObjectCoordinate();
		// The coordinate's width and height are divided by 10 to get scene units, the same scale
		// used in calculateSizeOfModule and calculatePositionOfModule.
		float modularWidth = oc.getWidth() / 10f;
		float modularHeight = oc.getHeight() / 10f;
		Canvas backCanvas = null;
		Canvas frontCanvas = null;
		GameObject frontText = null;
		GameObject backText = null;

		GameObject gameObject = new GameObject();
		gameObject.name = configuration.getID();
		gameObject.transform.position = oc.getStartingPoint();

		Vector3 cubeSize;
		float segmentCorrectionValue;
		
		// Corner cubes are one grid step on each side. segmentCorrectionValue equals that step, so
		// the far corners start one cube short of the frame edge.
		if(StartupWizard.toggle10x10) {
			cubeSize = new Vector3(1f, 1f, 1f);
			segmentCorrectionValue = 1.0f;
		} else if (StartupWizard.toggle15x15) {
			cubeSize = new Vector3(1.5f, 1.5f, 1.5f);
			segmentCorrectionValue = 1.5f;
		} else if (StartupWizard.toggle20x20) {
			cubeSize = new Vector3(2f, 2f, 2f);
			segmentCorrectionValue = 2.0f;
		} else {
			cubeSize = new Vector3(2.5f, 2.5f, 2.5f);
			segmentCorrectionValue = 2.5f;
		}
		
		// Create the 4 Cubes
		Cube lowerLeftCube = createCube (cubeSize, oc.getStartingPoint(), new Vector3 (0, 0, 0), 
		                                 gameObject.transform, XModule.LOWER_LEFT_CORNER_CONST);
		// Example: on 10x10 with width 30 and height 20, modularWidth is 3 and modularHeight is 2.
		// The upper-left cube is offset (0,1,0), the lower-right (2,0,0) and the upper-right
		// (2,1,0), filling the four corners of a 3 by 2 frame.
		Cube upperLeftCube = createCube (cubeSize, oc.getStartingPoint(), new Vector3 (0, modularHeight - segmentCorrectionValue, 0),
		                                 gameObject.transform, XModule.UPPER_LEFT_CORNER_CONST);
		Cube lowerRightCube = createCube (cubeSize, oc.getStartingPoint(), new Vector3 (modularWidth - segmentCorrectionValue, 0, 0),
		                                  gameObject.transform, XModule.LOWER_RIGHT_CORNER_CONST);
		Cube upperRightCube = createCube (cubeSize, oc.getStartingPoint(), new Vector3 (modularWidth - segmentCorrectionValue, 
		                                modularHeight - segmentCorrectionValue, 0), gameObject.transform, XModule.UPPER_RIGHT_CORNER_CONST);

		// Draw the 4 Segments
		Segment bottomSegment = null;
		// An XModule with a parent ID gets no bottom segment, so bottomSegment stays null in the
		// returned XModule. Callers such as recalculateConnector must check for it.
		string idOfParentModule = configuration.getXMOParentID();
		if (idOfParentModule == null || idOfParentModule.Equals (string.Empty) || 
		    idOfParentModule.Equals(" ")){
			bottomSegment =  createSegment (oc, gameObject, XModule.BOTTOM_CONST);
		}
		// The top, right and left segments are always created; each gets its own modules and
		// connectors from createSegment.
		Segment topSegment = createSegment (oc, gameObject, XModule.TOP_CONST);
		Segment rightSegment = createSegment (oc, gameObject, XModule.RIGHT_CONST);
		Segment leftSegment = createSegment (oc, gameObject, XModule.LEFT_CONST);

		float canvasSize;
		// canvasSize is one grid step and is used as the canvas offset on x and y, so the banner
		// starts inside the corner cubes.
		if(StartupWizard.toggle10x10) {
			canvasSize = 1;
		} else if (StartupWizard.toggle15x15) {
			canvasSize = 1.5f;
		} else if (StartupWizard.toggle20x20) {
			canvasSize = 2;
		} else {
			canvasSize = 2.5f;
		}

		// The banner spans the frame minus BANNER_SPACER_SIZE on each axis and is 0.1 thick. It is
		// then turned 180 degrees about up to face the other way.
		backCanvas = createCanvas (new Vector3 (modularWidth - Configuration.BANNER_SPACER_SIZE, modularHeight - Configuration.BANNER_SPACER_SIZE, 0.1f),
		                             oc.getStartingPoint (),
		                             new Vector3 (canvasSize, canvasSize, 0),
		                             gameObject.transform, XModule.CANVAS_CONST);
		
		// Rotating the top banner
		backCanvas.getCanvas().transform.Rotate( Vector3.up, 180);

		// Create Text on the banners
		if (GlobalAbstraction.instance.isSketchMode()) {
			// Banner IDs are drawn from BannerIDSupplier only when the configuration has none and
			// are stored back. A redraw of the same configuration therefore keeps its labels
			// instead of consuming new IDs.
			if(configuration.getTextFrontID() == null) {
				configuration.setTextFrontID(BannerIDSupplier.getNextID());
			}

			// The label from the front text ID goes on backCanvas with front = true, which places
			// it on the -z side of that canvas.
			frontText = createLabelOnBanner (configuration.getTextFrontID(), backCanvas.getCanvas (), true);
			
			float yOffset;
			// Each yOffset is the grid step minus 0.1 (1.0 - 0.1 = 0.9, and so on). It is used as
			// the z offset that sets the second canvas behind the first.
			if(StartupWizard.toggle10x10) {
				yOffset =  0.9f;
			} else if (StartupWizard.toggle15x15) {
				yOffset = 1.4f;
			} else if (StartupWizard.toggle20x20) {
				yOffset = 1.9f;
			} else {
				yOffset = 2.4f;
			}
			
			// The second canvas has the same size and x/y offset as backCanvas, differing only in
			// its z offset.
			frontCanvas = createCanvas (new Vector3 (modularWidth - Configuration.BANNER_SPACER_SIZE, modularHeight - Configuration.BANNER_SPACER_SIZE, 0.1f),
			                                       oc.getStartingPoint (),
			                                       new Vector3 (canvasSize, canvasSize, yOffset),
			                                       gameObject.transform, XModule.CANVAS_CONST);
			
			if(configuration.getTextBackID() == null) {
				configuration.setTextBackID(BannerIDSupplier.getNextID());
			}
			// The label from the back text ID goes on frontCanvas with front = false, so it is
			// rotated to read from +z.
			backText = createLabelOnBanner (configuration.getTextBackID(), frontCanvas.getCanvas (), false);
		}
		
		// Rotates the whole hierarchy about the starting point; the returned angle is stored in
		// the XModule.
		float degreesRotated = rotateObjectXModule (oc, gameObject.transform);
	   
	    return new XModule (gameObject, lowerLeftCube, lowerRightCube, upperLeftCube, upperRightCube, bottomSegment, topSegment, 
		                                                        leftSegment, rightSegment, backCanvas, frontCanvas, frontText, backText, degreesRotated, configuration);
	}
	
	/// <summary>
	/// Creates a 3D text child on a canvas showing id in black. front chooses whether it sits just
	/// before (-z) or just behind (+z) the canvas.
	/// </summary>
	private static GameObject createLabelOnBanner (string id, GameObject canvas, bool front) {
		GameObject text3D = Configuration.create3DText ();
		// Parenting happens before the world position is set, so the position below is an absolute
		// world position, not an offset.
		text3D.transform.parent = canvas.transform;
		TextMesh textMesh = (TextMesh)text3D.GetComponent ("TextMesh");
		textMesh.text = id;
		// Accessing Renderer.material gives this label its own material instance, so colouring it
		// does not recolour other text sharing the prefab material.
		textMesh.GetComponent<Renderer>().material.color = Color.black;
		if (front) {
			text3D.transform.position = new Vector3 (canvas.transform.position.x,
			                                         canvas.transform.position.y ,
			                                         canvas.transform.position.z - Configuration.BANNER_LABEL_POSITION);
		} else {
			// Back labels are turned 180 degrees about up so their text reads correctly from the
			// +z side.
			text3D.transform.Rotate(Vector3.up, 180);
			text3D.transform.position = new Vector3 (canvas.transform.position.x,
			                                         canvas.transform.position.y ,
			                                         canvas.transform.position.z + Configuration.BANNER_LABEL_POSITION);
		}
		
		return text3D;
	}
	
	/// <summary>
	/// Makes a text object showing a length. The scene size is rounded to 2 decimals and multiplied
	/// by 10, and converted with US_MEASURES_CONSTANT when the US toggle is on.
	/// </summary>
	private static GameObject createDimensionLabelOnGameObject (float size) {
		GameObject text3D = Configuration.createModulesText ();
		// Example: size 3.0 gives 30; size 2.345 rounds to 2.35 and gives about 23.5.
		float metricSize = round(size) * 10;
		if(StartupWizard.us) {
			// In US mode the converted value is rounded to a whole number.
			metricSize = Mathf.Round(metricSize / Configuration.US_MEASURES_CONSTANT);
		}
		TextMesh textMesh = (TextMesh)text3D.GetComponent ("TextMesh");
		textMesh.text = metricSize + "" ;
		return text3D;
	}
	
	/// <summary>
	/// Convenience overload with no ObjectCoordinate.
	/// </summary>
	public static void createDimensionsOnGameObject (GameObject gameObject, Vector3 size, string name) {
		createDimensionsOnGameObject(gameObject, size, name, null);
	}
    /// <summary>
    /// Puts up to four length labels around a module. Vertical (RIGHT_CONST/LEFT_CONST) modules
    /// show size.y on four faces; other modules show size.x on front, top and back. Every label is
    /// positioned in world space first and then parented, so the module must already be in its
    /// final unrotated position.
    /// </summary>
    public static void createDimensionsOnGameObject (GameObject gameObject, Vector3 size, string name, ObjectCoordinate objectCoordinate) {
		float widthSpan;
		// Each widthSpan is half the grid step plus 0.1 (0.5 + 0.1 = 0.6, and so on), which puts
		// the labels just outside the module's faces.
		if(StartupWizard.toggle10x10) {
			widthSpan = 0.6f;
		} else if(StartupWizard.toggle15x15) {
			widthSpan = 0.85f;
		} else if(StartupWizard.toggle20x20) {
			widthSpan = 1.1f;
		} else {
			widthSpan = 1.35f;
		}


        GameObject text3DWidthBottom;

		// Vertical modules get their first label turned 90 degrees about forward so the text runs
		// along the module's height.
		if (name.Equals (XModule.RIGHT_CONST) || name.Equals (XModule.LEFT_CONST)) {
			text3DWidthBottom = createDimensionLabelOnGameObject (size.y);
			text3DWidthBottom.transform.Rotate (Vector3.forward, 90);
		} else {
			text3DWidthBottom = createDimensionLabelOnGameObject (size.x);

		}
        // The first label sits widthSpan in front (-z) of the module centre.
        text3DWidthBottom.transform.position = new Vector3(gameObject.transform.position.x,
		                                                   gameObject.transform.position.y,
		                                                   gameObject.transform.position.z - widthSpan);
        text3DWidthBottom.transform.parent = gameObject.transform;
		
		GameObject text3DHeightRight;

        if (name.Equals(XModule.RIGHT_CONST) || name.Equals(XModule.LEFT_CONST))
        {
			text3DHeightRight = createDimensionLabelOnGameObject(size.y);
			text3DHeightRight.transform.Rotate(Vector3.forward, 90);
			// For a right segment, the second label sits on the -x side and is turned about right
			// by +90; the left segment mirrors this on the +x side with -90.
			if(name.Equals(XModule.RIGHT_CONST)) {
				text3DHeightRight.transform.Rotate(Vector3.right, 90);
                text3DHeightRight.transform.position = new Vector3(gameObject.transform.position.x - widthSpan,
				                                                     gameObject.transform.position.y,
				                                                     gameObject.transform.position.z);
				text3DHeightRight.transform.parent = gameObject.transform;
			} else if(name.Equals(XModule.LEFT_CONST)) {
				text3DHeightRight.transform.Rotate(Vector3.right, -90);
                text3DHeightRight.transform.position = new Vector3(gameObject.transform.position.x + widthSpan,
				                                                     gameObject.transform.position.y,
				                                                     gameObject.transform.position.z);
				text3DHeightRight.transform.parent = gameObject.transform;
			}
        } else
        {
			text3DHeightRight = createDimensionLabelOnGameObject(size.x);
			// Horizontal modules get their second label laid flat on top, widthSpan above the
			// centre.
			text3DHeightRight.transform.Rotate(Vector3.right, 90);
            text3DHeightRight.transform.position = new Vector3(gameObject.transform.position.x,
			                                                     gameObject.transform.position.y + widthSpan,
			                                                     gameObject.transform.position.z);
			text3DHeightRight.transform.parent = gameObject.transform;
        }

        GameObject text3DWidthTop;

        if (name.Equals(XModule.RIGHT_CONST) || name.Equals(XModule.LEFT_CONST))
        {
			text3DWidthTop = createDimensionLabelOnGameObject(size.y);

			text3DWidthTop.transform.Rotate(Vector3.forward, 90);
        } else
        {
			text3DWidthTop = createDimensionLabelOnGameObject(size.x);
        }
		// The third label sits behind (+z) and is turned 180 degrees so it reads from that side.
		text3DWidthTop.transform.Rotate (Vector3.up, 180);
        text3DWidthTop.transform.position = new Vector3(gameObject.transform.position.x,
		                                                gameObject.transform.position.y,
		                                                gameObject.transform.position.z + widthSpan);

        text3DWidthTop.transform.parent = gameObject.transform;

		// Only vertical modules get a fourth label, on the opposite x side from the second.
		if (name.Equals(XModule.RIGHT_CONST) || name.Equals(XModule.LEFT_CONST))
        {
			GameObject text3DHeightLeft = createDimensionLabelOnGameObject(size.y);
			text3DHeightLeft.transform.Rotate(Vector3.forward, 90);
			if(name.Equals(XModule.RIGHT_CONST)) {
				text3DHeightLeft.transform.Rotate(Vector3.right, -90);
                text3DHeightLeft.transform.position = new Vector3(gameObject.transform.position.x + widthSpan,
				                                                     gameObject.transform.position.y,
				                                                     gameObject.transform.position.z);
			} else if(name.Equals(XModule.LEFT_CONST)) {
				text3DHeightLeft.transform.Rotate(Vector3.right, 90);
                text3DHeightLeft.transform.position = new Vector3(gameObject.transform.position.x - widthSpan,
				                                                     gameObject.transform.position.y,
				                                                     gameObject.transform.position.z);
			}
			text3DHeightLeft.transform.parent = gameObject.transform;
        }
    }
	
	/// <summary>
	/// Splits one side of the frame into full-length modules of MAX_MODULE_SIZE plus one shorter
	/// leftover module, with a connector at each joint. Example: an inner measure of 2.5 ×
	/// MAX_MODULE_SIZE gives 2 full modules, a leftover of 0.5 × MAX_MODULE_SIZE, so 3 modules and
	/// 2 connectors.
	/// </summary>
	public static Segment createSegment(ObjectCoordinate objectCoordinate, GameObject xModuleObjectGameObject, string typeOfSegment) {
		int moduleCount;
		float leftOverSize;
		if(typeOfSegment.Equals(XModule.TOP_CONST) || typeOfSegment.Equals(XModule.BOTTOM_CONST)) {
			// Top and bottom use the inner width, right and left the inner height. The floor keeps
			// only whole modules in moduleCount.
			moduleCount = (int) Mathf.Floor(objectCoordinate.getWidthInnerMeasures() / Configuration.MAX_MODULE_SIZE);
			leftOverSize = (objectCoordinate.getWidthInnerMeasures ()) - (moduleCount * Configuration.MAX_MODULE_SIZE);
		} else {
			moduleCount = (int) Mathf.Floor(objectCoordinate.getHeigthInnerMeasures() / Configuration.MAX_MODULE_SIZE) ;
			leftOverSize = (objectCoordinate.getHeigthInnerMeasures ()) - (moduleCount * Configuration.MAX_MODULE_SIZE);
		}
		
		Module[] listOfModules;
		// A non-zero leftover adds one slot at the end of the array for the short module.
		if(leftOverSize != 0) { // Check if leftover exists. If yes, extra module is added to the list
			listOfModules = new Module[moduleCount+1];
		} else {
			listOfModules = new Module[moduleCount];
		}

		Connector[] connectors;
		if(leftOverSize != 0) { // Whole modules don't require converters between them.
			// The connector count equals the number of joints: moduleCount when a leftover module
			// follows the last full one, otherwise moduleCount - 1. An inner measure of exactly 2
			// × MAX_MODULE_SIZE gives 2 modules and 1 connector.
			connectors = new Connector[moduleCount];
		} else {
			connectors = new Connector[moduleCount-1];
		}
		for(int i = 0; i < moduleCount; i++) {
			// Creating a module (It's generic 1.0m modules)
			float moduleLength = Configuration.MAX_MODULE_SIZE;
			// Full modules all have the same size; only their index changes their position.
			Vector3 sizeOfModule = calculateSizeOfModule (moduleLength , typeOfSegment);
			Vector3 positionOfModule = calculatePositionOfModule(i, typeOfSegment, objectCoordinate.getHeight(), objectCoordinate.getWidth());
			Module module = createModule(sizeOfModule,
			                                objectCoordinate.getStartingPoint(), 
			                                positionOfModule,
			                                xModuleObjectGameObject.transform,
			                                typeOfSegment);
			listOfModules[i] = module;
			
			// Without a leftover there is one connector fewer than full modules, so the last full
			// module gets none.
			if(i < connectors.Length) {
				connectors[i] = createConnector(objectCoordinate, xModuleObjectGameObject, typeOfSegment, i);
			}
		}
		
		// The leftover module takes index moduleCount, after all full modules, and is sized by the
		// leftover length.
		if(leftOverSize != 0) { // Check if leftover exists. If yes, this if creates the left side module
			Vector3 sizeOfModule = calculateSizeOfModule (leftOverSize, typeOfSegment);
			Vector3 positionOfModule = calculatePositionOfModule(moduleCount, typeOfSegment,
			                                                     objectCoordinate.getHeight(),
			                                                     objectCoordinate.getWidth());
			listOfModules[moduleCount] = createModule(sizeOfModule,
			                                               objectCoordinate.getStartingPoint(), 
			                                               positionOfModule,
			                                               xModuleObjectGameObject.transform,
			                                               typeOfSegment);
		}
		return new Segment(listOfModules, connectors, null, typeOfSegment);
	}
	
	/// <summary>
	/// Creates the connector object at the joint after module moduleNumber on the given side. It
	/// scales the object for the grid, nudges it per side and direction, and attaches
	/// ConnectorScript.
	/// </summary>
	public static Connector createConnector(ObjectCoordinate objectCoordinate, GameObject xModuleObjectGameObject, 
	                                        string typeOfSegment, int moduleNumber) {
		GameObject connector;
		bool horizontal;
		if(typeOfSegment.Equals(XModule.BOTTOM_CONST) || typeOfSegment.Equals(XModule.TOP_CONST)) {
			connector = Configuration.createHorizontalConnector();
			horizontal = true;
		} else {
			connector = Configuration.createVerticalConnector();
			horizontal = false;
		}
		// Set proper size and position
		Vector3 connectorScale;
		Vector3 offset = Vector3.zero;
		// On 10x10 the prefab's own scale is kept; the larger grids set explicit scales whose two
		// large axes grow with the grid (1.8, 2.4, 3).
		if(StartupWizard.toggle10x10) {
			connectorScale = connector.transform.localScale;
			if(typeOfSegment.Equals(XModule.RIGHT_CONST)) {
				offset = new Vector3(-0.2f, 0, 0);
			}
		} else if(StartupWizard.toggle15x15) {
			if(typeOfSegment.Equals(XModule.BOTTOM_CONST) || typeOfSegment.Equals(XModule.TOP_CONST)) {
				connectorScale = new Vector3(0.2f, 1.8f, 1.8f);
			} else {
				connectorScale = new Vector3(1.8f, 0.2f, 1.8f);
			}

			// Right and top connectors get grid-dependent offsets toward the inside of the frame;
			// left and bottom keep a zero offset.
			if(typeOfSegment.Equals(XModule.RIGHT_CONST)) {
				offset = new Vector3(-0.7f, 0, 0);
			}
			if(typeOfSegment.Equals(XModule.TOP_CONST)) {
				offset = new Vector3(0, -0.6f, 0);
			}

		} else if(StartupWizard.toggle20x20) {
			if(typeOfSegment.Equals(XModule.BOTTOM_CONST) || typeOfSegment.Equals(XModule.TOP_CONST)) {
				connectorScale = new Vector3(0.2f, 2.4f, 2.4f);
			} else {
				connectorScale = new Vector3(2.4f, 0.2f, 2.4f);
			}

			if(typeOfSegment.Equals(XModule.RIGHT_CONST)) {
				offset = new Vector3(-1.3f, 0, 0);
			}
			if(typeOfSegment.Equals(XModule.TOP_CONST)) {
				offset = new Vector3(0, -1.2f, 0);
			}

		} else {
			if(typeOfSegment.Equals(XModule.BOTTOM_CONST) || typeOfSegment.Equals(XModule.TOP_CONST)) {
				connectorScale = new Vector3(0.2f, 3f, 3f);
			} else {
				connectorScale = new Vector3(3f, 0.2f, 3f);
			}

			if(typeOfSegment.Equals(XModule.RIGHT_CONST)) {
				offset = new Vector3(-1.9f, 0, 0);
			}
			if(typeOfSegment.Equals(XModule.TOP_CONST)) {
				offset = new Vector3(0, -1.8f, 0);
			}

		}
		// Scale and parent are set before the position; position is then assigned in world space
		// below.
		connector.transform.localScale = connectorScale;
		connector.transform.parent = xModuleObjectGameObject.transform;
	    Vector3 connectorPosition;

		// A non-zero x difference between the starting and width points means the frame has an x
		// component; an equal x means it runs purely along z before rotation.
		float deltaX = objectCoordinate.getStartingPoint ().x - objectCoordinate.getWidthPoint ().x;

		// Each branch computes the same genericPosition base and adds a small fixed nudge chosen
		// by direction and segment type, plus the grid offset.
		if (deltaX != 0) {
			// rotate or bottom connector but on z axis
			 connectorPosition = genericPosition (objectCoordinate.getStartingPoint(), 
			                                     calculatePositionOfConnector(moduleNumber, typeOfSegment, 
			                                                                  objectCoordinate.getHeight(), 
			                                                                  objectCoordinate.getWidth()),
			                                     connector.transform.localScale) + 
													new Vector3(0, -0.1f, -0.2f) + offset;
		} else if (typeOfSegment.Equals (XModule.BOTTOM_CONST) || typeOfSegment.Equals (XModule.TOP_CONST)) {
			 connectorPosition = genericPosition (objectCoordinate.getStartingPoint(), 
			                                     calculatePositionOfConnector(moduleNumber, typeOfSegment, 
			                                                                  objectCoordinate.getHeight(), 
			                                                                  objectCoordinate.getWidth()),
			                                     connector.transform.localScale) + 
				new Vector3(-0.1f, 0, -0.2f) + offset;
		} else {
			 connectorPosition = genericPosition (objectCoordinate.getStartingPoint(), 
			                                     calculatePositionOfConnector(moduleNumber, typeOfSegment, 
			                                                                  objectCoordinate.getHeight(), 
			                                                                  objectCoordinate.getWidth()),
			                                     connector.transform.localScale) + 
				new Vector3(0, 0, -0.2f) + offset;
		}
		connector.transform.position = connectorPosition;
		// ConnectorScript is added to every connector created here.
		connector.AddComponent<ConnectorScript>();
		return new Connector(connector , horizontal);
	}
	
	/// <summary>
	/// Returns a module's scale: the length divided by 10 along the segment's axis, and one grid
	/// step on the other two axes. Unknown segment types return Vector3.zero.
	/// </summary>
	public static Vector3 calculateSizeOfModule(float moduleLengthInCm, string typeOfSegment) {
		float gridCorrectionSize = 0;
		if(StartupWizard.toggle10x10) {
			gridCorrectionSize = 1.0f;
		} else if(StartupWizard.toggle15x15) {
			gridCorrectionSize = 1.5f;
		} else if(StartupWizard.toggle20x20) {
			gridCorrectionSize = 2.0f;
		} else {
			gridCorrectionSize = 2.5f;
		}

		// Example on 15x15: a bottom module of length 50 gives (5, 1.5, 1.5); a right module of
		// the same length gives (1.5, 5, 1.5).
		if(typeOfSegment.Equals(XModule.BOTTOM_CONST)) {
			return new Vector3(moduleLengthInCm / 10f, gridCorrectionSize, gridCorrectionSize); 
		} else if(typeOfSegment.Equals(XModule.TOP_CONST)) {
			return new Vector3(moduleLengthInCm / 10f, gridCorrectionSize, gridCorrectionSize); 
		} else if(typeOfSegment.Equals(XModule.RIGHT_CONST)) {
			return new Vector3(gridCorrectionSize, moduleLengthInCm / 10f, gridCorrectionSize); 
		} else if(typeOfSegment.Equals(XModule.LEFT_CONST)) {
			return new Vector3(gridCorrectionSize, moduleLengthInCm / 10f, gridCorrectionSize); 
		}
		return Vector3.zero;
	}
	
	/// <summary>
	/// Offset of module moduleNumber from the starting point, measured to the module's minimum
	/// corner. margin is one grid step, so the first module starts right after the corner cube.
	/// </summary>
	private static Vector3 calculatePositionOfModule(int moduleNumber, string typeOfSegment, float heigthInCm, float widthInCm) {
		float margin = 0;
		if(StartupWizard.toggle10x10) {
			margin = 1.0f;
		} else if(StartupWizard.toggle15x15) {
			margin = 1.5f;
		} else if(StartupWizard.toggle20x20) {
			margin = 2.0f;
		} else {
			margin = 2.5f;
		}
		if (typeOfSegment.Equals(XModule.BOTTOM_CONST)) {
			// Bottom: on 10x10, module 2 starts at x = 2 × MAX_MODULE_SIZE/10 + 1.
			return new Vector3(moduleNumber * (Configuration.MAX_MODULE_SIZE / 10f) + margin, 0, 0); 
		} else if(typeOfSegment.Equals(XModule.TOP_CONST)) {
			// Top and right sit one margin inside the far edge, level with the upper and right
			// corner cubes.
			return new Vector3(moduleNumber * (Configuration.MAX_MODULE_SIZE / 10f) + margin, heigthInCm / 10f - margin, 0); 
		} else if(typeOfSegment.Equals(XModule.RIGHT_CONST)) {
			return new Vector3(widthInCm / 10f - margin, moduleNumber * (Configuration.MAX_MODULE_SIZE / 10f) + margin, 0); 
		} else if(typeOfSegment.Equals(XModule.LEFT_CONST)) {
			return new Vector3(0, moduleNumber * (Configuration.MAX_MODULE_SIZE / 10f) + margin, 0); 
		}
		return Vector3.zero;
	}

	/// <summary>
	/// Offset of the connector after module moduleNumber. Using moduleNumber + 1 puts it at the far
	/// end of that module, on the joint with the next one.
	/// </summary>
	public static Vector3 calculatePositionOfConnector(int moduleNumber, string typeOfSegment, float heigthInCm, float widthInCm) {
		float margin = 0;
		if(StartupWizard.toggle10x10) {
			margin = 1.0f;
		} else if(StartupWizard.toggle15x15) {
			margin = 1.5f;
		} else if(StartupWizard.toggle20x20) {
			margin = 2.0f;
		} else {
			margin = 2.5f;
		}
		if (typeOfSegment.Equals(XModule.BOTTOM_CONST)) {
			return new Vector3((moduleNumber+1) * (Configuration.MAX_MODULE_SIZE / 10f) + margin, 0, 0); 
		} else if(typeOfSegment.Equals(XModule.TOP_CONST)) {
			// Top and right use a fixed 1 instead of the grid margin to sit inside the far edge,
			// and the left segment uses -0.2 on x.
			return new Vector3((moduleNumber+1) * (Configuration.MAX_MODULE_SIZE / 10f) + margin, 
			                   heigthInCm/10f - 1, 0); 
		} else if(typeOfSegment.Equals(XModule.RIGHT_CONST)) {
			return new Vector3(widthInCm / 10f - 1, (moduleNumber+1) * (Configuration.MAX_MODULE_SIZE / 10f) + margin, 0); 
		} else if(typeOfSegment.Equals(XModule.LEFT_CONST)) {
			return new Vector3(-0.2f, (moduleNumber+1) * (Configuration.MAX_MODULE_SIZE / 10f) + margin, 0); 
		}
		return Vector3.zero;
	}
	
	/// <summary>
	/// Chooses the material by object name: horizontal segments, vertical segments and columns,
	/// corner cubes, or the canvas.
	/// </summary>
	private static Material calculateMaterial(string typeOfSegment) {
		if(typeOfSegment.Equals(XModule.BOTTOM_CONST) || typeOfSegment.Equals(XModule.TOP_CONST)) {
			return Configuration.cubeMaterialHorizontal;
		} else if(typeOfSegment.Equals(XModule.RIGHT_CONST) || typeOfSegment.Equals(XModule.LEFT_CONST)
		         || typeOfSegment.Equals(XModule.COLUMN_CONST1) || typeOfSegment.Equals(XModule.COLUMN_CONST2)) {
			return Configuration.cubeMaterialVertical;
		} else if(typeOfSegment.Equals(XModule.LOWER_LEFT_CORNER_CONST) || 
		          typeOfSegment.Equals(XModule.LOWER_RIGHT_CORNER_CONST) ||
		          typeOfSegment.Equals(XModule.UPPER_LEFT_CORNER_CONST) ||
		          typeOfSegment.Equals(XModule.UPPER_RIGHT_CORNER_CONST)) {
			return Configuration.cubeMaterial;
		} else if(typeOfSegment.Equals(XModule.CANVAS_CONST)) {
			return Configuration.canvasMaterial;
		}
		// Any other name gets null, and addGeneralStuff then leaves the primitive's default
		// material in place.
		return null;
	}


	/// <summary>
	/// Rotates transform about the starting point so its local +x points at the width point, and
	/// returns the signed angle used.
	/// </summary>
	public static float rotateObjectXModule (ObjectCoordinate objectCoordinate, Transform transform) {
		Vector3 startingPoint = objectCoordinate.getStartingPoint ();
		Vector3 XPoint =  new Vector3 (startingPoint.x + 10, startingPoint.y, startingPoint.z);
		Vector3 newWidth = objectCoordinate.getWidthPoint ();
		Vector3 vectorX = XPoint - startingPoint;
		Vector3 vectorWidth = newWidth - startingPoint;
		// Vector3.Angle is unsigned (0 to 180) and measured in 3D, so any height difference
		// between the two points also counts toward it.
		float angle = Vector3.Angle (vectorX, vectorWidth);
		// A positive angle about up turns +x toward -z. A width point at larger z therefore needs
		// a negative angle: a point at start + (0,0,5) gives 90, negated to -90, which turns +x
		// onto +z.
		if (objectCoordinate.getWidthPoint ().z > startingPoint.z) {
			angle = angle * (-1);
		}

		transform.RotateAround (startingPoint, Vector3.up, angle);
		return angle;
	}

	/// <summary>
	/// Instantiates a foot mesh for the active grid and size, drops it below position by a
	/// grid-dependent amount, and parents and names it. The 10x10 and 15x15 grids share one pair of
	/// meshes; 20x20 and the fallback share the other.
	/// </summary>
	public static Foot createFoot(Vector3 position, Transform parent, string name, Configuration.Footsize footsize) {
		GameObject meshGO = null;
		if(StartupWizard.toggle10x10) {
			if(footsize == Configuration.Footsize.SMALL) {
				meshGO = Configuration.createSmallFootCrosswire();
			} else if(footsize == Configuration.Footsize.LARGE) {
				meshGO = Configuration.createLargeFootCrosswire();
			}
		} else if(StartupWizard.toggle15x15) {
			if(footsize == Configuration.Footsize.SMALL) {
				meshGO = Configuration.createSmallFootCrosswire();
			} else if(footsize == Configuration.Footsize.LARGE) {
				meshGO = Configuration.createLargeFootCrosswire();
			}
		} else if(StartupWizard.toggle20x20) {
			if(footsize == Configuration.Footsize.SMALL) {
				meshGO = Configuration.createSmallFootTrusswire();
			} else if(footsize == Configuration.Footsize.LARGE) {
				meshGO = Configuration.createLargeFootTrusswire();
			}
		} else {
			if(footsize == Configuration.Footsize.SMALL) {
				meshGO = Configuration.createSmallFootTrusswire();
			} else if(footsize == Configuration.Footsize.LARGE) {
				meshGO = Configuration.createLargeFootTrusswire();
			}
		} 
		// The downward offset grows by 0.25 per grid step (-0.55, -0.8, -1.05, -1.3).
		if(StartupWizard.toggle10x10) {
			meshGO.transform.position = position + new Vector3(0, -0.55f, 0);
		} 
		else if(StartupWizard.toggle15x15) {
			meshGO.transform.position = position + new Vector3(0, -0.8f, 0);
		} else if(StartupWizard.toggle20x20) {
			meshGO.transform.position = position + new Vector3(0, -1.05f, 0);
		} else {
			meshGO.transform.position = position + new Vector3(0, -1.3f, 0);
		}

		// Parenting after the world position is set keeps that world position.
		meshGO.transform.parent = parent;
		meshGO.name = name;

		return new Foot(meshGO, footsize);
	}
	
	/// <summary>
	/// Creates a corner cube. originWithinCube is the offset of its minimum corner from the
	/// starting point; the primitive is centred by adding half its size.
	/// </summary>
	private static Cube createCube (Vector3 size, Vector3 startingPoint, Vector3 originWithinCube, 
	                                Transform parent, string name) {
		// Example on 10x10: starting point (0,0,0) and offset (2,1,0) with size 1 give the centre
		// (2.5,1.5,0.5) plus GRID_ALIGNMENT_CONSTANT.
		Vector3 position = startingPoint + originWithinCube  + size/2.0f + Configuration.GRID_ALIGNMENT_CONSTANT;
		return new Cube (createGameObject (size, position, parent, name));
	}
	
	/// <summary>
	/// Creates a segment module named after its segment type. That name decides its material, its
	/// script component and how its dimension labels are laid out.
	/// </summary>
	private static Module createModule (Vector3 size, Vector3 startingPoint, Vector3 originWithinCube, 
	                                Transform parent, string name) {
		GameObject moduleObject = createGameObject (size, genericPosition(startingPoint, originWithinCube, size), parent, name);
		// Labels become children of the module object, which the recalculate methods later destroy
		// and rebuild.
		createDimensionsOnGameObject (moduleObject, size, name);
		return new Module(moduleObject);
	}

	/// <summary>
	/// Wraps a canvas prefab instance placed with the same minimum-corner convention as modules.
	/// </summary>
	private static Canvas createCanvas (Vector3 size, Vector3 startingPoint, Vector3 originWithinCube, 
	                                Transform parent, string name) {
		return new Canvas(createCanvasGameObject (size, genericPosition(startingPoint, originWithinCube, size), parent, name));
	}

	public static GameObject createCanvasGameObject (Vector3 size, Vector3 position, Transform parent, string name) {
		GameObject canvas = Configuration.getCanvasPrefab ();
		return addGeneralStuff (canvas, size, position, parent, name);
	}

	/// <summary>
	/// Creates a unit cube primitive and configures it. The primitive includes a collider, which
	/// the raycasts in this class can hit.
	/// </summary>
	public static GameObject createGameObject (Vector3 size, Vector3 position, Transform parent, string name) {
		GameObject cube = GameObject.CreatePrimitive(PrimitiveType.Cube);
		return addGeneralStuff (cube, size, position, parent, name);
	}

	/// <summary>
	/// Shared setup for every built part: name, a script component chosen by name, material, world
	/// position, scale and parent.
	/// </summary>
	public static GameObject addGeneralStuff (GameObject cube, Vector3 size, Vector3 position, Transform parent, string name) {
		cube.name = name;
		// Type.GetType(name + "Script") resolves a component type by its name, so each name passed
		// in here needs a class with that name plus "Script".
		cube.AddComponent ( System.Type.GetType (name + "Script"));
		Material mat = calculateMaterial (name);
		if (mat != null) {
			// Setting .material gives the object its own instance, so later colour changes through
			// changeColorOfXModule affect only this part.
			cube.GetComponent<Renderer> ().material = mat;
		}
		cube.transform.position = position;
		cube.transform.localScale = size;
		// Position and scale are set first; Unity keeps the world position when the parent is
		// assigned.
		if (parent != null) {
			cube.transform.parent = parent;
		}
		return cube;
	}
	
	/// <summary>
	/// Centre of a box whose minimum corner is startingPoint + originWithinCube. Example: start
	/// (1,0,0), offset (2,0,0), size (4,1,1) give (5, 0.5, 0.5) plus GRID_ALIGNMENT_CONSTANT.
	/// </summary>
	private static Vector3 genericPosition(Vector3 startingPoint, Vector3 originWithinCube, Vector3 size) {
		return startingPoint + originWithinCube  + size/2.0f + Configuration.GRID_ALIGNMENT_CONSTANT;
	}

	/// <summary>
	/// Moves and rescales an existing element with the same centre rule; a null element or a null
	/// inner GameObject is ignored.
	/// </summary>
	private static void updateCube(Element element, Vector3 size, Vector3 startingPoint, Vector3 originWithinCube) {
		if (element == null || element.getElement() == null){
			return;
		}
		element.getElement().transform.position = genericPosition(startingPoint, originWithinCube, size);
		element.getElement().transform.localScale = size;
	}

	/// <summary>
	/// Tints every direct child of the XModule except canvases and connectors. This covers corner
	/// cubes and segment modules, which are created as direct children.
	/// </summary>
	public static void changeColorOfXModule (Transform parent_transform, Color color) {
		for(int i = 0; i < parent_transform.childCount; i++)
		{
			string childName = parent_transform.GetChild(i).name;
			if(!childName.Equals(XModule.CANVAS_CONST) && !childName.Equals(XModule.HORIZONTAL_CONNECTOR_CONST) &&
			   !childName.Equals(XModule.VERTICAL_CONNECTOR_CONST)) {
				// Each tinted child must have a Renderer; .material creates a per-object instance
				// the first time it is used.
				parent_transform.GetChild(i).GetComponent<Renderer> ().material.color = color; 
			}
		}
	}
	
	/// <summary>
	/// Tints only children named BOTTOM_CONST or CANVAS_CONST. Because bottom modules are named by
	/// their segment type, this covers every bottom module plus both banner canvases.
	/// </summary>
	public static void changeColorOfBannerAndBottom (Transform parent_transform, Color color) {
		for(int i = 0; i < parent_transform.childCount; i++)
		{
			if(parent_transform.GetChild(i).name.Equals(XModule.BOTTOM_CONST) || 
			   parent_transform.GetChild(i).name.Equals(XModule.CANVAS_CONST)) {
				parent_transform.GetChild(i).GetComponent<Renderer> ().material.color = color; 
			}
		}
	}
	
	/**
	 * Check if name of the component has the componentName. If yes method returns true.
	 * This method is used for checking if the click was on the mouse, top banner, bottom segment etc.
	 * 
	 * */
	public static bool isClickOnXModuleComponent (string componentName, Vector3 mousePosition) {
		// RaycastAll is used, so a component hidden behind other colliders still counts as
		// clicked.
		if (Camera.allCameras != null) {
			Ray myRay = Camera.allCameras[0].ScreenPointToRay (mousePosition);
			RaycastHit[] hits = Physics.RaycastAll(myRay);
			if (hits != null && hits.Length > 0) {
				for(int i = 0; i < hits.Length; i++) {
					if(hits[i].transform.name.Equals(componentName)) {
						return true;
					}
				}
			}
		}
		return false;
	}

	/// <summary>
	/// Drops y to 0 so a point can be tested against the flat scene collider's bounds.
	/// </summary>
	public static Vector3 movePointToSceneLevel (Vector3 mousePos) {
		return new Vector3 (mousePos.x, 0 , mousePos.z);
	}
	
	/// <summary>
	/// Lifts a point to y = 0.5.
	/// </summary>
	public static Vector3 movePointToCollisionLevel (Vector3 position) {
		return new Vector3 (position.x, 0.5f , position.z);
	}

	/// <summary>
	/// Validates a new starting point in this order: not the zero "no hit" value, inside the scene
	/// collider at floor level, not colliding with other XModules, and a span within
	/// MAX_MODULE_SIZE × MAX_NUMBER_OF_COUPLED_ELEMENTS. The first failure is returned with its
	/// message constant.
	/// </summary>
	public static Validation checkBoundsAndCollisionAtStartingPoint (GameObject scene, ObjectCoordinate objectCoordinate, Vector3 newStartingPoint, 
	                                                                 string currentXModuleID, string initiatingComponentID) {
		// Vector3.zero is what the picking helpers return on a miss, so a real point exactly at
		// the origin is also rejected.
		if (newStartingPoint.Equals (Vector3.zero)) {
			return new Validation (false, Configuration.VALIDATION_INVALID_POSITION);
		}
		if (!scene.GetComponent<Collider>().bounds.Contains ( movePointToSceneLevel(newStartingPoint) ) ) {
			return new Validation (false, Configuration.VALIDATION_OUTSIDE_BOUNDING_BOX);
		}
		// With no ObjectCoordinate, only the zero and bounds checks run.
		if (objectCoordinate != null) {
			if (CollissionDetector.isCollidingWithXModules (newStartingPoint, objectCoordinate.getWidthPoint (),
			                                                currentXModuleID, initiatingComponentID, false)) {
				return new Validation (false, Configuration.VALIDATION_COLLISION_WITH_OTHER_OBJECTS);
			}
			// The span is measured between the proposed starting point and the existing width
			// point.
			float span = ObjectCoordinate.getWidthInnerMeasures (newStartingPoint, objectCoordinate.getWidthPoint ());
			if (span > Configuration.MAX_MODULE_SIZE * Configuration.MAX_NUMBER_OF_COUPLED_ELEMENTS) {
				return new Validation (false, Configuration.VALIDATION_POSITION_EXCEEDS_MAX_MODULE_SIZE);
			}
		}
		return new Validation (true, null);
	}

	public static Validation checkBoundsAndCollisionAtWidthPoint (GameObject scene, ObjectCoordinate objectCoordinate, Vector3 newPosition, 
	                                                              string currentXModuleID, string initiatingComponentID) {
		// Overload that does not ask the collision check to consider cubes.
		return checkBoundsAndCollisionAtWidthPoint(scene, objectCoordinate, newPosition, currentXModuleID, initiatingComponentID, false);
	}
	/// <summary>
	/// Same checks and order as the starting-point version, but the proposed point replaces the
	/// width point while the starting point stays fixed.
	/// </summary>
	public static Validation checkBoundsAndCollisionAtWidthPoint (GameObject scene, ObjectCoordinate objectCoordinate, Vector3 newPosition, 
	                                                              string currentXModuleID, string initiatingComponentID, bool checkCubes) {
		if (newPosition.Equals (Vector3.zero)) {
			return new Validation (false, Configuration.VALIDATION_INVALID_POSITION);
		}
		if (!scene.GetComponent<Collider>().bounds.Contains ( movePointToSceneLevel(newPosition) ) ) {
			return new Validation (false, Configuration.VALIDATION_OUTSIDE_BOUNDING_BOX);
		}
		if (objectCoordinate != null) {
			// checkCubes is passed through to CollissionDetector.isCollidingWithXModules; the
			// starting-point check always passes false.
			if (CollissionDetector.isCollidingWithXModules (objectCoordinate.getStartingPoint (), newPosition,
			                                                currentXModuleID, initiatingComponentID, checkCubes)) {
				return new Validation (false, Configuration.VALIDATION_COLLISION_WITH_OTHER_OBJECTS);
			}
			float span = ObjectCoordinate.getWidthInnerMeasures (objectCoordinate.getStartingPoint (), newPosition);
			if (span > Configuration.MAX_MODULE_SIZE * Configuration.MAX_NUMBER_OF_COUPLED_ELEMENTS) {
				return new Validation (false, Configuration.VALIDATION_POSITION_EXCEEDS_MAX_MODULE_SIZE);
			}
		}
		return new Validation (true, null);
	}

	/// <summary>
	/// Rejects spans shorter than the minimum pillar distance that belongs to the current module
	/// size. If CURRENT_MODULE_SIZE matches none of the four smallest-size constants, any span
	/// passes.
	/// </summary>
	public static Validation checkMinWidthBounds (Vector3 startingPoint, Vector3 newPosition) {
		float span = ObjectCoordinate.getWidth (startingPoint, newPosition);
		if(  ( Configuration.CURRENT_MODULE_SIZE == Configuration.CROSSWIRE_SMALLEST_MODULE_SIZE && span < Configuration.MIN_DISTANCE_BETWEEN_XMODULE_PILLARS_CROSSWIRE )
			|| ( Configuration.CURRENT_MODULE_SIZE == Configuration.OEM_SMALLEST_MODULE_SIZE && span < Configuration.MIN_DISTANCE_BETWEEN_XMODULE_PILLARS_EXPOWIRE )
			|| ( Configuration.CURRENT_MODULE_SIZE == Configuration.TRUSSWIRE_SMALLEST_MODULE_SIZE && span < Configuration.MIN_DISTANCE_BETWEEN_XMODULE_PILLARS_TRUSSWIRE )
			|| ( Configuration.CURRENT_MODULE_SIZE == Configuration.TECHWIRE_SMALLEST_MODULE_SIZE && span < Configuration.MIN_DISTANCE_BETWEEN_XMODULE_PILLARS_TECHWIRE ) ) {
			return new Validation (false, Configuration.VALIDATION_POSITION_LESS_THAN_MIN_MODULE_SIZE);
		}
		return new Validation (true, null);
	}

	/// <summary>
	/// Reads the live mouse height in the XModule's vertical plane and snaps it with snapY, keeping
	/// the width point's x and z.
	/// </summary>
	public static Vector3 findSnappedYPosition (ObjectCoordinate objectCoordinate) {
		float newHeigth = calculatePosInWorldCoord( objectCoordinate.getStartingPoint(), objectCoordinate.getWidthPoint (),
		                                           Input.mousePosition).y;
		Vector3 newPosition = new Vector3 (objectCoordinate.getWidthPoint().x, newHeigth, objectCoordinate.getWidthPoint().z);
		return snapY (newPosition);
	}

	/// <summary>
	/// Variant that uses the camera-rotated plane through oldPos and newPos, keeping newPos's x and
	/// z.
	/// </summary>
	public static Vector3 findSnappedYPosition (Vector3 oldPos, Vector3 newPos) {
		float newHeigth = calculatePosInWorldCoordWithPlaneRotation( oldPos, newPos,
			Input.mousePosition).y;
		Vector3 newPosition = new Vector3 (newPos.x, newHeigth, newPos.z);
		return snapY (newPosition);
	}
	
	/// <summary>
	/// Scene height times 10 is compared with GENERAL_MAX_HEIGTH, the inverse of the division by 10
	/// used when building sizes.
	/// </summary>
	public static Validation checkBoundsAndCollisionYDirection (Vector3 newPosition) {
		if (newPosition.y * 10 > Configuration.GENERAL_MAX_HEIGTH) {
				return new Validation (false, Configuration.VALIDATION_MODULE_TOO_TALL);
		}
		return new Validation (true, null);
	}

	public static Validation checkMinHeigthBounds (Vector3 newPosition, float yStartingPoint) {
		// Both heights are scaled by 10 before boundsCheckingY compares them with the per-grid
		// minimum.
		if (!boundsCheckingY (newPosition.y * 10f, yStartingPoint * 10f)) {
				return new Validation (false, Configuration.VALIDATION_MODULE_NOT_TALL_ENOUGH);
		}
		return new Validation (true, null);
	}



	/// <summary>
	/// Treats a corner as on the ground when its centre is no higher than one grid step. Example on
	/// 15x15: y = 1.2 counts, y = 1.6 does not.
	/// </summary>
	public static bool isGameObjectOnTheGround (GameObject lowerRightCorner) {
		if(StartupWizard.toggle10x10) {
			return lowerRightCorner.transform.position.y <= 1.0f;
		} else if(StartupWizard.toggle15x15) {
			return lowerRightCorner.transform.position.y <= 1.5f;
		} else if(StartupWizard.toggle20x20) {
			return lowerRightCorner.transform.position.y <= 2.0f;
		}
		return lowerRightCorner.transform.position.y <= 2.5f;
	}

	public void updateColors(XModule xmodule , Segment segment) {
		if(xmodule == null)
			return;
	}
	
	/// <summary>
	/// Checks whether either lower corner of a proposed frame would sit directly above or below a
	/// visible upper corner cube of another XModule. The XModule with id xmoduleId is skipped so a
	/// module does not match itself.
	/// </summary>
	public static bool checkNextToCube(Vector3 startingPoint, Vector3 widthPoint, Vector3 heightPoint, string xmoduleId) {

		float diffY;
		if(StartupWizard.toggle10x10) {
			diffY = 0.3f;
		} else if(StartupWizard.toggle15x15) {
			diffY = 0.55f;
		} else if(StartupWizard.toggle20x20) {
			diffY = 0.8f;
		} else {
			diffY = 1.05f;
		}
		
		// Probe points take x and z from the starting and height points and y from heightPoint.y
		// minus a grid-dependent amount. On 10x10 with heightPoint.y = 3.3, both probes are at y =
		// 3.0.
		Vector3 lowerLeft = new Vector3(startingPoint.x, heightPoint.y - diffY, startingPoint.z);
		Vector3 lowerRight = new Vector3(heightPoint.x, heightPoint.y - diffY, heightPoint.z);
		XModule[] allXModules = GlobalAbstraction.instance.getAllXModules ();
		for (int i = 0; i < allXModules.Length; i++) {
			if (xmoduleId != null && allXModules [i].getID ().Equals (xmoduleId)) {
				continue;
			}
			// Hidden corner cubes are ignored, so only visible upper corners can cause a match.
			if(allXModules[i].getUpperLeftCube().isVisible()) {
				Vector3 cube1 = allXModules[i].getUpperLeftCube().getElement().transform.position;
				if(isCubeNextToCube(cube1, lowerLeft)) {
					return true;
				}
				if(isCubeNextToCube(cube1, lowerRight)) {
				    return true;
				}
			}

			if(allXModules[i].getUpperRightCube().isVisible()) {
				Vector3 cube2 = allXModules[i].getUpperRightCube().getElement().transform.position;
				if(isCubeNextToCube(cube2, lowerLeft)) {
					return true;
				}
				
				if(isCubeNextToCube(cube2, lowerRight)) {
					return true;
				}
			}
		}

		return false;
	}
	
	/// <summary>
	/// True when two points share x and z (within float tolerance) and differ in y by exactly one
	/// grid step either way.
	/// </summary>
	private static bool isCubeNextToCube(Vector3 cube, Vector3 challenger) {
		float diffY;
		if(StartupWizard.toggle10x10) {
			diffY = 1.0f;
		} else if(StartupWizard.toggle15x15) {
			diffY = 1.5f;
		} else if(StartupWizard.toggle20x20) {
			diffY = 2.0f;
		} else {
			diffY = 2.5f;
		}
		
		if(Mathf.Approximately(cube.x, challenger.x) && 
			Mathf.Approximately(cube.z, challenger.z)) {
	        // Example on 10x10: a challenger at y = 3.0 matches a cube at y = 4.0 or 2.0, but not
	        // one at 3.5.
	        if(Mathf.Approximately(cube.y, challenger.y + diffY) || 
				Mathf.Approximately(cube.y, challenger.y - diffY)) {
				return true;
			}
		}
		return false;
	}

	
	/// <summary>
	/// Reapplies the stored connector positions from each XModule's configuration and resizes the
	/// modules on both sides of each connector. The right, left, top and bottom position arrays
	/// must not be null, and each index j needs modules j and j + 1 and connector j in the matching
	/// segment.
	/// </summary>
	public static void recalculateConnector (XModule[] xmodules)
	{
		for (int i = 0; i < xmodules.Length; i++) {
			Segment rightSegment = xmodules [i].getRightSegment ();
			for(int j = 0; j < xmodules[i].getConfiguration().getRightConnectorPositions().Length; j++) {
				Vector3 connectorPosition = xmodules[i].getConfiguration().getRightConnectorPositions()[j];
				/* perform check not to recalculate position of default connectors for OTL-configuration */
				if( connectorPosition == Vector3.zero)
					continue;
				Module[] listCurModules = new Module[2];
				listCurModules[0] = rightSegment.getModules()[j];
				listCurModules[1] = rightSegment.getModules()[j+1];
				// The connector is moved first, because the resize reads its new local position to
				// decide where the two modules meet.
				rightSegment.getConnectors()[j].getElement().transform.localPosition = connectorPosition;
				recalculateConnector(rightSegment.getConnectors()[j], listCurModules[0], listCurModules[1]);
			}
			Segment leftSegment = xmodules [i].getLeftSegment ();
			for(int j = 0; j < xmodules[i].getConfiguration().getLeftConnectorPositions().Length; j++) {
				Vector3 connectorPosition = xmodules[i].getConfiguration().getLeftConnectorPositions()[j];
				/* perform check not to recalculate position of default connectors for OTL-configuration */
				if( connectorPosition == Vector3.zero)
					continue;
				Module[] listCurModules = new Module[2];
				listCurModules[0] = leftSegment.getModules()[j];
				listCurModules[1] = leftSegment.getModules()[j+1];
				leftSegment.getConnectors()[j].getElement().transform.localPosition = connectorPosition;
				recalculateConnector(leftSegment.getConnectors()[j], listCurModules[0], listCurModules[1]);
			}
			Segment bottomSegment = xmodules [i].getBottomSegment ();
			// Bottom segments can be null, for XModules built with a parent, and are then skipped
			// entirely.
			if(bottomSegment != null) {
				for(int j = 0; j < xmodules[i].getConfiguration().getBottomConnectorPositions().Length; j++) {
					Vector3 connectorPosition = xmodules[i].getConfiguration().getBottomConnectorPositions()[j];
					/* perform check not to recalculate position of default connectors for OTL-configuration */
					if( connectorPosition == Vector3.zero)
						continue;
					float deltaX = xmodules[i].getObjectCoordinate().getStartingPoint().x  - xmodules[i].getObjectCoordinate().getWidthPoint().x;
					if (deltaX != 0) {
						Module firstModule;
						Module secondModule;
						// The pair is ordered so the first module is the one lying further along
						// +x. When the width point has the larger x, module indices grow along +x,
						// so j + 1 comes first.
						if (deltaX < 0) {
							firstModule = bottomSegment.getModules () [j + 1];
							secondModule = bottomSegment.getModules () [j];
						} else {
							firstModule = bottomSegment.getModules () [j];
							secondModule = bottomSegment.getModules () [j + 1];
						}
						bottomSegment.getConnectors () [j].getElement ().transform.localPosition = connectorPosition;
						recalculateHorizontalConnector (bottomSegment.getConnectors () [j], firstModule, 
						                                secondModule);
					} else {
						// With no x change the frame runs along z, so the same ordering is decided
						// by z and the z-direction resize is used.
						deltaX = xmodules[i].getObjectCoordinate().getStartingPoint().z  - xmodules[i].getObjectCoordinate().getWidthPoint().z;
						Module firstModule;
						Module secondModule;
						if (deltaX < 0) {
							firstModule = bottomSegment.getModules () [j + 1];
							secondModule = bottomSegment.getModules () [j];
						} else {
							firstModule = bottomSegment.getModules () [j];
							secondModule = bottomSegment.getModules () [j + 1];
						}
						bottomSegment.getConnectors () [j].getElement ().transform.localPosition = connectorPosition;
						recalculateHorizontalConnectorZDir (bottomSegment.getConnectors () [j], firstModule, 
						                                    secondModule, xmodules[i].getObjectCoordinate().getStartingPoint());
					}
				}
			}
			Segment topSegment = xmodules [i].getTopSegment ();
			for(int j = 0; j < xmodules[i].getConfiguration().getTopConnectorPositions().Length; j++) {
				Vector3 connectorPosition = xmodules[i].getConfiguration().getTopConnectorPositions()[j];
				/* perform check not to recalculate position of default connectors for OTL-configuration */
				if( connectorPosition == Vector3.zero)
					continue;
				float deltaX = xmodules[i].getObjectCoordinate().getStartingPoint().x  - xmodules[i].getObjectCoordinate().getWidthPoint().x;
				if (deltaX != 0) {
					Module firstModule;
					Module secondModule;
					if (deltaX < 0) {
						firstModule = topSegment.getModules () [j + 1];
						secondModule = topSegment.getModules () [j];
					} else {
						firstModule = topSegment.getModules () [j];
						secondModule = topSegment.getModules () [j + 1];
					}
					topSegment.getConnectors () [j].getElement ().transform.localPosition = connectorPosition;
					recalculateHorizontalConnector (topSegment.getConnectors () [j], firstModule, 
					                                secondModule);
				} else {
					deltaX = xmodules[i].getObjectCoordinate().getStartingPoint().z  - xmodules[i].getObjectCoordinate().getWidthPoint().z;
					Module firstModule;
					Module secondModule;
					if (deltaX < 0) {
						firstModule = topSegment.getModules () [j + 1];
						secondModule = topSegment.getModules () [j];
					} else {
						firstModule = topSegment.getModules () [j];
						secondModule = topSegment.getModules () [j + 1];
					}
					topSegment.getConnectors () [j].getElement ().transform.localPosition = connectorPosition;
					recalculateHorizontalConnectorZDir (topSegment.getConnectors () [j], firstModule, 
					                                    secondModule, xmodules[i].getObjectCoordinate().getStartingPoint());
				}
			}
			Segment column1Segment = xmodules[i].getColumnSegment1();
			// Column positions may be null, and column segments or connector indices may be
			// missing; each of these cases is skipped rather than failing.
			if(xmodules[i].getConfiguration().getColumn1ConnectorPositions() != null) {
				// Column work is split into a collect phase and an apply phase. Neighbours are
				// looked up with XModuleUtils.findClosestModules for every connector before any
				// module is resized.
				Hashtable connectorColumn1Positions = new Hashtable();
				Hashtable connectorColumn1ElementPositions = new Hashtable();
				for(int j = 0; j < xmodules[i].getConfiguration().getColumn1ConnectorPositions().Length; j++) {
					Vector3 connectorPosition = xmodules[i].getConfiguration().getColumn1ConnectorPositions()[j];
					/* perform check not to recalculate position of default connectors for OTL-configuration */
					if( connectorPosition == Vector3.zero)
						continue;
					if(column1Segment == null)
						continue;
					if(j >= column1Segment.getConnectors().Length)
						continue;
					Module[] listOfTwoClosestModules = XModuleUtils.findClosestModules(column1Segment, column1Segment.getConnectors()[j]);
					if(listOfTwoClosestModules == null) {
						continue;
					}
					// Hashtable.Add throws ArgumentException on a duplicate key, so two column
					// connectors stored at the same position stop the whole recalculation.
					connectorColumn1Positions.Add(connectorPosition, listOfTwoClosestModules);
					connectorColumn1ElementPositions.Add(connectorPosition, column1Segment.getConnectors()[j]);
				}
				// Hashtable enumeration order is unspecified, so connectors are applied in no
				// fixed order.
				foreach (DictionaryEntry item in connectorColumn1Positions) {
					((Connector)connectorColumn1ElementPositions[item.Key]).getElement().transform.localPosition = (Vector3) item.Key;
					recalculateConnectorForColumns(((Connector)connectorColumn1ElementPositions[item.Key]), 
					                               ((Module[])item.Value)[0], ((Module[])item.Value)[1]);
				}
			}
			Segment column2Segment = xmodules[i].getColumnSegment2();
			if(xmodules[i].getConfiguration().getColumn2ConnectorPositions() != null) {
				Hashtable connectorColumn2Positions = new Hashtable();
				Hashtable connectorColumn2ElementPositions = new Hashtable();
				for(int j = 0; j < xmodules[i].getConfiguration().getColumn2ConnectorPositions().Length; j++) {
					Vector3 connectorPosition = xmodules[i].getConfiguration().getColumn2ConnectorPositions()[j];
					/* perform check not to recalculate position of default connectors for OTL-configuration */
					if( connectorPosition == Vector3.zero)
						continue;
					if(column2Segment == null)
						continue;
					if(j >= column2Segment.getConnectors().Length)
						continue;
					Module[] listOfTwoClosestModules = XModuleUtils.findClosestModules(column2Segment, column2Segment.getConnectors()[j]);
					if(listOfTwoClosestModules == null) {
						continue;
					}
					connectorColumn2Positions.Add(connectorPosition, listOfTwoClosestModules);
					connectorColumn2ElementPositions.Add(connectorPosition, column2Segment.getConnectors()[j]);
				}
				foreach (DictionaryEntry item in connectorColumn2Positions) {
					((Connector)connectorColumn2ElementPositions[item.Key]).getElement().transform.localPosition = (Vector3) item.Key;
					recalculateConnectorForColumns(((Connector)connectorColumn2ElementPositions[item.Key]), 
					                               ((Module[])item.Value)[0], ((Module[])item.Value)[1]);
				}
			}
		}
	}

	/// <summary>
	/// Resizes two stacked column modules so that they meet at the connector's y. The lower edge of
	/// moduleX and the upper edge of moduleY stay fixed, and new dimension labels replace the old
	/// ones.
	/// </summary>
	public static void recalculateConnectorForColumns(Connector connector, Module moduleX, Module moduleY) {

		// Fixed outer edges, rounded to 2 decimals: the top of moduleY and the bottom of moduleX.
		float chFromXModul = round(moduleY.getElement().transform.position.y + (moduleY.getElement().transform.localScale.y / 2f));
		float chFromYModul = round(moduleX.getElement().transform.position.y - (moduleX.getElement().transform.localScale.y/2f));

		float deltaXLeft;
		float deltaXRight;
		// Example on 10x10: bottom 1.0, top 7.0 and a connector at 4.3 give lengths 3.3 and 2.7.
		// The column version keeps the 2-decimal values, while recalculateConnector rounds them to
		// whole units.
		if (StartupWizard.toggle10x10 || StartupWizard.toggle20x20) {
			deltaXLeft = round(connector.getElement().transform.localPosition.y - chFromYModul);
			deltaXRight = round(chFromXModul - connector.getElement().transform.localPosition.y);
		} else if (StartupWizard.toggle15x15) {
			// On 15x15 both lengths are floored to a multiple of 1.5. On the remaining grids,
			// 25x25 included, both are floored to a multiple of 2.5.
			deltaXLeft = floorX15(connector.getElement().transform.localPosition.y - chFromYModul);
			deltaXRight = floorX15(chFromXModul - connector.getElement().transform.localPosition.y);
		} else {
			deltaXLeft = floorX25 (connector.getElement ().transform.localPosition.y - chFromYModul);
			deltaXRight = floorX25 (chFromXModul - connector.getElement ().transform.localPosition.y);
		}

		Vector3 moduleLeftScale = round(new Vector3 (moduleX.getElement ().transform.localScale.x, deltaXLeft, moduleX.getElement ().transform.localScale.z));
		Vector3 moduleRightScale = round(new Vector3 (moduleY.getElement ().transform.localScale.x, deltaXRight, moduleY.getElement ().transform.localScale.z));

		Vector3 moduleLeftCenter;
		Vector3 moduleRightCenter;
		// Each centre sits half its new length inward from its fixed edge. With the numbers above:
		// 1.0 + 1.65 = 2.65 and 7.0 - 1.35 = 5.65.
		if (StartupWizard.toggle10x10 || StartupWizard.toggle20x20 || StartupWizard.toggle25x25) {
			moduleLeftCenter = round(new Vector3 (moduleX.getElement ().transform.position.x,
				                                   chFromYModul + (deltaXLeft / 2f),
			                       moduleX.getElement ().transform.position.z ));

			moduleRightCenter = round(new Vector3 (moduleY.getElement ().transform.position.x,
				                                    chFromXModul - (deltaXRight / 2f),
			                        moduleY.getElement ().transform.position.z ));
		} else {
			 moduleLeftCenter = new Vector3 (moduleX.getElement ().transform.position.x,
				                                   chFromYModul + (deltaXLeft / 2f),
				moduleX.getElement ().transform.position.z );

			 moduleRightCenter = new Vector3 (moduleY.getElement ().transform.position.x,
				                                    chFromXModul - (deltaXRight / 2f),
				moduleY.getElement ().transform.position.z );
		}


		moduleX.getElement().transform.localScale = moduleLeftScale;
		moduleX.getElement().transform.position = moduleLeftCenter;

		moduleY.getElement().transform.localScale = moduleRightScale;
		moduleY.getElement().transform.position = moduleRightCenter;

		// Object.Destroy is deferred to the end of the frame, so the children stay in place while
		// GetChild(k) walks them, and the new labels added below are not hit by this loop.
		for(int k = 0; k < moduleX.getElement ().transform.childCount; k++) {
			UnityEngine.Object.Destroy(moduleX.getElement ().transform.GetChild (k).gameObject);
		}	
		for(int k = 0; k < moduleY.getElement ().transform.childCount; k++) {
			UnityEngine.Object.Destroy(moduleY.getElement ().transform.GetChild (k).gameObject);
		}

		// Both modules are relabelled as vertical modules on the right-segment layout, whatever
		// side they belong to.
		createDimensionsOnGameObject (moduleX.getElement (), moduleLeftScale, XModule.RIGHT_CONST);
		createDimensionsOnGameObject (moduleY.getElement (), moduleRightScale, XModule.RIGHT_CONST);

	}

	/// <summary>
	/// Same resize as recalculateConnectorForColumns, used for right and left segments, but with
	/// different rounding: 10x10 and 20x20 round the lengths to whole units, and the 1.5 and 2.5
	/// grids floor the lower length and ceil the upper one.
	/// </summary>
	public static void recalculateConnector(Connector connector, Module moduleX, Module moduleY) {

		float chFromXModul = round(moduleY.getElement().transform.position.y + (moduleY.getElement().transform.localScale.y / 2));
		float chFromYModul = round(moduleX.getElement().transform.position.y - (moduleX.getElement().transform.localScale.y/2));

		float deltaXLeft;
		float deltaXRight;
		if (StartupWizard.toggle10x10 || StartupWizard.toggle20x20) {
			// Example on 10x10: bottom 1.0, top 7.0 and a connector at 4.3 give 3 and 3, so the
			// centres are 2.5 and 5.5.
			deltaXLeft = Mathf.Round ( round(connector.getElement().transform.localPosition.y - chFromYModul));
			deltaXRight = Mathf.Round (round(chFromXModul - connector.getElement().transform.localPosition.y));
		} else if (StartupWizard.toggle15x15) {
			deltaXLeft = floorX15(connector.getElement().transform.localPosition.y - chFromYModul);
			// Ceiling the upper length can make the two lengths together exceed the original span
			// by up to one grid step.
			deltaXRight = ceilX15(chFromXModul - connector.getElement().transform.localPosition.y);
		} else {
			deltaXLeft = floorX25 (connector.getElement ().transform.localPosition.y - chFromYModul);
			deltaXRight = ceilX25 (chFromXModul - connector.getElement ().transform.localPosition.y);
		}

		Vector3 moduleLeftScale = round(new Vector3 (moduleX.getElement ().transform.localScale.x, deltaXLeft, moduleX.getElement ().transform.localScale.z));
		Vector3 moduleRightScale = round(new Vector3 (moduleY.getElement ().transform.localScale.x, deltaXRight, moduleY.getElement ().transform.localScale.z));

		Vector3 moduleLeftCenter;
		Vector3 moduleRightCenter;
		if (StartupWizard.toggle10x10 || StartupWizard.toggle20x20 || StartupWizard.toggle25x25) {
			moduleLeftCenter = round(new Vector3 (moduleX.getElement ().transform.position.x,
				chFromYModul + (deltaXLeft / 2.0f),
				moduleX.getElement ().transform.position.z ));
			
			moduleRightCenter = round(new Vector3 (moduleY.getElement ().transform.position.x,
				chFromXModul - (deltaXRight / 2.0f),
				moduleY.getElement ().transform.position.z ));
		} else {
			moduleLeftCenter = new Vector3 (moduleX.getElement ().transform.position.x,
				chFromYModul + (deltaXLeft / 2.0f),
				moduleX.getElement ().transform.position.z );
			
			moduleRightCenter = new Vector3 (moduleY.getElement ().transform.position.x,
				chFromXModul - (deltaXRight / 2.0f),
				moduleY.getElement ().transform.position.z );
		}


		moduleX.getElement().transform.localScale = moduleLeftScale;
		moduleX.getElement().transform.position = moduleLeftCenter;
		
		moduleY.getElement().transform.localScale = moduleRightScale;
		moduleY.getElement().transform.position = moduleRightCenter;

		for(int k = 0; k < moduleX.getElement ().transform.childCount; k++) {
			UnityEngine.Object.Destroy(moduleX.getElement ().transform.GetChild (k).gameObject);
		}	
		for(int k = 0; k < moduleY.getElement ().transform.childCount; k++) {
			UnityEngine.Object.Destroy(moduleY.getElement ().transform.GetChild (k).gameObject);
		}

		createDimensionsOnGameObject (moduleX.getElement (), moduleLeftScale, XModule.RIGHT_CONST);
		createDimensionsOnGameObject (moduleY.getElement (), moduleRightScale, XModule.RIGHT_CONST);
	}

	/// <summary>
	/// Resizes two side-by-side horizontal modules along x. moduleX keeps its +x edge and moduleY
	/// keeps its -x edge, and they meet at the connector's world x.
	/// </summary>
	public static void recalculateHorizontalConnector(Connector connector, Module moduleX, Module moduleY) {
		float chFromXModul = round(moduleX.getElement().transform.position.x + (moduleX.getElement().transform.localScale.x / 2));
		float chFromYModul = round(moduleY.getElement().transform.position.x - (moduleY.getElement().transform.localScale.x/2));

		float deltaXLeft;
		float deltaXRight;
		if (StartupWizard.toggle10x10 || StartupWizard.toggle20x20) {
			// Example on 10x10: moduleY's left edge at 1.0, moduleX's right edge at 8.0 and a
			// connector at x 4.6 give moduleY length 4 (3.6 rounded) and moduleX length 3 (3.4
			// rounded).
			deltaXLeft = Mathf.Round( (connector.getElement().transform.position.x - chFromYModul));
			deltaXRight = Mathf.Round( (chFromXModul - connector.getElement().transform.position.x));
		} else if (StartupWizard.toggle15x15) {
			deltaXLeft = floorX15(connector.getElement().transform.position.x - chFromYModul);
			deltaXRight = ceilX15(chFromXModul - round(connector.getElement().transform.position.x));
		} else {
			deltaXLeft = floorX25 (connector.getElement ().transform.position.x - chFromYModul);
			deltaXRight = ceilX25 (chFromXModul - round(connector.getElement ().transform.position.x));
		}

		Vector3 moduleLeftScale = round(new Vector3 (deltaXLeft, moduleX.getElement ().transform.localScale.y, moduleX.getElement ().transform.localScale.z));
		Vector3 moduleRightScale = round(new Vector3 (deltaXRight, moduleY.getElement ().transform.localScale.y, moduleY.getElement ().transform.localScale.z));

		Vector3 moduleLeftCenter;
		Vector3 moduleRightCenter;
		if (StartupWizard.toggle10x10 || StartupWizard.toggle20x20 || StartupWizard.toggle25x25) {
			moduleLeftCenter = round(new Vector3 (chFromYModul + (deltaXLeft / 2f),
					                        moduleX.getElement ().transform.position.y,
					                        moduleX.getElement ().transform.position.z ));
			// Centres sit half the new length in from the fixed edges. In the example: 1 + 2 = 3
			// for moduleY and 8 - 1.5 = 6.5 for moduleX. Both keep moduleX's y.
			moduleRightCenter = round(new Vector3 (chFromXModul - (deltaXRight / 2f),
			                    moduleX.getElement ().transform.position.y,
			                    moduleY.getElement ().transform.position.z ));
		} else {
			moduleLeftCenter = new Vector3 (chFromYModul + (deltaXLeft / 2f),
				moduleX.getElement ().transform.position.y,
				moduleX.getElement ().transform.position.z );
			moduleRightCenter = new Vector3 (chFromXModul - (deltaXRight / 2f),
				moduleX.getElement ().transform.position.y,
				moduleY.getElement ().transform.position.z );
		}

		// The length measured from moduleY's fixed edge goes to moduleY, and the one measured from
		// moduleX's fixed edge goes to moduleX.
		moduleY.getElement().transform.localScale = moduleLeftScale;
		moduleY.getElement().transform.position = moduleLeftCenter;
		
		moduleX.getElement().transform.localScale = moduleRightScale;
		moduleX.getElement().transform.position = moduleRightCenter;

		for(int k = 0; k < moduleX.getElement ().transform.childCount; k++) {
			UnityEngine.Object.Destroy(moduleX.getElement ().transform.GetChild (k).gameObject);
		}	
		for(int k = 0; k < moduleY.getElement ().transform.childCount; k++) {
			UnityEngine.Object.Destroy(moduleY.getElement ().transform.GetChild (k).gameObject);
		}

		createDimensionsOnGameObject (moduleX.getElement (), moduleRightScale, XModule.BOTTOM_CONST);
		createDimensionsOnGameObject (moduleY.getElement (), moduleLeftScale, XModule.BOTTOM_CONST);
	}
	
	
	/// <summary>
	/// Same resize as recalculateHorizontalConnector for frames running along z. Lengths are still
	/// read from localScale.x, because the modules are rotated by rotateObjectXModule; moduleX
	/// keeps its +z edge and moduleY its -z edge.
	/// </summary>
	public static void recalculateHorizontalConnectorZDir(Connector connector, Module moduleX, Module moduleY, Vector3 startingPoint) {
		float chFromXModul = round(moduleX.getElement().transform.position.z + (moduleX.getElement().transform.localScale.x / 2));
		float chFromYModul = round(moduleY.getElement().transform.position.z - (moduleY.getElement().transform.localScale.x/2));

		float deltaXLeft;
		float deltaXRight;
		if (StartupWizard.toggle10x10 || StartupWizard.toggle20x20) {
			// Example on 10x10: moduleX's +z edge at 6.0, moduleY's -z edge at 0.0 and a connector
			// at z 2.2 give lengths 4 and 2 and centres at z 4 and 1.
			deltaXLeft = Mathf.Round( round(chFromXModul - connector.getElement().transform.position.z ) );
			deltaXRight = Mathf.Round( round( (connector.getElement().transform.position.z - chFromYModul)) );
		} else if (StartupWizard.toggle15x15) {
			deltaXLeft = floorX15(chFromXModul - connector.getElement().transform.position.z);
			deltaXRight = floorX15(connector.getElement().transform.position.z - chFromYModul);
		} else {
			deltaXLeft = floorX25 (chFromXModul - connector.getElement ().transform.position.z);
			deltaXRight = floorX25 (connector.getElement ().transform.position.z - chFromYModul);
		}

		Vector3 moduleLeftScale = round(new Vector3 (deltaXLeft, moduleX.getElement ().transform.localScale.y, moduleX.getElement ().transform.localScale.z));
		Vector3 moduleRightScale = round(new Vector3 (deltaXRight, moduleY.getElement ().transform.localScale.y, moduleY.getElement ().transform.localScale.z));

		Vector3 moduleLeftCenter;
		Vector3 moduleRightCenter;
		if (StartupWizard.toggle10x10 || StartupWizard.toggle20x20 || StartupWizard.toggle25x25) {
			moduleLeftCenter = round(new Vector3 (moduleX.getElement ().transform.position.x,
				moduleX.getElement ().transform.position.y,
				chFromXModul - (deltaXLeft / 2f)));
			moduleRightCenter = round(new Vector3 (moduleY.getElement ().transform.position.x,
				moduleY.getElement ().transform.position.y,
				chFromYModul + (deltaXRight / 2f)));
		} else {
			moduleLeftCenter = new Vector3 (moduleX.getElement ().transform.position.x,
				moduleX.getElement ().transform.position.y,
				chFromXModul - (deltaXLeft / 2f));
			moduleRightCenter = new Vector3 (moduleY.getElement ().transform.position.x,
				moduleY.getElement ().transform.position.y,
				chFromYModul + (deltaXRight / 2f));
		}

		moduleX.getElement().transform.localScale = moduleLeftScale;
		moduleX.getElement().transform.position = moduleLeftCenter;
		
		moduleY.getElement().transform.localScale = moduleRightScale;
		moduleY.getElement().transform.position = moduleRightCenter;
		
		for(int k = 0; k < moduleX.getElement ().transform.childCount; k++) {
			UnityEngine.Object.Destroy(moduleX.getElement ().transform.GetChild (k).gameObject);
		}	
		for(int k = 0; k < moduleY.getElement ().transform.childCount; k++) {
			UnityEngine.Object.Destroy(moduleY.getElement ().transform.GetChild (k).gameObject);
		}
		
		// Each module is turned back by 90 degrees about the starting point before labelling,
		// because createDimensionsOnGameObject places labels as for an unrotated module. The
		// module is then turned forward again, carrying its new labels with it.
		moduleX.getElement ().transform.RotateAround (startingPoint, Vector3.up, - 90);
		createDimensionsOnGameObject (moduleX.getElement (), moduleLeftScale, XModule.BOTTOM_CONST);
		moduleX.getElement ().transform.RotateAround (startingPoint, Vector3.up, + 90);
		
		moduleY.getElement ().transform.RotateAround (startingPoint, Vector3.up, - 90);
		createDimensionsOnGameObject (moduleY.getElement (), moduleRightScale, XModule.BOTTOM_CONST);
		moduleY.getElement ().transform.RotateAround (startingPoint, Vector3.up, + 90);
	}

	/// <summary>
	/// Rounds each component to 2 decimals.
	/// </summary>
	public static Vector3 round(Vector3 val) {
		return new Vector3 (round (val.x), round (val.y), round (val.z));
	}

	/// <summary>
	/// Example: 3.14159 gives 3.14. Mathf.Round sends exact halves to the even integer, so 0.125
	/// becomes 12.5 and then 12, giving 0.12.
	/// </summary>
	public static float round(float unrounded) {
		return Mathf.Round(unrounded * 100.0f) / 100.0f;;
	}

	// This method is used only for EXPOWIRE XModules. Since the grid is 1.5 thick.
	public static float floorX15(float xVal) {
		// Rounds to 2 decimals, then truncates toward zero to a multiple of 1.5. 4.0 gives
		// remainder 1.0, so the result is 3.0; -1.0 gives remainder -1.0, so the result is 0.
		xVal = round (xVal);
		float remainder = xVal % 1.5f;
		return xVal - remainder;
	}

	/// <summary>
	/// Same as floorX15 on a 2.5 step: 6.0 gives 5.0, and 2.4 gives 0.
	/// </summary>
	public static float floorX25(float xVal) {
		xVal = round (xVal);
		float remainder = xVal % 2.5f;
		return xVal - remainder;
	}

	/// <summary>
	/// Rounds up to the next multiple of 1.5 for positive values: 4.0 gives 4.5, and 3.0 stays 3.0.
	/// Negative values with a remainder are returned unchanged, because their remainder is not
	/// above 0.
	/// </summary>
	public static float ceilX15(float xVal) {
		xVal = round (xVal);
		float remainder = xVal % 1.5f;
		if (remainder > 0) {
			return xVal - remainder + 1.5f;
		}
		return xVal;
	}

	/// <summary>
	/// Same as ceilX15 on a 2.5 step: 3.0 gives 5.0, and 5.0 stays 5.0.
	/// </summary>
	public static float ceilX25(float xVal) {
		xVal = round (xVal);
		float remainder = xVal % 2.5f;
		if (remainder > 0) {
			return xVal - remainder + 2.5f;
		}
		return xVal;
	}

	/// <summary>
	/// Applies floorX15 to each component separately.
	/// </summary>
	public static Vector3 floorX15(Vector3 val) {
		return new Vector3 (floorX15 (val.x), floorX15 (val.y), floorX15 (val.z));
	}

	/// <summary>
	/// Applies ceilX15 to each component separately.
	/// </summary>
	public static Vector3 ceilX15(Vector3 val) {
		return new Vector3 (ceilX15 (val.x), ceilX15 (val.y), ceilX15 (val.z));
	}

	/// <summary>
	/// Same result as round(Vector3): a cube position with every component at 2 decimals.
	/// </summary>
	public static Vector3 getXZYPositionForCube(Vector3 position) {
		return new Vector3 (round(position.x), round(position.y), round(position.z));
	}

	/// <summary>
	/// Drops y and keeps x and z, each rounded to 2 decimals, as a Vector2.
	/// </summary>
	public static Vector2 getXZPositionForCube(Vector3 position) {
		return new Vector2 (round (position.x), round (position.z));
	}

	// load in current scene new scene
	public static IEnumerator loadNewLevel(string level) {
		// Coroutine: it starts the fade, waits for the fadeTime of the Fade object found in the
		// scene, and only then loads the level. It has to be run with StartCoroutine, and a Fade
		// object must exist in the scene.
		Fade.In();
		Fade fade = (Fade)UnityEngine.Object.FindObjectOfType(typeof(Fade));
		yield return new WaitForSeconds(fade.fadeTime);
		Application.LoadLevel(level);
	}
}
