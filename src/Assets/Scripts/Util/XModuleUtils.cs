/*
 * Helpers that walk one XModule's parts and return them as untyped ArrayLists: the four corner
 * cubes, the cubes, modules and connectors of its up to six segments (bottom, top, left, right and
 * two columns), and the small or large feet under its lower cubes. Each helper skips null parts,
 * so a module missing a segment gives a shorter list, not an error. getAllElements and
 * getCubesAndModules join the simpler lists in a fixed order. Other helpers locate a connector's
 * segment, copy configurations out of many modules, send a colour refresh to each visible part,
 * and find the modules on either side of a connector by testing points against padded renderer
 * bounds.
 */
using UnityEngine;
using System;
using System.Collections;

public class XModuleUtils {

	/// <summary>
	/// Order is lower right, lower left, upper right, upper left, then the segment cubes; missing
	/// corners are left out, so indexes don't map to fixed positions.
	/// </summary>
	public static ArrayList getCubesAsList(XModule xmodule) {
		ArrayList list = new ArrayList();
		if(xmodule.getLowerRightCube() != null) list.Add(xmodule.getLowerRightCube());
		if(xmodule.getLowerLeftCube() != null) list.Add(xmodule.getLowerLeftCube());
		if(xmodule.getUpperRightCube() != null) list.Add(xmodule.getUpperRightCube());
		if(xmodule.getUpperLeftCube() != null) list.Add(xmodule.getUpperLeftCube());
		list.AddRange(getCubesInSegmentAsList(xmodule));
		return list;
	}
	
	/// <summary>
	/// Segments are visited bottom, top, right, left, column 1, column 2, and their cubes are
	/// appended in that order.
	/// </summary>
	public static ArrayList getCubesInSegmentAsList(XModule xmodule) {
		ArrayList list = new ArrayList();
		if(xmodule.getBottomSegment() != null) ElementHelper.AddElementsToList(list,xmodule.getBottomSegment().getCubes());
		if(xmodule.getTopSegment() != null) ElementHelper.AddElementsToList(list,xmodule.getTopSegment().getCubes());
		if(xmodule.getRightSegment() != null) ElementHelper.AddElementsToList(list,xmodule.getRightSegment().getCubes());
		if(xmodule.getLeftSegment() != null) ElementHelper.AddElementsToList(list,xmodule.getLeftSegment().getCubes());
		if(xmodule.getColumnSegment1() != null) ElementHelper.AddElementsToList(list,xmodule.getColumnSegment1().getCubes());
		if(xmodule.getColumnSegment2() != null) ElementHelper.AddElementsToList(list,xmodule.getColumnSegment2().getCubes());
		return list;
	}
	
	/// <summary>
	/// Returns the first segment, tried in the order bottom, top, left, right, column 1, column 2,
	/// whose connectors include the given GameObject; null if no segment holds it.
	/// </summary>
	public static Segment findConnector(XModule xmodule, GameObject connector) {
		if(findConnectorInSegment(xmodule.getBottomSegment(),connector))
			return xmodule.getBottomSegment();
		if(findConnectorInSegment(xmodule.getTopSegment(), connector))
			return xmodule.getTopSegment();
		if(findConnectorInSegment(xmodule.getLeftSegment(), connector))
			return xmodule.getLeftSegment();
		if(findConnectorInSegment(xmodule.getRightSegment(), connector))
			return xmodule.getRightSegment();
		if(findConnectorInSegment(xmodule.getColumnSegment1(), connector))
			return xmodule.getColumnSegment1();
		if(findConnectorInSegment(xmodule.getColumnSegment2(), connector))
			return xmodule.getColumnSegment2();
		return null;
	}
	
	/// <summary>
	/// A null segment gives false. The match is against the GameObject behind each connector
	/// element, so the caller passes the scene object, not the Connector wrapper.
	/// </summary>
	public static bool findConnectorInSegment(Segment segment, GameObject connector) {
		if(segment != null) {
			Connector[] connectors = segment.getConnectors();
			for(int i = 0; i < connectors.Length; i++) {
				if(connectors[i].getElement().gameObject.Equals(connector)) {
					return true;
				}
			}
		}
		return false;	
	}
	
	/// <summary>
	/// Collects the modules of all present segments, in the same segment order as
	/// getCubesInSegmentAsList.
	/// </summary>
	public static ArrayList getModulesAsList(XModule xmodule) {
		ArrayList list = new ArrayList();
		if(xmodule.getBottomSegment() != null) ElementHelper.AddElementsToList(list,xmodule.getBottomSegment().getModules());
		if(xmodule.getTopSegment() != null) ElementHelper.AddElementsToList(list,xmodule.getTopSegment().getModules());
		if(xmodule.getRightSegment() != null) ElementHelper.AddElementsToList(list,xmodule.getRightSegment().getModules());
		if(xmodule.getLeftSegment() != null) ElementHelper.AddElementsToList(list,xmodule.getLeftSegment().getModules());
		if(xmodule.getColumnSegment1() != null) ElementHelper.AddElementsToList(list,xmodule.getColumnSegment1().getModules());
		if(xmodule.getColumnSegment2() != null) ElementHelper.AddElementsToList(list,xmodule.getColumnSegment2().getModules());
		return list;
	}
	
	/// <summary>
	/// Collects the connectors of all present segments, in the same segment order as
	/// getCubesInSegmentAsList.
	/// </summary>
	public static ArrayList getConnectorsAsList(XModule xmodule) {
		ArrayList list = new ArrayList();
		if(xmodule.getBottomSegment() != null) ElementHelper.AddElementsToList(list,xmodule.getBottomSegment().getConnectors());
		if(xmodule.getTopSegment() != null) ElementHelper.AddElementsToList(list,xmodule.getTopSegment().getConnectors());
		if(xmodule.getRightSegment() != null) ElementHelper.AddElementsToList(list,xmodule.getRightSegment().getConnectors());
		if(xmodule.getLeftSegment() != null) ElementHelper.AddElementsToList(list,xmodule.getLeftSegment().getConnectors());
		if(xmodule.getColumnSegment1() != null) ElementHelper.AddElementsToList(list,xmodule.getColumnSegment1().getConnectors());
		if(xmodule.getColumnSegment2() != null) ElementHelper.AddElementsToList(list,xmodule.getColumnSegment2().getConnectors());
		return list;
	}
	
	/// <summary>
	/// Only the two lower cubes are checked; a foot is listed only if its cube exists, is visible,
	/// has a foot and that foot is SMALL, so the list holds zero to two feet, lower left first.
	/// </summary>
	public static ArrayList getSmallFeetAsList(XModule xmodule) {
		ArrayList list = new ArrayList();
		if(xmodule.getLowerLeftCube() != null && xmodule.getLowerLeftCube().isVisible() && xmodule.getLowerLeftCube().hasFoot() && 
			xmodule.getLowerLeftCube().getFoot().getFootSize().Equals(Configuration.Footsize.SMALL)) {
			list.Add(xmodule.getLowerLeftCube().getFoot());
		}
		if(xmodule.getLowerRightCube() != null && xmodule.getLowerRightCube().isVisible() && xmodule.getLowerRightCube().hasFoot() && 
			xmodule.getLowerRightCube().getFoot().getFootSize().Equals(Configuration.Footsize.SMALL)) {
			list.Add(xmodule.getLowerRightCube().getFoot());
		}
		return list;
	}
	
	/// <summary>
	/// Same checks as getSmallFeetAsList but keeps only LARGE feet.
	/// </summary>
	public static ArrayList getLargeFeetAsList(XModule xmodule) {
		ArrayList list = new ArrayList();
		if(xmodule.getLowerLeftCube() != null && xmodule.getLowerLeftCube().isVisible()&& xmodule.getLowerLeftCube().hasFoot() && 
			xmodule.getLowerLeftCube().getFoot().getFootSize().Equals(Configuration.Footsize.LARGE)) {
			list.Add(xmodule.getLowerLeftCube().getFoot());
		}
		if(xmodule.getLowerRightCube() != null && xmodule.getLowerRightCube().isVisible()&& xmodule.getLowerRightCube().hasFoot() && 
			xmodule.getLowerRightCube().getFoot().getFootSize().Equals(Configuration.Footsize.LARGE)) {
			list.Add(xmodule.getLowerRightCube().getFoot());
		}
		return list;
	}
	
	/// <summary>
	/// Cubes first, then modules, then connectors; feet and canvases are not included.
	/// </summary>
	public static ArrayList getAllElements(XModule xmodule) {
		ArrayList list = new ArrayList();
		list.AddRange(getCubesAsList(xmodule));
		list.AddRange(getModulesAsList(xmodule));
		list.AddRange(getConnectorsAsList(xmodule));
		return list;
	}
	
	/// <summary>
	/// Like getAllElements without connectors; refreshColors builds on this list.
	/// </summary>
	public static ArrayList getCubesAndModules(XModule xmodule) {
		ArrayList list = new ArrayList();
		list.AddRange(getCubesAsList(xmodule));
		list.AddRange(getModulesAsList(xmodule));
		return list;
	}
	
	private static Segment identifySegment(XModule xmodule, Module oldModule) {
		if(xmodule.getLeftSegment().contains(oldModule)) {
			return xmodule.getLeftSegment();
		}
		else if(xmodule.getRightSegment().contains(oldModule)) {
			return xmodule.getRightSegment();
		}
		else if(xmodule.getTopSegment().contains(oldModule)) {
			return xmodule.getTopSegment();
		}
		else if(xmodule.getBottomSegment().contains(oldModule)) {
			return xmodule.getBottomSegment();
		}
		else if(xmodule.getColumnSegment1().contains(oldModule)) {
			return xmodule.getColumnSegment1();
		}
		else if(xmodule.getColumnSegment2().contains(oldModule)) {
			return xmodule.getColumnSegment2();
		}
		else {
			return null;
		}
	}
	
	private class ModuleComparator : IComparer {

		public int Compare(object x, object y) {
			float a = (float) x;
			float b = (float) y;
			if(a < b) return -1;
			else if(a > b) return 1;
			else return 0;
		}
	}
	
	/// <summary>
	/// The result has the same length and index order as the input, one configuration per module.
	/// </summary>
	public static XModuleConfiguration[] extractConfiguration(XModule[] xmodules) {
		XModuleConfiguration[] configuration = new XModuleConfiguration[xmodules.Length];
		for(int i = 0; i < xmodules.Length; i++) {
			configuration[i] = xmodules[i].getConfiguration();
		}
		return configuration;
	}
	
	/// <summary>
	/// Adds the front and back canvas, when present, to the cubes and modules before refreshing.
	/// </summary>
	public static void refreshColors(XModule xmodule) {
		ArrayList elements = getCubesAndModules(xmodule);
		if(xmodule.getCanvasFront() != null) elements.Add(xmodule.getCanvasFront());
		if(xmodule.getCanvasBack() != null) elements.Add(xmodule.getCanvasBack());
		
		// Elements that are hidden or have no GameObject are skipped, so they keep their old
		// colours until the next refresh.
		foreach(Element element in elements) {
			if(element != null && element.isVisible() && element.getElement() != null) {
				element.getElement().SendMessage("updateColors");
			}
		}
	}
	
	/// <summary>
	/// Probes one tenth of CURRENT_MODULE_SIZE below and above the connector on the y axis.
	/// result[0] gets a module whose padded bounds contain the point at the lower y, result[1] one
	/// containing the point at the higher y. With size 20 and a connector at y = 5, the probes are
	/// at y = 3 and y = 7.
	/// </summary>
	public static Module[] findClosestModules(Segment segment, Connector connector) {
		Vector3 connectorPosition = connector.getElement().transform.position;
		Vector3 upperPosition = new Vector3(connectorPosition.x, connectorPosition.y - Configuration.CURRENT_MODULE_SIZE/10, connectorPosition.z);
		Vector3 lowerPosition = new Vector3(connectorPosition.x, connectorPosition.y + Configuration.CURRENT_MODULE_SIZE/10, connectorPosition.z);
		Module[] modules = segment.getModules();
		Module[] result = new Module[2];
		for(int i = 0; i < modules.Length; i++) {
			Bounds bounds = modules[i].getElement().transform.GetComponent<Renderer>().bounds;
			float reasonableOffset = 0.1f;
			// The bounds grow by 0.1 on each axis, 0.05 per side, so a probe lying just on a
			// module's edge still counts; a box 1 tall centred at y = 0 then spans -0.55 to 0.55.
			bounds = new Bounds(bounds.center,new Vector3(bounds.size.x + reasonableOffset, bounds.size.y + reasonableOffset, bounds.size.z + reasonableOffset));
			if(bounds.Contains(upperPosition)) {
				result[0] = modules[i];
				// A module fills at most one slot because of the else-if; the search stops as soon
				// as both slots are filled, so an earlier match is kept over any later one.
				if(result[0] != null && result[1] != null) return result;
			}
			else if(bounds.Contains(lowerPosition)) {
				result[1] = modules[i];
				if(result[0] != null && result[1] != null) return result;
			}
			else {
			}
		}
		// Null only when neither probe hit; if just one hit, the array comes back with one null
		// entry.
		if(result[0] == null && result[1] == null) return null;
		
		return result;
	}
	
	/// <summary>
	/// Horizontal counterpart of findClosestModules: probes sit half of one tenth of
	/// CURRENT_MODULE_SIZE to either side of the connector, on x when xDirection is true and on z
	/// otherwise.
	/// </summary>
	public static Module[] findClosestHorizontalModules(Segment segment, Connector connector, bool xDirection) {
			
		Vector3 connectorPosition = connector.getElement().transform.position;
		Vector3 upperPosition;
		Vector3 lowerPosition;
		// With size 20 and a connector at x = 4, the probes are at x = 3 (slot 0) and x = 5 (slot
		// 1).
		if(xDirection) {
			upperPosition = new Vector3(connectorPosition.x - Configuration.CURRENT_MODULE_SIZE/10/2, connectorPosition.y, connectorPosition.z);
			lowerPosition = new Vector3(connectorPosition.x + Configuration.CURRENT_MODULE_SIZE/10/2, connectorPosition.y, connectorPosition.z);
		}
		else {
			upperPosition = new Vector3(connectorPosition.x, connectorPosition.y, connectorPosition.z - Configuration.CURRENT_MODULE_SIZE/10/2);
			lowerPosition = new Vector3(connectorPosition.x, connectorPosition.y, connectorPosition.z + Configuration.CURRENT_MODULE_SIZE/10/2);
		}
		Module[] modules = segment.getModules();
		Module[] result = new Module[2];
		for(int i = 0; i < modules.Length; i++) {
			Bounds bounds = modules[i].getElement().transform.GetComponent<Renderer>().bounds;
			float reasonableOffset = 0.1f;
			bounds = new Bounds(bounds.center,new Vector3(bounds.size.x + reasonableOffset, bounds.size.y + reasonableOffset, bounds.size.z + reasonableOffset));
			// There is no early exit here, so when several modules contain a probe, the last one
			// in the segment's order is kept for that slot.
			if(bounds.Contains(upperPosition)) {
				result[0] = modules[i];
			}
			else if(bounds.Contains(lowerPosition)) {
				result[1] = modules[i];
			}
			else {
			}
		}
		if(result[0] == null && result[1] == null) return null;
		
		return result;
	}
}
