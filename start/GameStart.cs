/*
 * Main builds the scene and feeds each stdin line to Run until a quit command or the end of input,
 * which it turns into a quit itself. BuildScene clears the previous scene and installs the
 * main-thread context. On its first call only, it runs every RuntimeInitializeOnLoadMethod in the
 * game assembly, then creates the named root objects the scripts look up. Run turns each command
 * into input state, events or frames on EngineLoop, and PrintScreen walks the roots to print the
 * visible texts.
 */
using System;
using System.Globalization;
using System.Linq;
using System.Reflection;
using UnityEngine;
using UnityEngine.EventSystems;

// Does the Unity player's part: builds the scene's root objects, then runs frames on stdin commands.
public static class GameStart
{
    /// <summary>
    /// Static, so it survives scene rebuilds and registration methods such as
    /// SceneItemTable.Register run once per process.
    /// </summary>
    static bool s_Initialized;

    public static int Main()
    {
        BuildScene();
        string line;
        while ((line = Console.ReadLine()) != null)
            if (!Run(line)) return 0;
        Run("quit");
        return 0;
    }

    // The scene roots that the scripts find or are handed; a fresh scene each call.
    public static void BuildScene()
    {
        EngineLoop.DestroyScene();
        MainThreadContext.Install();
        if (!s_Initialized)
        {
            s_Initialized = true;
            // Static methods of any visibility in the assembly holding TaskController, invoked
            // without arguments in reflection order.
            foreach (MethodInfo m in typeof(TaskController).Assembly.GetTypes()
                .SelectMany(t => t.GetMethods(BindingFlags.Static | BindingFlags.Public | BindingFlags.NonPublic))
                .Where(m => m.IsDefined(typeof(RuntimeInitializeOnLoadMethodAttribute))))
                m.Invoke(null, null);
        }
        var pos1 = new GameObject("pos1");
        pos1.transform.SetParent(new GameObject("MainCameraParent").transform);
        pos1.transform.localPosition = new Vector3(0f, 12f, -10f);
        pos1.transform.localRotation = Quaternion.Euler(50f, 0f, 0f);
        // Tagged so lookups by the MainCamera tag find it.
        new GameObject("Main Camera") { tag = "MainCamera" }.AddComponent<Camera>();
        new GameObject("Canvas_Top", typeof(RectTransform));
        new GameObject("Canvas_Normal", typeof(RectTransform));
        new GameObject("MessageMono").AddComponent<MessageMono>();
        new GameObject("TaskController").AddComponent<TaskController>();
        new GameObject("EventSystem").AddComponent<EventSystem>();
        var joystick = new GameObject("Joystick", typeof(RectTransform)).AddComponent<Joystick>();
        // Found by name, so Canvas_Normal must already exist at this point.
        joystick.transform.SetParent(GameObject.Find("Canvas_Normal").transform);
        var ui = new GameObject("UIManager").AddComponent<UIManager>();
        (ui.UICamera = new GameObject("UICamera").AddComponent<Camera>()).transform.SetParent(ui.transform);
        new GameObject("GameInit").AddComponent<FenvaDex.Union.GameInit>();
        new GameObject("GameEntry").AddComponent<GameEntry>().joystick = joystick;
        // Renamed because Instantiate appends "(Clone)" to the prefab name.
        UnityEngine.Object.Instantiate(Resources.Load<GameObject>("Build_Res/UI/2DUI/antiaddiction"), GameObject.Find("Canvas_Top").transform).name = "antiaddiction";
    }

    // One stdin command (DESIGN.md "The start"); false after quit.
    public static bool Run(string command)
    {
        // Repeated spaces are dropped, and a blank line does nothing.
        string[] a = command.Trim().Split(' ', StringSplitOptions.RemoveEmptyEntries);
        if (a.Length == 0) return true;
        switch (a[0])
        {
            case "wait":
                EngineLoop.RunSeconds(double.Parse(a[1], CultureInfo.InvariantCulture));
                break;
            case "click":
                // "click 100 200" puts the mouse at (100, 200, 0), then holds Mouse0 down for one
                // frame and up the next.
                Input.s_MousePosition = new Vector3(float.Parse(a[1], CultureInfo.InvariantCulture), float.Parse(a[2], CultureInfo.InvariantCulture), 0f);
                Press(KeyCode.Mouse0);
                break;
            case "key":
                // The key name is matched case-insensitively, so "key space" gives KeyCode.Space.
                Press(Enum.Parse<KeyCode>(a[1], true));
                break;
            case "pause":
            case "resume":
                // Scripts receive true for pause and false for resume.
                EngineLoop.SendToAll("OnApplicationPause", a[0] == "pause");
                break;
            case "screen":
                foreach (Transform root in EngineLoop.s_Roots.ToArray()) PrintScreen(root);
                break;
            case "quit":
                EngineLoop.SendToAll("OnApplicationQuit", null);
                EngineLoop.DestroyScene();
                return false;
            case "tap":
                EventSystem.Tap(Rest(command, 1));
                EngineLoop.RunSeconds(0);
                break;
            case "drag":
                // Words between the first and the last three are joined with single spaces as the
                // path. For "drag Canvas/Item A 10 20 0.5", the path is "Canvas/Item A", the two
                // numbers 10 and 20 go to BeginDrag, and the drag is held for 0.5 seconds before
                // release.
                Action release = EventSystem.BeginDrag(string.Join(" ", a[1..^3]), F(a[^3]), F(a[^2]));
                EngineLoop.RunSeconds(F(a[^1]));
                release?.Invoke();
                EngineLoop.RunSeconds(0);
                break;
            case "type":
                EventSystem.Type(a[1], Rest(command, 2));
                EngineLoop.RunSeconds(0);
                break;
            default:
                Debug.LogError("Unknown command: " + command);
                break;
        }
        return true;
    }

    static float F(string s) => float.Parse(s, CultureInfo.InvariantCulture);

    // The command line after its first n words (a path or text may hold spaces).
    static string Rest(string command, int n) => string.Join(" ", command.Trim().Split(' ', n + 1, StringSplitOptions.RemoveEmptyEntries).Skip(n));

    // Down for one frame, up the next.
    static void Press(KeyCode key)
    {
        Input.s_Down.Add(key);
        EngineLoop.RunSeconds(0);
        Input.s_Up.Add(key);
        EngineLoop.RunSeconds(0);
    }

    // Each active text in hierarchy order: PATH: TEXT; what sits under a zero scale is not seen.
    static void PrintScreen(Transform t)
    {
        if (!t.gameObject.activeInHierarchy || t.Shrunk) return;
        foreach (Component c in t.gameObject.m_Components.ToArray())
            if (c is IScreenText s && c.Internal_IsEnabled) Console.WriteLine($"{PathOf(t)}: {s.ScreenText?.Replace("\n", "\\n")}");
        foreach (Transform c in t) PrintScreen(c);
    }

    public static string PathOf(Transform t) => t.parent == null ? t.name : PathOf(t.parent) + "/" + t.name;
}
