using UnityEngine;
using System.Collections;
using System.IO;

public class PrintJob : MonoBehaviour {
	
	static string path;
	
	void PrintJobReady() {
		if (XSketchUtil.printTrigger == false)
			return; 
		StartCoroutine(generateScreenShotAndOpenPrintDialog());
	}
	
	void PrintMaterialsJobReady() {
		if (XSketchUtil.printListOfMaterialsTrigger == false)
			return; 
		StartCoroutine(generateListOfMaterialsAndOpenFile());
	}
	
	// Use this for initialization
	void Awake () {
		path = Application.persistentDataPath;
		InvokeRepeating("PrintJobReady",2,0.3f);
		InvokeRepeating("PrintMaterialsJobReady",2,0.3f);	
	}

	public IEnumerator generateScreenShotAndOpenPrintDialog() {
		yield return new WaitForEndOfFrame();
		
		// Create a texture the size of the screen, RGB24 format
        int width = Screen.width;
        int height = Screen.height;
		Texture2D tex = new Texture2D( width, height, TextureFormat.RGB24, false );
		
		// Read screen contents into the texture
		tex.ReadPixels( new Rect(0, 0, width, height), 0, 0 );
		tex.Apply();

		// Encode texture into PNG
		byte[] bytes = tex.EncodeToPNG();
		Destroy( tex );

		FileStream fs = new FileStream(path+Path.DirectorySeparatorChar+"screenshot.png",FileMode.Create);
		BinaryWriter w = new BinaryWriter(fs);
		w.Write(bytes);
		w.Close();
		fs.Close();

		if(!File.Exists(path+Path.DirectorySeparatorChar+"unityPrint.html")){
			fs = new FileStream(path+Path.DirectorySeparatorChar+"unityPrint.html",FileMode.Create);
			w = new BinaryWriter(fs);
			w.Write(("<html><body onLoad=\"window.print()\"><img src=\"file:"+Path.DirectorySeparatorChar+Path.DirectorySeparatorChar+Path.DirectorySeparatorChar+path+Path.DirectorySeparatorChar+"screenshot.png\"/></body></html>").ToCharArray());
			w.Close();
			fs.Close();
		}
		// open the file with the standard browser
		#if UNITY_IPHONE
		
		#else
		Application.OpenURL("file:"+Path.DirectorySeparatorChar+Path.DirectorySeparatorChar+Path.DirectorySeparatorChar+path+Path.DirectorySeparatorChar+"unityPrint.html");
		#endif
		
		// Don't allow multiple clicks. Otherwise it launches sometimes 2 browsers :-)
		ListOfMaterials.disable = false;
		XSketchUtil.printTrigger = false;
		CreateXModuleInstance.disableMenu = false;
	}
	
	public IEnumerator generateListOfMaterialsAndOpenFile() {
		yield return new WaitForEndOfFrame();
		
		string listOfMaterialsAsString =
		ListOfMaterials.getSystemType() + "\n\n" + ListOfMaterials.convertModelIntoText();
		
		// create file
		string fileName = path + Path.DirectorySeparatorChar + "ListOfMaterials_" + Configuration.SKETCH_TITLE;
		fileName += ".txt";
		FileStream fs = new FileStream(fileName,FileMode.Create);
		
		// tranform string to bytes
        char[] chars = listOfMaterialsAsString.ToCharArray();

        // write bytes into file
		//win: newLine = "\r\n"
        BinaryWriter w = new BinaryWriter(fs);
        for (int i = 0; i < chars.Length; i++)
        {
			if(chars[i] == '\n'){
                w.Write('\r');
				w.Write(chars[i]);
			}else{
				w.Write(chars[i]);
			}
        }
		
		// close file
		w.Close();
		fs.Close();
		
		// open the file
		#if UNITY_IPHONE
		
		#else
		Application.OpenURL("file:"+Path.DirectorySeparatorChar+Path.DirectorySeparatorChar+Path.DirectorySeparatorChar+fileName);
		#endif
		
		XSketchUtil.printListOfMaterialsTrigger = false;
		CreateXModuleInstance.disableMenu = false;
	}
}
