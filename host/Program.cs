// The engine host's part: builds the loading scene (0) and the game scene (1) with what their
// inspectors would hold, runs frames of a fixed step and reads one command a line (DESIGN.md).
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Text.RegularExpressions;
using System.Reflection;
using UnityEngine;
using UnityEngine.UI;

public static class Program
{
    /// <summary>
    /// Seconds each frame advances; "wait" turns seconds into a frame count with it, so "wait 1"
    /// rounds 1/0.05 to 20 frames.
    /// </summary>
    public const float Step = 0.05f;
    /// <summary>
    /// Name of the game scene's UI root. Paths begin below it, and Tops lists its children in its
    /// place.
    /// </summary>
    const string RootName = "UI Root";

    public static void Main()
    {
        Run(Console.In, Console.Out);
    }

    /// <summary>Starts the game and runs the commands of input until quit or its end.</summary>
    public static void Run(TextReader input, TextWriter output)
    {
        // Both builders are registered before the first load, so a later LoadScene(1) finds its
        // builder.
        EngineHost.RegisterScene(0, BuildLoadingScene);
        EngineHost.RegisterScene(1, BuildGameScene);
        EngineHost.LoadScene(0);
        // One frame runs before any command is read; if the game asks to quit during it, no input
        // is read at all.
        bool running = Frame();
        string line;
        // The loop ends on a "quit" command, on a quit request raised during a frame, or at the
        // end of input.
        while (running && (line = input.ReadLine()) != null)
        {
            // A path with a space in it ("Scroll View") is written in double quotes.
            running = Command(Regex.Matches(line, "\"[^\"]*\"|\\S+").Select(m => m.Value.Trim('"')).ToArray(), output);
        }
        // Called however the loop ended.
        EngineHost.ApplicationQuit();
    }

    static void BuildLoadingScene()
    {
        // The loading screen's UI root: kept by LoadingView across scene loads, above the game's UI.
        Transform root = EngineHost.CreateBlank("Loading").transform;
        root.Find("Camera").gameObject.AddComponent<UICamera>();
        LoadingView loading = root.gameObject.AddComponent<LoadingView>();
        loading.slider = root.Find("Slider").GetComponent<UISlider>();
        loading.gdpr = root.Find("gdpr").gameObject;
        root.Find("gdpr/lblText").GetComponent<UILabel>().text = "We and our partners use your data for ads and analytics.";
        root.Find("gdpr/btnStart/lblText").GetComponent<UILabel>().text = "START";
        // GDPRUI sits on the gdpr object itself; the Start button's onClick is routed to its
        // OnClickStart.
        GDPRUI gdpr = loading.gdpr.AddComponent<GDPRUI>();
        root.Find("gdpr/btnStart").GetComponent<UIButton>().onClick.Add(new EventDelegate(gdpr.OnClickStart));
        root.gameObject.AddComponent<WWWJsonData>();
        GameObject version = root.Find("PluginVersionText").gameObject;
        version.AddComponent<Text>();
        version.AddComponent<GetPluginVersionScript>();
        EngineHost.CreateBlank("FBMessage").AddComponent<FBMessage>();
    }

    static void BuildGameScene()
    {
        Transform ui = EngineHost.CreateBlank(RootName).transform;
        GameObject guide = ui.Find("NewUserGuideView").gameObject;
        // Unity defers Awake for a component added to an inactive object until the object is
        // activated, so listGuide is in place before the view's Awake.
        guide.SetActive(false);
        guide.AddComponent<NewUserGuideView>().listGuide = GuideSteps();
        EngineHost.CreateBlank("FlurryTools").AddComponent<FlurryTools>();
        EngineHost.CreateBlank("IronsourceSDK").AddComponent<IronsourceSDK>();
        EngineHost.CreateBlank("PlaySoundManager").AddComponent<PlaySoundManager>();
        EngineHost.CreateBlank("MSDKMessage").AddComponent<MSDKMessage>();

        // GameManager's Awake reads FunctionsList, so its values are set while it is inactive.
        GameObject obj = EngineHost.CreateBlank("GameManager");
        obj.SetActive(false);
        GameManager gm = obj.AddComponent<GameManager>();
        // UIRoot is a non-public instance field, set by reflection; if it were renamed, GetField
        // would return null and SetValue would throw a NullReferenceException.
        typeof(GameManager).GetField("UIRoot", BindingFlags.NonPublic | BindingFlags.Instance).SetValue(gm, ui);
        gm.uicamera = ui.Find("Camera").gameObject.AddComponent<UICamera>();
        gm.guideView = guide.GetComponent<NewUserGuideView>();
        gm.objLoading = ui.Find("objLoading").gameObject; // the cover MainView lifts once it is open
        // Each entry ties a Function to an unLockLevel and an icon sprite name.
        gm.FunctionsList = new List<FunctionUnLock>
        {
            new FunctionUnLock { function = Function.Spin, unLockLevel = 4, iconName = "UI_Icon_Spin" },
            new FunctionUnLock { function = Function.Quests, unLockLevel = 5, iconName = "UI_Icon_Quests" },
            new FunctionUnLock { function = Function.Boosts, unLockLevel = 6, iconName = "UI_Icon_Boosts" },
            new FunctionUnLock { function = Function.NewScene, unLockLevel = 8, iconName = "UI_Icon_NewScene" },
        };
        // Box drop: overshoots and settles; runway arrow: swells and returns.
        gm.TweenArray = new[]
        {
            new AnimationCurve(new Keyframe(0f, 0f), new Keyframe(0.7f, 1.1f), new Keyframe(1f, 1f)),
            new AnimationCurve(new Keyframe(0f, 0f), new Keyframe(0.5f, 1f), new Keyframe(1f, 0f)),
        };
        var tables = Singleton<LocalModels.LocalModelManager>.GetSingleton();
        // Repeat yields one entry per table row, all holding the same position.
        gm.listDrogonPos = Enumerable.Repeat(new Vector3(-170, 10, 0), tables.GetShop_ItemModelInstance().GetAllElements().Count).ToList();
        gm.listCellDrogonPos = Enumerable.Repeat(new Vector3(0, 12, 0), tables.GetMergeItem_ItemModelInstance().GetAllElements().Count).ToList();
        // Each call returns the world 1 and world 2 atlases (for example Atlases/UI1 and
        // Atlases/UI2 under the GameManager object), at indices 0 and 1.
        gm.atlas_ui_arr = Atlases(obj, "UI");
        gm.atlas_dragon_arr = Atlases(obj, "Dragon");
        gm.atlas_dragon_gray_arr = Atlases(obj, "DragonGray");
        gm.atlas_dragon_run_arr = Atlases(obj, "DragonRun");
        // A lap of the runway: round the track above the board, back to where it began.
        Vector3[] corners = { new Vector3(-290, 470, 0), new Vector3(290, 470, 0), new Vector3(290, 250, 0), new Vector3(-290, 250, 0), new Vector3(-290, 470, 0) };
        // Index i maps to RunwayPoints/Point(i+1), so the five corners land on Point1 to Point5.
        // Point5 repeats Point1, which closes the lap.
        gm.runwayPoint = corners.Select((p, i) => Point(ui, "RunwayPoints/Point" + (i + 1), p)).ToArray();
        // Activating the object runs GameManager's Awake with every field above already set.
        obj.SetActive(true);
    }

    static UIAtlas[] Atlases(GameObject owner, string name)
    {
        // A missing child makes Find return null, and GetComponent on it then throws.
        return new[] { 1, 2 }.Select(world => owner.transform.Find("Atlases/" + name + world).GetComponent<UIAtlas>()).ToArray();
    }

    static Transform Point(Transform parent, string path, Vector3 position)
    {
        // Moves an existing child to the given local position; it creates nothing.
        Transform point = parent.Find(path);
        point.localPosition = position;
        return point;
    }

    /// <summary>The tutorial: where the finger points (and, for a drag, where the hand moves).</summary>
    static List<UserGuide> GuideSteps()
    {
        // Screen positions shared by several steps below.
        Vector3 quickBuy = new Vector3(-22, -452, 0), doubleSpeed = new Vector3(-140, -446, 0), runway = new Vector3(-300, 360, 0);
        Vector3 cell1 = new Vector3(-200, 120, 0), cell2 = new Vector3(0, 120, 0), cell4 = new Vector3(-200, -20, 0);
        return new List<UserGuide>
        {
            Guide(1, "Tap quick buy for a dragon", quickBuy),
            Guide(2, "Tap quick buy for another dragon", quickBuy),
            Guide(3, "Drag one dragon onto the other", cell1, cell1, cell2),
            Guide(4, "Drag the new dragon onto the runway", cell2, cell2, runway),
            Guide(5, "Tap the dragon to call it back", cell2),
            Guide(6, "Tap the box to open it", cell4),
            Guide(7, "Drag one dragon onto the other", cell4, cell4, cell2),
            Guide(8, "Drag the new dragon onto the runway", cell2, cell2, runway),
            Guide(9, "Tap double speed", doubleSpeed),
            Guide(10, "Take double speed for free", new Vector3(0, -160, 0)),
            Guide(11, "Take your diamonds", new Vector3(0, -330, 0)),
        };
    }

    /// <summary>
    /// For a tap step, from and to stay Vector3.zero; only drag steps pass them. The finger, its
    /// background and a 160 by 160 collider are all placed at the step's position.
    /// </summary>
    static UserGuide Guide(int id, string name, Vector3 at, Vector3 from = default, Vector3 to = default)
    {
        return new UserGuide { id = id, name = name, fingerBGScale = Vector3.one, fingerBGPos = at, fingerPos = at,
            fingerStartPos = from, fingerEndPos = to, colliderScale = new Vector3(160, 160, 1), colliderPos = at };
    }

    /// <summary>Runs one frame; false once the game has asked to quit.</summary>
    static bool Frame()
    {
        EngineHost.Frame(Step);
        return !EngineHost.QuitRequested;
    }

    static bool Command(string[] words, TextWriter output)
    {
        // A blank line runs no frame.
        if (words.Length == 0)
        {
            return true;
        }
        // Null when only the command word was given.
        string arg = words.Length > 1 ? words[1] : null;
        switch (words[0])
        {
            case "show":
                Transform from = arg == null ? null : Find(arg);
                // An unknown path prints "no PATH", then the break still runs the frame at the end
                // of Command.
                if (arg != null && from == null)
                {
                    output.WriteLine("no " + arg);
                    break;
                }
                foreach (Transform top in from == null ? Tops() : new[] { from })
                {
                    Show(top, PathOf(top), output);
                }
                // Instance is null while only the loading scene exists, and the guide line is
                // skipped then.
                NewUserGuideView guide = GameManager.Instance == null ? null : GameManager.Instance.guideView;
                // The guide line is printed only for a full "show" with no path, while the guide
                // is active and on a step other than 0.
                if (arg == null && guide != null && guide.gameObject.activeInHierarchy && guide.NowGuideID != 0)
                {
                    Vector3 at = guide.GetUserGuide(guide.NowGuideID).fingerBGPos;
                    output.WriteLine("guide step {0}: {1} (finger at {2:0},{3:0})", guide.NowGuideID, guide.GetUserGuide(guide.NowGuideID).name, at.x, at.y);
                }
                break;
            case "click":
            case "drag":
                Transform target = arg == null ? null : Find(arg);
                // A drag takes its source from the second word and its drop target from the third;
                // a missing third word leaves onto null, which is reported as no such object.
                Transform onto = words[0] == "drag" && words.Length > 2 ? Find(words[2]) : null;
                // The touch is set before the checks below, so it is set even when the click or
                // drag fails.
                EngineHost.SetTouch(); // a finger on the screen, whatever it hits
                // Checks run in this order: a missing object, then input switched off, then no
                // handler taking the click or drag.
                if (target == null || (words[0] == "drag" && onto == null))
                {
                    output.WriteLine("no such object: " + string.Join(" ", words.Skip(1)));
                }
                else if (!UICamera.InputEnabled)
                {
                    output.WriteLine("input is off");
                }
                else if (!(onto == null ? UICamera.Click(target.gameObject) : UICamera.Drag(target.gameObject, onto.gameObject)))
                {
                    output.WriteLine("nothing answered");
                }
                break;
            case "wait":
                double seconds;
                if (!double.TryParse(arg, System.Globalization.NumberStyles.Float, System.Globalization.CultureInfo.InvariantCulture, out seconds))
                {
                    output.WriteLine("wait SECONDS");
                    return true;
                }
                // The frame count is rounded: "wait 0.07" gives 1.4, so 1 frame; "wait 0.02" and
                // any negative time give 0 frames.
                for (int i = 0; i < (int)Math.Round(seconds / Step); i++)
                {
                    if (!Frame())
                    {
                        return false;
                    }
                }
                // Returns directly, so wait adds no extra frame after its own.
                return true;
            case "back":
                // The key is only flagged here; the frame run at the end of Command is what
                // handles it.
                EngineHost.SetKeyDown(KeyCode.Escape);
                break;
            case "pause":
            case "resume":
                // True for "pause", false for "resume".
                EngineHost.ApplicationPause(words[0] == "pause");
                break;
            case "quit":
                // Quits at once without running a frame.
                return false;
            default:
                // An unknown command runs no frame.
                output.WriteLine("unknown command: " + words[0]);
                return true;
        }
        // Each command that reaches this line advances one frame, so its effects show on the next
        // "show".
        return Frame();
    }

    /// <summary>Prints the active labels, sprites (with their fill below 1), sliders and texts under t, by path.</summary>
    static void Show(Transform t, string path, TextWriter output)
    {
        // An inactive object is skipped together with its whole subtree.
        if (!t.gameObject.activeInHierarchy)
        {
            return;
        }
        foreach (UILabel label in t.gameObject.GetComponents<UILabel>().Where(l => l.enabled && !string.IsNullOrEmpty(l.text)))
        {
            output.WriteLine("{0}: \"{1}\"", path, label.text);
        }
        // A sprite is listed if it has a name or a fill below 1. For example, an unnamed sprite at
        // half fill prints "path: fill 0.50".
        foreach (UISprite sprite in t.gameObject.GetComponents<UISprite>().Where(s => s.enabled && (!string.IsNullOrEmpty(s.spriteName) || s.fillAmount < 1)))
        {
            string name = string.IsNullOrEmpty(sprite.spriteName) ? "" : " [" + sprite.spriteName + "]";
            string fill = sprite.fillAmount < 1 ? string.Format(" fill {0:0.00}", sprite.fillAmount) : "";
            output.WriteLine("{0}:{1}{2}", path, name, fill);
        }
        foreach (UIButton button in t.gameObject.GetComponents<UIButton>())
        {
            // A disabled button is still listed, marked "(dimmed)".
            output.WriteLine("{0}: button{1}", path, button.isEnabled ? "" : " (dimmed)");
        }
        foreach (UISlider slider in t.gameObject.GetComponents<UISlider>())
        {
            output.WriteLine("{0}: slider {1:0.00}", path, slider.value);
        }
        // Texts are filtered only on empty text, not on enabled as labels and sprites are.
        foreach (Text text in t.gameObject.GetComponents<Text>().Where(x => !string.IsNullOrEmpty(x.text)))
        {
            output.WriteLine("{0}: \"{1}\"", path, text.text);
        }
        for (int i = 0; i < t.childCount; i++)
        {
            Show(t.GetChild(i), path + "/" + Segment(t.GetChild(i)), output);
        }
    }

    /// <summary>The UI root's children, then the other root objects (the loading screen and such).</summary>
    static IEnumerable<Transform> Tops()
    {
        // In the loading scene there is no UI root, so only the root objects are returned.
        GameObject ui = EngineHost.RootObjects.FirstOrDefault(o => o.name == RootName);
        IEnumerable<Transform> roots = EngineHost.RootObjects.Where(o => o.name != RootName).Select(o => o.transform);
        return ui == null ? roots : Children(ui.transform).Concat(roots);
    }

    static IEnumerable<Transform> Children(Transform t)
    {
        for (int i = 0; i < t.childCount; i++)
        {
            yield return t.GetChild(i);
        }
    }

    /// <summary>name, or name#N when it has siblings of that name (N counts from 1).</summary>
    static string Segment(Transform t)
    {
        // A root object's siblings come from Tops, so the UI root's children and the other roots
        // count as one list. Two "Loading" roots would be named Loading#1 and Loading#2.
        List<Transform> same = (t.parent == null ? Tops() : Children(t.parent)).Where(s => s.name == t.name).ToList();
        return same.Count > 1 ? t.name + "#" + (same.IndexOf(t) + 1) : t.name;
    }

    static string PathOf(Transform t)
    {
        string path = Segment(t);
        // The walk stops below the UI root, so its name never starts a path; for other roots it
        // climbs to the top object.
        for (Transform p = t.parent; p != null && !(p.parent == null && p.name == RootName); p = p.parent)
        {
            path = Segment(p) + "/" + path;
        }
        return path;
    }

    /// <summary>Names joined by '/' from the UI root; name#N is the N-th child of that name.</summary>
    static Transform Find(string path)
    {
        Transform t = null;
        foreach (string part in path.Split('/'))
        {
            string[] p = part.Split('#');
            int n;
            // A missing or non-numeric "#N" falls back to the first match.
            if (p.Length < 2 || !int.TryParse(p[1], out n))
            {
                n = 1;
            }
            // Instantiated copies answer to their name without "(Clone)". "Cell#3" skips two
            // matches and takes the third; a null result ends the search at once.
            t = (t == null ? Tops() : Children(t)).Where(c => c.name == p[0] || c.name == p[0] + "(Clone)").Skip(n - 1).FirstOrDefault();
            if (t == null)
            {
                return null;
            }
        }
        return t;
    }
}
