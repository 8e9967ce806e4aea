/*
 * Builds and shows a text list of the parts in the current scene. OnGUI draws a fixed scroll panel
 * with a heading, the line from getSystemType and the shared static GUIContent. That content's
 * text changes only when updateGUIContent calls convertModelIntoText. convertModelIntoText walks
 * every XModule from GlobalAbstraction, groups modules and cubes by size, counts connectors and
 * feet, then appends accessories and banners. The StartupWizard toggles and its us flag pick the
 * system and feet labels, and the static disable flag hides the panel.
 */
using System.Collections;
using UnityEngine;

public class ListOfMaterials : MonoBehaviour {

	public GUISkin buildSkin;

	public GUIStyle plainTextStyle;

	public GUIStyle headingGUIStyle;
	
	private Vector2 scrollViewVector = new Vector2(0, 0);

	private string hover;

    private static GUIContent guicontent = new GUIContent();

    /// <summary>
    /// Static so other code can hide the panel; OnGUI still sets the skin before it returns.
    /// </summary>
    public static bool disable = false;

    void OnGUI() {

		GUI.skin = buildSkin;

        if (disable) {

            return;

        }

		// The visible area is 200 by 350 pixels while the content is 2000 high, so long lists
		// scroll vertically.
		scrollViewVector = GUI.BeginScrollView(new Rect(5, 100, 200, 350), scrollViewVector, new Rect(25, 30, 180, 2000));

		GUI.BeginGroup(new Rect(45, 30, 180, 2000));
		
		// Create the background box.
		GUI.Box(new Rect(0, 0, 180, 2000), string.Empty);

		if (guicontent != null) {

			GUI.Label(new Rect(15, 10, 200, 300), "List of Materials", headingGUIStyle);
			
			GUI.Label(new Rect(15, 30, 200, 300), getSystemType(),plainTextStyle);
			
			GUI.Label(new Rect(10, 60, 200, 2000), guicontent, plainTextStyle);

		}

		GUI.EndGroup();

		GUI.EndScrollView();

	}

	/// <summary>
	/// Unlike the feet labels, which fall back to the 25x25 label, this returns only the prefix
	/// "System: " when no toggle is set.
	/// </summary>
	public static string getSystemType() {
		
		string systemType = "System: ";
		
		if (StartupWizard.toggle10x10) {
			
			systemType+= Configuration.LIST_OF_MATERIALS_CROSSWIRE_SYSTEM;
		
		} else if (StartupWizard.toggle15x15) {
			
			systemType+= Configuration.LIST_OF_MATERIALS_OEM_SYSTEM;

		} else if (StartupWizard.toggle20x20) {
			
			systemType+= Configuration.LIST_OF_MATERIALS_TRUSSWIRE_SYSTEM;

		} else if (StartupWizard.toggle25x25) {
			
			systemType+= Configuration.LIST_OF_MATERIALS_TECHWIRE_SYSTEM;

		} 
		
		return systemType;
		
	}

	/// <summary>
	/// Must be called after the model changes, since OnGUI never rebuilds the text itself.
	/// </summary>
	public static void updateGUIContent() {
		
		guicontent.text = convertModelIntoText();
		
	}

	public static string convertModelIntoText() {
		
		MultiSortedList modulesSortedList = new MultiSortedList();

		MultiSortedList cubesSortedList = new MultiSortedList();

		ArrayList connectorList = new ArrayList();

		ArrayList smallFeetList = new ArrayList();

		ArrayList largeFeetList = new ArrayList();

		// Modules and cubes are keyed by size through addToSortedList, whereas connectors and feet
		// only add to counts.
		XModule[] xModules = GlobalAbstraction.instance.getAllXModules();

		for (int i = 0; i < xModules.Length; i++) {

			addToSortedList(XModuleUtils.getModulesAsList(xModules[i]), modulesSortedList);

			addToSortedList(XModuleUtils.getCubesAsList(xModules[i]), cubesSortedList);

			connectorList.AddRange(XModuleUtils.getConnectorsAsList(xModules[i]));

			smallFeetList.AddRange(XModuleUtils.getSmallFeetAsList(xModules[i]));

			largeFeetList.AddRange(XModuleUtils.getLargeFeetAsList(xModules[i]));

		}

		// With no modules, the list is only the accessories section.
		if (xModules == null || xModules.Length == 0) {
			
			return generateAccessories();
			
		}
		
		string modulesList = Configuration.MATERIAL_LIST_MODULES_LABEL+"\n"+modulesSortedList.generateString(true, true)+"\n"+Configuration.MATERIAL_LIST_CUBES_LABEL+"\n"+cubesSortedList.generateString(true, false)+"\n";

		// Each connector, small-feet and large-feet line appears only when its count is above zero
		// and ends with a blank line.
		if (connectorList.Count > 0) {
			
			modulesList = modulesList + connectorList.Count + " " + Configuration.MATERIAL_LIST_CONNECTORS_LABEL + "\n\n";
			
		}
		
		// The label depends on the grid system and on StartupWizard.us; any case other than 10x10,
		// 15x15 and 20x20 uses the 25x25 label.
		string smallFeetLabel;
		
		if (StartupWizard.toggle10x10) {
			
			smallFeetLabel = Configuration.MATERIAL_LIST_SMALL_FEET_CROSSWIRE_LABEL;
			
			if(StartupWizard.us) {
				
				smallFeetLabel = Configuration.MATERIAL_LIST_SMALL_FEET_CROSSWIRE_LABEL_US;
				
			}
			
		} else if (StartupWizard.toggle15x15) {
			
			smallFeetLabel = Configuration.MATERIAL_LIST_SMALL_FEET_OEM_LABEL;
			
			if(StartupWizard.us) {
				
				smallFeetLabel = Configuration.MATERIAL_LIST_SMALL_FEET_OEM_LABEL_US;
				
			}
			
		} else if (StartupWizard.toggle20x20) {
			
			smallFeetLabel = Configuration.MATERIAL_LIST_SMALL_FEET_TRUSSWIRE_LABEL;
			
			if(StartupWizard.us) {
				
				smallFeetLabel = Configuration.MATERIAL_LIST_SMALL_FEET_TRUSSWIRE_LABEL_US;
				
			}
			
		} else {
			
			smallFeetLabel = Configuration.MATERIAL_LIST_SMALL_FEET_TECHWIRE_LABEL;
			
			if (StartupWizard.us) {
				
				smallFeetLabel = Configuration.MATERIAL_LIST_SMALL_FEET_TECHWIRE_LABEL_US;
				
			}
			
		}
		
		if (smallFeetList.Count > 0) {
			
			modulesList = modulesList + smallFeetList.Count + " " + smallFeetLabel + "\n\n";
			
		}

		// Chosen the same way as the small-feet label.
		string largeFeetLabel;
		
		if (StartupWizard.toggle10x10) {
			
			largeFeetLabel = Configuration.MATERIAL_LIST_LARGE_FEET_CROSSWIRE_LABEL;
			
			if(StartupWizard.us) {
				
				largeFeetLabel = Configuration.MATERIAL_LIST_LARGE_FEET_CROSSWIRE_LABEL_US;
				
			}
			
		} else if (StartupWizard.toggle15x15) {
			
			largeFeetLabel = Configuration.MATERIAL_LIST_LARGE_FEET_OEM_LABEL;
			
			if(StartupWizard.us) {
				
				largeFeetLabel = Configuration.MATERIAL_LIST_LARGE_FEET_OEM_LABEL_US;
				
			}
			
		} else if (StartupWizard.toggle20x20) {
			
			largeFeetLabel = Configuration.MATERIAL_LIST_LARGE_FEET_TRUSSWIRE_LABEL;
			
			if(StartupWizard.us) {
				
				largeFeetLabel = Configuration.MATERIAL_LIST_LARGE_FEET_TRUSSWIRE_LABEL_US;
				
			}
			
		} else {
			
			largeFeetLabel = Configuration.MATERIAL_LIST_LARGE_FEET_TECHWIRE_LABEL;

			if(StartupWizard.us) {
				
				largeFeetLabel = Configuration.MATERIAL_LIST_LARGE_FEET_TECHWIRE_LABEL_US;
				
			}
			
		}

		
		if (largeFeetList.Count > 0) {
			
			modulesList = modulesList + largeFeetList.Count + " " + largeFeetLabel + "\n\n";
			
		}

		string accessoriesList = generateAccessories();

		string bannerList = string.Empty;

		string bannerName = string.Empty;

		// Each visible front or back canvas adds its own line, so a module with both sides visible
		// is listed twice, each time with that side's 3D text and the module's dimension string.
		for (int i = 0; i < xModules.Length; i++) {

			if (xModules[i].getCanvasFront() != null && xModules[i].getCanvasFront().isVisible()) {

				bannerName = xModules[i].get3DTextFront().GetComponent<TextMesh>().text;

				bannerList += "Banner " + bannerName + " " + xModules[i].getObjectCoordinate().getDimensionsAsString () + "\n";

			}
			
			if (xModules[i].getCanvasBack() != null && xModules[i].getCanvasBack().isVisible()) {
				
				bannerName = xModules[i].get3DTextBack().GetComponent<TextMesh>().text;
				
				bannerList += "Banner " + bannerName + " " + xModules[i].getObjectCoordinate().getDimensionsAsString () + "\n";
				
			}

		}
		
		string accessoriesAndBannersList = accessoriesList + bannerList;

		return modulesList + accessoriesAndBannersList;

	}

	/// <summary>
	/// Lists each accessory key with its number of values and adds "'s" when the count is not one,
	/// so 3 values under Lamp give "3 Lamp's". The heading and the trailing blank line are added
	/// only when there is at least one key.
	/// </summary>
	private static string generateAccessories() {

		string materialsList = string.Empty;
		
		MultiMap accs = GlobalAbstraction.instance.getAccessories();
		
		ICollection keys = accs.GetKeys();
		
		if (keys != null && keys.Count > 0) {
			
			materialsList = Configuration.MATERIAL_LIST_ACCESSORIES_LABEL+"\n";
			
		}

		foreach (string key in keys) {
			
			ArrayList list = accs.GetValues(key);
			
			if (list.Count == 1) {
				
				materialsList = materialsList + list.Count + " " + key + "\n";
				
			} else {
				
				materialsList = materialsList + list.Count + " " + key + "'s\n";
				
			}
			
		}
		if (keys != null && keys.Count > 0) {
			
			materialsList+="\n";
			
		}
		
		return materialsList;

	}

	/// <summary>
	/// Only elements that are both visible and have their renderer enabled are counted; each one
	/// adds its size key to the list.
	/// </summary>
	private static void addToSortedList(ArrayList objectsToAdd, MultiSortedList msl) {
		
		foreach (Element element in objectsToAdd) {
			
			if (element.isVisible() && element.isRendererEnabled()) {
				
				msl.Add(getLargestDimensionAsInt (element.getElement().transform.localScale));
				
			}
			
		}
		
	}

	/// <summary>
	/// Takes the largest of x, z and y and multiplies it by ten before rounding, so a scale of
	/// (1.5, 0.2, 3.04) yields 30.4 and then 30. Elements whose scaled sizes round to the same
	/// integer share a key.
	/// </summary>
	private static int getLargestDimensionAsInt (Vector3 localScale) {
		
		float largestDimension = localScale.x;
		
		if (localScale.z > largestDimension) {
			
			largestDimension = localScale.z;
			
		}
		
		if (localScale.y > largestDimension) {
			
			largestDimension = localScale.y;
			
		}
		
		return Mathf.RoundToInt(largestDimension * 10.0f);

	}

}
