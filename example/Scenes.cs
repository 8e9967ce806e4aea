// The start's stand-in of X-Sketch's Unity scenes (no scene files): each scene makes its game
// objects, attaches the scripts and sets their public fields, with blank placeholder art.
using System;
using UnityEngine;

public static class Scenes
{
    /// <summary>
    /// EngineHost builds a level only from the names registered here, so Register has to run before
    /// any level is loaded; registering a name again keeps the later builder.
    /// </summary>
    public static void Register()
    {
        EngineHost.RegisterScene(Configuration.WIZARD_LEVEL_NAME, StartupWizardScene);
        EngineHost.RegisterScene(Configuration.XMODULE_LEVEL_NAME, XModuleLevel);
        EngineHost.RegisterScene("iTweenSamples", ITweenSamples);
    }

    private static void StartupWizardScene()
    {
        MainCamera(new Vector3(0f, 40f, -60f));
        // A 50 by 50 slab only 0.1 thick, named by Configuration.SCENE_CONST and turned by
        // RotateScene.
        GameObject preview = Cube(Configuration.SCENE_CONST, Vector3.zero, new Vector3(50f, 0.1f, 50f));
        preview.AddComponent<RotateScene>();

        GameObject wizard = new GameObject("StartupWizard");
        StartupWizard startupWizard = wizard.AddComponent<StartupWizard>();
        // The public fields are filled straight after AddComponent, and EngineHost calls Start
        // only inside a frame, so Start already sees them set.
        startupWizard.startupSkin = new GUISkin();
        startupWizard.startBuildingGUISkin = new GUISkin();
        startupWizard.xsketchLogo = Logo("xsketchLogo", 200, 60);
        startupWizard.xmoduleLogo = Logo("xmoduleLogo", 150, 50);
        wizard.AddComponent<Fade>();
    }

    private static void XModuleLevel()
    {
        GameObject camera = MainCamera(new Vector3(0f, 40f, -60f));
        camera.AddComponent<ScrollWheelZoomScript>();
        camera.AddComponent<TranslateScript>();

        GameObject floor = Cube(Configuration.SCENE_CONST, Vector3.zero, new Vector3(50f, 0.1f, 50f));
        floor.AddComponent<AdjustSceneDimensions>();
        // A 5000 by 5000 plane with no height. Physics raycasts test colliders and never
        // renderers, so switching the renderer off hides this plane but does not stop rays from
        // hitting a collider on it.
        GameObject background = Cube(Configuration.INVISIBLE_SCENE_CONST, Vector3.zero, new Vector3(5000f, 0f, 5000f));
        background.GetComponent<Renderer>().enabled = false;
        background.AddComponent<CameraRotateScript>();

        // One GameObject carries the level's scripts from FileIO to Fade. The wiring below gives
        // them shared instances: the builder, the materials list and the menu use one GUISkin
        // object, and the builder and RightClick get the same FileBrowser.
        GameObject xsketch = new GameObject("XSketch");
        FileIO fileIO = xsketch.AddComponent<FileIO>();
        FileBrowser fileBrowser = xsketch.AddComponent<FileBrowser>();
        CreateXModuleInstance builder = xsketch.AddComponent<CreateXModuleInstance>();
        builder.buildSkin = new GUISkin();
        builder.h1GUIStyle = new GUIStyle();
        builder.h2GUIStyle = new GUIStyle();
        builder.h3GUIStyle = new GUIStyle();
        builder.xsketchLogo = Logo("xsketchLogo", 200, 60);
        builder.xmoduleLogo = Logo("xmoduleLogo", 150, 50);
        builder.fileIO = fileIO;
        builder.fileBrowser = fileBrowser;
        ListOfMaterials listOfMaterials = xsketch.AddComponent<ListOfMaterials>();
        listOfMaterials.buildSkin = builder.buildSkin;
        listOfMaterials.plainTextStyle = new GUIStyle();
        listOfMaterials.headingGUIStyle = new GUIStyle();
        xsketch.AddComponent<PrintJob>();
        xsketch.AddComponent<DeleteXModule>();
        xsketch.AddComponent<RightClick>().fileBrowser = fileBrowser;
        Menu2D menu = xsketch.AddComponent<Menu2D>();
        menu.buildSkin = builder.buildSkin;
        menu.startPosLeft = 300f;
        menu.startPosTop = 0f;
        xsketch.AddComponent<Fade>();
    }

    private static void ITweenSamples()
    {
        MainCamera(new Vector3(0f, 2f, -10f));
        Cube("MoveSampleCube", new Vector3(-3f, 0f, 0f), Vector3.one).AddComponent<MoveSample>();
        Cube("RotateSampleCube", new Vector3(3f, 0f, 0f), Vector3.one).AddComponent<RotateSample>();
        new GameObject("SampleInfo").AddComponent<SampleInfo>();
    }

    // a camera above and in front of the origin, looking at it
    private static GameObject MainCamera(Vector3 position)
    {
        GameObject camera = new GameObject("Main Camera");
        camera.AddComponent<Camera>().backgroundColor = Configuration.WORLD_BACKGROUND_COLOR;
        camera.transform.position = position;
        // Pitch in degrees from the height over the distance behind the origin: (0, 40, -60) gives
        // atan2(40, 60), about 33.7 degrees, so the camera tilts down onto the origin. position.x
        // is not used, so this aim holds only for cameras on the x = 0 plane, as all three here
        // are.
        float pitch = (float)(Math.Atan2(position.y, -position.z) * 180.0 / Math.PI);
        camera.transform.rotation = Quaternion.Euler(pitch, 0f, 0f);
        return camera;
    }

    private static GameObject Cube(string name, Vector3 position, Vector3 scale)
    {
        GameObject cube = GameObject.CreatePrimitive(PrimitiveType.Cube);
        cube.name = name;
        cube.transform.position = position;
        cube.transform.localScale = scale;
        return cube;
    }

    // blank placeholder of the logo art
    private static Texture2D Logo(string name, int width, int height)
    {
        // A texture of the given size and name with no pixels set.
        return new Texture2D(width, height) { name = name };
    }
}
