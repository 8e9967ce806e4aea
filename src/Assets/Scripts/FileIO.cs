/*
 * Saves the current sketch to an XML file and rebuilds a sketch from one. saveScene first copies
 * the modules' canvas images into the XSketchData/XML/Pictures folder. It then writes the
 * StartupWizard settings, one XModule element per module and the accessories, keeping only image
 * file names. loadScene streams the file and collects each module's values in locals until the
 * XModule end tag turns them into an XModuleConfiguration; each accessory is instantiated at its
 * own end tag. Existing modules are cleared and the collected configurations created only after
 * the whole file is read, while canvas images reach GlobalAbstraction through coroutines after
 * loadScene returns.
 */
using UnityEngine;
using System.IO;
using System.Xml;
using System.Text;
using System.Collections;
using System.Collections.Generic;

public class FileIO : MonoBehaviour {

    /// <summary>
    /// Element names shared by saveScene and loadScene; a file reads back only if both sides use
    /// the same string, so renaming one breaks files written with the old name.
    /// </summary>
    private static string SKETCH_TITLE = "Title";
    private static string LENGTH_SLIDER_VALUE = "LengthSliderValue";
    private static string WIDTH_SLIDER_VALUE = "WidthSliderValue";
    private static string MAX_LENGTH_SLIDER_VALUE = "MaxLengthSliderValue";
    private static string TOGGLE_10x10 = "Toggle10x10";
    private static string TOGGLE_15x15 = "Toggle15x15";
    private static string TOGGLE_20x20 = "Toggle20x20";
    private static string TOGGLE_25x25 = "Toggle25x25";
    /// <summary>
    /// Metric and US are written and read as two separate booleans; nothing here keeps them
    /// mutually exclusive.
    /// </summary>
    private static string MEASUREMENT_UNIT_METRIC = "Metric";
    private static string MEASUREMENT_UNIT_US = "US";

    /// <summary>
    /// Canvas elements hold only the image's file name; loadScene resolves it against the XML or
    /// Templates Pictures folder.
    /// </summary>
    private static string CANVAS_FRONT = "CanvasFrontImagePath";
    private static string CANVAS_BACK = "CanvasBackImagePath";

    private static string CONNECTORS = "Connectors";

    /// <summary>
    /// Each segment tag is written once per saved connector, so a module can hold several elements
    /// with the same name, which are read back in file order.
    /// </summary>
    private static string BOTTOM_SEGMENT_CONNECTORS = "BottomSegmentConnectors";
    private static string TOP_SEGMENT_CONNECTORS = "TopSegmentConnectors";
    private static string RIGHT_SEGMENT_CONNECTORS = "RightSegmentConnectors";
    private static string LEFT_SEGMENT_CONNECTORS = "LeftSegmentConnectors";
    private static string COLUMN1_SEGMENT_CONNECTORS = "Column1SegmentConnectors";
    private static string COLUMN2_SEGMENT_CONNECTORS = "Column2SegmentConnectors";

    /// <summary>
    /// Writes the scene to filename plus ".xml", overwriting any existing file of that name. Images
    /// are copied first so every file name written below exists in the Pictures folder loadScene
    /// reads from; if copying throws, no XML is written.
    /// </summary>
    public void saveScene(string filename) {
        copyImagesIntoSaveDirectory();

        // Need to use this to print utf-8 characters
        using XmlTextWriter xmlWriter = new XmlTextWriter(filename + ".xml", System.Text.Encoding.UTF8);
        xmlWriter.WriteStartDocument();
        xmlWriter.WriteComment("X-Sketch File Format");
        xmlWriter.WriteStartElement("Scene");

        // Settings go out through ToString: booleans as "True"/"False", which bool.Parse accepts
        // on load, and floats in the current culture's format, which float.Parse reads back under
        // the same culture.
        XMLUtils.writeElement(xmlWriter, SKETCH_TITLE, StartupWizard.sketch_title);
        XMLUtils.writeElement(xmlWriter, LENGTH_SLIDER_VALUE, StartupWizard.getLengthSliderValue().ToString());
        XMLUtils.writeElement(xmlWriter, WIDTH_SLIDER_VALUE, StartupWizard.getWidthSliderValue().ToString());
        XMLUtils.writeElement(xmlWriter, MAX_LENGTH_SLIDER_VALUE, StartupWizard.getMaxLengthSliderValue().ToString());
        XMLUtils.writeElement(xmlWriter, TOGGLE_10x10, StartupWizard.toggle10x10.ToString());
        XMLUtils.writeElement(xmlWriter, TOGGLE_15x15, StartupWizard.toggle15x15.ToString());
        XMLUtils.writeElement(xmlWriter, TOGGLE_20x20, StartupWizard.toggle20x20.ToString());
        XMLUtils.writeElement(xmlWriter, TOGGLE_25x25, StartupWizard.toggle25x25.ToString());
        XMLUtils.writeElement(xmlWriter, MEASUREMENT_UNIT_METRIC, StartupWizard.metric.ToString());
        XMLUtils.writeElement(xmlWriter, MEASUREMENT_UNIT_US, StartupWizard.us.ToString());

        // One XModule element per module, in the order getAllXModules returns them; loadScene
        // passes the rebuilt configurations to createXModules in that same order.
        XModule[] xmodules = GlobalAbstraction.instance.getAllXModules();

        for (int i = 0; i < xmodules.Length; i++) {
            xmlWriter.WriteStartElement("XModule");

            xmlWriter.WriteStartElement("ID");
            xmlWriter.WriteValue(xmodules[i].getID());
            xmlWriter.WriteEndElement();
            xmlWriter.WriteStartElement("xmoParentID");
            // A module without a parent gets a single space instead of an empty value; loadScene
            // trims it, so the parent loads as an empty string, not null.
            if (xmodules[i].getXMOParentID() != null) {
                xmlWriter.WriteValue(xmodules[i].getXMOParentID());
            } else {
                xmlWriter.WriteValue(" ");
            }
            xmlWriter.WriteEndElement();

            // Each top child ID becomes its own child element; loadScene appends every element
            // named child to the current module's topChildren list.
            xmlWriter.WriteStartElement("topChildren");
            foreach (string child in xmodules[i].getConfiguration().getTopChildren()) {
                xmlWriter.WriteStartElement("child");
                xmlWriter.WriteValue(child);
                xmlWriter.WriteEndElement();
            }
            xmlWriter.WriteEndElement();

            // always write the has bottom element part.
            xmlWriter.WriteStartElement("hasBottomElement");
            // WriteValue(bool) writes "true" or "false", which bool.Parse accepts regardless of
            // case.
            xmlWriter.WriteValue(xmodules[i].getConfiguration().hasBottomElement());
            xmlWriter.WriteEndElement();

            // always write the has canvas element part.
            xmlWriter.WriteStartElement("hasCanvasElement");
            xmlWriter.WriteValue(xmodules[i].getConfiguration().hasCanvasElement());
            xmlWriter.WriteEndElement();           

            // loadScene reads StartingPoint, WidthPoint and HeightPoint by attribute index 0, 1, 2
            // as x, y, z, so the attributes written here have to keep that order.
            xmodules[i].getObjectCoordinate().writeToXml(xmlWriter);

            // Canvas names are written only when both front and back canvas objects exist, and
            // only as bare file names; copyImagesIntoSaveDirectory has already placed those files
            // in the Pictures folder.
            if (xmodules[i].getCanvasFront() != null && xmodules[i].getCanvasBack() != null) {
                XMLUtils.writeElement(xmlWriter, CANVAS_FRONT, Path.GetFileName(xmodules[i].getConfiguration().getFrontCanvasImagePath()));
                XMLUtils.writeElement(xmlWriter, CANVAS_BACK, Path.GetFileName(xmodules[i].getConfiguration().getBackCanvasImagePath()));
            }

            // The Connectors wrapper is always written, even when every segment is missing or all
            // connectors sit at the origin.
            xmlWriter.WriteStartElement(CONNECTORS);
            //print connectors
            if (xmodules[i].getBottomSegment() != null) {
                // Each connector whose local position is not exactly (0,0,0) becomes one element
                // named for its segment; Vector3.Equals compares components exactly, so
                // (0,0,0.0001) is still written. Skipped connectors leave no placeholder:
                // positions (1,0,0), (0,0,0), (2,0,0) write two elements and load back as a
                // two-entry list.
                for (int j = 0; j < xmodules[i].getBottomSegment().getConnectors().Length; j++) {
                    // only write connector positions for connectors that aren't at the center, because those are dragged around and can screw things up if left in 
                    if (!xmodules[i].getBottomSegment().getConnectors()[j].getElement().transform.localPosition.Equals(Vector3.zero)) {
                        XMLUtils.writeVector3(xmlWriter, xmodules[i].getBottomSegment().getConnectors()[j].getElement().transform.localPosition, BOTTOM_SEGMENT_CONNECTORS);
                    }
                }
            }
            if (xmodules[i].getTopSegment() != null) {
                // Same exact-origin filter for the top, right, left and both column segments
                // below, each under its own tag.
                for (int j = 0; j < xmodules[i].getTopSegment().getConnectors().Length; j++) {
                    // only write connector positions for connectors that aren't at the center, because those are dragged around and can screw things up if left in 
                    if (!xmodules[i].getTopSegment().getConnectors()[j].getElement().transform.localPosition.Equals(Vector3.zero)) {
                        XMLUtils.writeVector3(xmlWriter, xmodules[i].getTopSegment().getConnectors()[j].getElement().transform.localPosition, TOP_SEGMENT_CONNECTORS);
                    }
                }
            }
            if (xmodules[i].getRightSegment() != null) {
                for (int j = 0; j < xmodules[i].getRightSegment().getConnectors().Length; j++) {
                    // only write connector positions for connectors that aren't at the center, because those are dragged around and can screw things up if left in 
                    if (!xmodules[i].getRightSegment().getConnectors()[j].getElement().transform.localPosition.Equals(Vector3.zero)) {
                        XMLUtils.writeVector3(xmlWriter, xmodules[i].getRightSegment().getConnectors()[j].getElement().transform.localPosition, RIGHT_SEGMENT_CONNECTORS);
                    }
                }
            }
            if (xmodules[i].getLeftSegment() != null) {
                for (int j = 0; j < xmodules[i].getLeftSegment().getConnectors().Length; j++) {
                    // only write connector positions for connectors that aren't at the center, because those are dragged around and can screw things up if left in 
                    if (!xmodules[i].getLeftSegment().getConnectors()[j].getElement().transform.localPosition.Equals(Vector3.zero)) {
                        XMLUtils.writeVector3(xmlWriter, xmodules[i].getLeftSegment().getConnectors()[j].getElement().transform.localPosition, LEFT_SEGMENT_CONNECTORS);
                    }
                }
            }
            if (xmodules[i].getColumnSegment1() != null) {
                for (int j = 0; j < xmodules[i].getColumnSegment1().getConnectors().Length; j++) {
                    // only write connector positions for connectors that aren't at the center, because those are dragged around and can screw things up if left in 
                    if (!xmodules[i].getColumnSegment1().getConnectors()[j].getElement().transform.localPosition.Equals(Vector3.zero)) {
                        XMLUtils.writeVector3(xmlWriter, xmodules[i].getColumnSegment1().getConnectors()[j].getElement().transform.localPosition, COLUMN1_SEGMENT_CONNECTORS);
                    }
                }
            }
            if (xmodules[i].getColumnSegment2() != null) {
                for (int j = 0; j < xmodules[i].getColumnSegment2().getConnectors().Length; j++) {
                    // only write connector positions for connectors that aren't at the center, because those are dragged around and can screw things up if left in 
                    if (!xmodules[i].getColumnSegment2().getConnectors()[j].getElement().transform.localPosition.Equals(Vector3.zero)) {
                        XMLUtils.writeVector3(xmlWriter, xmodules[i].getColumnSegment2().getConnectors()[j].getElement().transform.localPosition, COLUMN2_SEGMENT_CONNECTORS);
                    }
                }
            }
            // Closes Connectors, then the XModule element below; loadScene builds the module's
            // configuration when it reaches that end tag.
            xmlWriter.WriteEndElement();


            xmlWriter.WriteEndElement();
        }

        // need to write the accessories
        MultiMap accessories = GlobalAbstraction.instance.getAccessories();
        // Categories are the accessory map's keys; the Accessories element is written only when
        // there is at least one, so scenes without accessories omit it.
        ICollection categories = accessories.GetKeys();

        if (categories != null && categories.Count > 0) {
            xmlWriter.WriteStartElement("Accessories");
            foreach (string key in categories) {
                ArrayList accessoryGameObjects = accessories.GetValues(key);
                foreach (GameObject accessoryGameObject in accessoryGameObjects) {
                    xmlWriter.WriteStartElement("Accessory");

                    // Loaded accessories are named "file|counter", so the part before the first
                    // '|' is the Resources name: "Lamp|4" is saved as "Lamp". A name without '|'
                    // is written whole.
                    XMLUtils.writeElement(xmlWriter, "AccessoryFilename", accessoryGameObject.name.Split('|')[0]);
                    // World position and world rotation as Euler angles; loadScene assigns them
                    // back to transform.position and transform.eulerAngles.
                    XMLUtils.writeVector3(xmlWriter, accessoryGameObject.transform.position, "AccessoryPosition");
                    XMLUtils.writeVector3(xmlWriter, accessoryGameObject.transform.rotation.eulerAngles, "AccessoryRotation");

                    xmlWriter.WriteEndElement();
                }
            }
            xmlWriter.WriteEndElement();
        }

        // Closes the Scene root; Close below flushes the file, and the using declaration disposes
        // the writer again at method end.
        xmlWriter.WriteEndElement();
        xmlWriter.WriteEndDocument();

        xmlWriter.Close();
    }

    /// <summary>
    /// Copies both canvas images of every module into the XML Pictures folder, creating the folder
    /// when absent.
    /// </summary>
    private void copyImagesIntoSaveDirectory() {
        string destinationDir = getXmlImagesPath();
        if (!Directory.Exists(destinationDir)) {
            // Create the image folder if there isn't one present.
            Directory.CreateDirectory(destinationDir);
        }

        // copyFile skips null or empty paths and names already present, so when two images in
        // different folders share a file name, the first one copied is the one kept.
        XModule[] xmodules = GlobalAbstraction.instance.getAllXModules();
        for (int i = 0; i < xmodules.Length; i++) {
            // Doesn't copy anything if the file already exists.

            copyFile(xmodules[i].getConfiguration().getFrontCanvasImagePath(), destinationDir);
            copyFile(xmodules[i].getConfiguration().getBackCanvasImagePath(), destinationDir);
        }
    }

    /// <summary>
    /// Absolute folder built with '/' separators: Application.dataPath +
    /// "/XSketchData/XML/Pictures".
    /// </summary>
    public static string getXmlImagesPath() {
        return Application.dataPath + Path.AltDirectorySeparatorChar + "XSketchData" + Path.AltDirectorySeparatorChar +
                "XML" + Path.AltDirectorySeparatorChar + "Pictures";
    }

    public static string getFilePrefix() {
        return "file:" + Path.AltDirectorySeparatorChar + Path.AltDirectorySeparatorChar + Path.AltDirectorySeparatorChar;
    }

    public static string getFullPath(string path) {
        return getFilePrefix() + getXmlImagesPath() + Path.AltDirectorySeparatorChar + path;
    }

    /// <summary>
    /// Copies one file into destinationPath under its own file name. Null or empty sources are
    /// ignored, an existing destination is left as it is, and a missing source makes File.Copy
    /// throw, which stops saveScene before any XML is written.
    /// </summary>
    private void copyFile(string sourceFileNamePath, string destinationPath) {
        if (string.IsNullOrEmpty(sourceFileNamePath)) return;
        string fileName = Path.GetFileName(sourceFileNamePath);
        string fullPath = destinationPath + Path.AltDirectorySeparatorChar + fileName;
        if (!File.Exists(fullPath)) {
            File.Copy(sourceFileNamePath, fullPath, true);
        }
    }

    /// <summary>
    /// Reads &lt;tag&gt;text&lt;/tag&gt; at the current position: ReadStartElement throws
    /// XmlException unless the current element is named tag, ReadEndElement expects the end tag
    /// right after the text, and the result is trimmed.
    /// </summary>
    private string getString(XmlTextReader reader, string tag) {
        reader.ReadStartElement(tag);
        string result = reader.ReadString();
        reader.ReadEndElement();
        return result.Trim();
    }


    /// <summary>
    /// Rebuilds the scene from an XML file written by saveScene. template selects the image folder:
    /// XSketchData/Templates/Pictures when true, XSketchData/XML/Pictures otherwise. Nothing but
    /// accessories is created until the whole file has been read.
    /// </summary>
    public void loadScene(string fileName, bool template) {
        using XmlTextReader reader = new XmlTextReader(fileName);
        // With no resolver, external DTDs and entities referenced by the file are not fetched.
        reader.XmlResolver = null;

        // Finished module configurations, kept in file order and created together after the read
        // loop.
        ArrayList configurations = new ArrayList();
        // Per-module values, filled as elements arrive and reset at each XModule end tag; the
        // flags default to true when a module omits them.
        string xmoParentID = null, id = null;
        bool hasBottomElement = true;
        bool hasCanvasElement = true;
        Vector3 startingPoint = Vector3.zero, widthPoint = Vector3.zero, heightPoint = Vector3.zero;
        string frontCanvasImagePath = null, backCanvasImagePath = null;

        // Accessory data written when scene was saved
        string accessoryFilename = string.Empty;
        // Accessory values are not reset between accessories; each saved Accessory writes all
        // three, so each one overwrites the previous one's values.
        Vector3 accessoryPosition = Vector3.zero;
        Vector3 accessoryRotation = Vector3.zero;

        // Connector lists are cleared after each module because ToArray copies them; topChildren
        // is instead replaced with a new list, so the list handed to the previous configuration is
        // not emptied.
        ArrayList topChildren = new ArrayList();
        ArrayList bottomConnectors = new ArrayList();
        ArrayList topConnectors = new ArrayList();
        ArrayList rightConnectors = new ArrayList();
        ArrayList leftConnectors = new ArrayList();
        ArrayList column1Connectors = new ArrayList();
        ArrayList column2Connectors = new ArrayList();

        // Size toggles are cleared before reading so a file lacking one leaves it off; title,
        // sliders, metric and us keep their current values when absent.
        StartupWizard.toggle10x10 = false;
        StartupWizard.toggle15x15 = false;
        StartupWizard.toggle20x20 = false;
        StartupWizard.toggle25x25 = false;

        // Elements are matched by name alone, whatever their nesting, so any value read applies to
        // whichever XModule or Accessory end tag comes next.
        while (reader.Read()) {
            switch (reader.NodeType) {
                case XmlNodeType.Element:
                    if (reader.Name.Equals(SKETCH_TITLE)) {
                        // The title is stored untrimmed, unlike ID and xmoParentID.
                        StartupWizard.sketch_title = reader.ReadString();
                    } else if (reader.Name.Equals(LENGTH_SLIDER_VALUE)) {
                        // float.Parse throws on unreadable text; the exception ends loadScene with
                        // the settings read so far already applied and no modules rebuilt.
                        StartupWizard.setLengthSliderValue(float.Parse(reader.ReadString()));
                    } else if (reader.Name.Equals(WIDTH_SLIDER_VALUE)) {
                        StartupWizard.setWidthSliderValue(float.Parse(reader.ReadString()));
                    } else if (reader.Name.Equals(MAX_LENGTH_SLIDER_VALUE)) {
                        StartupWizard.setMaxLengthSliderValue(float.Parse(reader.ReadString()));
                    } else if (reader.Name.Equals(TOGGLE_10x10)) {
                        StartupWizard.toggle10x10 = bool.Parse(reader.ReadString());
                    } else if (reader.Name.Equals(TOGGLE_15x15)) {
                        StartupWizard.toggle15x15 = bool.Parse(reader.ReadString());
                    } else if (reader.Name.Equals(TOGGLE_20x20)) {
                        StartupWizard.toggle20x20 = bool.Parse(reader.ReadString());
                    } else if (reader.Name.Equals(TOGGLE_25x25)) {
                        StartupWizard.toggle25x25 = bool.Parse(reader.ReadString());
                    } else if (reader.Name.Equals(MEASUREMENT_UNIT_METRIC)) {
                        StartupWizard.metric = bool.Parse(reader.ReadString());
                    } else if (reader.Name.Equals(MEASUREMENT_UNIT_US)) {
                        StartupWizard.us = bool.Parse(reader.ReadString());
                    } else if (reader.Name.Equals("ID")) {
                        id = reader.ReadString().Trim();
                    } else if (reader.Name.Equals("xmoParentID")) {
                        // A parentless module was saved as " ", so after Trim it loads as an empty
                        // string, not null.
                        xmoParentID = reader.ReadString().Trim();
                    } else if (reader.Name.Equals("hasBottomElement")) {
                        // bool.Parse accepts "true"/"false" in any case and throws on other text.
                        hasBottomElement = bool.Parse(reader.ReadString());
                    } else if (reader.Name.Equals("hasCanvasElement")) {     
                        hasCanvasElement = bool.Parse(reader.ReadString());
                    } else if (reader.Name.Equals("ObjectCoordinate")) {
                        // Do nothing, just catching it so other else doesn't get called.
                    } else if (reader.Name.Equals("StartingPoint")) {
                        // Coordinates are read by attribute index, taken as x, y, z in that order;
                        // XmlConvert.ToSingle is culture-invariant, unlike the float.Parse used
                        // for slider values.
                        float x = XmlConvert.ToSingle(reader.GetAttribute(0));
                        float y = XmlConvert.ToSingle(reader.GetAttribute(1));
                        float z = XmlConvert.ToSingle(reader.GetAttribute(2));
                        startingPoint = new Vector3(x, y, z);
                    } else if (reader.Name.Equals("WidthPoint")) {
                        float x = XmlConvert.ToSingle(reader.GetAttribute(0));
                        float y = XmlConvert.ToSingle(reader.GetAttribute(1));
                        float z = XmlConvert.ToSingle(reader.GetAttribute(2));
                        widthPoint = new Vector3(x, y, z);
                    } else if (reader.Name.Equals("HeightPoint")) {
                        float x = XmlConvert.ToSingle(reader.GetAttribute(0));
                        float y = XmlConvert.ToSingle(reader.GetAttribute(1));
                        float z = XmlConvert.ToSingle(reader.GetAttribute(2));
                        heightPoint = new Vector3(x, y, z);
                    } else if (reader.Name.Equals(CANVAS_FRONT)) {
                        // Kept as stored, normally a bare file name; turned into a URL at the
                        // XModule end tag.
                        frontCanvasImagePath = reader.ReadString();
                    } else if (reader.Name.Equals(CANVAS_BACK)) {
                        backCanvasImagePath = reader.ReadString();
                    } else if (reader.Name.Equals("Accessories")) {
                        // Do nothing
                    } else if (reader.Name.Equals("Accessory")) {
                        // Do nothing
                    } else if (reader.Name.Equals("AccessoryFilename")) {
                        accessoryFilename = reader.ReadString();
                    } else if (reader.Name.Equals("AccessoryPosition")) {
                        // Same index-based x, y, z reading as the coordinate points.
                        float x = XmlConvert.ToSingle(reader.GetAttribute(0));
                        float y = XmlConvert.ToSingle(reader.GetAttribute(1));
                        float z = XmlConvert.ToSingle(reader.GetAttribute(2));
                        accessoryPosition = new Vector3(x, y, z);
                    } else if (reader.Name.Equals("AccessoryRotation")) {
                        float x = XmlConvert.ToSingle(reader.GetAttribute(0));
                        float y = XmlConvert.ToSingle(reader.GetAttribute(1));
                        float z = XmlConvert.ToSingle(reader.GetAttribute(2));
                        accessoryRotation = new Vector3(x, y, z);
                    } else if (reader.Name.Equals(BOTTOM_SEGMENT_CONNECTORS)) {
                        // Each connector element appends, so repeated elements rebuild the
                        // segment's list in file order.
                        float x = XmlConvert.ToSingle(reader.GetAttribute(0));
                        float y = XmlConvert.ToSingle(reader.GetAttribute(1));
                        float z = XmlConvert.ToSingle(reader.GetAttribute(2));
                        bottomConnectors.Add(new Vector3(x, y, z));
                    } else if (reader.Name.Equals(TOP_SEGMENT_CONNECTORS)) {
                        float x = XmlConvert.ToSingle(reader.GetAttribute(0));
                        float y = XmlConvert.ToSingle(reader.GetAttribute(1));
                        float z = XmlConvert.ToSingle(reader.GetAttribute(2));
                        topConnectors.Add(new Vector3(x, y, z));
                    } else if (reader.Name.Equals(RIGHT_SEGMENT_CONNECTORS)) {
                        float x = XmlConvert.ToSingle(reader.GetAttribute(0));
                        float y = XmlConvert.ToSingle(reader.GetAttribute(1));
                        float z = XmlConvert.ToSingle(reader.GetAttribute(2));
                        rightConnectors.Add(new Vector3(x, y, z));
                    } else if (reader.Name.Equals(LEFT_SEGMENT_CONNECTORS)) {
                        float x = XmlConvert.ToSingle(reader.GetAttribute(0));
                        float y = XmlConvert.ToSingle(reader.GetAttribute(1));
                        float z = XmlConvert.ToSingle(reader.GetAttribute(2));
                        leftConnectors.Add(new Vector3(x, y, z));
                    } else if (reader.Name.Equals(COLUMN1_SEGMENT_CONNECTORS)) {
                        float x = XmlConvert.ToSingle(reader.GetAttribute(0));
                        float y = XmlConvert.ToSingle(reader.GetAttribute(1));
                        float z = XmlConvert.ToSingle(reader.GetAttribute(2));
                        column1Connectors.Add(new Vector3(x, y, z));
                    } else if (reader.Name.Equals(COLUMN2_SEGMENT_CONNECTORS)) {
                        float x = XmlConvert.ToSingle(reader.GetAttribute(0));
                        float y = XmlConvert.ToSingle(reader.GetAttribute(1));
                        float z = XmlConvert.ToSingle(reader.GetAttribute(2));
                        column2Connectors.Add(new Vector3(x, y, z));
                    } else if (reader.Name.Equals("Children")) {
                        // Do nothing.
                    } else if (reader.Name.Equals("child")) {
                        // Every element named child is appended, untrimmed, to the current
                        // module's list.
                        topChildren.Add(reader.ReadString());
                    }
                    break;
                case XmlNodeType.EndElement:
                    // The module's configuration is assembled here, so all of its elements must
                    // come before this end tag.
                    if (reader.Name.Equals("XModule")) {
                        // Create x module configuration and add to array.
                        ObjectCoordinate coor = new ObjectCoordinate(startingPoint, widthPoint, heightPoint);

                        string FileFolderPath = FileIO.getFilePrefix() + Application.dataPath + Path.AltDirectorySeparatorChar + "XSketchData" + Path.AltDirectorySeparatorChar +
                            "Templates" + Path.AltDirectorySeparatorChar + "Pictures" + Path.AltDirectorySeparatorChar;
                        // A null or empty name skips the fetch; templates strip any folder from
                        // the name, while saved scenes use the name as stored under the XML
                        // Pictures folder.
                        if (frontCanvasImagePath != null && !string.Empty.Equals(frontCanvasImagePath)) {
                            string path;
                            if (template) {
                                path = FileFolderPath + Path.GetFileName(frontCanvasImagePath);
                            } else {
                                path = getFullPath(frontCanvasImagePath);
                            }
                            // The texture is registered under the stored name, the same string the
                            // configuration receives below, and arrives only after loadScene has
                            // returned.
                            StartCoroutine(fetch(path, frontCanvasImagePath));
                        }
                        if (backCanvasImagePath != null && !string.Empty.Equals(backCanvasImagePath)) {
                            string path;
                            if (template) {
                                path = FileFolderPath + Path.GetFileName(backCanvasImagePath);
                            } else {
                                path = getFullPath(backCanvasImagePath);
                            }
                            StartCoroutine(fetch(path, backCanvasImagePath));
                        }

                        // Each value here comes from the most recent matching element read before
                        // this end tag.
                        XModuleConfiguration config = new XModuleConfiguration(coor, id, xmoParentID, frontCanvasImagePath, backCanvasImagePath);
                        config.setHasBottomElement(hasBottomElement);
                        config.setHasCanvasElement(hasCanvasElement);
                        config.setTopChildren(topChildren);

                        // Positions are set only for segments that had saved connectors;
                        // ToArray(typeof(Vector3)) copies each list into a typed array, and an
                        // empty list leaves that segment's positions unset on the configuration.
                        if (bottomConnectors.Count > 0) {
                            config.setBottomConnectorPositions((Vector3[])bottomConnectors.ToArray(typeof(Vector3)));
                        }
                        if (topConnectors.Count > 0) {
                            config.setTopConnectorPositions((Vector3[])topConnectors.ToArray(typeof(Vector3)));
                        }
                        if (rightConnectors.Count > 0) {
                            config.setRightConnectorPositions((Vector3[])rightConnectors.ToArray(typeof(Vector3)));
                        }
                        if (leftConnectors.Count > 0) {
                            config.setLeftConnectorPositions((Vector3[])leftConnectors.ToArray(typeof(Vector3)));
                        }
                        if (column1Connectors.Count > 0) {
                            config.setColumn1ConnectorPositions((Vector3[])column1Connectors.ToArray(typeof(Vector3)));
                        }
                        if (column2Connectors.Count > 0) {
                            config.setColumn2ConnectorPositions((Vector3[])column2Connectors.ToArray(typeof(Vector3)));
                        }

                        configurations.Add(config);

                        // Reset for the next module. hasCanvasElement is not reset here, but
                        // saveScene writes it for every module, so each one overwrites it.
                        xmoParentID = null;
                        id = null;
                        hasBottomElement = true;
                        startingPoint = Vector3.zero;
                        widthPoint = Vector3.zero;
                        heightPoint = Vector3.zero;
                        frontCanvasImagePath = null;
                        backCanvasImagePath = null;
                        bottomConnectors.Clear();
                        topConnectors.Clear();
                        rightConnectors.Clear();
                        leftConnectors.Clear();
                        column1Connectors.Clear();
                        column2Connectors.Clear();
                        topChildren = new ArrayList();
                    } else if (reader.Name.Equals("Accessory")) {
                        // Load the saved accessory 
                        GameObject objPrefab = (GameObject)Resources.Load("Accessories/" + accessoryFilename);
                        // The prefab comes from Resources/Accessories/<name>; a name with no
                        // prefab makes Resources.Load return null and Instantiate throw.
                        GameObject accessory = Instantiate(objPrefab);
                        
                        // The counter is used, then incremented, so names stay unique: with the
                        // counter at 4, "Lamp" becomes "Lamp|4" and the counter 5. saveScene
                        // splits at '|' to recover "Lamp".
                        accessory.name = accessoryFilename + "|" + (GlobalAbstraction.accessoriesCounter++).ToString();
                        // Collider and navigation script are added at load time rather than taken
                        // from the prefab.
                        accessory.AddComponent<BoxCollider>();
                        accessory.AddComponent<AccessoryNavigationScript>();

                        // Make Scaling Consistent
                        accessory.transform.localScale = new Vector3(0.1f, 0.1f, 0.1f);

                        // Position and rotation are the world values saveScene wrote.
                        accessory.transform.position = accessoryPosition;
                        accessory.transform.eulerAngles = accessoryRotation;
                        // Registered with its file name as category, one of the keys saveScene
                        // iterates when writing Accessories.
                        GlobalAbstraction.instance.addAccessory(accessory, accessoryFilename);
                    }
                    break;
                // Significant whitespace and every node type not listed above are ignored.
                case XmlNodeType.SignificantWhitespace:
                    break;
            }
        }
        reader.Close();

        // Applied only after the whole file is read: Configuration.setup runs, existing modules
        // and the cluster map are cleared, then modules are created in file order. Nothing in
        // loadScene removes existing accessories, so the loaded ones are added alongside them.
        Configuration.setup();
        GlobalAbstraction.instance.clearAllXModules();
        GlobalAbstraction.instance.resetXModuleClusterMap();
        XSketchUtil.createXModules((XModuleConfiguration[])configurations.ToArray(typeof(XModuleConfiguration)));
    }

    /// <summary>
    /// Requests a file URL with WWW; yield return suspends until the request finishes, then the
    /// texture is registered under filename.
    /// </summary>
    private IEnumerator fetch(string path, string filename) {
        WWW www = new WWW(path);
        yield return www;
        GlobalAbstraction.instance.addLoadedImage(www.texture, filename);
    }
}
