/*
 * Opens the file browser to load a saved sketch. It first makes sure the XML folder and its
 * .thumbs subfolder exist under Application.dataPath, then loads the chosen file through the
 * scene's FileIO.
 */
using System;
using System.IO;
using UnityEngine;

public class LoadXSketchAction : MenuAction {

	public FileIO fileIO;

	public FileBrowser fileBrowser;

	public LoadXSketchAction() {
		
	}

	public void initialize() {

		fileIO = GameObject.FindObjectOfType<FileIO>();
		
		fileBrowser = fileIO.GetComponent<FileBrowser>();

	}

	public void execute() {

		// The lookups are redone on every click, so a FileIO must exist in the scene at that time.
		initialize ();

		Mouse.disable = true;
		
		string thumbsDir, xSketchesDir;
		
		xSketchesDir = Application.dataPath + Path.AltDirectorySeparatorChar + "XSketchData" + Path.AltDirectorySeparatorChar + "XML";
		
		thumbsDir = Application.dataPath + Path.AltDirectorySeparatorChar + "XSketchData" + Path.AltDirectorySeparatorChar + "XML" + Path.AltDirectorySeparatorChar + ".thumbs";
		
		if (!Directory.Exists(xSketchesDir)) {
			
			Directory.CreateDirectory(xSketchesDir);
			
		}
		if (!Directory.Exists(thumbsDir)) {
			
			Directory.CreateDirectory(thumbsDir);
			
		}

		fileBrowser.ShowLoadBrowser ("Load X-Sketch", LoadCallback, thumbsDir, xSketchesDir, fileBrowser.GetDefaultRect());

	}

	/// <summary>
	/// Mouse input is enabled again whether a file was picked or the browser returned null. The
	/// flow is cleared before the .xml file is loaded.
	/// </summary>
	private void LoadCallback(String filename)
	{
		if(filename != null)
		{
			XSketchUtil.clearFlow();

			fileIO.loadScene(filename + ".xml", false);

		}
		Mouse.disable = false;
	}

}
