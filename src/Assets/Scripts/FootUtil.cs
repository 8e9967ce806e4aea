using UnityEngine;
using System.Collections;

public class FootUtil
{
	private static HashSet alreadyHandledXModule=new HashSet();
	public static void IdentifyAndSetFeetOnXModules(Hashtable columns)
	{
		ArrayList newList=new ArrayList();
		foreach(DictionaryEntry entry in columns)
		{
			ArrayList temp=(ArrayList)entry.Value;
			foreach(FloorCoordinate first in temp)
			{
				foreach(FloorCoordinate second in temp)
				{
					newList.Add(new CollissionPair(GlobalAbstraction.instance.getObjectFromModel(first.getXmoduleId()), GlobalAbstraction.instance.getObjectFromModel(second.getXmoduleId())));	
				}
			}
		}
		CollissionPair[] pairs=(CollissionPair[])newList.ToArray(typeof(CollissionPair));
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
			cluster.setSize(Configuration.Footsize.LARGE);
			XModule previousXmodule=null;
			XModule currentXModule=null;
			foreach(string id in ids)
			{
				previousXmodule=currentXModule;
				currentXModule=GlobalAbstraction.instance.getObjectFromModel(id);
				if(previousXmodule!=null && currentXModule!=null)
				{
					Vector3 xmodule1=previousXmodule.getObjectCoordinate().getWidthPoint()-previousXmodule.getObjectCoordinate().getStartingPoint();
					Vector3 xmodule2=currentXModule.getObjectCoordinate().getWidthPoint()-currentXModule.getObjectCoordinate().getStartingPoint();
					if(Vector3.Dot(xmodule1,xmodule2)==0)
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
				Cube cube1=xmodule.getLowerLeftCube();
				if(cube1!=null)
				{
					Vector3 cubesPosition=cube1.getCube().transform.position;
					if(cubesPosition.y<2)
					{
						if(cube1.hasFoot())
						{
							Object.Destroy(cube1.getFoot().getElement());
						}
						if(cube1.isVisible())
						{
							cube1.setFoot(GraphicUtils.createFoot(cube1.getCube().transform.position,cube1.getCube().transform,"Foot",cluster.getSize()));
						}
					}
				}
				cube1=xmodule.getLowerRightCube();
				if(cube1!=null)
				{
					Vector3 cubesPosition=cube1.getCube().transform.position;
					if(cubesPosition.y<2)
					{
						if(cube1.hasFoot())
						{
							Object.Destroy(cube1.getFoot().getElement());
						}
						if(cube1.isVisible())
						{
							cube1.setFoot(GraphicUtils.createFoot(cube1.getCube().transform.position,cube1.getCube().transform,"Foot",cluster.getSize()));
						}
					}
				}
			}
		}
	}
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
