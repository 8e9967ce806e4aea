/*
 * Draws a top menu bar with IMGUI. Awake builds a MenuSystem of three MenuGroups with their
 * MenuItems and actions. OnGUI lays the group title buttons out left to right, gives each item a
 * rectangle below its title, and calls addButton to fade items in or hide them by mouse position.
 * Clicking a visible item runs its MenuAction's execute.
 */
using UnityEngine;

public class Menu2D : MonoBehaviour {

	public GUISkin buildSkin;

	public float startPosLeft;

	public float startPosTop;
	
	public float menuGroupHeight = 20;
	
	public float menuGroupWidth = 90;
	
	private MenuSystem menuSystem;

	void Awake() {
		
		menuSystem = new MenuSystem();
		
		MenuGroup fileMenuGroup = new MenuGroup(Configuration.FILE_BUTTON_TEXT);

		fileMenuGroup.addMenuItem(new MenuItem(Configuration.LOAD_XSKETCH_TEXT, new LoadXSketchAction()));

		fileMenuGroup.addMenuItem(new MenuItem(Configuration.SAVE_BUTTON_TEXT, new SaveXSketchAction()));

		fileMenuGroup.addMenuItem(new MenuItem(Configuration.LOAD_TEMPLATE_TEXT, new PrintMaterialsAction()));
		
		fileMenuGroup.addMenuItem(new MenuItem(Configuration.RESTART_BUTTON_TEXT, new PrintMaterialsAction()));
		
		fileMenuGroup.addMenuItem(new MenuItem(Configuration.EXIT_BUTTON_TEXT, new PrintMaterialsAction()));
		
		MenuGroup editMenuGroup = new MenuGroup(Configuration.EDIT_BUTTON_TEXT);
		
		// The sketch mode is read once here, so this item's label does not follow later mode
		// changes.
		if (GlobalAbstraction.instance.isSketchMode()) {
			
			editMenuGroup.addMenuItem(new MenuItem(Configuration.RENDER_BUTTON_TEXT, new PrintMaterialsAction()));
			
		} else {
			
			editMenuGroup.addMenuItem(new MenuItem(Configuration.SKETCH_BUTTON_TEXT, new PrintMaterialsAction()));
			
		}
		
		editMenuGroup.addMenuItem(new MenuItem(Configuration.LOAD_ACCESSORY_TEXT, new PrintMaterialsAction()));
		
		editMenuGroup.addMenuItem(new MenuItem(Configuration.CLEAR_BUTTON_TEXT, new PrintMaterialsAction()));
		
		MenuGroup printMenuGroup = new MenuGroup(Configuration.PRINT_BUTTON_TEXT);

		printMenuGroup.addMenuItem(new MenuItem(Configuration.PRINT_BUTTON_LIST_OF_MATERIALS_TEXT, new PrintMaterialsAction()));
		
		printMenuGroup.addMenuItem(new MenuItem(Configuration.PRINT_BUTTON_SCREEN_TEXT, new PrintMaterialsAction()));
		
		menuSystem.addMenuGroup(fileMenuGroup);

		menuSystem.addMenuGroup(editMenuGroup);

		menuSystem.addMenuGroup(printMenuGroup);
		
	}
	
	void OnGUI () {

		GUI.skin = buildSkin;
		
		int groupCounter = 0;

		foreach (MenuGroup menuGroup in menuSystem.getMenuGroups()) {
			
			// Example: with startPosLeft 0 and width 90, the second group's title spans x 90 to
			// 180.
			Rect menuGroupRect = new Rect(startPosLeft+groupCounter*menuGroupWidth, startPosTop, menuGroupWidth, menuGroupHeight);
			
			if(GUI.Button(menuGroupRect, menuGroup.getTitle())) {
				
			}
			
			int buttonCounter = 1;
			
			// The fold-out is twice the group width and one row tall per item, so the items stay
			// open while the mouse moves from the title down into them.
			Rect foldOutRect = new Rect(startPosLeft+groupCounter*menuGroupWidth, startPosTop+menuGroupHeight, menuGroupWidth*2, menuGroupHeight*menuGroup.getMenuItems().Count);
			
			foreach (MenuItem menuItem in menuGroup.getMenuItems()) {

				// buttonCounter starts at 1 so the first item sits one row below the title.
				// setLTRect keeps only the first rectangle, so later changes to the position or
				// size fields do not move existing items.
				menuItem.setLTRect(new LTRect(startPosLeft+groupCounter*menuGroupWidth, startPosTop+menuGroupHeight*buttonCounter++, menuGroupWidth*2, menuGroupHeight));
				
				addButton(menuGroupRect, foldOutRect, menuItem);
				
			}
			
			groupCounter++;
			
		}

		float offsetNeeded = startPosLeft+groupCounter*menuGroupWidth;
		
		// Fills the rest of the bar, from after the last group to the screen's right edge.
		Rect emptySpaceRect = new Rect (offsetNeeded, startPosTop, Screen.width - offsetNeeded, menuGroupHeight);
		
		GUI.Button (emptySpaceRect, "");

	}

	/// <summary>
	/// Hovering the title fades the item in over 0.4 seconds unless a tween is already running, and
	/// snaps it to full alpha once it reaches 0.9. Outside both the title and the fold-out the item
	/// is hidden at once; inside the fold-out alone its alpha is kept.
	/// </summary>
	private void addButton(Rect menuGroupRect, Rect foldOutRect, MenuItem menuItem) {
		
		if (menuGroupRect.Contains(Event.current.mousePosition)) {
			
			if (menuItem.getLTRect().alpha < 0.9f) {

				if (!LeanTween.isTweening(menuItem.getLTRect())) {

					LeanTween.alpha(menuItem.getLTRect(),1f,.4f).setEase(LeanTweenType.easeOutQuad); 

				}
			} else {

				menuItem.getLTRect().setAlpha(1f);

			}

		} else if (!foldOutRect.Contains(Event.current.mousePosition)) {

			if (menuItem.getLTRect() != null && menuItem.getLTRect().alpha != 0f) {

				menuItem.getLTRect().setAlpha(0f);

			}

		}

		// Items at zero alpha are not drawn, so they cannot be clicked.
		if(menuItem.getLTRect().alpha>0f && GUI.Button(menuItem.getLTRect().rect, menuItem.getTitle())) {

			menuItem.getAction().execute();
			
		}
		
		GUI.color = new Color (1f, 1f, 1f, 1f);
		
	}

}
