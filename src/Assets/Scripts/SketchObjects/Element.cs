/**
 * Base class declaring the game object of
 * each element.
 * An element can be any GameObject in the scene
 * e.g. module, foot or connector
 * It provides an ID for each element. With these IDs
 * the user could compare if two elements from different lists 
 * are actually the same object.
 */
using UnityEngine;

/// <summary>
/// The id comes from IDGenerator once, at construction, and never changes.
/// </summary>
public class Element
{
	protected long id;
	protected GameObject element;
	protected bool visible;
	
	
	
	public Element (GameObject element)
	{
		this.element = element;
		this.visible = true;
		this.id      = IDGenerator.getNext();
	}
	
	public GameObject getElement()
	{
		return element;
	}
	
	public bool isVisible()
	{
		return visible;
	}
	

	/// <summary>
	/// The flag is kept separately from the GameObject's active state. Only setVisible keeps the
	/// two in step.
	/// </summary>
	public void setVisible (bool visible)
	{
		this.visible = visible;
		
		element.SetActive(visible);
		
		// This part is due to a drawback of Unity. If the game object gets visiblity turned off
		// the child objects will NOT shown after re-activation. (based on Unity release 4.0.1f2)
		// I.e. Checking child for visibility to handle with several child objects
		int amountOfChildrenObjects = element.transform.childCount;
		for (int index = 0; index < amountOfChildrenObjects; index++) 
		{
    		element.transform.GetChild(index).gameObject.SetActive(visible);
		}
	}
	
	/// <summary>
	/// This throws if the object has no Renderer, because GetComponent then returns null.
	/// </summary>
	public bool isRendererEnabled()
	{
	    return element.GetComponent<Renderer>().enabled;		
	}
	
	public long getID()
	{
		return id;
	}
	
	/// <summary>
	/// The argument must not be null. Matching ids mean the same Element, even across different
	/// lists.
	/// </summary>
	public bool CompareID(Element element)
	{
		return id == element.getID();
	}
}
