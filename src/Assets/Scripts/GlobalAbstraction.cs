/*
 * Keeps the sketch's state in one shared object, reached through the static instance field.
 * X-Modules sit in a Hashtable by ID beside an ArrayList of the same IDs in the order first added,
 * which getAllXModules follows. Collision pairs fill a symmetric map from each ID to the IDs it
 * touches, and the selection is held by ID with the last matching X-Module cached. Accessories are
 * grouped by file name and picked by GameObject name. A canvas passed to waitForImage gets its
 * texture when addLoadedImage later receives that path.
 */
using System.Collections;
using UnityEngine;

// The model of the sketch: the X-Modules, their clusters, the selection, the accessories and the banner pictures
public class GlobalAbstraction {

	public enum ApplicationMode {
		Sketch,
		Render
	}

	public static GlobalAbstraction instance = new GlobalAbstraction();
	public static int accessoriesCounter = 0;

	private static ArrayList renderedObjects = new ArrayList();

	private ApplicationMode applicationMode = ApplicationMode.Sketch;
	/// <summary>
	/// Holds each key of xmodules once, in the order it was first added; each method here that
	/// changes one of the two collections changes the other too.
	/// </summary>
	private ArrayList xmoduleIDs = new ArrayList();
	private Hashtable xmodules = new Hashtable();
	private Hashtable xmoduleClusterMap = new Hashtable();
	private bool building = false;
	private MouseDragUtil.MouseDragModule mouseDragModule = MouseDragUtil.MouseDragModule.None;
	private string selectedObjectID = null;
	private XModule selectedObject = null;
	private MultiMap accessories = new MultiMap();
	private string selectedAccessory = null;
	private Hashtable images = new Hashtable();
	private MultiMap transformsWaitingForImage = new MultiMap();

	public static ArrayList getRenderedObjectsList() {
		return renderedObjects;
	}

	// Application mode

	public ApplicationMode getApplicationMode() {
		return applicationMode;
	}

	public void setApplicationMode(ApplicationMode applicationMode) {
		this.applicationMode = applicationMode;
	}

	public bool isSketchMode() {
		return applicationMode == ApplicationMode.Sketch;
	}

	// X-Modules, by ID in the order they were added

	public void addObjectToModel(XModule xmodule) {
		// Re-adding an ID replaces the stored X-Module but keeps its first place: adding A, B,
		// then a new A leaves the order A, B with the new A.
		if (!xmodules.ContainsKey(xmodule.getID())) {
			xmoduleIDs.Add(xmodule.getID());
		}
		xmodules[xmodule.getID()] = xmodule;
	}

	public XModule getObjectFromModel(string id) {
		// Hashtable throws on a null key, so a null ID, such as an absent parent ID in
		// removeObjectFromModel, gives null here, as an unknown ID does.
		return id == null ? null : (XModule) xmodules[id];
	}

	public XModule[] getAllXModules() {
		XModule[] all = new XModule[xmoduleIDs.Count];
		for (int i = 0; i < all.Length; i++) {
			all[i] = (XModule) xmodules[xmoduleIDs[i]];
		}
		return all;
	}

	public void removeObjectFromModel(XModule xmodule) {
		// The parent drops this child first. The GameObject is not destroyed, and the cluster map
		// and the selection keep any entries for the ID.
		XModule parent = getObjectFromModel(xmodule.getXMOParentID());
		if (parent != null) {
			parent.removeChild(xmodule.getID());
		}
		xmoduleIDs.Remove(xmodule.getID());
		xmodules.Remove(xmodule.getID());
	}

	public void clearAllXModules() {
		foreach (XModule xmodule in getAllXModules()) {
			Object.Destroy(xmodule.getParent());
		}
		xmoduleIDs.Clear();
		xmodules.Clear();
	}

	public void clearAllObjects() {
		clearAllXModules();
		resetXModuleClusterMap();
		clearSelectedObject();
		foreach (GameObject renderedObject in renderedObjects) {
			Object.Destroy(renderedObject);
		}
		renderedObjects.Clear();
	}

	// Clusters of X-Modules that share a corner

	public void updateXModuleClusterMap(CollissionPair[] pairs) {
		foreach (CollissionPair pair in pairs) {
			if (pair.getXModule1() == null || pair.getXModule2() == null || pair.getXModule1().getID().Equals(pair.getXModule2().getID())) {
				continue;
			}
			// Both directions are stored so the map stays symmetric: pairs (A, B) then (A, C) give
			// A: [B, C], B: [A], C: [A].
			addToCluster(pair.getXModule1().getID(), pair.getXModule2().getID());
			addToCluster(pair.getXModule2().getID(), pair.getXModule1().getID());
		}
	}

	private void addToCluster(string id, string otherID) {
		if (!xmoduleClusterMap.ContainsKey(id)) {
			xmoduleClusterMap[id] = new ArrayList();
		}
		ArrayList ids = (ArrayList) xmoduleClusterMap[id];
		if (!ids.Contains(otherID)) {
			ids.Add(otherID);
		}
	}

	public Hashtable getXModuleClusterMap() {
		return xmoduleClusterMap;
	}

	public void resetXModuleClusterMap() {
		xmoduleClusterMap.Clear();
	}

	// Building and dragging

	public void takeBuildingSemaphor() {
		// A plain flag, not a counter: taking it twice and releasing it once leaves isBuilding
		// false.
		building = true;
	}

	public void releaseBuildingSemaphor() {
		building = false;
	}

	public bool isBuilding() {
		return building;
	}

	public MouseDragUtil.MouseDragModule getMouseDragModule() {
		return mouseDragModule;
	}

	public void setMouseDragModule(MouseDragUtil.MouseDragModule mouseDragModule) {
		this.mouseDragModule = mouseDragModule;
	}

	// The selected X-Module, kept by ID so that it survives a redraw

	public void setSelectedObject(string id) {
		selectedObjectID = id;
	}

	// the X-Module now drawn under the selected ID; one just removed from the model is still returned
	public XModule getSelectedObject() {
		// Refreshes the cache with whatever module is now under the ID, so after a redraw replaces
		// the module under ID 7, the new one is returned. Once the ID is set to one with no module
		// while the cache still holds 7, the IDs differ and the result is null.
		XModule current = getObjectFromModel(selectedObjectID);
		if (current != null) {
			selectedObject = current;
		}
		return selectedObject != null && selectedObject.getID().Equals(selectedObjectID) ? selectedObject : null;
	}

	public bool hasSelectedObject() {
		// True once an ID is set, even if no X-Module has it, so this can be true while
		// getSelectedObject gives null.
		return selectedObjectID != null;
	}

	public void clearSelectedObject() {
		selectedObjectID = null;
		selectedObject = null;
	}

	public bool isSelected(string id) {
		return selectedObjectID != null && selectedObjectID.Equals(id);
	}

	// Accessories, by file name, the selected one by GameObject name

	public MultiMap getAccessories() {
		return accessories;
	}

	public void addAccessory(GameObject accessory, string fileName) {
		accessories.Add(fileName, accessory);
	}

	public void setSelectedAccessory(string name) {
		selectedAccessory = name;
	}

	public bool hasSelectedAccessory() {
		return selectedAccessory != null;
	}

	public bool isAccessorySelected(string name) {
		return selectedAccessory != null && selectedAccessory.Equals(name);
	}

	public GameObject getSelectedAccessoryAsGameObject() {
		foreach (string fileName in accessories.GetKeys()) {
			foreach (GameObject accessory in accessories.GetValues(fileName)) {
				if (accessory.name.Equals(selectedAccessory)) {
					return accessory;
				}
			}
		}
		return null;
	}

	public void unselectAccessory() {
		selectedAccessory = null;
	}

	public void removeSelectedAccessory() {
		foreach (string fileName in accessories.GetKeys()) {
			// Iterates a copy because Remove edits this list and may drop the key. Every accessory
			// with the selected name leaves the map, and none is destroyed.
			foreach (GameObject accessory in accessories.GetValues(fileName).ToArray()) {
				if (accessory.name.Equals(selectedAccessory)) {
					accessories.Remove(fileName, accessory);
				}
			}
		}
		selectedAccessory = null;
	}

	public void clearAccessoryData() {
		foreach (string fileName in accessories.GetKeys()) {
			foreach (GameObject accessory in accessories.GetValues(fileName)) {
				Object.Destroy(accessory);
			}
		}
		accessories.Clear();
		selectedAccessory = null;
	}

	// Banner pictures, by path

	public void addLoadedImage(Texture2D texture, string path) {
		images[path] = texture;
		// Iterates a copy because Remove edits the list. The texture is stored first, so hasImage
		// is true for this path from now on. Canvases destroyed meanwhile compare equal to null
		// and are only dropped.
		foreach (Transform canvas in transformsWaitingForImage.GetValues(path).ToArray()) {
			transformsWaitingForImage.Remove(path, canvas);
			if (canvas != null) {
				canvas.GetComponent<Renderer>().material.mainTexture = texture;
				canvas.GetComponent<Renderer>().material.color = Configuration.BACKGROUND_COLOR;
			}
		}
	}

	public bool hasImage(string path) {
		return images.ContainsKey(path);
	}

	public Texture2D getImage(string path) {
		return (Texture2D) images[path];
	}

	/// <summary>
	/// A canvas registered after its image is already stored does not get it here; only a later
	/// addLoadedImage for the same path gives it.
	/// </summary>
	public void waitForImage(Transform canvas, string path) {
		transformsWaitingForImage.Add(path, canvas);
	}

	public void clearImages() {
		images.Clear();
		transformsWaitingForImage.Clear();
	}
}
