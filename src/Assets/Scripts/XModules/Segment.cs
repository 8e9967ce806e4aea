/*
 * Groups the module, connector and cube elements of one XModule segment so they can be recoloured,
 * shown, hidden or destroyed together, and reports the connectors' local positions. The populated
 * constructor needs at least one module and turns null connector or cube arrays into empty ones,
 * so the loops here can read Length. The empty constructor gives a segment with no elements and a
 * null type.
 */
using UnityEngine;
using System.Collections;

/// <summary>
/// Container object for 3D elements that make up an XMOdule's Top and Bottom segments.
/// </summary>
public class Segment
{
    private Module[] modules;
    private Connector[] connectors;
    private Cube[] cubes;

	/// <summary>
	/// Holds whatever the caller passes; the empty constructor leaves it null.
	/// </summary>
	private string typeOfSegment;

    /// <summary>
    /// An empty segment, as XModule.clearColumnSegments uses. Every loop over it runs zero times
    /// and getTypeOfSegment returns null.
    /// </summary>
    public Segment()
    {
        modules = new Module[] { };
        connectors = new Connector[] { };
        cubes = new Cube[] { };
    }
    
    public Segment(Module[] modules, Connector[] connectors, Cube[] cubes, string typeOfSegment)
    {
        // A segment with no modules is rejected with an exception, while missing connectors or
        // cubes are allowed.
        if (modules == null || modules.Length < 1)
        {
            throw new System.Exception("Invalid Segment. No modules supplied");
        }

        this.modules = modules;
        this.connectors = (connectors != null) ? connectors : new Connector[] { };
        this.cubes = (cubes != null) ? cubes : new Cube[] { };

		this.typeOfSegment = typeOfSegment;
    }

    public Module[] getModules()
    {
        return modules;
    }

    public int getNumberOfModules()
    {
        return modules.Length;
    }

    public Connector[] getConnectors()
    {
        return connectors;
    }

    public int getNumberOfConnectors()
    {
        return connectors.Length;
    }

    public Cube[] getCubes()
    {
        return cubes;
    }

    public int getNumberOfCubes()
    {
        return cubes.Length;
    }

    public void destroyObjects()
    {
        destroyGameObjects(modules);
        destroyGameObjects(connectors);
        destroyGameObjects(cubes);
    }

    /// <summary>
    /// Module, Connector and Cube arrays come in as Element arrays, and null arrays and null
    /// entries are skipped. The arrays still hold the destroyed elements afterwards;
    /// XModule.clearColumnSegments replaces the segment right after calling this.
    /// </summary>
    private void destroyGameObjects(Element[] elements)
    {
        if (elements != null)
        {
            for (int i = 0; i < elements.Length; i++)
            {
                if (elements[i] != null)
                {
                    GameObject.Destroy(elements[i].getElement());   
                }
            }
        }
    }

    /// <summary>
    /// Only modules and cubes are recoloured, so connectors keep their colour. Entries are not
    /// checked for null here.
    /// </summary>
    public void setColor(Color color)
    {
        // modules
        if (modules != null)
        {
            for (int i = 0; i < modules.Length; ++i)
            {
                modules[i].getModule().transform.GetComponent<Renderer>().material.color = color;
            }
        }

        // cubes
        if (cubes != null)
        {
            for (int i = 0; i < cubes.Length; ++i)
            {
                cubes[i].getCube().transform.GetComponent<Renderer>().material.color = color;
            }
        }
    }

    /// <summary>
    /// Switches only each Renderer on or off across all three arrays and leaves the GameObjects
    /// active. Unlike setVisible, it does not go through ElementHelper.
    /// </summary>
    public void enableRenderer(bool enable)
    {
        // modules
        for (int i = 0; i < modules.Length; ++i)
        {
            modules[i].getModule().GetComponent<Renderer>().enabled = enable;
        }

        // connectors
        for (int i = 0; i < connectors.Length; ++i)
        {
            connectors[i].getConnector().GetComponent<Renderer>().enabled = enable;
        }

        // cubes
        for (int i = 0; i < cubes.Length; ++i)
        {
            cubes[i].getCube().GetComponent<Renderer>().enabled = enable;
        }
    }

    public void setVisible(bool visible)
    {
        ElementHelper.setVisible(getModules(), visible);
        ElementHelper.setVisible(getCubes(), visible);
        ElementHelper.setVisible(getConnectors(), visible);
    }

    /// <summary>
    /// Matches by CompareID rather than by reference. An empty module array, which only the empty
    /// constructor allows, gives false.
    /// </summary>
    public bool contains(Module module)
    {
        for (int i = 0; i < modules.Length; ++i)
        {
            if (modules[i].CompareID(module))
            {
                return true;
            }
        }

        return false;
    }

    public Vector3[] getConnectorPositions()
    {
        ArrayList connectorPositions = new ArrayList();

        for (int i = 0; i < connectors.Length; ++i)
        {
            connectorPositions.Add(connectors[i].getElement().transform.localPosition);
        }

        // Returns null rather than an empty array when there are no connectors. Otherwise the
        // positions follow connector order, so two connectors give a two-element array of their
        // local positions.
        return connectorPositions.Count == 0 ? null : (Vector3[])connectorPositions.ToArray(typeof(Vector3));
    }
	
	
	public string getTypeOfSegment()
	{
		return typeOfSegment;
	}
}
