/*
 * Static scene-level actions on the shared GlobalAbstraction model. The main path rebuilds every
 * XModule: it takes the current modules' configurations, clears the model, redraws each module,
 * restores its canvas images, then reruns column detection, collision handling, connector
 * recalculation and foot placement across the whole set. Other actions clear the sketch or switch
 * between sketch and render mode. The two static print flags are polled by PrintJob, which starts
 * the job and sets the flag back to false.
 */
using UnityEngine;
using System.Collections;
using System;


public class XSketchUtil : MonoBehaviour {

	/// <summary>
	/// Set to true to ask PrintJob for a screenshot print; PrintJob checks it every 0.3 seconds.
	/// </summary>
	public static bool printTrigger = false;
	public static bool printListOfMaterialsTrigger = false;
	
	public static void updateFlow() {
		updateFlowWithoutRedrawing();
	}
	
	private static void updateConnectorPositions() {
		foreach(XModule xmodule in GlobalAbstraction.instance.getAllXModules()) {
			if(xmodule.getColumnSegment1() != null) xmodule.getConfiguration().setColumn1ConnectorPositions(xmodule.getColumnSegment1().getConnectorPositions());
			if(xmodule.getColumnSegment2() != null) xmodule.getConfiguration().setColumn2ConnectorPositions(xmodule.getColumnSegment2().getConnectorPositions());
		}
	}
	
	/// <summary>
	/// The module array is taken before clearing, so the old XModule objects are still held when
	/// their configurations are read for the rebuild.
	/// </summary>
	public static void updateFlowWithoutRedrawing() {
		// saving
		XModule[] currentXModules = GlobalAbstraction.instance.getAllXModules();
		
		// cleaning
		GlobalAbstraction.instance.clearAllXModules();
		GlobalAbstraction.instance.resetXModuleClusterMap();
		
		// building again by using the saved configurations
		createXModules(XModuleUtils.extractConfiguration(currentXModules));
	}
	
	public static void createXModules(XModuleConfiguration[] xmoduleConfigurations) {
		
		// Each configuration is drawn separately; parts it marks as absent (bottom, canvas) are
		// removed right after drawing.
		for(int i = 0; i < xmoduleConfigurations.Length; i++) {
			XModule newXModule = GraphicUtils.drawXModule(xmoduleConfigurations[i]);
			if(!xmoduleConfigurations[i].hasBottomElement()) {
				newXModule.removeBottom();
			}
			if(!xmoduleConfigurations[i].hasCanvasElement()) {
				newXModule.removeCanvas();
			}
			
			if(xmoduleConfigurations[i].getFrontCanvasImagePath() != null && !xmoduleConfigurations[i].getFrontCanvasImagePath().Equals(string.Empty)) {
				Texture2D frontTexture = GlobalAbstraction.instance.getImage(xmoduleConfigurations[i].getFrontCanvasImagePath());
				// If the image has not arrived yet, a wait is registered for this canvas and a
				// null texture is set for now.
				if(frontTexture == null) {
					// if the texture is not downloaded until now
					GlobalAbstraction.instance.waitForImage(newXModule.getCanvasFront().getCanvas().transform, xmoduleConfigurations[i].getFrontCanvasImagePath());
				}
				newXModule.getCanvasFront().getCanvas().transform.GetComponent<Renderer>().material.mainTexture = frontTexture;
				newXModule.getCanvasFront().getCanvas().transform.GetComponent<Renderer>().material.color = Configuration.BACKGROUND_COLOR;
				// The path is copied into the new module's own configuration so a later rebuild
				// restores the image again.
				newXModule.getConfiguration().setFrontCanvasImagePath(xmoduleConfigurations[i].getFrontCanvasImagePath());
			}
			if(xmoduleConfigurations[i].getBackCanvasImagePath() != null && !xmoduleConfigurations[i].getBackCanvasImagePath().Equals(string.Empty)) {
				Texture2D backTexture = GlobalAbstraction.instance.getImage(xmoduleConfigurations[i].getBackCanvasImagePath());
				if(backTexture == null) {
					// if the texture is not downloaded until now
					GlobalAbstraction.instance.waitForImage(newXModule.getCanvasBack().getCanvas().transform, xmoduleConfigurations[i].getBackCanvasImagePath());
				}
				newXModule.getCanvasBack().getCanvas().transform.GetComponent<Renderer>().material.mainTexture = backTexture;
				newXModule.getCanvasBack().getCanvas().transform.GetComponent<Renderer>().material.color = Configuration.BACKGROUND_COLOR;
				newXModule.getConfiguration().setBackCanvasImagePath(xmoduleConfigurations[i].getBackCanvasImagePath());
			}
			
			
			GlobalAbstraction.instance.addObjectToModel(newXModule);
		}
		
		// These steps run only after every module is in the model, since columns are detected
		// across all of them; the same column map then drives collision handling and foot
		// placement.
		Hashtable columnsToXModules = ColumnUtil.DetectColumns();
		ColumnUtil.CollisionAlgorithm(columnsToXModules);
		GraphicUtils.recalculateConnector(GlobalAbstraction.instance.getAllXModules());
		FootUtil.IdentifyAndSetFeetOnXModules(columnsToXModules);
		ListOfMaterials.updateGUIContent();
	}

	/// <summary>
	/// Empties the model, accessories and images, returns to Sketch mode, refreshes the materials
	/// GUI and resets banner IDs.
	/// </summary>
	public static void clearFlow() {
		Mouse.consumeNextClick = true;
		GlobalAbstraction.instance.clearAllObjects();
		GlobalAbstraction.instance.clearAccessoryData();
		GlobalAbstraction.instance.clearImages();
		GlobalAbstraction.instance.setApplicationMode(GlobalAbstraction.ApplicationMode.Sketch);
		ListOfMaterials.updateGUIContent();
		BannerIDSupplier.reset();
	}
	
	public static void restartFlow() {
		clearFlow();
	}
	
	/// <summary>
	/// Toggles the mode: from Sketch it switches to Render and draws the real modules, from any
	/// other mode it returns to Sketch.
	/// </summary>
	public static void renderScene() {
		Mouse.consumeNextClick = true;
		if(GlobalAbstraction.instance.isSketchMode()) {
			GlobalAbstraction.instance.setApplicationMode(GlobalAbstraction.ApplicationMode.Render);
			Rendition.RenderSceneWithRealXModules();
		}
		else {
			GlobalAbstraction.instance.setApplicationMode(GlobalAbstraction.ApplicationMode.Sketch);
			Rendition.RenderSketch();
		}
	}
	
	public static void printFlow() {
	}
}
