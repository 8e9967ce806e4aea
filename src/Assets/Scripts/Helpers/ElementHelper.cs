using System.Collections;
using UnityEngine;
/**
 * This class provides static methods which can be 
 * used from multiple other classes to manipulate
 * a list of elements.
 */
public class ElementHelper
{
	public ElementHelper ()
	{
	}
	
	/// <summary>
	/// Appends only the non-null, visible elements. The array itself must not be null, or reading
	/// its Length throws.
	/// </summary>
	public static void AddElementsToList(ArrayList list, Element[] elements)
	{
		for (int i=0; i<elements.Length; i++)
	        {
               	if(elements[i] != null && elements[i].isVisible())
	            {
	                list.Add(elements[i]);
	            }
	        }
	}
	
	
	/// <summary>
	/// A null or empty array is ignored, and null entries are skipped.
	/// </summary>
	public static void setVisible(Element[] elements, bool visible)
	{
		if( elements != null && elements.Length > 0)
		{
			for(int i=0; i<elements.Length; i++)
			{
				if(elements[i] != null)
				{
					elements[i].setVisible(visible);
				}
			}
		}
	}
}
