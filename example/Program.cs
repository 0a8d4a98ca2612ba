using System;
using System.Collections.Generic;
using System.Globalization;
using System.Reflection;
using System.Text;
using UnityEngine;

/// <summary>
/// The start: does what Unity's player does for the game. It builds the scenes in code, starts
/// the game through App, runs frames at a fixed step and reads commands from standard input, one a
/// line: tap Target.Method, slide Target.field value, tilt x y z, wait seconds, show, quit; and for
/// what the device does: pause, resume (the app leaves and comes back), quality level.
/// </summary>
public static class Program
{
    public const float Step = 1f / 30f;
    private static string _scene = "";

    public static void Main()
    {
        Start(null);
        string line;
        while (!Host.QuitRequested && (line = Console.ReadLine()) != null)
        {
            line = line.Trim();
            if (line.Length == 0 || line.StartsWith("#"))
            {
                continue;
            }
            Console.WriteLine("> " + line);
            try
            {
                Execute(line.Split(new[] { ' ' }, StringSplitOptions.RemoveEmptyEntries));
            }
            catch (Exception e)
            {
                Console.WriteLine("! " + e.Message);
            }
        }
        Console.WriteLine(Host.QuitRequested ? "quit" : "end of input");
        if (Host.Errors.Count > 0)
        {
            Console.WriteLine(Host.Errors.Count + " errors logged");
            Environment.Exit(1);
        }
    }

    /// <summary>
    /// Resets the engine (data in the given folder, or the default), registers the scenes and
    /// goes home through the game's own code.
    /// </summary>
    public static void Start(string dataPath)
    {
        Host.Reset(dataPath);
        // The device the game runs on, as the environment gives it.
        Application.platform = (RuntimePlatform)Enum.Parse(typeof(RuntimePlatform), Environment.GetEnvironmentVariable("UNITY_PLATFORM") ?? "Android");
        SystemInfo.graphicsDeviceName = Environment.GetEnvironmentVariable("UNITY_GRAPHICS_DEVICE") ?? SystemInfo.graphicsDeviceName;
        SystemInfo.deviceModel = Environment.GetEnvironmentVariable("UNITY_DEVICE_MODEL") ?? SystemInfo.deviceModel;
        Application.internetReachability = (NetworkReachability)Enum.Parse(typeof(NetworkReachability), Environment.GetEnvironmentVariable("UNITY_INTERNET") ?? "ReachableViaLocalAreaNetwork");
        _scene = "";
        MenuScenes.Register();
        MissionScenes.Register();
        FlightScenes.Register();
        FreeFlightScenes.Register();
        App.GotoHome();
        Run(1f);
    }

    public static void Execute(string[] words)
    {
        switch (words[0])
        {
            case "tap":
                Tap(words[1]);
                Run(0.2f);
                break;
            case "slide":
                Slide(words[1], Number(words[2]));
                Run(0.2f);
                break;
            case "tilt":
                Input.acceleration = new Vector3(Number(words[1]), Number(words[2]), Number(words[3]));
                Run(Step);
                break;
            case "wait":
                Run(Number(words[1]));
                break;
            case "show":
                Console.Write(Show());
                break;
            case "pause":
                Host.SendApplicationPause(true);
                foreach (GameNotificationServices.GameNotification n in GameNotificationServices.Scheduled)
                {
                    Console.WriteLine(n);
                }
                break;
            case "resume":
                Host.SendApplicationPause(false);
                Console.WriteLine(GameNotificationServices.Scheduled.Count + " notifications scheduled");
                Run(Step);
                break;
            case "quality":
                QualitySettings.SetQualityLevel(int.Parse(words[1]));
                Run(Step);
                break;
            case "quit":
                Application.Quit();
                break;
            default:
                Console.WriteLine("! unknown command " + words[0]);
                break;
        }
    }

    private static float Number(string text)
    {
        return float.Parse(text, CultureInfo.InvariantCulture);
    }

    public static void Run(float seconds)
    {
        for (float t = 0f; t < seconds - Step * 0.5f && !Host.QuitRequested; t += Step)
        {
            Host.RunFrame(Step);
            if (Application.loadedLevelName != _scene)
            {
                _scene = Application.loadedLevelName;
                Console.WriteLine("scene " + _scene);
            }
        }
    }

    /// <summary>
    /// The active components of the type named, in scene order, or the component on the active
    /// object of that name. "Type[2]" picks the third.
    /// </summary>
    public static Component Find(string name)
    {
        int index = 0;
        int bracket = name.IndexOf('[');
        if (bracket > 0)
        {
            index = int.Parse(name.Substring(bracket + 1, name.Length - bracket - 2));
            name = name.Substring(0, bracket);
        }
        List<Component> found = new List<Component>();
        foreach (MonoBehaviour b in UnityEngine.Object.FindObjectsOfType<MonoBehaviour>())
        {
            if (b.GetType().Name == name || b.gameObject.name == name)
            {
                found.Add(b);
            }
        }
        if (index >= found.Count)
        {
            throw new ArgumentException("nothing active is called " + name);
        }
        return found[index];
    }

    /// <summary>
    /// What an NGUI button calls: through the toggle or button wired to that method when there is
    /// a shown one, else straight when none is wired to it; a hidden one can't be pressed.
    /// </summary>
    public static void Tap(string target)
    {
        int dot = target.LastIndexOf('.');
        string method = target.Substring(dot + 1);
        Component component = Find(target.Substring(0, dot));
        bool hidden = false;
        foreach (Transform root in Roots())
        {
            foreach (UIToggle toggle in root.GetComponentsInChildren<UIToggle>(true))
            {
                if (Targets(toggle.onChange, component, method))
                {
                    if (toggle.gameObject.activeInHierarchy)
                    {
                        toggle.value = !toggle.value;
                        return;
                    }
                    hidden = true;
                }
            }
            foreach (UIButton button in root.GetComponentsInChildren<UIButton>(true))
            {
                if (Targets(button.onClick, component, method))
                {
                    if (button.gameObject.activeInHierarchy)
                    {
                        button.SendMessage("OnClick");
                        return;
                    }
                    hidden = true;
                }
            }
        }
        if (hidden)
        {
            throw new ArgumentException("the button for " + target + " is hidden");
        }
        MethodInfo m = Method(component.GetType(), method);
        try
        {
            m.Invoke(component, null);
        }
        catch (TargetInvocationException e)
        {
            Debug.LogException(e.InnerException);
        }
    }

    private static MethodInfo Method(Type type, string name)
    {
        for (Type t = type; t != null; t = t.BaseType)
        {
            MethodInfo m = t.GetMethod(name, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly, null, Type.EmptyTypes, null);
            if (m != null)
            {
                return m;
            }
        }
        throw new ArgumentException(type.Name + " has no method " + name);
    }

    private static bool Targets(List<EventDelegate> list, Component component, string method)
    {
        foreach (EventDelegate d in list)
        {
            if (d.target == component && d.methodName == method)
            {
                return true;
            }
        }
        return false;
    }

    /// <summary>
    /// A slider: sets the value, which runs its change handler.
    /// </summary>
    public static void Slide(string target, float value)
    {
        int dot = target.LastIndexOf('.');
        UIProgressBar bar = (UIProgressBar)Ui.Get(Find(target.Substring(0, dot)), target.Substring(dot + 1));
        if (bar.value != value)
        {
            bar.value = value;
            return;
        }
        UIProgressBar.current = bar;
        EventDelegate.Execute(bar.onChange);
        UIProgressBar.current = null;
    }

    /// <summary>
    /// The renderer's stand-in: the visible labels, buttons, bars and toggles of each shown
    /// screen or panel, and what the scene shows.
    /// </summary>
    public static string Show()
    {
        StringBuilder text = new StringBuilder();
        foreach (Transform root in Roots())
        {
            foreach (Transform panel in root)
            {
                ShowPanel(panel, text);
            }
        }
        foreach (Airplane airplane in UnityEngine.Object.FindObjectsOfType<Airplane>())
        {
            text.AppendFormat("airplane: {0}, {1:0} kt, {2:0} m up, heading {3:0}, at ({4:0}, {5:0}, {6:0}), throttle {7:0.00}{8}{9}\n",
                airplane.GetCurrentState(), airplane.Aircraft.GetAirspeedKnots(), airplane.GetRelativeAltitude(), airplane.Heading,
                airplane.Position.x, airplane.Position.y, airplane.Position.z, airplane.Throttle,
                airplane.LandingGearEnabled ? ", gear down" : ", gear up", airplane.BrakesEnabled ? ", brakes on" : "");
        }
        foreach (HangarAirplane airplane in UnityEngine.Object.FindObjectsOfType<HangarAirplane>())
        {
            HangarCamera camera = UnityEngine.Object.FindObjectOfType<HangarCamera>();
            text.AppendFormat("hangar: {0}, camera at {1:0.0} m ({2}..{3})\n", airplane.name.Replace("(Clone)", ""),
                camera.Distance, camera.DistanceMin, camera.DistanceMax);
        }
        if (UnityEngine.Object.FindObjectOfType<SpacePartition>() != null) text.AppendFormat("scenery: {0} streamed\n", SceneGameObjectPool.Pool.Count);
        text.AppendFormat("quality: {0}, {1} fps, shader LOD {2}, fog {3}\n", QualitySettings.names[QualitySettings.GetQualityLevel()],
            Application.targetFrameRate, Shader.globalMaximumLOD, RenderSettings.fog ? "on" : "off");
        foreach (AudioSource source in UnityEngine.Object.FindObjectsOfType<AudioSource>())
        {
            if (source.isPlaying)
            {
                text.AppendFormat("playing: {0}\n", source.clip.name);
            }
        }
        return text.ToString();
    }

    /// <summary>
    /// Where the widgets are: every UI root, and the App's panels.
    /// </summary>
    private static List<Transform> Roots()
    {
        List<Transform> roots = new List<Transform>();
        foreach (UIRoot root in UnityEngine.Object.FindObjectsOfType<UIRoot>())
        {
            roots.Add(root.transform);
        }
        GameObject app = GameObject.Find("App(Clone)");
        if (app != null)
        {
            roots.Add(app.transform);
        }
        return roots;
    }

    private static void ShowPanel(Transform panel, StringBuilder text)
    {
        if (!panel.gameObject.activeInHierarchy)
        {
            return;
        }
        UIScreen screen = panel.GetComponent<UIScreen>();
        StringBuilder lines = new StringBuilder();
        ShowWidgets(panel, lines);
        if (lines.Length > 0)
        {
            text.AppendFormat("[{0}]\n{1}", screen != null ? screen.GetType().Name : panel.name, lines);
        }
    }

    private static void ShowWidgets(Transform t, StringBuilder text)
    {
        if (!t.gameObject.activeSelf)
        {
            return;
        }
        UILabel label = t.GetComponent<UILabel>();
        UIButton button = t.GetComponent<UIButton>();
        UIToggle toggle = t.GetComponent<UIToggle>();
        UIProgressBar bar = t.GetComponent<UIProgressBar>();
        UISprite sprite = t.GetComponent<UISprite>();
        if (sprite != null && !string.IsNullOrEmpty(sprite.spriteName) && t.parent.GetComponent<RadarUIController>() != null)
        {
            // A radar icon shows where it is on the radar.
            text.AppendFormat("  sprite {0} at ({1}, {2})\n", sprite.spriteName, Mathf.RoundToInt(t.localPosition.x), Mathf.RoundToInt(t.localPosition.y));
        }
        else if (sprite != null && !string.IsNullOrEmpty(sprite.spriteName))
        {
            Color c = sprite.color;
            text.AppendFormat("  sprite {0} {1}\n", sprite.spriteName, c == Color.white ? "white" : c == Color.black ? "black" : c.ToString());
        }
        if (label != null && !string.IsNullOrEmpty(label.text) && label.alpha > 0.01f)
        {
            text.AppendFormat("  \"{0}\"\n", label.text);
        }
        if (button != null)
        {
            foreach (EventDelegate d in button.onClick)
            {
                text.AppendFormat("  button {0} -> tap {1}.{2}\n", t.name.Replace("(Clone)", ""), Name(d.target), d.methodName);
            }
        }
        if (toggle != null)
        {
            text.AppendFormat("  toggle {0} {1}\n", t.name, toggle.value ? "on" : "off");
        }
        if (bar != null && !(bar is UIScrollBar))
        {
            text.AppendFormat("  bar {0} {1:0.00}\n", t.name, bar.value);
        }
        // A list shows only the page centred in its view.
        UICenterOnChild center = t.GetComponent<UICenterOnChild>();
        foreach (Transform child in t)
        {
            if (center == null || center.centeredObject == null || child.gameObject == center.centeredObject)
            {
                ShowWidgets(child, text);
            }
        }
    }

    /// <summary>
    /// How tap names a component: its type, with its index when several are active.
    /// </summary>
    private static string Name(MonoBehaviour target)
    {
        string type = target.GetType().Name;
        List<MonoBehaviour> same = new List<MonoBehaviour>();
        foreach (MonoBehaviour b in UnityEngine.Object.FindObjectsOfType<MonoBehaviour>())
        {
            if (b.GetType() == target.GetType())
            {
                same.Add(b);
            }
        }
        return same.Count > 1 ? type + "[" + same.IndexOf(target) + "]" : type;
    }
}
