/*
 * Groups modules by string ID in insertion order, with duplicates allowed, and records one foot
 * size for the whole group. getIDs returns the live list, so callers' edits change it.
 */
using System;
using UnityEngine;
using System.Collections;

public class Cluster
{
	private Configuration.Footsize size;
	private ArrayList xmodules = new ArrayList();
	
	public Cluster ()
	{
	}
	
	public void addXModule(string ID)
	{
		xmodules.Add(ID);
	}
	
	public ArrayList getIDs()
	{
		return xmodules;
	}
	
	public bool contains(string ID)
	{
		return xmodules.Contains(ID);
	}
	
	public void setSize(Configuration.Footsize size)
	{
		this.size = size;
	}
	
	public Configuration.Footsize getSize()
	{
		return size;
	}
}
