/*
 * Hosts the Unity player from the command line: the constructor sets up the player, registers
 * layer names and the scene loader, builds the UI root and main manager, then runs the first
 * second of frames. Player calls BuildScene for each loaded scene, which creates only the objects
 * and scripts that scene's code looks up. Command parses one typed line into clicks, touches,
 * keys, waits or dumps of the scene. Print collects output between calls, and Command returns that
 * output and clears it.
 */
using System;
using System.Collections.Generic;
using System.Text;
using UnityEngine;

/// <summary>
/// Does the Unity player's part: boots the first scene, builds each scene's roots when it is
/// loaded, runs frames and turns typed commands into touches, clicks and keys.
/// </summary>
public class GameHost
{
    /// <summary>
    /// Collects everything Print writes; Command returns it and empties it, so each command's reply
    /// holds only its own output.
    /// </summary>
    private readonly StringBuilder output = new StringBuilder();
    /// <summary>
    /// Set by the quit command or by the player asking to quit; Program stops reading input once it
    /// is true.
    /// </summary>
    public bool Quit;

    public GameHost(string assetsPath, string saveDir)
    {
        // Set before Init so anything Player logs while starting also goes through Print.
        Player.Log = Print;
        Player.Init(assetsPath, saveDir);
        // Each Layers value other than Default is a single bit, and Log2 gives its layer index: a
        // value of 32 names layer 5.
        foreach (Layers layer in Enum.GetValues(typeof(Layers)))
        {
            if (layer != Layers.Default)
            {
                Player.SetLayerName((int)Math.Log2((int)layer), layer.ToString());
            }
        }
        // Must be set before Player.Run, so the first scene loaded already gets its roots built.
        Player.SceneLoader = BuildScene;

        GameObject uiRoot = new GameObject("UI Root");
        // NameToLayer only finds names registered by the loop above, so this must come after it.
        uiRoot.layer = LayerMask.NameToLayer("UI");
        GameObject uiCamera = new GameObject("Camera");
        uiCamera.transform.parent = uiRoot.transform;
        uiCamera.AddComponent<Camera>().orthographic = true;
        uiCamera.AddComponent<UICamera>();
        UIManager ui = uiRoot.AddComponent<UIManager>();
        // Eight empty assets named 10010001 to 10010008, one for each index.
        ui.TroopsSoundData = new SkeletonDataAsset[8];
        for (int i = 0; i < ui.TroopsSoundData.Length; i++)
        {
            ui.TroopsSoundData[i] = ScriptableObject.CreateInstance<SkeletonDataAsset>();
            ui.TroopsSoundData[i].name = (10010001 + i).ToString();
        }
        new GameObject("ManagerMain").AddComponent<ManagerMain>();
        // Plays one second of frames so the first scene is up before any command is read.
        Player.Run(1f);
    }

    private void Print(string line)
    {
        // Buffered for Command's reply and also echoed at once to the console.
        output.AppendLine(line);
        Console.WriteLine(line);
    }

    /// <summary>
    /// The roots and scripts each scene holds; only what the scripts look for, no art.
    /// </summary>
    private static void BuildScene(string scene)
    {
        // Any other scene name builds nothing.
        switch (scene)
        {
            case "SceneBattlefield":
            case "SceneActivity":
                // Both battle scenes get the same setup; only the manager's name and script
                // differ.
                GameObject manager = new GameObject(scene == "SceneActivity" ? "ManagerActivity" : "ManagerBattlefield");
                // The scene's ObjectShake shakes the battle camera, not the manager that holds the ground.
                manager.AddComponent<ObjectShake>().camTransform = BattleControlCamera().transform;
                if (scene == "SceneActivity")
                {
                    manager.AddComponent<ManagerActivity>();
                }
                else
                {
                    manager.AddComponent<ManagerBattlefield>();
                }
                new GameObject("IndicatorManager").AddComponent<IndicatorManager>();
                // The ground is a root of the scene (SuslikMoveState takes a parentless hit for it):
                // its top is y 0 from x 0 to 105, under the troops, the castle and the missiles.
                GameObject ground = new GameObject("Ground");
                ground.layer = LayerMask.NameToLayer("Ground");
                BoxCollider box = ground.AddComponent<BoxCollider>();
                // Centre x 52.5 with width 105 spans x 0 to 105; centre y -1 with height 2 puts
                // the top at -1 + 1 = 0.
                box.center = new Vector3(52.5f, -1f, 0f);
                box.size = new Vector3(105f, 2f, 10f);
                GameObject far = new GameObject("Far");
                far.AddComponent<MeshRenderer>();
                Material[] materials = new Material[8];
                for (int i = 0; i < materials.Length; i++)
                {
                    materials[i] = new Material(Shader.Find("Diffuse"));
                }
                far.AddComponent<ManagerBackGroundMaterial>().materials = materials;
                break;
            case "SceneCastleEdit":
                new GameObject("ManagerEdit").AddComponent<ManagerEdit>();
                // The editor gets the bare camera at its default position, without
                // ManagerBattleCamera.
                BattleCamera().AddComponent<ManagerEditCamera>();
                new GameObject("Result").AddComponent<UILabel>();
                break;
            case "ScenePreview":
                GameObject preview = new GameObject("PreviewManager");
                preview.AddComponent<TextManager>();
                preview.AddComponent<PreviewManager>();
                // Called only to create the camera; the returned object is not needed here.
                BattleControlCamera();
                break;
        }
    }

    /// <summary>
    /// The battle camera and its inspector values. It starts over the hero (x 12) and the castle
    /// (grid column 0 at x 40, ground at y 0), 20.8 pixels a unit: screen (x, y) from the bottom
    /// left is world (30 + (x - 640) / 20.8, 15 + (y - 360) / 20.8). Zoom runs from z -20 to -45,
    /// where the whole field, x 0 to 105 (offsetX 52.5) and y -3 to 51 (offsetY 24), is in view.
    /// </summary>
    private static GameObject BattleControlCamera()
    {
        GameObject go = BattleCamera();
        // Replaces BattleCamera's (-7, 15, -20); z -30 lies between scrollNear and scrollFar.
        go.transform.position = new Vector3(30f, 15f, -30f);
        ManagerBattleCamera control = go.AddComponent<ManagerBattleCamera>();
        control.scrollNear = -20f;
        control.scrollFar = -45f;
        control.offsetX = 52.5f;
        control.offsetY = 24f;
        return go;
    }

    private static GameObject BattleCamera()
    {
        GameObject go = new GameObject("Main Camera");
        go.tag = "MainCamera";
        go.transform.position = new Vector3(-7f, 15f, -20f);
        Camera camera = go.AddComponent<Camera>();
        camera.fieldOfView = 60f;
        BoxCollider collider = go.AddComponent<BoxCollider>();
        collider.size = new Vector3(200f, 200f, 1f);
        return go;
    }

    /// <summary>
    /// Runs one command line and returns what was printed since the last command.
    /// </summary>
    public string Command(string line)
    {
        string[] args = line.Trim().Split(new[] { ' ' }, StringSplitOptions.RemoveEmptyEntries);
        // Blank lines and lines whose first word starts with # both map to "#" and do nothing.
        switch (args.Length == 0 || args[0].StartsWith("#") ? "#" : args[0])
        {
            case "click":
                // Takes the path from the raw line after "click " rather than from args, so a path
                // may contain spaces.
                Click(line.Trim().Substring(6).Trim());
                break;
            case "tap":
                // The same point twice: Touch skips the move steps when from equals to.
                Touch(Point(args, 1), Point(args, 1));
                break;
            case "drag":
                // drag x1 y1 x2 y2: the start point is args 1 and 2, the end point args 3 and 4.
                Touch(Point(args, 1), Point(args, 3));
                break;
            case "back":
                Player.PressKey(KeyCode.Escape);
                // The frame lets the game see the Escape press.
                Player.Frame();
                break;
            case "wait":
                // Invariant culture, so "0.5" parses the same on any locale.
                Player.Run(float.Parse(args[1], System.Globalization.CultureInfo.InvariantCulture));
                break;
            case "tree":
                // Drops "tree " and keeps the rest as the path; with no path, every root is
                // printed.
                Tree(args.Length > 1 ? line.Trim().Substring(5).Trim() : null);
                break;
            case "windows":
                Windows();
                break;
            case "prefs":
                foreach (KeyValuePair<string, string> pref in Player.Prefs)
                {
                    Print(pref.Key + " = " + pref.Value);
                }
                break;
            case "#":
                break;
            case "quit":
                Quit = true;
                break;
            default:
                Print("unknown command: " + args[0]);
                break;
        }
        // Checked after every command, so a quit the game itself asks for also ends Program's
        // loop.
        Quit |= Player.QuitRequested;
        string text = output.ToString();
        output.Clear();
        return text;
    }

    private static Vector2 Point(string[] args, int index)
    {
        // Reads an x, y pair from args[index] and args[index + 1].
        return new Vector2(float.Parse(args[index], System.Globalization.CultureInfo.InvariantCulture), float.Parse(args[index + 1], System.Globalization.CultureInfo.InvariantCulture));
    }

    /// <summary>
    /// Clicks the object at path; "path#n" clicks the n-th active sibling of that name (list items).
    /// </summary>
    private void Click(string path)
    {
        // For "Item#3", hash is 4 and nth becomes 3; a # at index 0 or a suffix that is not a
        // number leaves the whole path as the name.
        int hash = path.LastIndexOf('#'), nth = 0;
        bool listed = hash > 0 && int.TryParse(path.Substring(hash + 1), out nth);
        GameObject go = GameObject.Find(listed ? path.Substring(0, hash) : path);
        // A root object has no parent to scan, so a # suffix on it is ignored and the found object
        // itself is used.
        if (listed && go != null && go.transform.parent != null)
        {
            GameObject first = go;
            go = null;
            foreach (Transform sibling in first.transform.parent)
            {
                // nth counts down on active siblings with the same name only. For #2, the first
                // match leaves 1 and the second reaches 0 and is chosen. Later matches go below 0
                // and never match, and #0 never matches at all.
                if (sibling.gameObject.activeSelf && sibling.name == first.name && --nth == 0)
                {
                    go = sibling.gameObject;
                }
            }
        }
        if (go == null)
        {
            Print("no active object " + path);
            return;
        }
        // A frame is run even when the click is refused.
        if (!UICamera.Click(go))
        {
            Print("not clickable: " + path);
        }
        Player.Frame();
    }

    /// <summary>
    /// One finger on the battle camera: down at from, moved in steps to to, up.
    /// </summary>
    private void Touch(Vector2 from, Vector2 to)
    {
        // Camera.main finds the object tagged MainCamera, which BattleCamera creates.
        GameObject camera = Camera.main == null ? null : Camera.main.gameObject;
        if (camera == null)
        {
            Print("no camera");
            return;
        }
        Player.SetTouch(from, TouchPhase.Began);
        // Input is set before each message, so handlers reading the touch see the current point.
        camera.SendMessage("OnMouseDown", SendMessageOptions.DontRequireReceiver);
        Player.Frame();
        if (from != to)
        {
            // Ten moves at step / 10 of the way: from (0, 0) to (100, 0) they land at x 10, 20 …
            // 100.
            for (int step = 1; step <= 10; step++)
            {
                Player.SetTouch(Vector2.Lerp(from, to, step / 10f), TouchPhase.Moved);
                camera.SendMessage("OnMouseDrag", SendMessageOptions.DontRequireReceiver);
                Player.Frame();
            }
        }
        Player.SetTouch(to, TouchPhase.Ended);
        camera.SendMessage("OnMouseUp", SendMessageOptions.DontRequireReceiver);
        Player.Frame();
        // Cleared so later frames see no finger down.
        Player.ClearTouch();
    }

    private void Tree(string path)
    {
        if (path == null)
        {
            foreach (GameObject root in Player.Roots)
            {
                Tree(root.transform, 0);
            }
            return;
        }
        GameObject go = GameObject.Find(path);
        if (go == null)
        {
            Print("no active object " + path);
            return;
        }
        Tree(go.transform, 0);
    }

    private void Tree(Transform t, int depth)
    {
        // An inactive object is skipped along with its whole subtree.
        if (!t.gameObject.activeSelf)
        {
            return;
        }
        // Two spaces of indent per depth level.
        StringBuilder line = new StringBuilder(new string(' ', depth * 2)).Append(t.name);
        List<string> scripts = new List<string>();
        foreach (MonoBehaviour script in t.GetComponents<MonoBehaviour>())
        {
            scripts.Add(script.GetType().Name);
            if (script is UILabel && ((UILabel)script).text != null)
            {
                // Newlines are escaped so each object stays on one output line.
                line.Append(" \"").Append(((UILabel)script).text.Replace("\n", "\\n")).Append('"');
            }
            if (script is UISprite && !string.IsNullOrEmpty(((UISprite)script).spriteName))
            {
                line.Append(" <").Append(((UISprite)script).spriteName).Append('>');
            }
        }
        if (scripts.Count > 0)
        {
            line.Append(" [").Append(string.Join(", ", scripts)).Append(']');
        }
        Print(line.ToString());
        foreach (Transform child in t)
        {
            Tree(child, depth + 1);
        }
    }

    private void Windows()
    {
        foreach (UIBaseWindow window in UnityEngine.Object.FindObjectsOfType(typeof(UIBaseWindow)))
        {
            // FindObjectsOfType can return windows under inactive parents, so only those active in
            // the hierarchy are listed.
            if (window.gameObject.activeInHierarchy)
            {
                Print(window.GetType().Name + " (" + window.windowID + ")");
            }
        }
    }
}
