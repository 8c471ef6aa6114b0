// The host: does what Unity and the scene files would. It registers the scenes and
// prefabs, starts the first scene, runs the frames and turns commands into input.
using System;
using System.Collections;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Text;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

public static class Host
{
    // A fresh engine with the game's scenes and assets; setPrefs stands for a saved profile.
    public static void Boot(Action setPrefs = null)
    {
        // The engine is reset first so earlier scenes and objects are gone. Prefabs registers
        // before the scenes because GameplayScene.Register already reads Prefabs members while it
        // builds enemies and bullets.
        Engine.Reset();
        Prefabs.Register();
        TitleScenes.Register();
        LevelSelectScene.Register();
        CharacterSelectScene.Register();
        EndlessScene.Register();
        GachaScene.Register();
        GameplayScene.Register();
        // The profile is applied after registration but before the logo scene loads, so the first
        // scene already sees it.
        if (setPrefs != null) setPrefs();
        SceneManager.LoadScene("logo");
        // One step lets the logo scene's objects run their first frame.
        Engine.Step();
    }

    // PlayerPrefs on disk, as the Unity player keeps them: one key a line, "key<TAB>int|string<TAB>value".
    public const string PrefsFile = "playerprefs.txt";

    public static void LoadPrefs()
    {
        // With no file, the prefs are left as they are.
        if (!File.Exists(PrefsFile)) return;
        // Splitting into at most three fields keeps a string value with tabs whole. For example,
        // "coins<TAB>int<TAB>500" becomes SetInt("coins", 500).
        foreach (string[] p in File.ReadAllLines(PrefsFile).Select(line => line.Split('\t', 3)))
        {
            if (p[1] == "int") PlayerPrefs.SetInt(p[0], int.Parse(p[2]));
            else PlayerPrefs.SetString(p[0], p[2]);
        }
    }

    public static void SavePrefs()
    {
        // An int value is written as "int"; any other value is written as "string" using its
        // ToString form. The file is overwritten each time.
        File.WriteAllLines(PrefsFile, Engine.Prefs().Select(p => p.Key + "\t" + (p.Value is int ? "int" : "string") + "\t" + p.Value));
    }

    public static void Wait(float seconds)
    {
        // Time runs at 60 steps a second, so waiting 0.5 runs 30 steps.
        for (int i = 0; i < Math.Round(seconds * 60); i++) Engine.Step();
    }

    public static bool Tap(string name)
    {
        // A missing object, a missing Button or a non-interactable button makes Tap return false
        // without stepping.
        Button button = GameObject.Find(name)?.GetComponent<Button>();
        if (button == null || !button.interactable) return false;
        // The handler is called directly, then one step lets the frame process what it started.
        button.onClick.Invoke();
        Engine.Step();
        return true;
    }

    public static void Click(float x, float y)
    {
        // The press lasts one frame and the release the next, so PanelDrag sees a mouse-down and
        // then a release.
        Engine.SetMouse(x, y, true);
        Engine.Step();
        Engine.SetMouse(x, y, false);
        Engine.Step();
    }

    // Pressed at the start, moved over 10 frames, held 5 frames at the end, released.
    public static void Drag(float x1, float y1, float x2, float y2)
    {
        // This gives sixteen pressed frames: t reaches 1 at i = 10 and stays there. Dragging from
        // (0, 0) to (100, 0) puts the pointer at x 30 when i is 3.
        for (int i = 0; i <= 15; i++)
        {
            float t = Math.Min(i, 10) / 10f;
            Engine.SetMouse(x1 + (x2 - x1) * t, y1 + (y2 - y1) * t, true);
            Engine.Step();
        }
        // The release comes on its own frame, which is when PanelDrag ends a held drag.
        Engine.SetMouse(x2, y2, false);
        Engine.Step();
    }

    public static void Key(string key)
    {
        // The key is held for exactly one frame, then cleared for the next.
        Engine.SetKeys(key);
        Engine.Step();
        Engine.SetKeys();
        Engine.Step();
    }

    public static string Scenes()
    {
        return string.Join(", ", Enumerable.Range(0, SceneManager.sceneCount).Select(i => SceneManager.GetSceneAt(i).name));
    }

    public static string Show(string name)
    {
        GameObject go = GameObject.Find(name);
        if (go == null) return name + ": no active object";
        // Casting to Vector2 drops z from the position shown.
        StringBuilder s = new StringBuilder(name + ": active at " + (Vector2)go.transform.position);
        foreach (Component c in go.GetComponents<Component>())
        {
            if (c is Text text) s.Append("\n  text: " + text.text);
            else if (c is Button button) s.Append("\n  interactable: " + button.interactable);
            else if (c is Image image) s.Append("\n  sprite: " + (image.sprite == null ? "none" : image.sprite.name) + (image.enabled ? "" : " (hidden)"));
            else if (c is SpriteRenderer sr) s.Append("\n  sprite: " + sr.sprite);
            else if (c is TextMesh tm) s.Append("\n  text: " + tm.text);
            else if (c is Animator animator) s.Append("\n  animator: " + animator.stateName);
            else if (c is AudioSource audio) s.Append("\n  audio: volume " + audio.volume + (audio.isPlaying ? ", playing" : ""));
            else if (c is MonoBehaviour)
            {
                s.Append("\n  " + c.GetType().Name + ":");
                // DeclaredOnly lists only the public instance fields of the component's own class,
                // not inherited ones.
                foreach (FieldInfo f in c.GetType().GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.DeclaredOnly))
                    s.Append(" " + f.Name + "=" + Value(f.GetValue(c)));
            }
        }
        if (go.transform.childCount > 0)
            s.Append("\n  children: " + string.Join(", ", go.transform.Cast<Transform>().Select(t => t.name + (t.gameObject.activeSelf ? "" : " (inactive)"))));
        return s.ToString();
    }

    static string Value(object v)
    {
        // A string is also IEnumerable, so it is printed whole before the collection branch. An
        // int array {1, 2} prints as "[1, 2]".
        if (v is string || !(v is IEnumerable e)) return v == null ? "null" : v.ToString();
        return "[" + string.Join(", ", e.Cast<object>().Select(x => x == null ? "null" : x.ToString())) + "]";
    }

    public static string Run(string line)
    {
        // The first word is the command. arg is the rest of the trimmed line, so a name containing
        // spaces stays intact: "tap btn_ok" gives "btn_ok".
        string[] w = line.Trim().Split(' ', StringSplitOptions.RemoveEmptyEntries);
        if (w.Length == 0) return "";
        string arg = w.Length > 1 ? line.Trim().Substring(w[0].Length).Trim() : "";
        // The invariant culture makes "0.5" parse the same in every locale.
        float F(int i) { return float.Parse(w[i], System.Globalization.CultureInfo.InvariantCulture); }
        switch (w[0])
        {
            case "tap": return Tap(arg) ? "tapped " + arg + "\n" + Show(arg) : arg + ": no active, interactable button";
            case "click": Click(F(1), F(2)); return "clicked " + F(1) + " " + F(2);
            case "drag": Drag(F(1), F(2), F(3), F(4)); return "dragged " + F(1) + " " + F(2) + " to " + F(3) + " " + F(4);
            case "key": Key(arg); return "pressed " + arg;
            case "wait": Wait(F(1)); return "waited " + F(1) + " s; scenes: " + Scenes();
            case "show": return Show(arg);
            // Both the int and the string reading of the key are printed, since the text file can
            // store either type.
            case "prefs": return arg + " = " + PlayerPrefs.GetInt(arg) + " \"" + PlayerPrefs.GetString(arg) + "\"";
            case "scenes": return Scenes();
            case "pause": Engine.Pause(true); return "paused (OnApplicationPause)";
            // Any unrecognised word, including an empty argument list for a known word, falls
            // through to this usage text.
            default: return "commands: tap NAME, click X Y, drag X1 Y1 X2 Y2, key K, wait SECONDS, show NAME, prefs KEY, scenes, pause, quit";
        }
    }
}
