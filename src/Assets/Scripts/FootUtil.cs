/*
 * Groups floor modules into connected clusters and gives their bottom cubes feet. Column
 * coordinates become module pairs, which GlobalAbstraction uses to refresh its cluster map.
 * findNext then walks that map depth-first, sharing the static alreadyHandledXModule set, to
 * collect clusters. Each cluster gets one foot size, and low, visible corner cubes receive new
 * feet of that size.
 */
using UnityEngine;
using System.Collections;

public class FootUtil
{
	/// <summary>
	/// IDs already placed in a cluster; the outer loop skips them so a reached module does not
	/// start a second cluster.
	/// </summary>
	private static HashSet alreadyHandledXModule=new HashSet();
	public static void IdentifyAndSetFeetOnXModules(Hashtable columns)
	{
		ArrayList newList=new ArrayList();
		foreach(DictionaryEntry entry in columns)
		{
			ArrayList coordinates=(ArrayList)entry.Value;
			// Every coordinate in a column is paired with every coordinate in it, itself included,
			// so 3 entries yield 9 pairs.
			foreach(FloorCoordinate first in coordinates)
			{
				foreach(FloorCoordinate second in coordinates)
				{
					newList.Add(new CollissionPair(GlobalAbstraction.instance.getObjectFromModel(first.getXmoduleId()), GlobalAbstraction.instance.getObjectFromModel(second.getXmoduleId())));	
				}
			}
		}
		CollissionPair[] pairs=(CollissionPair[])newList.ToArray(typeof(CollissionPair));
		// The cluster map must be refreshed from these pairs before it is read below.
		GlobalAbstraction.instance.updateXModuleClusterMap(pairs);
		alreadyHandledXModule.clear();
		ArrayList clusterList=new ArrayList();
		Hashtable xModuleClusterMap=GlobalAbstraction.instance.getXModuleClusterMap ();
		XModule[] xmodules=GlobalAbstraction.instance.getAllXModules();
		for(int i=0;i<xmodules.Length;i++)
		{
			if(alreadyHandledXModule.contains(xmodules[i].getID()))
			{
				continue;
			}
			Cluster cluster=new Cluster();
			string xmoduleId=xmodules[i].getID();
			findNext(xModuleClusterMap,xmoduleId,cluster,alreadyHandledXModule);
			clusterList.Add(cluster);
		}

		foreach(Cluster cluster in clusterList)
		{
			ArrayList ids=cluster.getIDs();
			// Clusters start LARGE and drop to SMALL when two consecutive modules have width
			// directions whose dot product is exactly 0, e.g. (1,0,0) and (0,0,1).
			cluster.setSize(Configuration.Footsize.LARGE);
			XModule previousXmodule=null;
			XModule currentXModule=null;
			foreach(string id in ids)
			{
				// previousXmodule lags one step, so the first ID only primes the comparison.
				previousXmodule=currentXModule;
				currentXModule=GlobalAbstraction.instance.getObjectFromModel(id);
				if(previousXmodule!=null && currentXModule!=null)
				{
					Vector3 previousDirection=previousXmodule.getObjectCoordinate().getWidthPoint()-previousXmodule.getObjectCoordinate().getStartingPoint();
					Vector3 currentDirection=currentXModule.getObjectCoordinate().getWidthPoint()-currentXModule.getObjectCoordinate().getStartingPoint();
					if(Vector3.Dot(previousDirection,currentDirection)==0)
					{
						cluster.setSize(Configuration.Footsize.SMALL);
						break;
					}
				}
			}
		}
		
		foreach(Cluster cluster in clusterList)
		{
			ArrayList ids=cluster.getIDs();
			foreach(string id in ids)
			{
				XModule xmodule=GlobalAbstraction.instance.getObjectFromModel(id);
				Cube cube=xmodule.getLowerLeftCube();
				if(cube!=null)
				{
					Vector3 cubesPosition=cube.getCube().transform.position;
					// Only cubes below world height 2 get feet; an existing foot is destroyed
					// first so repeated calls do not stack feet.
					if(cubesPosition.y<2)
					{
						if(cube.hasFoot())
						{
							Object.Destroy(cube.getFoot().getElement());
						}
						if(cube.isVisible())
						{
							cube.setFoot(GraphicUtils.createFoot(cube.getCube().transform.position,cube.getCube().transform,"Foot",cluster.getSize()));
						}
					}
				}
				cube=xmodule.getLowerRightCube();
				if(cube!=null)
				{
					Vector3 cubesPosition=cube.getCube().transform.position;
					if(cubesPosition.y<2)
					{
						if(cube.hasFoot())
						{
							Object.Destroy(cube.getFoot().getElement());
						}
						if(cube.isVisible())
						{
							cube.setFoot(GraphicUtils.createFoot(cube.getCube().transform.position,cube.getCube().transform,"Foot",cluster.getSize()));
						}
					}
				}
			}
		}
	}
	/// <summary>
	/// Adds ID to the cluster and the handled set, then recurses into each mapped neighbour the
	/// cluster lacks; an ID with no map entry ends that branch.
	/// </summary>
	public static void findNext(Hashtable xModuleClusterMap,string ID,Cluster cluster,HashSet alreadyHandledXModule)
	{
		cluster.addXModule(ID);
		alreadyHandledXModule.add(ID);
		if(!xModuleClusterMap.ContainsKey(ID))
		{
			return;
		}
		ArrayList arraylist=(ArrayList)xModuleClusterMap[ID];
		foreach(string id in arraylist)
		{	
			if(cluster.contains(id))
			{
				continue;
			}
			else
			{
				findNext(xModuleClusterMap,id,cluster,alreadyHandledXModule);
			}	
		}
	}	
}
