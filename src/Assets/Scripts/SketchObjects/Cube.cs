/*
 * Wraps a cube GameObject and links at most one Foot. setFoot copies the cube's current rotation
 * onto the foot's object, so passing a null foot throws.
 */
using UnityEngine;

public class Cube : Element 
{  
	private Foot foot;
	
	public Cube (GameObject cube) : base(cube)
	{
	}
	
	public GameObject getCube() 
	{
		return element;
	}
	
	public void setFoot(Foot foot)
	{
		this.foot = foot;
		foot.getElement().transform.rotation = element.transform.rotation;
	}
	
	public Foot getFoot()
	{
		return foot;
	}
	
	public bool hasFoot()
	{
		return !(foot == null);
		
	}
}
