/*
 * Builds, in code, the object tree of the main menu scene or of the audio demo scene, wiring
 * components together as saved inspector values and persistent listeners would. Load resets the
 * static Google VR state and then passes the builder to Engine.Load. Engine.Load runs the builder
 * while activation is deferred and afterwards wakes every active root, so no Awake or OnEnable
 * runs while references are still being set. Add sets a new component's members by name from an
 * anonymous object, and Click appends a listener to an object's Button. All art is blank, named
 * textures of fixed sizes.
 */
using System;
using System.Linq;
using System.Reflection;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;

/// <summary>
/// Builds the scenes of shared/scene.md as a scene file would hold them: the objects, their components
/// and the fields set in the inspector. Placeholder art is blank textures with names.
/// </summary>
public static class Scenes
{
    public static void LoadMain(bool mono) => Load(() => BuildMain(mono));

    public static void LoadDemo() => Load(BuildDemo);

    static void Load(Action build)
    {
        // Engine.Load does not reset these statics, so a controller state or pointer left from an
        // earlier scene would otherwise carry over.
        GvrControllerInput.State = GvrConnectionState.Disconnected;
        GvrPointerInputModule.Pointer = null;
        Engine.Load(build);
    }

    static void BuildMain(bool mono)
    {
        GameObject rig = New("CameraRig");
        if (mono) Add<DisableStereoRendering>(rig);
        GameObject camera = New("Main Camera", rig);
        camera.tag = "MainCamera";
        Add<Camera>(camera);
        GameObject reticle = New("Reticle", camera);
        Add<GvrReticlePointer>(reticle);
        GameObject controller = New("Controller");
        Add<GvrLaserPointer>(New("Laser", controller));
        GameObject player = New("Player");
        // An inactive root with no components, handed to GazeButtonOnlyClick and
        // GvrControllerDetection.
        GameObject gazeClick = New("GazeClick", active: false);

        GameObject world = New("World");
        Add<GoogleHeadRecenter>(world);
        GameObject sphereMenu = New("SphereMenu", world);
        // Only the mono sphere starts active; the left and right spheres start hidden. Background
        // 1 is the only one marked SBS.
        GameObject env = Sphere("SphereEnv", sphereMenu, true);
        GameObject envLeft = Sphere("SphereEnvLeft", sphereMenu, false);
        GameObject envRight = Sphere("SphereEnvRight", sphereMenu, false);
        GameObject backgrounds = New("Backgrounds", sphereMenu);
        for (int i = 0; i < 3; i++)
        {
            // The anonymous property names must match SphereItem's member names exactly, or Add
            // fails with a NullReferenceException.
            Add<SphereItem>(New("Background" + i, backgrounds, false), new
            {
                textureToUse = Blank("bg" + i, 2048, 1024), SphereEnvMenu = env, SphereEnvMenuLeft = envLeft, SphereEnvMenuRight = envRight, SBS = i == 1
            });
        }
        SphereSwitcher switcher = Add<SphereSwitcher>(backgrounds);

        GameObject canvas = Ui("CanvasMenu", world, 1200, 800);
        GameObject loading = Ui("Loading", canvas, 300, 300);
        Add<RawImage>(loading, new { texture = Blank("loading", 256, 128) });
        Add<FitMe>(loading);
        GameObject menu = Ui("Menu", canvas, 1200, 800, false);
        Add<UIFixedAnimation>(menu);
        Add<MenuEffectLoader>(menu);
        Text title = Add<Text>(Ui("Title", menu, 800, 60));

        // The order matters: lists[i] follows names[i], and ParseJsonVideos below receives lists 0
        // to 6 as Latest through Travel.
        string[] names = { "Latest", "Animation", "Doc", "Music", "Action", "Relax", "Travel" };
        GameObject[] tabs = names.Select(n => Ui("Tab" + n, menu, 140, 40)).ToArray();
        Text[] labels = names.Select((n, i) => Add<Text>(Ui("Label", tabs[i], 140, 40), new { text = n })).ToArray();
        GameObject[] lines = tabs.Select(t => Ui("Line", t, 140, 4)).ToArray();
        GameObject[] lists = names.Select(n => Ui(n, menu, 900, 520, false)).ToArray();
        for (int i = 0; i < names.Length; i++)
        {
            // Every chooser gets all the lists, lines and labels plus its own tab's entries, all
            // with the same text colour.
            Click(tabs[i], Add<CatButtonChooser>(tabs[i], new
            {
                CatList = lists, EnableCat = lists[i], BottomLine = lines, EnableLine = lines[i], CatTextList = labels, CatName = labels[i], TextColor = new Color(1, 0.8f, 0)
            }), "CatEnabler");
        }
        for (int i = 0; i < names.Length; i++)
        {
            VideosCatListPaginate paginate = Add<VideosCatListPaginate>(lists[i], new { Up = Ui(names[i] + "Up", menu, 60, 60), Down = Ui(names[i] + "Down", menu, 60, 60) });
            Click(paginate.Up, paginate, "prevPage");
            Click(paginate.Down, paginate, "nextPage");
        }
        GameObject filter = Ui("FilterLatest", menu, 100, 40);
        // FilterLatest calls SelectLatest with no CatId. Filter1 to Filter6 call SelectCat with
        // CatId "1" to "6", and all of them act on the Latest list.
        Click(filter, Add<Catchooser>(filter, new { Content = lists[0] }), "SelectLatest");
        for (int i = 1; i <= 6; i++)
        {
            filter = Ui("Filter" + i, menu, 100, 40);
            Click(filter, Add<Catchooser>(filter, new { CatId = i.ToString(), Content = lists[0] }), "SelectCat");
        }
        GameObject infos = Ui("Infos", canvas, 600, 300, false);
        GameObject recenter = Ui("Recenter", menu, 100, 40);
        // Two listeners on one Button, added in this order: show Infos, then hide Menu.
        Click(recenter, infos, "SetActive", true);
        Click(recenter, menu, "SetActive", false);
        GameObject gazeToggle = Ui("GazeToggle", menu, 100, 40);
        // The toggle starts on, and switchGaze on a GazeSwitcher of the same object is its
        // value-changed listener.
        Add<Toggle>(gazeToggle, new { isOn = true }).onValueChanged.AddPersistentListener(Add<GazeSwitcher>(gazeToggle), "switchGaze");
        Click(Ui("NextBackground", menu, 100, 40), switcher, "SwitchBacground");
        for (int i = 0; i < 2; i++)
        {
            GameObject sky = Ui("Sky" + i, menu, 100, 100);
            Add<Renderer>(sky);
            Click(sky, Add<SphereMenu>(sky, new
            {
                textureToUse = Blank("sky" + i, 2048, 1024), SphereEnvMenu = env, SphereEnvMenuLeft = envLeft, SphereEnvMenuRight = envRight
            }), "ChangeBackground");
        }

        // Pool and its PageItem start inactive, so the template's scripts do not wake. If PageItem
        // is copied with Instantiate, references inside it point at the copy's own parts: Thumb,
        // Logo, ShowDetails and the trigger's listeners. CanvasMenu, GazeClick and Details stay
        // shared.
        GameObject pool = Ui("Pool", canvas, 900, 520, false);
        GameObject item = Ui("PageItem", pool, 340, 180, false);
        Add<RawImage>(item);
        GameObject thumb = Ui("Thumb", item, 340, 180, false);
        Add<RawImage>(thumb);
        Add<UIFixedAnimation>(thumb);
        GameObject logo = Ui("Logo", item, 120, 120);
        Add<RawImage>(logo, new { texture = Blank("logo", 128, 128) });
        VideosInfos card = Add<VideosInfos>(item, new { CanvasMenu = canvas.transform, VideosThumb = thumb, LogoBackground = logo });
        ShowDetails showDetails = Add<ShowDetails>(item);
        GazeButtonOnlyClick gaze = Add<GazeButtonOnlyClick>(item, new { GazeReticle = gazeClick });
        Click(item, showDetails, "ShowDetailCard");
        EventTrigger trigger = Add<EventTrigger>(item);
        // Pointer enter runs GazeOff then ReticleEnter, and pointer exit runs GazeOn then
        // ReticleExit. These are the events that Host's enter and exit commands invoke.
        trigger.pointerEnter.AddPersistentListener(gaze, "GazeOff");
        trigger.pointerEnter.AddPersistentListener(card, "ReticleEnter");
        trigger.pointerExit.AddPersistentListener(gaze, "GazeOn");
        trigger.pointerExit.AddPersistentListener(card, "ReticleExit");
        GameObject play = Ui("Play", item, 60, 60);

        GameObject details = Ui("Details", canvas, 800, 600, false);
        // Set here because Details did not exist yet when ShowDetails was added.
        showDetails.DetailsCard = details;
        GameObject detailsImage = Ui("DetailsImage", details, 800, 400);
        Add<RawImage>(detailsImage);
        Add<UIFixedAnimation>(detailsImage);
        VideosInfosdetails detailsCard = Add<VideosInfosdetails>(details, new
        {
            CanvasMenu = canvas.transform, VideosThumb = detailsImage, Title = Add<Text>(Ui("DetailsTitle", details, 800, 60)),
            Desc = Add<Text>(Ui("DetailsDesc", details, 800, 120)), DefautImg = Blank("default", 512, 256), LoadingDetails = Ui("DetailsLoading", details, 100, 100, false)
        });
        GameObject detailsPlay = Ui("DetailsPlay", details, 100, 40);
        Click(Ui("DetailsClose", details, 100, 40), details, "SetActive", false);

        // Player3D is an inactive root, so its scripts, the video manager's included, stay
        // unwoken. A play button's SetActive(true) later runs Awake and OnEnable down its tree.
        GameObject player3d = New("Player3D", active: false);
        Camera playerCamera = Add<Camera>(New("PlayerCamera", New("PlayerRig", player3d)));
        GameObject videoManager = New("VideoManager", player3d);
        Add<MediaPlayerCtrl>(videoManager);
        GameObject videoController = New("VideoController", player3d);
        GameObject controls = New("ControlPlayer", videoController, false);
        controls.transform.localPosition = new Vector3(0, 0, 2);
        Add<BoxCollider>(controls, new { size = new Vector3(2, 1, 0.1f) });
        // player3d and reticle use shorthand member names, so VideoControlDisplay needs members
        // with exactly those names. The three player spheres are created here, all active.
        VideoControlDisplay display = Add<VideoControlDisplay>(videoManager, new
        {
            VideoController = videoController, PlayerCamera = playerCamera, ControlPlayer = controls, CanvasMenu = canvas.transform, player3d, SphereMenu = sphereMenu,
            DetailPage = details, reticle, Controller = controller, Sphere = Sphere("Sphere", player3d, true), SphereLeft = Sphere("SphereLeft", player3d, true),
            SphereRight = Sphere("SphereRight", player3d, true)
        });
        GameObject playPause = New("PlayPause", controls);
        Add<VideoPlayControlIcon>(playPause, new { img = Add<Image>(playPause), play = Icon("play"), pause = Icon("pause"), VideoManager = videoManager });
        Click(playPause, display, "PlayPause");
        Click(New("Back", controls), display, "GoBack");
        Click(New("Close", controls), display, "ClosePlayerControl");
        GameObject time = New("CurrentTime", controls);
        Add<Text>(time);
        Add<CurrentDurationVideo>(time, new { VideoManager = videoManager });
        GameObject duration = New("Duration", controls);
        Add<Text>(duration);
        Add<DurationVideo>(duration, new { VideoManager = videoManager });
        display.GazeControl = New("GazeControl", videoController, false);
        display.gazeInfos = New("GazeInfos", videoController, false);
        display.Loading = New("VideoLoading", videoController, false);
        Add<CanvasCenterCamera>(videoController, new { VideoController = videoController, PlayerCamera = playerCamera, VideoManager = videoManager });

        // Both cards share the one VideoManager object.
        card.VideoPlayerManager = detailsCard.VideoPlayerManager = videoManager;
        // Each play button gets three listeners in order: LoadVideo on its own card, then Player3D
        // shown, then SphereMenu hidden. The cast gives the conditional one type, since the two
        // card classes differ.
        foreach (GameObject button in new[] { play, detailsPlay })
        {
            Click(button, button == play ? (UnityEngine.Object)card : detailsCard, "LoadVideo");
            Click(button, player3d, "SetActive", true);
            Click(button, sphereMenu, "SetActive", false);
        }
        // Infos starts inactive, so CardBoardHeadRecenter wakes only once Recenter's click shows
        // Infos.
        Add<CardBoardHeadRecenter>(infos, new { Infos = infos, Menu = menu, World = world, Player3D = player3d, Reticle = reticle });
        Add<GvrControllerDetection>(player, new
        {
            reticlePointer = reticle, controllerPointer = controller, gazeClick, gazeUiBUtton = gazeToggle, MenuUiRecenter = recenter, MenuUiGaze = gazeToggle
        });
        // ParseJsonVideos on the canvas receives the category lists, the Pool and the PageItem
        // template, Title, Loading and Menu, and it starts on the Latest list.
        Add<ParseJsonVideos>(canvas, new
        {
            Pool = pool.transform, Latest = lists[0].transform, Animation = lists[1].transform, Doc = lists[2].transform, Music = lists[3].transform,
            Action = lists[4].transform, Relax = lists[5].transform, Travel = lists[6].transform, PageItem = item, Title = title, Loading = loading, Menu = menu,
            StartCat = lists[0]
        });
    }

    static void BuildDemo()
    {
        GameObject camera = New("Main Camera", New("CameraRig"));
        camera.tag = "MainCamera";
        GameObject cube = New("Cube");
        cube.transform.localPosition = new Vector3(0, 0, 2);
        Add<Renderer>(cube);
        Add<BoxCollider>(cube);
        Add<ResonanceAudioDemoManager>(New("DemoManager"), new { mainCamera = Add<Camera>(camera), cube = Add<ResonanceAudioDemoCubeController>(cube) });
    }

    static GameObject New(string name, GameObject parent = null, bool active = true)
    {
        var g = new GameObject(name);
        // worldPositionStays false keeps the local values, and a null parent makes the object a
        // root. While a scene loads, no activation message is sent.
        g.transform.SetParent(parent?.transform, false);
        // Set last, after parenting. During loading it only records the flag, which Engine.Load
        // reads when it activates the roots.
        g.SetActive(active);
        return g;
    }

    static GameObject Ui(string name, GameObject parent, float width, float height, bool active = true)
    {
        // Asking for RectTransform makes the stub's transform a RectTransform. sizeDelta then
        // centres it: for example, 1200 by 800 gives offsetMin (-600, -400) and offsetMax (600,
        // 400).
        var g = new GameObject(name, typeof(RectTransform));
        g.transform.SetParent(parent.transform, false);
        ((RectTransform)g.transform).sizeDelta = new Vector2(width, height);
        g.SetActive(active);
        return g;
    }

    static GameObject Sphere(string name, GameObject parent, bool active)
    {
        GameObject g = New(name, parent, active);
        Add<Renderer>(g);
        return g;
    }

    static Texture2D Blank(string name, int width, int height) => new Texture2D(width, height) { name = name };

    static Sprite Icon(string name) => Sprite.Create(Blank(name, 64, 64), new Rect(0, 0, 64, 64), Vector2.zero);

    /// <summary>Adds a component and sets its fields or properties, public or serialized, by name.</summary>
    static T Add<T>(GameObject g, object fields = null) where T : Component
    {
        // For each property of the anonymous object, a field of T with that name is set first,
        // public or private. Private fields declared on a base class are not found this way.
        // Failing a field, T's public property of that name is set. A name matching neither throws
        // NullReferenceException, and a value of the wrong type makes SetValue throw
        // ArgumentException.
        T c = g.AddComponent<T>();
        foreach (PropertyInfo p in fields?.GetType().GetProperties() ?? new PropertyInfo[0])
        {
            FieldInfo f = typeof(T).GetField(p.Name, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic);
            if (f != null) f.SetValue(c, p.GetValue(fields));
            else typeof(T).GetProperty(p.Name).SetValue(c, p.GetValue(fields));
        }
        return c;
    }

    /// <summary>
    /// Reuses the object's Button if it has one, so repeated calls add listeners in call order. A
    /// given argument is stored with the listener, as with SetActive true or false.
    /// </summary>
    static void Click(GameObject g, UnityEngine.Object target, string method, object argument = null)
    {
        (g.GetComponent<Button>() ?? g.AddComponent<Button>()).onClick.AddPersistentListener(target, method, argument);
    }
}
