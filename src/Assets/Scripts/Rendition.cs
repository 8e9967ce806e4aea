/*
 * Switches the scene between the sketch view and a rendered view. RenderSceneWithRealXModules
 * replaces every visible cube, foot, module and connector of each XModule with an instantiated
 * product prefab picked by the StartupWizard grid toggle. It hides the sketch element and adds the
 * copy to GlobalAbstraction's rendered-objects list, then changes the camera background and scene
 * material. RenderSketch destroys each module's parent and everything in that list, calls
 * XSketchUtil.updateFlow, and restores the sketch background, material and scene dimensions.
 */
using System.Collections;
using UnityEngine;

public class Rendition
{

    public static void RenderSceneWithRealXModules() {
        XModule[] xmodules = GlobalAbstraction.instance.getAllXModules();
        for (int i = 0; i < xmodules.Length; i++) {
            renderXModule(xmodules[i]);
        }
        // Only the first camera in Camera.allCameras gets the new background.
        Camera.allCameras[0].backgroundColor = Configuration.RENDER_WORLD_BACKGROUND_COLOR;
        // GameObject.Find returns null when no object has that name, and the next line would then
        // throw.
        GameObject sceneObject = GameObject.Find(Configuration.SCENE_CONST);
        sceneObject.GetComponent<Renderer>().material = Configuration.render_scene_material;
    }

    public static void RenderSketch() {
        XModule[] xmodules = GlobalAbstraction.instance.getAllXModules();
        for (int i = 0; i < xmodules.Length; i++) {
            // Object.Destroy is deferred to the end of the frame, so these objects still exist
            // while the rest of this method runs.
            Object.Destroy(xmodules[i].getParent());
        }
        foreach (GameObject gameObject in GlobalAbstraction.getRenderedObjectsList()) {
            Object.Destroy(gameObject);
        }
        XSketchUtil.updateFlow();
        Camera.allCameras[0].backgroundColor = Configuration.WORLD_BACKGROUND_COLOR;
        GameObject sceneObject = GameObject.Find(Configuration.SCENE_CONST);
        sceneObject.GetComponent<Renderer>().material = Configuration.sketch_scene_material;
        // SendMessage calls updateSceneDimensions on every component of the scene object. With the
        // default options it logs an error if none has that method.
        sceneObject.SendMessage("updateSceneDimensions");
    }

    /// <summary>
    /// Undoes the module's rotation, places the replacements in that unrotated frame, then rotates
    /// back. Cubes and feet go under a fresh temporary parent, while segment modules and connectors
    /// go under the module's rendering parent.
    /// </summary>
    private static void renderXModule(XModule xmodule) {
        // Rotating by the negative angle around the starting point makes the sketch axis-aligned.
        // That lets the offsets below be applied along plain world X and Y.
        xmodule.getParent().transform.RotateAround(xmodule.getConfiguration().getObjectCoordinate().getStartingPoint(), Vector3.up, -1 * xmodule.getRotationAngle());
        GameObject tempParent = new GameObject();
        tempParent.transform.position = xmodule.getParent().transform.position;
        // Listing tempParent lets RenderSketch destroy it together with all its children.
        GlobalAbstraction.getRenderedObjectsList().Add(tempParent);
        ArrayList cubes = XModuleUtils.getCubesAsList(xmodule);
        foreach (Cube cube in cubes) {
            // Cubes hidden earlier, including ones already replaced by a previous call, are
            // skipped.
            if (!cube.isVisible()) {
                continue;
            }
            GameObject rendered_object;
            // The cube prefab is crosswire for 10x10, OEM for 15x15, trusswire for 20x20, and
            // techwire otherwise, which covers 25x25 and no toggle set. All are scaled to 0.1.
            if (StartupWizard.toggle10x10) {
                rendered_object = Object.Instantiate(Configuration.crosswire_cube);
                rendered_object.transform.localScale = new Vector3(0.1f, 0.1f, 0.1f);
            }
            else if (StartupWizard.toggle15x15) {
                rendered_object = Object.Instantiate(Configuration.oem_cube);
                rendered_object.transform.localScale = new Vector3(0.1f, 0.1f, 0.1f);
            }
            else if (StartupWizard.toggle20x20) {
                rendered_object = Object.Instantiate(Configuration.trusswire_cube);
                rendered_object.transform.localScale = new Vector3(0.1f, 0.1f, 0.1f);
            }
            else {
                rendered_object = Object.Instantiate(Configuration.techwire_cube);
                rendered_object.transform.localScale = new Vector3(0.1f, 0.1f, 0.1f);
            }

            rendered_object.transform.parent = tempParent.transform;
            Vector3 position = cube.getElement().transform.position;
            Vector3 new_position;
            // The copy is lowered by half of scale times grid size: 0.1*10/2 = 0.5 for 10x10, 0.75
            // for 15x15, none for 20x20, and 0.1*25/2 = 1.25 otherwise.
            if (StartupWizard.toggle10x10) {
                new_position = new Vector3(position.x, position.y - (rendered_object.transform.localScale.x * 10) / 2, position.z);
            }
            else if (StartupWizard.toggle15x15) {
                new_position = new Vector3(position.x, position.y - (rendered_object.transform.localScale.x * 15) / 2, position.z);
            }
            else if (StartupWizard.toggle20x20) {
                new_position = new Vector3(position.x, position.y, position.z);
            }
            else {
                new_position = new Vector3(position.x, position.y - (rendered_object.transform.localScale.x * 25) / 2, position.z);
            }


            rendered_object.transform.position = new_position;
            cube.setVisible(false);
            GlobalAbstraction.getRenderedObjectsList().Add(rendered_object);
            if (cube.hasFoot()) {
                Foot foot = cube.getFoot();
                GameObject rendered_foot_object;
                if (StartupWizard.toggle10x10) {
                    // A SMALL foot uses the square prefab. Any other size uses the long prefab
                    // turned 90 degrees about Y.
                    if (foot.getFootSize().Equals(Configuration.Footsize.SMALL)) {
                        rendered_foot_object = Object.Instantiate(Configuration.crosswire_foot_16x16);
                    }
                    else {
                        rendered_foot_object = Object.Instantiate(Configuration.crosswire_foot_16x60);
                        rendered_foot_object.transform.Rotate(new Vector3(0, 90, 0));
                    }
                }
                else if (StartupWizard.toggle15x15) {
                    if (foot.getFootSize().Equals(Configuration.Footsize.SMALL)) {
                        rendered_foot_object = Object.Instantiate(Configuration.oem_foot_20x20);
                    }
                    else {
                        rendered_foot_object = Object.Instantiate(Configuration.oem_foot_20x60);
                        rendered_foot_object.transform.Rotate(new Vector3(0, 90, 0));
                    }
                }
                else if (StartupWizard.toggle20x20) {
                    if (foot.getFootSize().Equals(Configuration.Footsize.SMALL)) {
                        rendered_foot_object = Object.Instantiate(Configuration.trusswire_foot_20x20);
                    }
                    else {
                        rendered_foot_object = Object.Instantiate(Configuration.trusswire_foot_20x60);
                        rendered_foot_object.transform.Rotate(new Vector3(0, 90, 0));
                    }
                }
                else {
                    if (foot.getFootSize().Equals(Configuration.Footsize.SMALL)) {
                        rendered_foot_object = Object.Instantiate(Configuration.techwire_foot_20x20);
                    }
                    else {
                        rendered_foot_object = Object.Instantiate(Configuration.techwire_foot_20x60);
                        rendered_foot_object.transform.Rotate(new Vector3(0, 90, 0));
                    }
                }

                rendered_foot_object.transform.parent = tempParent.transform;
                // Scale is set after parenting, so it is relative to tempParent, which was created
                // with unit scale.
                rendered_foot_object.transform.localScale = new Vector3(0.1f, 0.1f, 0.1f);
                Vector3 foot_position = foot.getElement().transform.position;
                // Every foot sits 0.05 below its sketch element, whatever the grid.
                Vector3 new_foot_position = new Vector3(foot_position.x, foot_position.y - 0.05f, foot_position.z);
                rendered_foot_object.transform.position = new_foot_position;
                foot.setVisible(false);
                GlobalAbstraction.getRenderedObjectsList().Add(rendered_foot_object);
            }
        }

        // Bottom and top segments are laid out horizontally. Left, right and both column segments
        // are vertical.
        if (xmodule.getBottomSegment() != null) {
            renderModules(xmodule.getBottomSegment().getModules(), true, xmodule.getRenderingParent());
        }
        if (xmodule.getTopSegment() != null) {
            renderModules(xmodule.getTopSegment().getModules(), true, xmodule.getRenderingParent());
        }
        if (xmodule.getLeftSegment() != null) {
            renderModules(xmodule.getLeftSegment().getModules(), false, xmodule.getRenderingParent());
        }
        if (xmodule.getRightSegment() != null) {
            renderModules(xmodule.getRightSegment().getModules(), false, xmodule.getRenderingParent());
        }
        if (xmodule.getColumnSegment1() != null) {
            renderModules(xmodule.getColumnSegment1().getModules(), false, xmodule.getRenderingParent());
        }
        if (xmodule.getColumnSegment2() != null) {
            renderModules(xmodule.getColumnSegment2().getModules(), false, xmodule.getRenderingParent());
        }

        // Connectors take the opposite flag from their segment's modules: false for bottom/top,
        // true for the others.
        if (xmodule.getBottomSegment() != null) {
            renderConnectors(xmodule.getBottomSegment().getConnectors(), false, xmodule.getRenderingParent());
        }
        if (xmodule.getTopSegment() != null) {
            renderConnectors(xmodule.getTopSegment().getConnectors(), false, xmodule.getRenderingParent());
        }
        if (xmodule.getLeftSegment() != null) {
            renderConnectors(xmodule.getLeftSegment().getConnectors(), true, xmodule.getRenderingParent());
        }
        if (xmodule.getRightSegment() != null) {
            renderConnectors(xmodule.getRightSegment().getConnectors(), true, xmodule.getRenderingParent());
        }
        if (xmodule.getColumnSegment1() != null) {
            renderConnectors(xmodule.getColumnSegment1().getConnectors(), true, xmodule.getRenderingParent());
        }
        if (xmodule.getColumnSegment2() != null) {
            renderConnectors(xmodule.getColumnSegment2().getConnectors(), true, xmodule.getRenderingParent());
        }

        // The labels are hidden only when both exist. If just one exists, it stays visible.
        if (xmodule.get3DTextBack() != null && xmodule.get3DTextFront() != null) {
            xmodule.get3DTextBack().GetComponent<Renderer>().enabled = false;
            xmodule.get3DTextFront().GetComponent<Renderer>().enabled = false;
        }

        xmodule.getParent().transform.RotateAround(xmodule.getConfiguration().getObjectCoordinate().getStartingPoint(), Vector3.up, xmodule.getRotationAngle());
        // tempParent was built in the unrotated frame, so it gets the same rotation to line its
        // cubes and feet up with the module again.
        tempParent.transform.RotateAround(xmodule.getConfiguration().getObjectCoordinate().getStartingPoint(), Vector3.up, xmodule.getRotationAngle());
    }

    private static GameObject getNewRenderedObject(float directedSize) {
        // Same toggle precedence as the cube prefabs in renderXModule: 10, 15, 20, then techwire
        // for everything else.
        if (StartupWizard.toggle10x10) {
            return getNewCrosswireObject(directedSize);
        }
        else if (StartupWizard.toggle15x15) {
            return getNewOEMObject(directedSize);
        }
        else if (StartupWizard.toggle20x20) {
            return getNewTrusswireObject(directedSize);
        }
        else {
            return getNewTechwireObject(directedSize);
        }
    }

    private static GameObject getNewCrosswireObject(float directedSize) {
        // The resource name is length times 10, rounded. Example: 5.0 loads
        // "Crosswire/Crosswire_50 cm". Resources.Load returns null when no such asset exists, and
        // Instantiate then throws.
        int v = Mathf.RoundToInt(directedSize*10);
        GameObject rendered_object = (GameObject)Object.Instantiate(Resources.Load("Crosswire/Crosswire_" + v + " cm"));
        rendered_object.transform.localScale = new Vector3(0.1f, 0.1f, 0.1f);
        return rendered_object;
    }

    private static GameObject getNewTrusswireObject(float directedSize) {
        int v = Mathf.RoundToInt(directedSize * 10);
        GameObject rendered_object = (GameObject)Object.Instantiate(Resources.Load("Trusswire/Trusswire_" + v + " cm"));
        rendered_object.transform.localScale = new Vector3(0.1f, 0.1f, 0.1f);
        return rendered_object;
    }

    private static GameObject getNewOEMObject(float directedSize) {
        int v = Mathf.RoundToInt(directedSize * 10);
        // OEM and Techwire names have no space before "cm", unlike Crosswire and Trusswire.
        GameObject rendered_object = (GameObject)Object.Instantiate(Resources.Load("OEM/OEM_" + v + "cm"));
        rendered_object.transform.localScale = new Vector3(0.1f, 0.1f, 0.1f);
        return rendered_object;
    }

    private static GameObject getNewTechwireObject(float directedSize) {
        int v = Mathf.RoundToInt(directedSize * 10);
        GameObject rendered_object = (GameObject)Object.Instantiate(Resources.Load("Techwire/Techwire_" + v + "cm"));
        rendered_object.transform.localScale = new Vector3(0.1f, 0.1f, 0.1f);
        return rendered_object;
    }

    private static void renderModules(Module[] modules, bool horizontal, GameObject renderingParent) {
        foreach (Module module in modules) {
            if (!module.isVisible()) {
                continue;
            }
            GameObject rendered_object = null;
            float directedSize = 0f;
            // Horizontal pieces take their length from scale.x and are turned 270 degrees about Z
            // to lie along X. Vertical pieces use scale.y and keep the prefab's orientation.
            if (horizontal) {
                directedSize = module.getElement().transform.localScale.x;
                rendered_object = getNewRenderedObject(directedSize);
                rendered_object.transform.Rotate(new Vector3(0, 0, 270));
            }
            else {
                directedSize = module.getElement().transform.localScale.y;
                rendered_object = getNewRenderedObject(directedSize);
            }

            rendered_object.transform.parent = renderingParent.transform;
            Vector3 position = module.getElement().transform.position;
            Vector3 new_position;
            // The position moves half the length toward the negative axis. Example: a module
            // centred at x = 3 with length 2 is placed at x = 2.
            if (horizontal) {
                new_position = new Vector3(position.x - directedSize / 2, position.y, position.z);
            }
            else {
                new_position = new Vector3(position.x, position.y - directedSize / 2, position.z);
            }
            rendered_object.transform.position = new_position;
            module.setVisible(false);
            GlobalAbstraction.getRenderedObjectsList().Add(rendered_object);
        }
    }

    /// <summary>
    /// Every connector uses the crosswire connector prefab whatever the grid, and is scaled to 0.1,
    /// 0.15, 0.2 or 0.25 to match the grid. With no toggle set, the prefab's own scale stays.
    /// </summary>
    private static void renderConnectors(Connector[] connectors, bool horizontal, GameObject renderingParent) {
        foreach (Connector connector in connectors) {
            if (!connector.isVisible()) {
                continue;
            }
            GameObject renderedObject = Object.Instantiate(Configuration.crosswire_connector);

            if (StartupWizard.toggle10x10) {
                renderedObject.transform.localScale = new Vector3(0.1f, 0.1f, 0.1f);
            }
            else if (StartupWizard.toggle15x15) {
                renderedObject.transform.localScale = new Vector3(0.15f, 0.15f, 0.15f);
            }
            else if (StartupWizard.toggle20x20) {
                renderedObject.transform.localScale = new Vector3(0.2f, 0.2f, 0.2f);
            }
            else if (StartupWizard.toggle25x25) { 
                renderedObject.transform.localScale = new Vector3(0.25f, 0.25f, 0.25f);
            }
            // Only connectors on horizontal segments (flag false) are turned 270 degrees about Z.
            if (!horizontal) {
                renderedObject.transform.Rotate(new Vector3(0, 0, 270));
            }
            renderedObject.transform.parent = renderingParent.transform;
            Vector3 position = connector.getElement().transform.position;
            Vector3 new_position;
            // The offset grows with the grid: 0.1, 0.125, 0.15, and 0.175 otherwise. It is applied
            // downward when the flag is true and leftward when it is false.
            if (StartupWizard.toggle10x10) {
                if (horizontal) {
                    new_position = new Vector3(position.x, position.y - 0.100f, position.z);
                }
                else {
                    new_position = new Vector3(position.x - 0.100f, position.y, position.z);
                }
            }
            else if (StartupWizard.toggle15x15) {
                if (horizontal) {
                    new_position = new Vector3(position.x, position.y - 0.125f, position.z);
                }
                else {
                    new_position = new Vector3(position.x - 0.125f, position.y, position.z);
                }
            }
            else if (StartupWizard.toggle20x20) {
                if (horizontal) {
                    new_position = new Vector3(position.x, position.y - 0.15f, position.z);
                }
                else {
                    new_position = new Vector3(position.x - 0.15f, position.y, position.z);
                }
            }
            else {
                if (horizontal) {
                    new_position = new Vector3(position.x, position.y - 0.175f, position.z);
                }
                else {
                    new_position = new Vector3(position.x - 0.175f, position.y, position.z);
                }
            }
            renderedObject.transform.position = new_position;
            // Hiding the sketch connector stops a later call from rendering it twice.
            connector.setVisible(false);
            GlobalAbstraction.getRenderedObjectsList().Add(renderedObject);
        }
    }

}
