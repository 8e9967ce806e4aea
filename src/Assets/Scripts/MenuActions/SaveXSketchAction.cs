/*
 * Opens the file browser to save the current sketch into the same XML folder used for loading. It
 * creates that folder and its .thumbs subfolder if they are missing, then saves through FileIO.
 */
using System;
using System.IO;
using UnityEngine;

public class SaveXSketchAction : MenuAction {

	public FileIO fileIO;

	public FileBrowser fileBrowser;

	public SaveXSketchAction() {
		
	}

	public void initialize() {

		fileIO = GameObject.FindObjectOfType<FileIO>();

		fileBrowser = fileIO.GetComponent<FileBrowser>();

	}

	public void execute() {

		// FileIO and its FileBrowser are looked up again on each click.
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

		Mouse.disable = true;
		
		fileBrowser.ShowSaveBrowser("Save X-Sketch", SaveCallback, thumbsDir, xSketchesDir, fileBrowser.GetDefaultRect(), null);

	}

	/// <summary>
	/// The name goes to saveScene without an added .xml. A null name saves nothing, and Mouse is
	/// enabled again either way.
	/// </summary>
	private void SaveCallback(String filename)
	{
		if(filename != null)
		{
			fileIO.saveScene(filename);
		}
		Mouse.disable = false;
	}

}
