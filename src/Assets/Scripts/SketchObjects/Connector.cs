/*
 * Wraps a connector GameObject as an Element, with an orientation flag that is fixed at
 * construction and never changed.
 */
using UnityEngine;

public class Connector : Element
{
	private bool isHorizontal;
	
	
	public Connector (GameObject connector, bool isHorizontal) : base(connector)
	{
		this.isHorizontal = isHorizontal;
	} 
	
	public GameObject getConnector()
	{
		return element;
	}
	
	public bool isConnectorHorizontal()
	{
		return isHorizontal;
	}
}
