/*
 * Holds the menu groups in the order added, which sets their left-to-right placement in Menu2D.
 */
using System.Collections;
public class MenuSystem {

	private ArrayList menuGroups;
	
	public MenuSystem () {
		
		menuGroups = new ArrayList();

	}
	
	public void addMenuGroup(MenuGroup menuGroup) {
		
		menuGroups.Add(menuGroup);
		
	}
	
	public ArrayList getMenuGroups() {
		
		return menuGroups;
		
	}

}
