/*
 * Holds the application's static settings: scene and resource names, materials and prefabs loaded
 * from Resources when the class is first touched, colors read from those materials, UI text, and
 * size limits for each system. Static initializers run top to bottom, so each color field has to
 * stay below the material it reads, and CURRENT_MODULE_SIZE has to stay below
 * CROSSWIRE_SMALLEST_MODULE_SIZE. setup() then reads the startup wizard's choices, overwrites the
 * mutable sizing fields, and applies a grid material and scale to the object named by SCENE_CONST.
 * The factory methods instantiate prefabs. getDummyCube and getLineRenderers keep their objects in
 * private statics and rebuild them when they are gone.
 */
using System;
using UnityEngine;

public class Configuration
{
	public static string VERSION = "3.4.3";

	/// <summary>
	/// Used as both the start and end width of every LineRenderer built in getLineRenderers.
	/// </summary>
	public const float lineWidth = 0.1f;

	/// <summary>
	/// These are button indexes in the form Unity's Input.GetMouseButton family takes: 0 is the
	/// left button and 1 is the right.
	/// </summary>
	public static int LEFT_MOUSE_BUTTON             = 0;
	public static int RIGHT_MOUSE_BUTTON            = 1;

	/// <summary>
	/// setup finds the floor object with GameObject.Find using this name. If no active object has
	/// this name, Find returns null and setup throws a NullReferenceException on its first
	/// GetComponent call.
	/// </summary>
	public static string SCENE_CONST                = "Scene";
	public static string INVISIBLE_SCENE_CONST      = "InvisibleScene";
	/// <summary>
	/// Resource names passed to Resources.Load by createHorizontalConnector,
	/// createVerticalConnector and the four foot factories below. The string values, not the field
	/// names, decide which asset loads.
	/// </summary>
	public static string HORIZONTAL_CONNECTOR       = "HorizontalConnector";
	public static string VERTICAL_CONNECTOR         = "VerticalConnector";
	public static string FOOT_16x16                 = "Foot16x16";
	public static string FOOT_16x60                 = "Foot16x60";
	public static string FOOT_20x20                 = "Foot22x22";
	public static string FOOT_20x60                 = "Foot20x60";

	public static string WIZARD_LEVEL_NAME          = "startupWizard";
	public static string XMODULE_LEVEL_NAME         = "xmoduleLevel";

	// **********************************************
	// ******************  Colors  ******************
	// **********************************************

	public static Material cubeMaterial                 = (Material)Resources.Load("CubeMaterial");
	/// <summary>
	/// Every Resources.Load here runs once, during static initialization. A missing asset leaves
	/// the field null, and for the materials read by the color fields below, this makes the type
	/// initializer throw.
	/// </summary>
	public static Material cubeMaterialVertical         = (Material)Resources.Load("CubeMaterialVertical");
	public static Material cubeMaterialHorizontal       = (Material)Resources.Load("CubeMaterialHorizontal");
	public static Material canvasMaterial               = (Material)Resources.Load("CanvasMaterial");
	public static Material selectionColorMaterial       = (Material)Resources.Load("SelectionColorMaterial");
	public static Material hightlightMaterial           = (Material)Resources.Load("HighlightMaterial");
	public static Material hightlightEndMaterial        = (Material)Resources.Load("HighlightEndMaterial");
	public static Material backgroundMaterial           = (Material)Resources.Load("BackgroundMaterial");
	public static Material worldBackgroundMaterial      = (Material)Resources.Load("WorldBackgroundMaterial");
	public static Material renderWorldBackgroundMaterial = (Material)Resources.Load("RenderWorldBackgroundMaterial");
	public static Material sketch_scene_material        = (Material)Resources.Load("SketchSceneMaterial");
	public static Material render_scene_material        = (Material)Resources.Load("RenderSceneMaterial");
	public static Material startButtonHightlightMaterial1 = (Material)Resources.Load("startButtonHightlightMaterial1");
	public static Material startButtonHightlightMaterial2 = (Material)Resources.Load("startButtonHightlightMaterial2");
	/// <summary>
	/// setup assigns one of these four grid materials to the floor, chosen by the wizard's grid
	/// toggle.
	/// </summary>
	public static Material grid10x10Material            = (Material)Resources.Load("SketchSceneMaterial10x10");
	public static Material grid15x15Material            = (Material)Resources.Load("SketchSceneMaterial15x15");
	public static Material grid20x20Material            = (Material)Resources.Load("SketchSceneMaterial20x20");
	public static Material grid25x25Material            = (Material)Resources.Load("SketchSceneMaterial25x25");

	/// <summary>
	/// These prefab references are loaded but not instantiated here. The create methods further
	/// down load their own assets by name rather than using these fields.
	/// </summary>
	public static GameObject crosswire_cube             = (GameObject)Resources.Load("Crosswire/Crosswire_cube");
	public static GameObject crosswire_connector        = (GameObject)Resources.Load("Crosswire/Crosswire_connector");
	public static GameObject crosswire_foot_16x16       = (GameObject)Resources.Load("Crosswire/Crosswire_foot_16x16cm");
	public static GameObject crosswire_foot_16x60       = (GameObject)Resources.Load("Crosswire/Crosswire_foot_16x60cm");
	public static GameObject trusswire_cube             = (GameObject)Resources.Load("Trusswire/Trusswire_cube");
	public static GameObject trusswire_connector        = (GameObject)Resources.Load("Trusswire/Trusswire_connector");
	/// <summary>
	/// The trusswire, OEM and techwire foot fields all load the same two Crosswire foot assets as
	/// crosswire_foot_16x16 and crosswire_foot_16x60. Replacing those assets therefore affects all
	/// four systems.
	/// </summary>
	public static GameObject trusswire_foot_20x20       = (GameObject)Resources.Load("Crosswire/Crosswire_foot_16x16cm");
	public static GameObject trusswire_foot_20x60       = (GameObject)Resources.Load("Crosswire/Crosswire_foot_16x60cm");
	public static GameObject oem_cube                   = (GameObject)Resources.Load("OEM/OEM_cube");
	public static GameObject oem_connector              = (GameObject)Resources.Load("OEM/OEM_connector");
	public static GameObject oem_foot_20x20             = (GameObject)Resources.Load("Crosswire/Crosswire_foot_16x16cm");
	public static GameObject oem_foot_20x60             = (GameObject)Resources.Load("Crosswire/Crosswire_foot_16x60cm");
	public static GameObject techwire_cube              = (GameObject)Resources.Load("Techwire/Techwire_cube");
	public static GameObject techwire_connector         = (GameObject)Resources.Load("Techwire/Techwire_connector");
	public static GameObject techwire_foot_20x20        = (GameObject)Resources.Load("Crosswire/Crosswire_foot_16x16cm");
	public static GameObject techwire_foot_20x60        = (GameObject)Resources.Load("Crosswire/Crosswire_foot_16x60cm");
	
	/// <summary>
	/// Color is a struct, so each of these fields is a copy taken at initialization. Later changes
	/// to a material's color do not reach the field, and changes to the field do not reach the
	/// material.
	/// </summary>
	public static Color SELECTION_COLOR             = Configuration.selectionColorMaterial.color;
	public static Color FRAME_COLOR                 = Configuration.cubeMaterial.color; 
	public static Color CANVAS_COLOR                = Configuration.canvasMaterial.color;
	/// <summary>
	/// HIGHLIGHT_COLOR1 reads the end-highlight material and HIGHLIGHT_COLOR2 reads the plain
	/// highlight material.
	/// </summary>
	public static Color HIGHLIGHT_COLOR1            = Configuration.hightlightEndMaterial.color;                                         
	public static Color HIGHLIGHT_COLOR2            = Configuration.hightlightMaterial.color;                                          
	public static Color LINE_COLOR                  = Color.yellow;
	public static Color BACKGROUND_COLOR            = Configuration.backgroundMaterial.color;
	public static Color WORLD_BACKGROUND_COLOR      = Configuration.worldBackgroundMaterial.color;
	public static Color RENDER_WORLD_BACKGROUND_COLOR = Configuration.renderWorldBackgroundMaterial.color;
	public static Color START_BUTTON_HIGHLIGHT_COLOR1      = Configuration.startButtonHightlightMaterial1.color;
	public static Color START_BUTTON_HIGHLIGHT_COLOR2      = Configuration.startButtonHightlightMaterial2.color;
	
	/// <summary>
	/// getLineRenderers reads lineColor, not LINE_COLOR. Assigning it before the renderers are
	/// first built changes their color. Renderers that already exist keep the color they were built
	/// with.
	/// </summary>
	public static Color lineColor                   = LINE_COLOR;

	// **********************************************
	// *********  Tooltip for Element Types  ********
	// **********************************************

	public static string BOTTOM_TOOLTIP             = "Move Module:\n\nLeft click and hold the mouse\nbutton down to move the module";
	/// <summary>
	/// The \n sequences split each tooltip into separate display lines.
	/// </summary>
	public static string CANVAS_TOOLTIP             = "Delete Module:\nLeft click on banner to select\nand then press delete\nDelete Banner: Clik on banner to select\nand the press 'B'";
	public static string TOP_TOOLTIP                = "Adjust heigth: Left click and hold\nBuild new module:\nClick to build a new module on top\nToggle Banner:\nRight click to delete/add banner";
	public static string RIGHT_TOOLTIP              = "Adjust width:\nLeft click and hold while dragging\nto adjust width";
	public static string LEFT_TOOLTIP               = "Adjust width:\nLeft click and hold while dragging\nto adjust width";
	public static string LOWER_RIGHT_TOOLTIP        = "Add module:\nLeft click to start building";
	public static string LOWER_LEFT_TOOLTIP         = "Add module:\nLeft click to start building";
	public static string ACCESSORIES_TOOLTIP        = "Left click and drag\nmoves object on the floor.\nRight click and drag moves object up/down\nRight click rotates object 90 degrees";

	// **********************************************
	// *********  Material List Constants  **********
	// **********************************************

	public static string MATERIAL_LIST_MODULES_LABEL               = "Modules";
	public static string MATERIAL_LIST_CUBES_LABEL                 = "Cubes";
	public static string MATERIAL_LIST_CONNECTORS_LABEL            = "Connectors";
	/// <summary>
	/// Only the foot labels come in metric and _US pairs. The modules, cubes, connectors, banners
	/// and accessories labels have a single form.
	/// </summary>
	public static string MATERIAL_LIST_SMALL_FEET_CROSSWIRE_LABEL  = "16x16 Feet";
	public static string MATERIAL_LIST_SMALL_FEET_CROSSWIRE_LABEL_US  = "6x6\" Feet";
	public static string MATERIAL_LIST_LARGE_FEET_CROSSWIRE_LABEL  = "16x60 Feet";
	public static string MATERIAL_LIST_LARGE_FEET_CROSSWIRE_LABEL_US  = "6x24\" Feet";
	public static string MATERIAL_LIST_SMALL_FEET_TRUSSWIRE_LABEL  = "20x20 Feet";
	public static string MATERIAL_LIST_SMALL_FEET_TRUSSWIRE_LABEL_US  = "7.5x7.5\" Feet";
	public static string MATERIAL_LIST_LARGE_FEET_TRUSSWIRE_LABEL  = "20x60 Feet";
	public static string MATERIAL_LIST_LARGE_FEET_TRUSSWIRE_LABEL_US  = "7.5x28\" Feet";
	public static string MATERIAL_LIST_SMALL_FEET_OEM_LABEL  = "20x20 Feet";
	public static string MATERIAL_LIST_SMALL_FEET_OEM_LABEL_US  = "7.5x7.5\" Feet";
	public static string MATERIAL_LIST_LARGE_FEET_OEM_LABEL  = "20x60 Feet";
	public static string MATERIAL_LIST_LARGE_FEET_OEM_LABEL_US  = "7.5x28\" Feet";
	public static string MATERIAL_LIST_SMALL_FEET_TECHWIRE_LABEL  = "20x20 Feet";
	public static string MATERIAL_LIST_SMALL_FEET_TECHWIRE_LABEL_US  = "7.5x7.5\" Feet";
	public static string MATERIAL_LIST_LARGE_FEET_TECHWIRE_LABEL  = "20x60 Feet";
	public static string MATERIAL_LIST_LARGE_FEET_TECHWIRE_LABEL_US  = "7.5x28\" Feet";
	public static string MATERIAL_LIST_BANNERS_LABEL               = "Banners";
	public static string MATERIAL_LIST_ACCESSORIES_LABEL           = "Accessories";

	// **********************************************
	// ********  Startup Wizard Constants  **********
	// **********************************************
	
	public static string WIZARD_HOW_TO_TITLE            = "<B>HOW TO X-SKETCH?</B>\nclick for a short introduction";
	public static string WIZARD_INFO_TITLE              = "      CONFIGURATION";
	/// <summary>
	/// The &lt;b&gt; tags render as bold only in GUI styles that have rich text enabled. Elsewhere
	/// they show up as literal text.
	/// </summary>
	public static string WIZARD_DIMENSION_TITLE_TEXT    = "<b>1. enter dimension</b>";
	public static string WIZARD_CHOOSE_SYSTEM_TYPE_TEXT = "<b>2. choose system</b>";
	public static string WIZARD_LENGTH_TEXT             = "length (m)";
	public static string WIZARD_LENGTH_TEXT_US	    = "length (in)";
	public static string WIZARD_WIDTH_TEXT              = "width (m)";
	public static string WIZARD_WIDTH_TEXT_US	    = "width (in)";
	public static string WIZARD_SQUAREFEET_TEXT         = "Size (m²):  ";
	public static string WIZARD_SQUAREFEET_TEXT_US      = "Size (in²):  ";
	/// <summary>
	/// The four system labels line up with the wizard toggles that setup checks: 10x10 is
	/// CROSSwire, 15x15 is EXPOwire, 20x20 is TRUSSwire and 25x25 is TECHwire.
	/// </summary>
	public static string WIZARD_TYPE_OF_SYSTEM_10_X_10  = "CROSSwire 10x10cm";
	public static string WIZARD_TYPE_OF_SYSTEM_10_X_10_US  = "CROSSwire 4\" x 4\"";
	public static string WIZARD_TYPE_OF_SYSTEM_15_X_15  = "EXPOwire 15x15cm";
	public static string WIZARD_TYPE_OF_SYSTEM_15_X_15_US = "EXPOwire 6\" x 6\"";
	public static string WIZARD_TYPE_OF_SYSTEM_20_X_20  = "TRUSSwire 20x20cm";
	public static string WIZARD_TYPE_OF_SYSTEM_20_X_20_US = "TRUSSwire 8\" x 8\"";
	public static string WIZARD_TYPE_OF_SYSTEM_25_X_25  = "TECHwire 25x25cm";
	public static string WIZARD_TYPE_OF_SYSTEM_25_X_25_US = "TECHwire 10\" x 10\"";
	public static string WIZARD_CHOOSE_MAX_LENGTH_TEXT  = "<b>3. enter max. length of module</b>";
	public static string WIZARD_MAX_LENGTH_TEXT         = "length (cm)";
	public static string WIZARD_MAX_LENGTH_TEXT_US      = "length (in)";
	public static string WIZARD_CHOOSE_UNITS_TEXT	    = "<b>4. choose units</b>";
	public static string WIZARD_METRIC_UNITS_TEXT 	    = "Metric";
	public static string WIZARD_US_UNITS_TEXT 	    = "US";
	public static string WIZARD_SKETCH_TITLE_TEXT       = "<b>5. Enter Sketch Title</b>";
	public static string WIZARD_EXIT                    = "<b>start building</b>";

	// ***********************************************
   	// *************  InitMaterialList  **************
	// ***********************************************

	public static string LIST_OF_MATERIALS_CROSSWIRE_SYSTEM = "CROSSwire";
	/// <summary>
	/// The OEM fields elsewhere in this class go with this EXPOwire label. setup maps the 15x15
	/// toggle to OEM_SMALLEST_MODULE_SIZE and BANNER_SPACER_SIZE_OEM.
	/// </summary>
	public static string LIST_OF_MATERIALS_OEM_SYSTEM = "EXPOwire";
	public static string LIST_OF_MATERIALS_TRUSSWIRE_SYSTEM = "TRUSSwire";
	public static string LIST_OF_MATERIALS_TECHWIRE_SYSTEM = "TECHwire";

	// ***********************************************
   	// ***************  Validation *******************
	// ***********************************************

	public static string VALIDATION_OUTSIDE_BOUNDING_BOX          = "Position is outside of scene";
	public static string VALIDATION_COLLISION_WITH_OTHER_OBJECTS  = "Module collides with another module";
	public static string VALIDATION_POSITION_EXCEEDS_MAX_MODULE_SIZE   = "Position exceeds max size as setup in the configuration";
	public static string VALIDATION_POSITION_LESS_THAN_MIN_MODULE_SIZE = "Module is smaller than the minimum size";
	public static string VALIDATION_INVALID_POSITION                           = "Position is invalid";
	public static string VALIDATION_MODULE_NOT_TALL_ENOUGH                     = "Module is not tall enough";
	public static string VALIDATION_MODULE_TOO_TALL                            = "Module is too tall";

	// **********************************************
	// **************** Containers & Tabs ***********
	/// **********************************************

	public static string MENU_BUTTON                  = "Menu...";
	public static string BUTTON_AREA_TITLE_TEXT       = "Functions";
	public static string PRINT_BUTTON_TEXT            = "Print";
	public static string PRINT_BUTTON_SCREEN_TEXT     = "Screen";
	public static string PRINT_BUTTON_LIST_OF_MATERIALS_TEXT     = "Materials";
	public static string CLEAR_BUTTON_TEXT            = "Clear";
	public static string RESTART_BUTTON_TEXT          = "Restart";
	public static string RENDER_BUTTON_TEXT           = "Render";
	public static string SKETCH_BUTTON_TEXT           = "Sketch";
	public static string SAVE_BUTTON_TEXT             = "Save X-Sketch";
	public static string FILE_BUTTON_TEXT             = "File";
	public static string EDIT_BUTTON_TEXT             = "Edit";
	public static string LOAD_XSKETCH_TEXT            = "Open X-Sketch";
	public static string LOAD_TEMPLATE_TEXT           = "Open Template";
	public static string LOAD_ACCESSORY_TEXT          = "Add Accessory";
	public static string EXIT_BUTTON_TEXT             = "Exit";

	/// <summary>
	/// Each minimum pillar distance is three grid cells of its system: 3 × 10 = 30, 3 × 15 = 45, 3
	/// × 20 = 60 and 3 × 25 = 75 cm.
	/// </summary>
	public static float MIN_DISTANCE_BETWEEN_XMODULE_PILLARS_CROSSWIRE = 30; 	// in cm
	public static float MIN_DISTANCE_BETWEEN_XMODULE_PILLARS_EXPOWIRE = 45; 	// in cm
	public static float MIN_DISTANCE_BETWEEN_XMODULE_PILLARS_TRUSSWIRE = 60; 	// in cm
	public static float MIN_DISTANCE_BETWEEN_XMODULE_PILLARS_TECHWIRE = 75; 	// in cm
	/// <summary>
	/// The minimum heights are three cells for Crosswire (30) and OEM (45), and four cells for
	/// Trusswire (80) and Techwire (100).
	/// </summary>
	public static float MIN_HEIGHT_OF_XMODULE_CROSSWIRE                = 30;  	// in cm
	public static float MIN_HEIGHT_OF_XMODULE_OEM                      = 45;  	// in cm
	public static float MIN_HEIGHT_OF_XMODULE_TRUSSWIRE                = 80; 	// in cm
	public static float MIN_HEIGHT_OF_XMODULE_TECHWIRE                = 100; 	// in cm
	/// <summary>
	/// This is a count, although it is declared as a float.
	/// </summary>
	public static float MAX_NUMBER_OF_COUPLED_ELEMENTS 				   = 3;
	public static float MAX_SIZE_OF_FLOOR                              = 20; 	// in multiples of 2 meters
	public static float MIN_SIZE_OF_FLOOR                              = 2; 	// in multiples of 2 meters
	public static float MIN_SIZE_OF_FLOOR_US					   = 80;	// in multiples of 80 inches
	public static float MAX_SIZE_OF_FLOOR_US					   = 800;	// in multiples of 80 inches
	public static float GENERAL_MAX_HEIGTH							   = 800;	// in cm including feets and extensions.
	/// <summary>
	/// Each system's smallest module size equals its grid cell (10, 15, 20 or 25 cm). setup copies
	/// this value into CURRENT_MODULE_SIZE for the chosen system.
	/// </summary>
	public static float CROSSWIRE_SMALLEST_MODULE_SIZE                 = 10; 	// in cm
	public static float CROSSWIRE_LARGEST_MODULE_SIZE                  = 200; 	// in cm
	public static float CROSSWIRE_DELTA_MODULE_SIZE                    = 10; 	// in cm
	public static float CROSSWIRE_SMALLEST_MODULE_SIZE_US		   = 4;		// in inches
	public static float CROSSWIRE_LARGEST_MODULE_SIZE_US		   = 80;	// in inches
	public static float TRUSSWIRE_SMALLEST_MODULE_SIZE                 = 20; 	// in cm
	public static float TRUSSWIRE_SMALLEST_MODULE_SIZE_US	   	   = 16; 	// in inches
	public static float TRUSSWIRE_LARGEST_MODULE_SIZE_US	           = 80;	// in inches
	public static float TRUSSWIRE_LARGEST_MODULE_SIZE                  = 200; 	// in cm
	/// <summary>
	/// The Trusswire step is 40 cm, twice its smallest size. The other systems step by their
	/// smallest size.
	/// </summary>
	public static float TRUSSWIRE_DELTA_MODULE_SIZE                    = 40; 	// in cm
	public static float OEM_SMALLEST_MODULE_SIZE                       = 15; 	// in cm
	public static float OEM_SMALLEST_MODULE_SIZE_US                    = 6; 	// in inches
	public static float OEM_LARGEST_MODULE_SIZE_US                     = 80; 	// in inches
	public static float OEM_LARGEST_MODULE_SIZE                        = 240; 	// in cm
	public static float OEM_DELTA_MODULE_SIZE                          = 15; 	// in cm
	public static float TECHWIRE_SMALLEST_MODULE_SIZE                  = 25; 	// in cm
	public static float TECHWIRE_SMALLEST_MODULE_SIZE_US                  = 10; 	// in inches
	public static float TECHWIRE_LARGEST_MODULE_SIZE_US                  = 100; 	// in inches
	public static float TECHWIRE_LARGEST_MODULE_SIZE                   = 200; 	// in cm
	public static float TECHWIRE_DELTA_MODULE_SIZE                     = 25; 	// in cm
	/// <summary>
	/// This is only a default. setup overwrites it with the wizard's max-length slider value.
	/// </summary>
	public static float MAX_MODULE_SIZE                                = 100; 	// in cm
	/// <summary>
	/// The initializer reads CROSSWIRE_SMALLEST_MODULE_SIZE, which is declared above, so the start
	/// value is 10. If that field were moved below this one, this line would read its default of 0
	/// instead.
	/// </summary>
	public static float CURRENT_MODULE_SIZE                            = CROSSWIRE_SMALLEST_MODULE_SIZE;


	// changeable by user
	public static string SKETCH_TITLE = "Module is";


	/// <summary>
	/// The x and z offsets are minus the cell size divided by 20. For example, 10 cm gives -0.5 and
	/// 25 cm gives -1.25. setup replaces this value for the chosen system, and the start value
	/// matches the 10x10 case.
	/// </summary>
	public static Vector3 GRID_ALIGNMENT_CONSTANT = new Vector3(-0.5f,       0.2f,     -0.5f);
	public static Vector3 CENTER_CONSTANT         = new Vector3( 0.0f,       0.1f,      0.0f);

	// the amount of seconds the mouse has to be pressed down before the drag of the cube starts.
	public static float DRAG_DELAY_CONSTANT       = 0.18f;


	// How far the banners labels are positioned over midlc  
	public static float BANNER_LABEL_POSITION = 0.200f; 
	/// <summary>
	/// setup pairs the toggles with these values: 10x10 gets 2.0 from the _TRUSSWIRE field, 15x15
	/// gets 3.0, 20x20 gets 4.0 from the _CROSSWIRE field, and 25x25 gets 5.0. The spacer therefore
	/// grows with cell size rather than following the field names.
	/// </summary>
	public static float BANNER_SPACER_SIZE_TRUSSWIRE = 2.0f;
	public static float BANNER_SPACER_SIZE_OEM = 3.0f;
	public static float BANNER_SPACER_SIZE_CROSSWIRE = 4.0f;
	public static float BANNER_SPACER_SIZE_TECHWIRE = 5.0f;
	/// <summary>
	/// The default equals the 10x10 choice. If no toggle is set, setup leaves it unchanged.
	/// </summary>
	public static float BANNER_SPACER_SIZE = BANNER_SPACER_SIZE_TRUSSWIRE;
	/// <summary>
	/// Converting 200 cm gives exactly 80 with the rounded factor and about 78.74 with the exact
	/// 2.54. This matches the 200 cm and 80 in largest Crosswire sizes.
	/// </summary>
	public static float US_MEASURES_CONSTANT = 2.50f; //i.e. 1m about 40 inches	
	public static float US_MEASURES_EXACT_CONSTANT = 2.54f; //i.e. 1 inch about 2.54 cm	

	/// <summary>
	/// Foot and Cluster each store one of these two values.
	/// </summary>
	public enum Footsize
	{
	    SMALL,
	    LARGE
	}
	
	// images
	public static Texture2D xsketchLogo               = null;
	public static Texture2D xmoduleLogo               = null;
	
	//Skin for the filesystem (same skin is used in the pausemenu)
	public static GUISkin fileDialogSkin = null;
	
	/// <summary>
	/// Cache for getDummyCube. It holds a single collider cube instance shared by all callers.
	/// </summary>
	static GameObject dummyCube                       = null;
	/// <summary>
	/// Cache for the five line objects that getLineRenderers builds.
	/// </summary>
	static GameObject[] lineRendererGameObjects       = null;

	public static void loadImages()
	{
	}

	/// <summary>
	/// Applies the wizard's choices, so the StartupWizard values and the SCENE_CONST object must
	/// exist before it is called. The toggles are checked in the order 10x10, 15x15, 20x20, 25x25,
	/// and the first true one wins. If none is true, the sizing fields keep their previous values,
	/// but the material branch still falls through to the 25x25 grid.
	/// </summary>
	public static void setup()
	{	
		// MAX_MODULE_SIZE is taken straight from the slider, with no clamp against the system's
		// largest size.
		MAX_MODULE_SIZE = StartupWizard.getMaxLengthSliderValue();
		if (StartupWizard.toggle10x10) { 
			CURRENT_MODULE_SIZE = CROSSWIRE_SMALLEST_MODULE_SIZE;
			GRID_ALIGNMENT_CONSTANT = new Vector3(-0.5f,       0.2f,     -0.5f);
			BANNER_SPACER_SIZE = BANNER_SPACER_SIZE_TRUSSWIRE;

		}
		else if (StartupWizard.toggle15x15) { 
			CURRENT_MODULE_SIZE = OEM_SMALLEST_MODULE_SIZE;
			GRID_ALIGNMENT_CONSTANT = new Vector3(-0.75f,       0.2f,     -0.75f);
			BANNER_SPACER_SIZE = BANNER_SPACER_SIZE_OEM;
		}
		else if (StartupWizard.toggle20x20) { 
			CURRENT_MODULE_SIZE = TRUSSWIRE_SMALLEST_MODULE_SIZE;
			GRID_ALIGNMENT_CONSTANT = new Vector3(-1.0f,       0.2f,     -1.0f);
			BANNER_SPACER_SIZE = BANNER_SPACER_SIZE_CROSSWIRE;
		}
		else if (StartupWizard.toggle25x25) {
			CURRENT_MODULE_SIZE = TECHWIRE_SMALLEST_MODULE_SIZE;
			GRID_ALIGNMENT_CONSTANT = new Vector3(-1.25f,       0.2f,     -1.25f);
			BANNER_SPACER_SIZE = BANNER_SPACER_SIZE_TECHWIRE;
		}

		// Replaces the "Module is" default with the title entered in the wizard.
		SKETCH_TITLE = StartupWizard.sketch_title;

		GameObject gameObject = GameObject.Find(SCENE_CONST);

		if (StartupWizard.toggle10x10) {
	    	// Assigning Renderer.material here swaps the floor's material. The texture scale and
	    	// offset set below then apply to the renderer's own material instance, not to the
	    	// shared grid asset.
	    	gameObject.GetComponent<Renderer>().material = Configuration.grid10x10Material;		
		} else if (StartupWizard.toggle15x15) {
		gameObject.GetComponent<Renderer>().material = Configuration.grid15x15Material;
		} else if (StartupWizard.toggle20x20) {
	    	gameObject.GetComponent<Renderer>().material = Configuration.grid20x20Material;	
		} else {
	    	gameObject.GetComponent<Renderer>().material = Configuration.grid25x25Material;	
		}


		// Resizing happens only when the width slider is non-zero; the length value is not
		// checked. For example, width 5 and length 8 give a localScale of (50, y, 80), keeping the
		// current y.
		if (StartupWizard.getWidthSliderValue() != 0.0f) {
			gameObject.transform.localScale = new Vector3(StartupWizard.getWidthSliderValue() * 10.0f, gameObject.transform.localScale.y, StartupWizard.getLengthSliderValue() * 10.0f);

			if (StartupWizard.toggle15x15) {
				// The 15x15 grid tiles once per 1.5 slider units. For example, width 6 gives a
				// texture scale of 4 and an x offset of (6 / 1.5) % 3 = 1.
				gameObject.transform.GetComponent<Renderer>().material.mainTextureScale = new Vector2(StartupWizard.getWidthSliderValue() / 1.5f, StartupWizard.getLengthSliderValue() / 1.5f);
					
				float xValue = (StartupWizard.getWidthSliderValue ()/1.5f)%3;
				float yValue = (StartupWizard.getLengthSliderValue ()/1.5f)%3;
				
				gameObject.transform.GetComponent<Renderer>().material.mainTextureOffset  = new Vector2(xValue, yValue);
			
			} else {
				// For the other grids, tiling equals the slider values. The offset is set back to
				// zero so that no non-zero offset like the 15x15 branch's remains.
				gameObject.transform.GetComponent<Renderer>().material.mainTextureScale = new Vector2(StartupWizard.getWidthSliderValue(), StartupWizard.getLengthSliderValue());
				gameObject.transform.GetComponent<Renderer>().material.mainTextureOffset  = new Vector2(0f, 0f);
			}
		}
	}
	
	/// <summary>
	/// Builds the cube lazily on the first call and returns that same clone afterwards. Unity's ==
	/// reports a destroyed object as null, so a destroyed cube is recreated on the next call.
	/// </summary>
	public static GameObject getDummyCube()
	{
		if(dummyCube == null)
		{
			dummyCube = (GameObject) UnityEngine.Object.Instantiate(Resources.Load("ColliderCube"));		
			
		}
		return dummyCube;
	}
	
	/// <summary>
	/// Each call loads and instantiates a fresh clone with no caching, so the caller owns the
	/// result.
	/// </summary>
	public static GameObject getCanvasPrefab()
	{
		return (GameObject) UnityEngine.Object.Instantiate(Resources.Load("CanvasPrefab"));		
	}
	
	/// <summary>
	/// Returns the shared array. A rebuild happens only when the array is unset or its first entry
	/// is null or destroyed; the other four entries are not checked.
	/// </summary>
	public static GameObject[] getLineRenderers()
	{
		if(lineRendererGameObjects == null || lineRendererGameObjects[0] == null)
		{
			// Five separate objects are created, so up to five lines can be drawn at once.
			lineRendererGameObjects = new GameObject[5];
			for(int i=0; i<lineRendererGameObjects.Length; i++)
			{
				
				lineRendererGameObjects[i] = new GameObject();
				lineRendererGameObjects[i].name = "LineRendererGameObject"+i;
				
				LineRenderer lineRenderer = lineRendererGameObjects[i].AddComponent<LineRenderer>();
				lineRenderer.SetColors(lineColor, lineColor);
				// Each renderer gets its own new material using the GUI text shader. Shader.Find
				// returns null if that shader is not included in the build.
				lineRenderer.material = new Material (Shader.Find("GUI/Text Shader"));
				// With zero vertices nothing is drawn until a caller sets the positions.
				lineRenderer.SetVertexCount(0);
				lineRenderer.SetWidth(lineWidth, lineWidth);
				
			}
		}
		
		return lineRendererGameObjects;
		
	}
	
	/// <summary>
	/// Like the other create methods below, this loads the asset on every call and returns a new
	/// clone that the caller must destroy.
	/// </summary>
	public static GameObject create3DText()
	{
		return (GameObject) UnityEngine.Object.Instantiate(Resources.Load("3DText"));
	}
	
	public static GameObject createModulesText()
	{
		return (GameObject) UnityEngine.Object.Instantiate(Resources.Load("ModulesText"));
	}

	public static GameObject createHorizontalConnector()
	{
		return (GameObject) UnityEngine.Object.Instantiate(Resources.Load(HORIZONTAL_CONNECTOR));
	}
	
	public static GameObject createVerticalConnector()
	{
		return (GameObject) UnityEngine.Object.Instantiate(Resources.Load(VERTICAL_CONNECTOR));
	}

	/// <summary>
	/// The Crosswire feet load FOOT_16x16 and FOOT_16x60. The Trusswire feet below load FOOT_20x20
	/// and FOOT_20x60, whose values are "Foot22x22" and "Foot20x60".
	/// </summary>
	public static GameObject createSmallFootCrosswire()
	{
		return (GameObject) UnityEngine.Object.Instantiate(Resources.Load(FOOT_16x16));
	}
	
	public static GameObject createLargeFootCrosswire()
	{
		return (GameObject) UnityEngine.Object.Instantiate(Resources.Load(FOOT_16x60));
	}

	public static GameObject createSmallFootTrusswire()
	{
		return (GameObject) UnityEngine.Object.Instantiate(Resources.Load(FOOT_20x20));
	}
	
	public static GameObject createLargeFootTrusswire()
	{
		return (GameObject) UnityEngine.Object.Instantiate(Resources.Load(FOOT_20x60));
	}

	/// <summary>
	/// Returns the label of the button that switches modes. In Sketch mode it offers "Render", and
	/// in any other mode it offers "Sketch".
	/// </summary>
	public static String getRenderButtonText()
	{
		if(GlobalAbstraction.instance.getApplicationMode().Equals(GlobalAbstraction.ApplicationMode.Sketch))
		{
			return RENDER_BUTTON_TEXT;
		}
		else
		{
			return SKETCH_BUTTON_TEXT;
		}
	}
}
