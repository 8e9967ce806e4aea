/*
 * Holds a menu title and its MenuItems in insertion order; Menu2D lays the items out in that
 * order.
 */
using System.Collections;
using UnityEngine;

public class MenuGroup {

	private string title;
	
	private ArrayList menuItems;
	
	public MenuGroup (string title) {
		
		this.title = title;
		
		menuItems = new ArrayList();
		
	}
	
	public void addMenuItem(MenuItem menuItem) {
		
		menuItems.Add(menuItem);
		
	}
	
	public ArrayList getMenuItems() {
		
		return menuItems;
		
	}
	
	public string getTitle() {
		
		return title;
		
	}

}
