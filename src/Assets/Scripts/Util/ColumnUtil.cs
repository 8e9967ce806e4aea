/*
 * Builds vertical columns wherever corner cubes of several XModules share a floor position.
 * `DetectColumns` groups the four corner cubes of every XModule by their XZ position into a
 * Hashtable of `FloorCoordinate` lists. `CollisionAlgorithm` then takes each position with more
 * than two entries. For each one, it hides the side segments involved and any duplicate cubes,
 * sorts the remaining cubes by height, and fills each gap between consecutive cubes with full-size
 * column modules, an optional shorter remainder module, and vertical connectors between them. The
 * pieces are parented under one XModule and stored as its first column segment, or as its second
 * if the first already exists. `StartupWizard` grid flags pick the rounding step and the connector
 * scale.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using System.Linq;

public class ColumnUtil {

	public static void CollisionAlgorithm(Hashtable columns) {

		foreach(DictionaryEntry entry in columns) {
			ArrayList coordinates = (ArrayList) entry.Value;

			// Positions with one or two corner cubes are left untouched.
			if(coordinates.Count > 2) {
				// INIT PROCESS
				foreach(FloorCoordinate coordinate in coordinates) {
					// Hides the whole left or right segment of each module touching this position,
					// based on the side the corner belongs to.
					XModule xmod = GlobalAbstraction.instance.getObjectFromModel(coordinate.getXmoduleId());
					if(coordinate.getDirection().Equals(XModule.LEFT_CONST)) {
						xmod.getLeftSegment().setVisible(false);
					} else if (coordinate.getDirection().Equals(XModule.RIGHT_CONST)) {
						xmod.getRightSegment().setVisible(false);
					}
				}

				// FIND DUPLICATED CORNER CUBES AND HIDE THEM
				HashSet visited = new HashSet();
				// The first coordinate seen at a given XZY cell is kept and later ones are hidden,
				// so stacked corners at the same point leave one visible cube.
				ArrayList filteredCoordinates = new ArrayList();
				foreach(FloorCoordinate coordinate in coordinates) {
					Vector3 pos = coordinate.getCube().getElement().transform.position;
					Vector3 xzyPos = GraphicUtils.getXZYPositionForCube(pos);
					
					if(visited.contains(xzyPos)) {
						coordinate.getCube().setVisible(false);
					} else {
						visited.add(xzyPos);
						filteredCoordinates.Add(coordinate);
					}
				}
				
				// SORT COORDINATES BASED ON Y VALUE
				filteredCoordinates.Sort(new FloorCoordinatesComparator());
				FloorCoordinate[] sortedCoordinates = (FloorCoordinate[]) filteredCoordinates.ToArray(typeof (FloorCoordinate));
				
				// BUILD COLUMN
				ArrayList columnModules = new ArrayList();
				ArrayList columnConnectors = new ArrayList();
				XModule columnXModule = null; // same for all
				// Each step fills the gap between cube i and cube i+1 above it, so the loop stops
				// one short of the end.
				for(int i=0; i<(sortedCoordinates.Length-1); i++) {
					if(sortedCoordinates[i].getCube().isVisible()) {
						// The first visible coordinate decides which XModule owns every piece of
						// this column.
						if(columnXModule==null) columnXModule = GlobalAbstraction.instance.getObjectFromModel(sortedCoordinates[i].getXmoduleId());
						
						Vector3 pos1 = sortedCoordinates[i].getCube().getElement().transform.position;
						Vector3 pos2;
						Vector3 pos3;
						// `pos2` is the lower cube rounded down and `pos3` the upper cube rounded
						// up to the grid step. The step is 1 for the 10x10 and 20x20 flags, 1.5
						// for 15x15, and 2.5 otherwise.
						if(StartupWizard.toggle10x10 || StartupWizard.toggle20x20) {
							pos2 = floorYCoordinate(sortedCoordinates[i].getCube().getElement().transform.position);
							pos3 = ceilYCoordinate(sortedCoordinates[i+1].getCube().getElement().transform.position);
						} else if(StartupWizard.toggle15x15) {
							pos2 = floorYCoordinateX15(sortedCoordinates[i].getCube().getElement().transform.position);
							pos3 = ceilYCoordinateX15(sortedCoordinates[i+1].getCube().getElement().transform.position);
						} else {
							pos2 = floorYCoordinateX25(sortedCoordinates[i].getCube().getElement().transform.position);
							pos3 = ceilYCoordinateX25(sortedCoordinates[i+1].getCube().getElement().transform.position);
						}

						// For example, `pos2.y=1` and `pos3.y=5` give round(4*10)=40, minus twice
						// `CURRENT_MODULE_SIZE`.
						float height = calculateHeight(pos2, pos3);
						if(StartupWizard.toggle10x10 || StartupWizard.toggle15x15 || StartupWizard.toggle25x25) {
							// nothing to correct since we have the
							// right translation on the Y axis
						} else if (StartupWizard.toggle20x20) {
							// Only the 20x20 grid adds 10 to the computed height.
							height += 10;
						}

						// With height 95 and `MAX_MODULE_SIZE` 40, this gives 2 full modules, and
						// the next line leaves a remainder of 15, truncated to an int.
						int numberOfFullSizeCubes = (int) Mathf.Floor(height / Configuration.MAX_MODULE_SIZE); // has to be that way since
																							   // we have filtered coordinates
																							   // and we are starting from the ground

						int remainingHeight = (int) (height - numberOfFullSizeCubes * Configuration.MAX_MODULE_SIZE);
						
						for(int j=0; j<numberOfFullSizeCubes; j++) {
							float yScale = Configuration.MAX_MODULE_SIZE;

							string direction = findDirectionForColumn(sortedCoordinates[i].getDirection(), columnXModule, pos1);
							Vector3 sizeOfModule = GraphicUtils.calculateSizeOfModule(yScale, direction);
							
							Vector3 ceilPos;
							if(StartupWizard.toggle10x10 || StartupWizard.toggle20x20) {
								ceilPos = ceilYCoordinate(pos1);
							} else if(StartupWizard.toggle15x15) {
								ceilPos = ceilYCoordinateX15(pos1);
							} else {
								ceilPos = ceilYCoordinateX25(pos1);
							}
							
							// Module j sits j module heights above the rounded base. Module sizes
							// are divided by 10 to get world units, and `yScale/20` is half a
							// module, which centres it on that span.
							Vector3 positionOfModule = new Vector3(
							                                        pos1.x,
							                                        ceilPos.y + j*yScale/10f + yScale/20f + Configuration.GRID_ALIGNMENT_CONSTANT.y,
							                                        pos1.z
                                                                    );
							
							GameObject moduleInstance = null;
							// The name tag is `COLUMN_CONST1` until the owner has a first column
							// segment, and `COLUMN_CONST2` after that.
							if(columnXModule.getColumnSegment1() == null) {
								moduleInstance = GraphicUtils.createGameObject(sizeOfModule, positionOfModule, columnXModule.getParent().transform, XModule.COLUMN_CONST1);	
							} else {
								moduleInstance = GraphicUtils.createGameObject(sizeOfModule, positionOfModule, columnXModule.getParent().transform, XModule.COLUMN_CONST2);	
							}
							GraphicUtils.createDimensionsOnGameObject(moduleInstance, sizeOfModule, direction);
							
							columnModules.Add(new Module(moduleInstance));

							// A connector is skipped only after the last full module, and only
							// when no remainder module follows it.
							if(remainingHeight == 0f && j==(numberOfFullSizeCubes-1)) continue; // dont create vertical connector another cube
																				// since remainingHeight == 0 and
																				// this is the last cube of the column
							GameObject connectorInstance = Configuration.createVerticalConnector();

							// The connector's X/Z scale grows with the grid: 1.8 for 15x15, 2.4
							// for 20x20, and 3 for the fallback grid. Its Y scale is 0.2.
							if(StartupWizard.toggle10x10) {
								connectorInstance.transform.localScale = connectorInstance.transform.localScale;
							} else if(StartupWizard.toggle15x15) {
								connectorInstance.transform.localScale = new Vector3(1.8f, 0.2f, 1.8f);
							} else if(StartupWizard.toggle20x20) {
								connectorInstance.transform.localScale = new Vector3(2.4f, 0.2f, 2.4f);
							} else {
								connectorInstance.transform.localScale = new Vector3(3f, 0.2f, 3f);	
							}
							connectorInstance.transform.parent = columnXModule.getParent().transform;
							connectorInstance.transform.position =
								new Vector3(
					           		pos1.x,
					            	ceilPos.y + (j+1)*yScale/10f + Configuration.GRID_ALIGNMENT_CONSTANT.y,
					            	pos1.z
									);
							connectorInstance.AddComponent<ConnectorScript>();
							columnConnectors.Add(new Connector(connectorInstance, false));

						}

						if(remainingHeight > 0f) {
							string direction = findDirectionForColumn(sortedCoordinates[i].getDirection(), columnXModule, pos1);
							Vector3 sizeOfModule = GraphicUtils.calculateSizeOfModule(remainingHeight, direction);
							
							Vector3 ceilPos;
							if(StartupWizard.toggle10x10 || StartupWizard.toggle20x20) {
								ceilPos = ceilYCoordinate(pos1);
							} else if(StartupWizard.toggle15x15) {
								ceilPos = ceilYCoordinateX15(pos1);
							} else {
								ceilPos = ceilYCoordinateX25(pos1);
							}
	
							// The remainder module is centred above the full modules: base +
							// n*MAX/10 + remaining/20.
							float newY = ceilPos.y + numberOfFullSizeCubes*Configuration.MAX_MODULE_SIZE/10f + remainingHeight/20f
										 + Configuration.GRID_ALIGNMENT_CONSTANT.y;

                            Vector3 positionOfModule = new Vector3(
							                                        pos1.x,
							                                        newY,
							                                        pos1.z
                                                                    );
	
							GameObject moduleInstance = null;
							if(columnXModule.getColumnSegment1() == null) {
								moduleInstance = GraphicUtils.createGameObject(sizeOfModule, positionOfModule, columnXModule.getParent().transform, XModule.COLUMN_CONST1);	
							} else {
								moduleInstance = GraphicUtils.createGameObject(sizeOfModule, positionOfModule, columnXModule.getParent().transform, XModule.COLUMN_CONST2);	
							}
							GraphicUtils.createDimensionsOnGameObject(moduleInstance, sizeOfModule, findDirectionForColumn(sortedCoordinates[i].getDirection(), columnXModule, pos1));
							columnModules.Add(new Module(moduleInstance));
						}
					}	
				}

				if(columnXModule == null) continue; // no visible coordinate to build the column from
				Module[] cModules = (Module[]) columnModules.ToArray(typeof (Module));
				Connector[] cConnectors = (Connector[]) columnConnectors.ToArray(typeof (Connector));
				// When both column segments are already set, a later run replaces segment 2.
				if(columnXModule.getColumnSegment1() == null) {
					columnXModule.setColumnSegment1(new Segment(cModules, cConnectors, null, XModule.COLUMN_CONST1));	
				} else {
					columnXModule.setColumnSegment2(new Segment(cModules, cConnectors, null, XModule.COLUMN_CONST2));	
				}
			}
		}
	}

	/// <summary>
	/// Compares the cell with the owner's lower-left cube for a LEFT coordinate, and with its
	/// lower-right cube otherwise.
	/// </summary>
	private static string findDirectionForColumn(string floorCoordinateDirection, XModule xmod, Vector3 cell) {
		Cube compareCube;
		if(floorCoordinateDirection.Equals(XModule.LEFT_CONST)) {
			compareCube = xmod.getLowerLeftCube();
		} else {
			compareCube = xmod.getLowerRightCube();
		}

		return isRightOrLeftModule(compareCube, cell); // left or right
	}

	private static string isRightOrLeftModule(Cube oldLeftCube, Vector3 positionNewCube) {
		// Only x and z are compared, with `Mathf.Approximately`, so the cube's height plays no
		// part. A match gives LEFT and anything else gives RIGHT.
		Vector3 posOfCube = oldLeftCube.getElement().transform.position; // this is left cube of the xze

		if(Mathf.Approximately(posOfCube.x, positionNewCube.x) && Mathf.Approximately(posOfCube.z, positionNewCube.z)) {
			return XModule.LEFT_CONST;
		} else {
			return XModule.RIGHT_CONST;	
		}
	}

	private static float calculateHeight(Vector3 pos1, Vector3 pos2) {
		// The distance is scaled by 10 into module units and rounded before two module sizes are
		// subtracted.
		return Mathf.Round(Vector3.Distance(pos1, pos2)*10f) - 2f*Configuration.CURRENT_MODULE_SIZE;
	}

	private static Vector3 alignStartingPoint(Vector3 startingPoint, Vector3 widthPoint) {
		// Keeps x and z from the first vector and takes y from the second.
		return new Vector3(
				startingPoint.x,
				widthPoint.y,
				startingPoint.z
			);
	}

	private static Vector3 floorYCoordinateX15(Vector3 vector) {
		// Rounds y down to a multiple of 1.5; for example, y=4 gives 3 and the ceiling version
		// gives 4.5. The ceiling always adds a full step, so y=3 becomes 4.5. For negative y the
		// remainder is negative, so y=-1 yields 0.
		float mod = vector.y % 1.5f;

	    return new Vector3(vector.x, vector.y - mod, vector.z);
	}

	private static Vector3 ceilYCoordinateX15(Vector3 vector) {
		float mod = vector.y % 1.5f;

		return new Vector3(vector.x, vector.y - mod + 1.5f, vector.z);
	}

	private static Vector3 floorYCoordinateX25(Vector3 vector) {
		// Does the same with a 2.5 step: y=6 gives 5 here and 7.5 from the ceiling version.
		float mod = vector.y % 2.5f;

	    return new Vector3(vector.x, vector.y - mod, vector.z);
	}
	
	private static Vector3 ceilYCoordinateX25(Vector3 vector) {
		float mod = vector.y % 2.5f;

		return new Vector3(vector.x, vector.y - mod + 2.5f, vector.z);
	}

	private static Vector3 floorYCoordinate(Vector3 vector) {
	    return new Vector3(vector.x, Mathf.Floor(vector.y), vector.z);
	}
	
	private static Vector3 ceilYCoordinate(Vector3 vector) {
		// Unlike the 1.5 and 2.5 versions, a whole-number y is left unchanged here; for example, 3
		// stays 3.
		return new Vector3(vector.x, Mathf.Ceil(vector.y), vector.z);
	}

	public static Hashtable DetectColumns() {
		// Every XModule contributes four entries, its lower and upper corners on each side, tagged
		// LEFT or RIGHT by side. Corners at different heights but the same XZ end up in one list.
		XModule[] xmodules = GlobalAbstraction.instance.getAllXModules();
		Hashtable columns = new Hashtable();

		for(int i=0; i<xmodules.Length; i++) {
			Vector2 xz = GraphicUtils.getXZPositionForCube(xmodules[i].getLowerLeftCube().getElement().transform.position);
			addToColumns(columns, xz, xmodules[i].getID(), XModule.LEFT_CONST, xmodules[i].getLowerLeftCube());

			xz = GraphicUtils.getXZPositionForCube(xmodules[i].getLowerRightCube().getElement().transform.position);
			addToColumns(columns, xz, xmodules[i].getID(), XModule.RIGHT_CONST, xmodules[i].getLowerRightCube());

			xz = GraphicUtils.getXZPositionForCube(xmodules[i].getUpperLeftCube().getElement().transform.position);
			addToColumns(columns, xz, xmodules[i].getID(), XModule.LEFT_CONST, xmodules[i].getUpperLeftCube());

			xz = GraphicUtils.getXZPositionForCube(xmodules[i].getUpperRightCube().getElement().transform.position);
			addToColumns(columns, xz, xmodules[i].getID(), XModule.RIGHT_CONST, xmodules[i].getUpperRightCube());
		}
		
		return columns;
	}

	public static void addToColumns(Hashtable columns, Vector2 xz, string xmoduleId, string direction, Cube cube) {
		FloorCoordinate floorCoordinate = new FloorCoordinate(xmoduleId, direction, cube);
		// The first corner at a position creates that position's list, and later corners are
		// appended to it.
		if(!columns.Contains(xz)) {
			ArrayList tmp = new ArrayList();
			tmp.Add(floorCoordinate);
			columns.Add(xz, tmp);
		} else {
			((ArrayList) columns[xz]).Add(floorCoordinate);
		}
	}

	/// <summary>
	/// Orders coordinates by their cube's world y, lowest first. Equal heights compare as 0.
	/// </summary>
	private class FloorCoordinatesComparator : IComparer {
		
		public int Compare(object x, object y) {
			FloorCoordinate fc1 = (FloorCoordinate) x;
			FloorCoordinate fc2 = (FloorCoordinate) y;

			float f1 = fc1.getCube().getElement().transform.position.y;
			float f2 = fc2.getCube().getElement().transform.position.y;

			if(f1 < f2) {
				return -1;
			} else if (f1 > f2) {
				return 1;
			} else {
				return 0;
			}
		}
	}

}

/// <summary>
/// Ties one corner cube to the id of its XModule and to the side it came from, LEFT or RIGHT.
/// </summary>
public class FloorCoordinate {

	private string xmoduleId;
	private string direction;
	private Cube cube;

	public FloorCoordinate(string xmoduleId, string direction, Cube cube) {
		this.xmoduleId = xmoduleId;
		this.direction = direction;
		this.cube = cube;
	}

	public string getXmoduleId() {
		return this.xmoduleId;
	}

	public string getDirection() {
		return this.direction;
	}

	public Cube getCube() {
		return this.cube;
	}

	public override string ToString() {
		return xmoduleId;
	}
}
