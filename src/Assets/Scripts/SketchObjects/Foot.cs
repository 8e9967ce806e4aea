/*
 * Wraps a foot GameObject as an Element, with a small or large size fixed at construction.
 */
using UnityEngine;

public class Foot : Element
{	
	private Configuration.Footsize footsize;
	
	public Foot (GameObject foot, Configuration.Footsize footsize) : base(foot)
	{
		this.footsize = footsize;
	} 
	
	public GameObject getFoot()
	{
		return element;
	}
	
	public Configuration.Footsize getFootSize()
	{
		return footsize;
	}
}
