/*
 * Ties the scene objects of one XModule to the XModuleConfiguration model that holds its ID,
 * parent ID, child list and feature flags. The scene objects are a parent object, four corner
 * cubes, four edge segments, two optional column segments, front and back canvases and 3D text.
 * Identity and coordinate queries are passed to the configuration, so it must not be null. The add
 * and remove methods for the canvas and the bottom change what is shown and then record the new
 * state in the configuration, which keeps view and model in step.
 */
using UnityEngine;

public class XModule
{
    /// <summary>
    /// These are public static fields rather than constants, so code elsewhere can reassign them.
    /// </summary>
    public static string LOWER_RIGHT_CORNER_CONST = "LowerRightCorner";
    public static string UPPER_LEFT_CORNER_CONST = "UpperLeftCorner";
    public static string UPPER_RIGHT_CORNER_CONST = "UpperRightCorner";
    public static string TOP_CONST = "Top";
    public static string LOWER_LEFT_CORNER_CONST = "LowerLeftCorner";
    public static string BOTTOM_CONST = "Bottom";
    public static string LEFT_CONST = "Left";
    public static string RIGHT_CONST = "Right";
    public static string COLUMN_CONST1 = "Column1";
    public static string COLUMN_CONST2 = "Column2";
    public static string CANVAS_CONST = "Canvas";


    /// <summary>
    /// Unity adds "(Clone)" to the names of instantiated objects, so these names match connectors
    /// copied from objects named VerticalConnector and HorizontalConnector.
    /// </summary>
    public static string VERTICAL_CONNECTOR_CONST = "VerticalConnector(Clone)";
    public static string HORIZONTAL_CONNECTOR_CONST = "HorizontalConnector(Clone)";
    
    private GameObject parent;
    
    private Cube lowerLeftCorner;
    private Cube lowerRightCorner;
    private Cube upperLeftCorner;
    private Cube upperRightCorner;

    /// <summary>
    /// Any edge segment may be null; addBottom and removeBottom allow for that with the bottom.
    /// </summary>
    private Segment topSegment;
    private Segment bottomSegment;
    private Segment leftSegment;
    private Segment rightSegment;

	/// <summary>
	/// Columns are not constructor arguments. They stay null until setColumnSegment1 or
	/// setColumnSegment2 is called.
	/// </summary>
	private Segment columnSegment1;
	private Segment columnSegment2;
       
	private Canvas canvasFront;
    private Canvas canvasBack;

    private GameObject textFront;
	private GameObject textBack;

  	/// <summary>
  	/// Stored at construction and only read back; nothing in this class applies it to the scene.
  	/// </summary>
  	private float rotationAngle;
    
	/// <summary>
	/// The model half of the XModule. getID, getXMOParentID, getObjectCoordinate and the child and
	/// flag methods all read or write it.
	/// </summary>
	private XModuleConfiguration configuration;

	/// <summary>
	/// Arguments are stored as given, without checks. The bottom segment comes before the top in
	/// the parameter list, which is the reverse of the field order.
	/// </summary>
	public XModule(GameObject parent, Cube lowerLeftCorner, Cube lowerRightCorner, Cube upperLeftCorner, Cube upperRightCorner, Segment bottomSegment, Segment topSegment, Segment leftSegment, Segment rightSegment, Canvas canvasFront, Canvas canvasBack, GameObject textFront, GameObject textBack, float rotationAngle, XModuleConfiguration configuration)
    {
        this.rotationAngle = rotationAngle;
        this.parent = parent;

        this.lowerLeftCorner = lowerLeftCorner;
        this.lowerRightCorner = lowerRightCorner;
        this.upperLeftCorner = upperLeftCorner;
        this.upperRightCorner = upperRightCorner;
        
        this.topSegment = topSegment;
        this.bottomSegment = bottomSegment;
        this.leftSegment = leftSegment;
        this.rightSegment = rightSegment;
		this.columnSegment1 = null;
		this.columnSegment2 = null;  
        
		this.canvasFront = canvasFront;
        this.canvasBack = canvasBack;

        this.textFront = textFront;
		this.textBack = textBack;
		
		this.configuration = configuration;
    }
    
	
	
	
	// Get methods:
	public ObjectCoordinate getObjectCoordinate()
	{
	    return configuration.getObjectCoordinate();
	}
	
	public string getID()
	{
	    return configuration.getID();
	}
	
	public string getXMOParentID()
	{
	    return configuration.getXMOParentID();
	}
	
	public GameObject getParent()
	{
		return parent;
	}
	
	/// <summary>
	/// Returns the same object as getParent.
	/// </summary>
	public GameObject getRenderingParent()
	{
	   return parent;
	}
	
	public Cube getLowerLeftCube()
	{
		return lowerLeftCorner;
	}
		
	public Cube getLowerRightCube()
	{	 return lowerRightCorner;
	}
	
	public Cube getUpperLeftCube()
	{
		return upperLeftCorner;
	}
	
	public Cube getUpperRightCube()
	{
		return upperRightCorner;
	}
	
	public Segment getTopSegment()
	{
		return topSegment;
	}
		
	public Segment getBottomSegment()
	{	
		return bottomSegment;
	}
	
	public Segment getLeftSegment()
	{
		return leftSegment;
	}
	
	public Segment getRightSegment()
	{
	   return rightSegment;
	}
	
	public Canvas getCanvasFront()
	{
	   return canvasFront;
	}
	
	public void setCanvasFront(Canvas canvasFront)
	{
	   this.canvasFront = canvasFront;
	}
	
	public Canvas getCanvasBack()
	{
	   return canvasBack;
	}
	
	public void setCanvasBack(Canvas canvasBack)
	{
	   this.canvasBack = canvasBack;
	}
	
	public GameObject get3DTextFront()
	{
		return textFront;
	}
	
	public GameObject get3DTextBack()
	{
		return textBack;
	}
	
    public float getRotationAngle()
	{
		return rotationAngle;
	} 
    
	public XModuleConfiguration getConfiguration()
	{
	    return configuration;
    }
    
	
	
	
	// Intelligent module construction methods:
    public void setColumnSegment1(Segment column)
    {
        // The old segment's objects are not destroyed here; clearColumnSegments does that.
        columnSegment1 = column;
    }
    
    public void setColumnSegment2(Segment column)
    {
        columnSegment2 = column;
    }
    
    public Segment getColumnSegment1()
    {
        return columnSegment1;
    }
    
    public Segment getColumnSegment2()
    {
        return columnSegment2;
    }    
    
    public void clearColumnSegments()
    {
        /* Destroys any vertical connector objects contained in the column
         * 
         * This method is essentially a wrapper that destroys all GameObjects contained
         * within the column segments and replaces each existing column with an empty segment
         * 
         * Use this method when resizing the module and need to clear out the column 
         * variables.
         */
        
        if (columnSegment1 != null)
        {
            // A null column stays null. Only existing columns are emptied, and the empty Segment
            // makes later loops over them run zero times.
            columnSegment1.destroyObjects();
            columnSegment1 = new Segment();
        }
        
        if(columnSegment2 != null)
        {
            columnSegment2.destroyObjects();
            columnSegment2 = new Segment();
        }
    }

    /// <summary>
    /// Duplicates are kept, because the configuration appends to an ArrayList without checking.
    /// </summary>
    public void addTopChild(string xmoID)
    {
        configuration.addTopChild(xmoID);
    }

    /// <summary>
    /// Removes only from the top-child list and only the first match. An ID that is not in the list
    /// is ignored.
    /// </summary>
    public void removeChild(string xmoID)
    {
        configuration.removeTopChild(xmoID);
    }

    /// <summary>
    /// Canvases are hidden through setVisible, but the 3D text only has its Renderer switched off.
    /// Each part is skipped when it is null.
    /// </summary>
    public void removeCanvas()
    {
        if (canvasFront != null)
        {
            canvasFront.setVisible(false);
        }
        if (canvasBack != null)
        {
            canvasBack.setVisible(false);
        }
        if (textBack != null)
        {
            textBack.transform.GetComponent<Renderer>().enabled = false;
        }
        if (textFront != null)
        {
			textFront.transform.GetComponent<Renderer>().enabled = false;
		}
		
		// The flag is cleared even when none of the parts exist, so it records the request rather
		// than what was found.
		configuration.setHasCanvasElement(false);
    }

    public void addCanvas()
    {
        if (canvasFront != null)
        {
            canvasFront.setVisible(true);
        }
        if (canvasBack != null)
        {
            canvasBack.setVisible(true);
        }
        if (textBack != null)
        {
            textBack.transform.GetComponent<Renderer>().enabled = true;
        }
        if (textFront != null)
        {
			textFront.transform.GetComponent<Renderer>().enabled = true;
		}

        // As in removeCanvas, the flag is set whether or not any canvas or text part exists.
        configuration.setHasCanvasElement(true);
    }

    /// <summary>
    /// Shows each module, connector and cube of the bottom segment through the element's own
    /// setVisible, rather than through Segment.setVisible.
    /// </summary>
    public void addBottom()
    {
        if (bottomSegment != null)
        {
            for (int i = 0; i < bottomSegment.getNumberOfModules(); ++i)
            {
                bottomSegment.getModules()[i].setVisible(true);
            }
            for (int j = 0; j < bottomSegment.getNumberOfConnectors(); ++j)
            {
                bottomSegment.getConnectors()[j].setVisible(true);
            }
            for (int k = 0; k < bottomSegment.getNumberOfCubes(); ++k)
            {
                bottomSegment.getCubes()[k].setVisible(true);
            }
        }

        // Set to true even when bottomSegment is null.
        configuration.setHasBottomElement(true);
    }

    public void removeBottom()
    {
        if (bottomSegment != null)
        {
            for (int i = 0; i < bottomSegment.getNumberOfModules(); ++i)
            {
                bottomSegment.getModules()[i].setVisible(false);
            }
            for (int j = 0; j < bottomSegment.getNumberOfConnectors(); ++j)
            {
                bottomSegment.getConnectors()[j].setVisible(false);
            }
            for (int k = 0; k < bottomSegment.getNumberOfCubes(); ++k)
            {
                bottomSegment.getCubes()[k].setVisible(false);
            }
        }

        // As in addBottom, the flag changes whether or not a bottom segment exists. The elements
        // are only hidden, not destroyed, so addBottom can show them again.
        configuration.setHasBottomElement(false);
    }
}
