/*
 * Wraps a canvas GameObject as an Element and keeps an image texture that it stores and returns
 * unchanged.
 */
using UnityEngine;

public class Canvas : Element
{ 
	private Texture imageTexture;
	
	public Canvas (GameObject canvas) : base(canvas)
	{
		
	} 
	
	public GameObject getCanvas()
	{
		return element;
	}
	
	public void setImageTexture(Texture imageTexture)
	{
		this.imageTexture = imageTexture;
	}
	
	public Texture getImageTexture()
	{
		return imageTexture;
	}
}
