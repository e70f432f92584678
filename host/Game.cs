/*
 * Runs the game without a device, acting as both the engine and a finger, and reports what the
 * screen shows as text. Start must come first: it resets the Engine, sets every writable static
 * field of the game's assembly back to its default, fixes platform, language, data path and a
 * 720x1280 screen, then builds the scene that Scene holds for every other method. Tap picks its
 * target through Tappables and Shown. Screen walks the canvas with Print, then adds the sound
 * state, banner changes and engine records, using lastSound and bannerShown so that only changes
 * are repeated.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Text;
using System.Text.RegularExpressions;
using GoogleMobileAds.Api;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;

// Drives the game as the engine and a finger would: starts the scene, taps, back, waits, and reads the screen.
public static class Game
{
    /// <summary>
    /// Set only by Start, so Tap, Screen and Tappables need Start to have run first.
    /// </summary>
    public static SceneBuilder Scene { get; private set; }

    static bool paused;
    /// <summary>
    /// Null after Start, so the first Screen call always reports the banner state, shown or hidden.
    /// </summary>
    static bool? bannerShown;
    /// <summary>
    /// Null after Start, so the first Screen call always prints the sound line.
    /// </summary>
    static string lastSound;

    public static void Start(string lang, string dataDir, bool dev = false)
    {
        Engine.Reset();
        // A new start is a new process: the game's static fields go back to their defaults.
        foreach (var type in typeof(Main).Assembly.GetTypes().Where(t => !t.ContainsGenericParameters))
            foreach (var f in type.GetFields(BindingFlags.Static | BindingFlags.Public | BindingFlags.NonPublic).Where(f => !f.IsLiteral && !f.IsInitOnly))
                f.SetValue(null, f.FieldType.IsValueType ? Activator.CreateInstance(f.FieldType) : null);
        Application.platform = RuntimePlatform.Android;
        // Any code other than ko, en or ja falls through to French, so "de" gives French.
        Application.systemLanguage = lang == "ko" ? SystemLanguage.Korean : lang == "en" ? SystemLanguage.English
            : lang == "ja" ? SystemLanguage.Japanese : SystemLanguage.French;
        Directory.CreateDirectory(dataDir);
        // A relative dataDir such as "data" is resolved against the current directory.
        Application.persistentDataPath = Path.GetFullPath(dataDir);
        // The 720 width matches the off-screen test in Shown, where |x| >= 720 counts as slid
        // away.
        UnityEngine.Screen.width = 720;
        UnityEngine.Screen.height = 1280;
        paused = false;
        bannerShown = null;
        lastSound = null;
        Scene = SceneBuilder.Build(dev);
        // Steps three frames so the new scene has run its first updates before the caller waits or
        // reads the screen.
        for (int i = 0; i < 3; i++) Engine.Step();
    }

    // A paused app runs no frames: only the device's clock moves on.
    public static void Wait(float seconds)
    {
        // Real time passes at seconds * 1000 ms, so 2.5 sleeps for 2500 ms while no frame is
        // stepped.
        if (paused) System.Threading.Thread.Sleep((int)(seconds * 1000));
        else Engine.Advance(seconds);
    }

    public static void Back()
    {
        // One frame is stepped after the press so that it is handled before the next command.
        Engine.PressBack();
        Engine.Step();
    }

    public static void Focus(bool on) { Engine.SendToAll("OnApplicationFocus", on); }

    public static void Pause(bool on)
    {
        // The flag is set before the message goes out, so any Wait after it already follows the
        // new state.
        paused = on;
        Engine.SendToAll("OnApplicationPause", on);
    }

    public static void Quit() { Engine.SendToAll("OnApplicationQuit"); }

    public static void Alert(int n)
    {
        // The exception reaches Program's loop, which prints it as an error line.
        if (!PaperPlaneTools.Alert.PressButton(n)) throw new InvalidOperationException("no open alert with a button " + n);
    }

    // Taps the n-th (1-based) shown button or toggle whose name or label is name ("name#n").
    public static void Tap(string nameWithIndex)
    {
        string name = nameWithIndex;
        // "Next#2" gives name "Next" and n 2. Without a '#', n stays 1. Because the test is hash >
        // 0, "#3" stays a whole name, and "A#x" stays whole since "x" is not a number.
        int n = 1, hash = nameWithIndex.LastIndexOf('#');
        if (hash > 0 && int.TryParse(nameWithIndex.Substring(hash + 1), out var k)) { name = nameWithIndex.Substring(0, hash); n = k; }

        var all = Tappables();
        var found = all.Where(s => ObjName(s.gameObject) == name || Label(s.gameObject) == name).ToList();
        // The message lists every reachable target as "name (label)" so the caller can pick a
        // valid name.
        if (n < 1 || n > found.Count)
            throw new InvalidOperationException("nothing to tap named \"" + nameWithIndex + "\"; there are: "
                + string.Join(", ", all.Select(s => ObjName(s.gameObject) + (Label(s.gameObject) != "" ? " (" + Label(s.gameObject) + ")" : ""))));

        var go = found[n - 1].gameObject;
        var data = new PointerEventData();
        // Pointer down and up reach any handlers on the object even when it is not interactable,
        // but only an interactable button is clicked or toggle flipped.
        go.GetComponent<IPointerDownHandler>()?.OnPointerDown(data);
        go.GetComponent<IPointerUpHandler>()?.OnPointerUp(data);
        var button = go.GetComponent<Button>();
        var toggle = go.GetComponent<Toggle>();
        if (button != null && button.interactable) button.onClick.Invoke();
        else if (toggle != null && toggle.interactable) toggle.isOn = !toggle.isOn;
    }

    // Buttons and toggles a finger can reach: the top popup's when one is open, else the screens'; overlays always.
    static List<Selectable> Tappables()
    {
        var list = new List<Selectable>();
        Transform topPopup = null;
        // The last active popup among PopupRoot's children wins, so the latest sibling counts as
        // the top one.
        foreach (Transform t in Scene.PopupRoot)
            if (t.gameObject.activeInHierarchy && t.GetComponent<PopupBase>() != null) topPopup = t;
        // PopupRoot yields only the top popup, or nothing when none is open. Screens is dropped
        // while a popup is open, and every other child of the canvas, such as the effect overlay
        // or dev panel, is kept.
        foreach (Transform t in Scene.Canvas.transform)
            Shown(t == Scene.PopupRoot ? topPopup : topPopup != null && t.name == "Screens" ? null : t, list);
        return list;
    }

    // Active, on screen (slid-away parts are off it) and not faded out by a CanvasGroup.
    static bool Shown(Transform t)
    {
        // A hidden node hides its whole subtree, because Print and Shown<T> stop descending at it.
        if (t == null || !t.gameObject.activeInHierarchy || Math.Abs(t.position.x) >= 720f) return false;
        var group = t.GetComponent<CanvasGroup>();
        // An alpha of 0.01 or less counts as invisible, so a group faded to 0 hides everything
        // under it.
        return group == null || group.alpha > 0.01f;
    }

    // Every shown text, button and toggle in hierarchy order, then what the stand-ins recorded since the last call.
    public static string Screen()
    {
        var sb = new StringBuilder();
        // Texts already printed inside a button's line go into this set so they are not printed
        // again as plain lines.
        Print(Scene.Canvas.transform, sb, new HashSet<Text>());

        var sound = SoundState();
        if (sound != lastSound) sb.AppendLine(sound);
        lastSound = sound;
        bool banner = BannerView.IsShown;
        // The records are copied and then cleared, so each call reports only the records made
        // since the previous call.
        var records = Engine.Records.ToList();
        Engine.Records.Clear();
        // When a record starting with "banner " is already in this batch, the change is not
        // reported a second time.
        if (bannerShown != banner && !records.Any(r => r.StartsWith("banner "))) sb.AppendLine(banner ? "banner shown" : "banner hidden");
        bannerShown = banner;
        foreach (var r in records) sb.AppendLine("* " + r);
        if (PaperPlaneTools.Alert.Current != null) sb.AppendLine("(an alert is open: alert 1|2|3)");
        return sb.ToString();
    }

    static void Print(Transform t, StringBuilder sb, HashSet<Text> used)
    {
        if (!Shown(t)) return;
        var go = t.gameObject;
        if (go.GetComponent<SceneBase>() != null || go.GetComponent<PopupBase>() != null) sb.AppendLine("== " + ObjName(go) + " ==");
        var sel = go.GetComponent<Selectable>();
        if (sel != null)
        {
            var texts = ShownTexts(t);
            foreach (var x in texts) used.Add(x);
            // A toggle reads ": on" or ": off", plus ", disabled" when not interactable. A button
            // gets ": disabled" only, e.g. "[SoundToggle: off, disabled]".
            var state = sel is Toggle tg ? (tg.isOn ? ": on" : ": off") + (tg.interactable ? "" : ", disabled") : sel.interactable ? "" : ": disabled";
            var line = "[" + ObjName(go) + state + "] " + string.Join(" | ", texts.Select(x => Clean(x.text)).Where(s => s != ""));
            var sprites = ShownSprites(t);
            // With no text, the first sprite name becomes the label, e.g. "[PlayButton] icon".
            // Further sprites follow in parentheses.
            if (texts.Count == 0 && sprites.Count > 0) { line += sprites[0]; sprites.RemoveAt(0); }
            foreach (var s in sprites) line += " (" + s + ")";
            sb.AppendLine(line.TrimEnd());
        }
        else if (go.GetComponent<Text>() is Text text && !used.Contains(text) && Clean(text.text) != "")
            sb.AppendLine(Clean(text.text));
        else if (go.GetComponent<Image>() is Image img && img.sprite != null && img.sprite.name != "" && !InSelectable(t))
            sb.AppendLine("(" + img.sprite.name + ")");
        // Children of a selectable are still visited: their texts are skipped through used, and
        // their images through InSelectable.
        foreach (Transform c in t) Print(c, sb, used);
    }

    static bool InSelectable(Transform t)
    {
        // Checks t itself as well as every ancestor.
        for (; t != null; t = t.parent) if (t.GetComponent<Selectable>() != null) return true;
        return false;
    }

    static List<Text> ShownTexts(Transform t)
    {
        return Shown<Text>(t, new List<Text>()).Where(x => Clean(x.text) != "").ToList();
    }

    static List<string> ShownSprites(Transform t)
    {
        // Leaves out the image on t itself, so a button's own background never becomes its label.
        return Shown<Image>(t, new List<Image>()).Where(i => i.transform != t && i.sprite != null && i.sprite.name != "")
            .Select(i => i.sprite.name).ToList();
    }

    static List<T> Shown<T>(Transform t, List<T> list) where T : Component
    {
        // Stops at a hidden node, so nothing beneath it is collected.
        if (!Shown(t)) return list;
        var c = t.GetComponent<T>();
        if (c != null) list.Add(c);
        foreach (Transform child in t) Shown(child, list);
        return list;
    }

    static string Label(GameObject go)
    {
        var texts = ShownTexts(go.transform);
        if (texts.Count > 0) return Clean(texts[0].text);
        var sprites = ShownSprites(go.transform);
        return sprites.Count > 0 ? sprites[0] : "";
    }

    /// <summary>
    /// Removes the "(Clone)" suffix from copies so they match their template's name.
    /// </summary>
    static string ObjName(GameObject go) { return go.name.Replace("(Clone)", ""); }

    /// <summary>
    /// Strips rich-text tags, so "&lt;b&gt;Hi&lt;/b&gt;\nthere" becomes "Hi there". Null gives "".
    /// </summary>
    static string Clean(string s) { return Regex.Replace(s ?? "", "<[^>]*>", "").Replace("\n", " ").Trim(); }

    static string SoundState()
    {
        var sm = Singleton<SoundManager>.Instance;
        // These private field names must match what SceneBuilder sets on SoundManager.
        var bgm = SceneUtil.Get<AudioSource>(sm, "bgmSource");
        var eff = SceneUtil.Get<AudioSource>(sm, "effectSource");
        var rep = SceneUtil.Get<AudioSource>(sm, "repeatSource");
        // Reads like "music playing, sound effects on, repeating X". The repeat part appears only
        // while that source plays unmuted.
        return "music " + (bgm.mute ? "muted" : bgm.isPlaying ? "playing" : "paused") + ", sound effects " + (eff.mute ? "muted" : "on")
            + (rep.isPlaying && !rep.mute ? ", repeating " + rep.clip.name : "");
    }
}
