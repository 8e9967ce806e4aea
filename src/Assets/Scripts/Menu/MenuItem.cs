/*
 * Pairs a title with the MenuAction it runs, plus the LTRect that Menu2D fades and draws it in.
 */
using UnityEngine;

public class MenuItem {

	private string title;
	
	private MenuAction action;

	private LTRect ltRect;

	private bool isFading;

	public MenuItem(string title, MenuAction action) {
		
		this.title = title;
		
		this.action = action;
		
	}

	public string getTitle() {
		
		return title;
		
	}

	public MenuAction getAction() {
		
		return action;
		
	}

	/// <summary>
	/// Only the first call stores a rectangle, and it starts fully transparent so the item stays
	/// hidden until hovered.
	/// </summary>
	public void setLTRect(LTRect ltRect) {

		if (this.ltRect == null) {

			this.ltRect = ltRect;

			this.ltRect.setAlpha(0f);

		}

	}
	
	public LTRect getLTRect() {
		
		return ltRect;
		
	}

	public void setIsFading(bool isFading) {

		this.isFading = isFading;

	}
	
	public bool getIsFading() {
		
		return isFading;
		
	}

}
