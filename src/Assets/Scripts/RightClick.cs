/*
 * Handles right clicks in sketch mode, but only in the Windows or macOS editor or player. A ray
 * from the first camera through the cursor picks the action. Hitting a canvas piece opens a file
 * browser to choose its image. Hitting a top piece flips both the canvas and the bottom of the
 * owning `XModule`, then updates the flow. The file choice spans several calls: `Update` sets
 * `selectFile`, `OnGUI` opens the browser once, and `FileBrowserCallback` either applies the
 * chosen path through `OpenFile` or clears it through `CancelFile`. `Mouse.disable` stays true
 * from the canvas hit until one of those two finishes.
 */
using System.Collections;
using UnityEngine;

public class RightClick : MonoBehaviour {

	public FileBrowser fileBrowser;
	private bool selectFile = false;
	private string lastSelectedPath;
	private Transform selectedTransform;

	public enum Semaphore {AVAILABLE, NOT_AVAILABLE}
	/// <summary>
	/// Static, so it is shared by all `RightClick` instances. It is marked `NOT_AVAILABLE` while a
	/// press is handled and set back at the end of the same block.
	/// </summary>
	public static Semaphore rightClickStatus = RightClick.Semaphore.AVAILABLE;

	private void Update() {
	    if (Application.platform != RuntimePlatform.WindowsEditor && 
		    Application.platform != RuntimePlatform.WindowsPlayer &&
		    Application.platform != RuntimePlatform.OSXEditor &&
		    Application.platform != RuntimePlatform.OSXPlayer)
        	return;

        if (!GlobalAbstraction.instance.isSketchMode()) {
			return;
		}

		if(rightClickStatus == Semaphore.NOT_AVAILABLE) return;

        if(Input.GetMouseButtonDown(Configuration.RIGHT_MOUSE_BUTTON))
        {
			rightClickStatus = Semaphore.NOT_AVAILABLE;
			Ray ray = (Camera.allCameras[0]).ScreenPointToRay(new Vector3(Input.mousePosition.x, Input.mousePosition.y, 0)); // need the screen depth
			RaycastHit hit;
               		
            if (Physics.Raycast (ray, out hit)) {
				if(hit.transform.name != null && hit.transform.name.Equals(XModule.CANVAS_CONST)) {
					selectedTransform = hit.transform;
					Mouse.disable = true; // Don't read right/left click event
					selectFile = true;
				} else if (hit.transform.name != null && hit.transform.name.Equals(XModule.TOP_CONST)) {
					// The top piece's parent name is the id used to look up its `XModule`. Each
					// right click on the top flips the canvas and the bottom independently.
					XModule xmodule = GlobalAbstraction.instance.getObjectFromModel(hit.transform.parent.name);
					if(xmodule.getConfiguration().hasCanvasElement()) {
						xmodule.removeCanvas();
					} else {
						xmodule.addCanvas();	
					}
					
					if(xmodule.getConfiguration().hasBottomElement()) {
						xmodule.removeBottom();
					} else {
						xmodule.addBottom();
					}
						
					XSketchUtil.updateFlow();
				}
		   	}

			rightClickStatus = Semaphore.AVAILABLE;
        }
	}	

	protected void OnGUI()
	{
		if(selectFile) {
			Mouse.disable = true;
			// The browser opens in the last directory used, or in `Application.dataPath` the first
			// time. Clearing `selectFile` right after ensures it is opened only once per canvas
			// hit.
			fileBrowser.HACKBrowser("Select picture", new FileBrowser.FinishedCallback(FileBrowserCallback), (lastSelectedPath == null) ? Application.dataPath : lastSelectedPath, fileBrowser.GetDefaultRect(), "OK");
			selectFile = false;
		}
	}

    void FileBrowserCallback(string filename)
    {
        if (filename == null)
        {
			CancelFile();
        }
        else
        {
            OpenFile(filename);
        }

		// The directory is remembered even when the dialog is cancelled.
		lastSelectedPath = fileBrowser.currentDirectory;
    }

    protected void OpenFile(string pathToFile)
    {	
		// Cached textures are applied at once. Otherwise the coroutine loads the file and caches
		// it, while the path is stored in the configuration below before the texture arrives.
		if(GlobalAbstraction.instance.hasImage(pathToFile)) {
			selectedTransform.GetComponent<Renderer>().material.mainTexture = GlobalAbstraction.instance.getImage(pathToFile);
			selectedTransform.GetComponent<Renderer>().material.color = Configuration.BACKGROUND_COLOR;
		} else {
			StartCoroutine(fetch(pathToFile));
		}

		// Front or back is decided by comparing transforms with the selected one. If neither
		// matches, no path is stored.
		XModule xmodule = GlobalAbstraction.instance.getObjectFromModel(selectedTransform.parent.name);
		if(xmodule.getCanvasFront().getElement().transform.Equals(selectedTransform)) {
			xmodule.getConfiguration().setFrontCanvasImagePath(pathToFile);
		} else if (xmodule.getCanvasBack().getElement().transform.Equals(selectedTransform)) {
			xmodule.getConfiguration().setBackCanvasImagePath(pathToFile);
		}

		// END
		Mouse.disable = false;
    }

	private IEnumerator fetch(string pathToFile) {
		// Copied into a local, so a later canvas selection during loading does not redirect this
		// texture.
		Transform canvas = selectedTransform;
		// The path is turned into a loadable URL by prefixing `FileIO.getFilePrefix()`.
		WWW www = new WWW(FileIO.getFilePrefix() + pathToFile);
		yield return www;
		GlobalAbstraction.instance.addLoadedImage(www.texture, pathToFile);
		canvas.GetComponent<Renderer>().material.mainTexture = www.texture;
		canvas.GetComponent<Renderer>().material.color = Configuration.BACKGROUND_COLOR;
	}
	
	protected void CancelFile()
	{
		// reset configuration for xmodule to null
		XModule xmodule = GlobalAbstraction.instance.getObjectFromModel(selectedTransform.parent.name);
		// Undoing a cancelled pick clears the stored path for whichever side matches. It also
		// removes the texture and restores the canvas colour.
		if(xmodule.getCanvasFront().getElement().transform.Equals(selectedTransform)) {
			xmodule.getConfiguration().setFrontCanvasImagePath(null);
		} else if (xmodule.getCanvasBack().getElement().transform.Equals(selectedTransform)) {
			xmodule.getConfiguration().setBackCanvasImagePath(null);
		}

		// hide material
		selectedTransform.GetComponent<Renderer>().material.mainTexture = null;
		selectedTransform.GetComponent<Renderer>().material.color = Configuration.CANVAS_COLOR;

		// END
		Mouse.disable = false;
	}
}
