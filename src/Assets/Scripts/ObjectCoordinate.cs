/*
 * Models a box by three points: a starting corner, a width point along the base, and a height
 * point that translate and the builders keep straight above the width point. Its measurements come
 * from world distances multiplied by ten, rounded, and corrected by the configured module size.
 * The StartupWizard flags pick the minimum width and whether dimension strings are given in inches
 * or cm. The box can be moved as a whole, and it is written to XML as three named vectors.
 */
using System;
using System.Xml;
using UnityEngine;

public class ObjectCoordinate {
	/// <summary>
	/// clearModel writes this value into every component of each point, so a default-constructed
	/// instance holds it until the setters run.
	/// </summary>
	private const float clearValue = 1000000000;

	// base coordinate of box
	private Vector3 startingPoint = new Vector3 ();
	private Vector3 widthPoint = new Vector3 ();
	private Vector3 heightPoint = new Vector3 ();

	public ObjectCoordinate() {
		clearModel ();
	}

	public ObjectCoordinate(Vector3 startingPoint, Vector3 widthPoint, Vector3 heightPoint) {
		clearModel ();
		
		updateStartingPointVector (startingPoint);
		updateWidthPointVector (widthPoint);
		updateHeightPointVector (heightPoint);
	}

	public void clearModel() {
		clearVector(ref startingPoint);
		clearVector(ref widthPoint);
		clearVector(ref heightPoint);
	}

	/// <summary>
	/// The vector is passed by ref so that the field itself changes; Vector3 is a struct, so a
	/// plain parameter would only change a copy.
	/// </summary>
	private void clearVector(ref Vector3 vector3) {
		vector3.x = clearValue;
		vector3.y = clearValue;
		vector3.z = clearValue;
	}

	private void updateStartingPointVector(Vector3 coordinate) {
		startingPoint.x = coordinate.x;
		startingPoint.y = coordinate.y;
		startingPoint.z = coordinate.z;
	}

	private void updateWidthPointVector(Vector3 coordinate) {
		widthPoint.x = coordinate.x;
		widthPoint.y = coordinate.y;
		widthPoint.z = coordinate.z;
	}

	private void updateHeightPointVector(Vector3 coordinate) {
		heightPoint.x = coordinate.x;
		heightPoint.y = coordinate.y;
		heightPoint.z = coordinate.z;
	}

	// GETTER/SETTER
	public void setStartingPoint(Vector3 startingPoint) {
		updateStartingPointVector (startingPoint);
	}
	
	public void setWidthPoint(Vector3 widthPoint) {
		updateWidthPointVector (widthPoint);
	}
	
	public void setHeightPoint(Vector3 heightPoint) {
		updateHeightPointVector (heightPoint);
	}

	public Vector3 getStartingPoint() {
		return this.startingPoint;
	}
	
	public Vector3 getWidthPoint() {
		return this.widthPoint;
	}
	
	public Vector3 getHeightPoint() {
		return this.heightPoint;
	}
	
	public float getWidth() {
		return getWidth (startingPoint, widthPoint);
	}

	public float getWidthInnerMeasures() {
		return getWidthInnerMeasures (startingPoint, widthPoint);
	}
	
	/// <summary>
	/// Height is measured from the width point up to the height point, not from the starting point.
	/// </summary>
	public float getHeight() {
		return getHeight (widthPoint, heightPoint);
	}

	public float getHeigthInnerMeasures() {
		return getHeightInnerMeasures (widthPoint, heightPoint);
	}

	/**
	 * Moves the box to the given new starting position
	 */
	public void translate(Vector3 newStartingPosition) {                               
		// The width point moves by the same offset as the starting point. Then the height point
		// takes the new width point's x and z but keeps its own y. For example, start (0,0,0),
		// width (3,0,0), height (3,2,0) and new start (1,0,1) give width (4,0,1) and height
		// (4,2,1).
		widthPoint = widthPoint - startingPoint + newStartingPosition;
		startingPoint = newStartingPosition;
		heightPoint =  new Vector3 (widthPoint.x, heightPoint.y, widthPoint.z);
	}

	/**
	 * Calculates the points with minimal allowed width
	 */
	public void calculateMinWidthPoint(){
		// The first wizard flag that is set wins, and with none set the techwire minimum is used.
		// The configured distance is divided by ten to get world units and is added along +x only.
		if (StartupWizard.toggle10x10) {
			widthPoint = new Vector3(startingPoint.x + (Configuration.MIN_DISTANCE_BETWEEN_XMODULE_PILLARS_CROSSWIRE / 10f), startingPoint.y, startingPoint.z);
		} else if (StartupWizard.toggle15x15) {
			widthPoint = new Vector3(startingPoint.x + (Configuration.MIN_DISTANCE_BETWEEN_XMODULE_PILLARS_EXPOWIRE/ 10f), startingPoint.y, startingPoint.z);
		} else if (StartupWizard.toggle20x20 ) {
			widthPoint = new Vector3(startingPoint.x + (Configuration.MIN_DISTANCE_BETWEEN_XMODULE_PILLARS_TRUSSWIRE / 10f), startingPoint.y, startingPoint.z);
		} else {
			widthPoint = new Vector3(startingPoint.x + (Configuration.MIN_DISTANCE_BETWEEN_XMODULE_PILLARS_TECHWIRE/ 10f), startingPoint.y, startingPoint.z);		
		}
	}

	/**
	 * String representation with x-y dimensions of space with inner measures
	 */ 
	public string getDimensionsAsString() {
		// The result is height then width, both as inner measures. The US branch subtracts 1
		// before dividing by the exact constant and rounds each value, while the cm branch prints
		// the raw values.
		if(StartupWizard.us) {
			var x = ((getHeigthInnerMeasures()-1) / Configuration.US_MEASURES_EXACT_CONSTANT);
			var y = ((getWidthInnerMeasures()-1) / Configuration.US_MEASURES_EXACT_CONSTANT);
			return (Mathf.Round(x)) + " x " + Mathf.Round(y) + "\"";

		}else {
				return (getHeigthInnerMeasures()) + " x " + getWidthInnerMeasures() + " cm";
		}
	}

	public override string ToString() {
		return "StartingPoint: " + startingPoint + " WidthPoint: " + widthPoint + " HeigthPoint: " + heightPoint;
	}

	/*** STATIC UTILITY METHODS ***/
	
	public static float getWidthInnerMeasures(Vector3 start, Vector3 width) {
		// A worked case: start (0,0,0) and width (3,0,4) are 5 apart, which gives 50 after scaling
		// and rounding, and the result is then 50 minus the module size. getWidth adds the module
		// size to the same 50 instead.
		return Mathf.Round (Vector3.Distance(start, width) * 10) - Configuration.CURRENT_MODULE_SIZE;
	}
	
	public static float getWidth(Vector3 start, Vector3 width) {
		return Mathf.Round (Vector3.Distance(start, width) * 10) + Configuration.CURRENT_MODULE_SIZE;
	}
	
	public static float getHeight (Vector3 width, Vector3 height) {
		return Mathf.Round (Vector3.Distance(width, height) * 10);
	}

	public static float getHeightInnerMeasures(Vector3 width, Vector3 height) {
		// Two module sizes are removed here, whereas the width inner measure removes one.
		return Mathf.Round (Vector3.Distance(width, height) * 10) - 2*Configuration.CURRENT_MODULE_SIZE;
	}

	/// <summary>
	/// This uses the outer width and the plain height, not the inner measures, and the US branch
	/// rounds with US_MEASURES_CONSTANT without the minus 1. The height line is left out only when
	/// the height vector is exactly zero.
	/// </summary>
	public static string getDimensionsAsString(Vector3 start, Vector3 width, Vector3 height) {
		var widthValue = getWidth (start, width);
		var heightValue = getHeight (width, height);
		var measure = " cm";
		
		if (StartupWizard.us) {
			measure = "\"";
			widthValue = Mathf.Round (widthValue / Configuration.US_MEASURES_CONSTANT);
			heightValue = Mathf.Round (heightValue / Configuration.US_MEASURES_CONSTANT);	
		}

		var dimensions = "Width: " + widthValue + measure;
			
		if (!height.Equals(Vector3.zero)) {
			dimensions += "\nHeight: " + heightValue + measure;
		}
		
		return dimensions;
	}

	/**
	 * Creates a new coordinate from the given vectors moved to the new starting position
	 */
	public static ObjectCoordinate translate(Vector3 startingPoint, Vector3 widthPoint, Vector3 heightPoint, Vector3 newStartingPosition) {
		// Same arithmetic as the instance translate, but it returns a new object and leaves the
		// given vectors as they are.
		Vector3 widthPointTranslated = widthPoint - startingPoint + newStartingPosition;
		Vector3 heightPointTranslated = new Vector3 (widthPointTranslated.x, heightPoint.y, widthPointTranslated.z);
		
		return new ObjectCoordinate (newStartingPosition, widthPointTranslated, heightPointTranslated);
	}

	/// <summary>
	/// Writes one ObjectCoordinate element whose children are the starting, width and height points
	/// in that order.
	/// </summary>
	public void writeToXml(XmlWriter writer) {
		writer.WriteStartElement ("ObjectCoordinate");

		XMLUtils.writeVector3 (writer, startingPoint, "StartingPoint");
		XMLUtils.writeVector3 (writer, widthPoint, "WidthPoint");
		XMLUtils.writeVector3 (writer, heightPoint, "HeightPoint");

		writer.WriteEndElement ();
	}
		
}
