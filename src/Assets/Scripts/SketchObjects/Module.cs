/*
 * Wraps a module GameObject. isHorizontal is true only when the x scale exceeds the y scale, so
 * equal scales give false.
 */
using UnityEngine;

public class Module : Element
{
	public Module(GameObject module) : base(module)
	{
	}
	
	public GameObject getModule()
	{
		return element;
	}
	
	public bool isHorizontal()
	{
		return element.transform.localScale.x > element.transform.localScale.y;
	}
}
