/*
 * The host's input and screen: turns typed commands into frames, clicks, pointer events, contacts
 * and key presses, and prints what the player sees. An object is named as in the scene (a copy's
 * "(Clone)" ignored); the open dialogs are searched first, the top one first, as a tap would hit.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using System.Text;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

/// <summary>
/// Reads one command line at a time and turns it into engine frames, taps, pointer events, contacts
/// or key presses; bad input prints the command list. Objects are found by name through a search
/// that walks the open dialogs under MenuManager from the top one down, then the rest of the scene
/// with MenuManager's subtree left out, so nothing is visited twice. A shared pointer position
/// links the pointer commands: a press moves it onto the object, and drags shift it from there.
/// Show builds a text picture of the game's state, the open dialogs and the debug panel.
/// </summary>
public class Host
{
    public const string Help = "commands: frames N | wait SECONDS | click NAME [K] | down NAME [K] | up NAME [K] | drag NAME DX DY [K] | touch A B | key KEY | show | quit";
    /// <summary>
    /// The last pointer position: set to an object's world position by each press and click, moved
    /// by drag, and put into every event that Data makes.
    /// </summary>
    Vector2 pointer;

    /// <summary>Runs one command line; false when it asks to quit.</summary>
    public bool Run(string line)
    {
        string[] w = line.Split(new[] { ' ', '\t' }, StringSplitOptions.RemoveEmptyEntries);
        // A blank line does nothing and keeps the loop going.
        if (w.Length == 0) return true;
        // The optional index picks the K-th match and defaults to 1; a non-number throws
        // FormatException, which prints the help.
        int K(int at) => w.Length > at ? int.Parse(w[at]) : 1;
        // Invariant culture, so "0.5" parses the same way in every locale.
        float F(int at) => float.Parse(w[at], CultureInfo.InvariantCulture);
        try
        {
            switch (w[0])
            {
                case "frames": Frames(int.Parse(w[1])); break;
                // Seconds become whole frames, rounded up after taking off 0.001 so that float
                // error doesn't add a frame: a quotient of 30.0000001 gives 30 frames, not 31.
                case "wait": Frames((int)Math.Ceiling(F(1) / Engine.FrameTime - 0.001)); break;
                case "click": Click(Find(w[1], K(2))); break;
                case "down": Down(Find(w[1], K(2))); break;
                // Release uses the pointer where it is and does not move it.
                case "up": Send<IPointerUpHandler>(Find(w[1], K(2)), h => h.OnPointerUp(Data())); break;
                case "drag":
                    // Drag deltas add up across commands, starting from the last pressed object's
                    // position.
                    pointer += new Vector2(F(2), F(3));
                    Send<IDragHandler>(Find(w[1], K(4)), h => h.OnDrag(Data()));
                    break;
                // The contact uses the first match of each name.
                case "touch": Engine.Contact(Find(w[1], 1), Find(w[2], 1)); break;
                // Key names are matched ignoring case; an unknown name throws ArgumentException,
                // which prints the help.
                case "key": Engine.PressKey((KeyCode)Enum.Parse(typeof(KeyCode), w[1], true)); break;
                case "show": Console.Write(Show()); break;
                case "quit": return false;
                default: Console.WriteLine(Help); break;
            }
        }
        catch (Exception e) when (e is FormatException || e is IndexOutOfRangeException || e is ArgumentException)
        {
            // Missing arguments, unparsable numbers and unknown enum names land here; other
            // exceptions are not caught.
            Console.WriteLine(Help);
        }
        catch (MissingObject e)
        {
            Console.WriteLine("no active object named " + e.Message);
        }
        // Every command except quit keeps the loop running.
        return true;
    }

    static void Frames(int count)
    {
        for (int i = 0; i < count; i++) Engine.Frame();
    }

    sealed class MissingObject : Exception
    {
        public MissingObject(string name) : base(name) { }
    }

    /// <summary>
    /// A fresh event each time, carrying only the position.
    /// </summary>
    PointerEventData Data() => new PointerEventData { position = pointer };

    /// <summary>A tap: press and release on the object, then its button's click when it is interactable.</summary>
    void Click(GameObject go)
    {
        // Press, release, then onClick, which is invoked directly and only when the button is
        // interactable; each step's exception is logged, not thrown.
        Down(go);
        Send<IPointerUpHandler>(go, h => h.OnPointerUp(Data()));
        Button button = go.GetComponent<Button>();
        if (button != null && button.interactable) Guard(button.onClick.Invoke);
    }

    void Down(GameObject go)
    {
        // The press first moves the pointer onto the object's world position.
        pointer = go.transform.position;
        Send<IPointerDownHandler>(go, h => h.OnPointerDown(Data()));
    }

    /// <summary>Sends a pointer event to the handlers on the object, or on the nearest parent that has one.</summary>
    static void Send<T>(GameObject go, Action<T> send)
    {
        // Climbs from the object towards the root. The first level that has any handler gives the
        // event to every handler on it, and the climb stops there; if no level has one, nothing
        // happens.
        for (Transform t = go.transform; t != null; t = t.parent)
        {
            T[] handlers = t.GetComponents<T>();
            if (handlers.Length == 0) continue;
            // Each handler is guarded on its own, so one that fails doesn't stop the rest.
            foreach (T handler in handlers) Guard(() => send(handler));
            return;
        }
    }

    static void Guard(Action action)
    {
        try
        {
            action();
        }
        catch (Exception e)
        {
            // Logged and swallowed, so a failing handler doesn't end the command loop.
            Debug.LogException(e);
        }
    }

    /// <summary>The K-th active object of that name: the open dialogs first, top one first, then the rest of the scene.</summary>
    public static GameObject Find(string name, int k = 1)
    {
        // Matches are counted in search order among objects active in the hierarchy: k = 2 picks
        // the second, and k of 0 or less acts as 1, since Skip with such a count skips nothing.
        GameObject found = Searched().Where(t => t.gameObject.activeInHierarchy && Name(t) == name).Skip(k - 1).Select(t => t.gameObject).FirstOrDefault();
        return found ?? throw new MissingObject(name);
    }

    static IEnumerable<Transform> Searched()
    {
        // The scene pass leaves out MenuManager's subtree because Dialogs has already covered its
        // open children.
        Transform menus = MenuManager.Instance == null ? null : MenuManager.Instance.transform;
        return Dialogs().SelectMany(d => Walk(d)).Concat(SceneManager.GetActiveScene().GetRootGameObjects().SelectMany(r => Walk(r.transform, menus)));
    }

    static IEnumerable<Transform> Dialogs()
    {
        if (MenuManager.Instance == null) yield break;
        Transform menus = MenuManager.Instance.transform;
        // In UI, later siblings draw over earlier ones, so walking from the last child gives the
        // top dialog first; only children that are active themselves count.
        for (int i = menus.childCount - 1; i >= 0; i--)
            if (menus.GetChild(i).gameObject.activeSelf) yield return menus.GetChild(i);
    }

    /// <summary>The object and all below it, depth first, leaving out the skipped one and what is below it.</summary>
    static IEnumerable<Transform> Walk(Transform t, Transform skip = null)
    {
        // Reaching the skipped transform ends that branch, dropping it and everything below it.
        if (t == skip) yield break;
        yield return t;
        for (int i = 0; i < t.childCount; i++)
            foreach (Transform below in Walk(t.GetChild(i), skip))
                yield return below;
    }

    /// <summary>
    /// Removes "(Clone)" wherever it appears in the name.
    /// </summary>
    static string Name(Transform t) => t.name.Replace("(Clone)", "");

    /*------------------------------------------- Screen -------------------------------------------*/

    /// <summary>What the player sees: the open dialogs top-down with their active texts and buttons, and the game's state.</summary>
    public static string Show()
    {
        var s = new StringBuilder();
        s.AppendLine($"== time {Time.time:0.00} s, timeScale {Time.timeScale}");
        if (Inventory.Instance != null) s.AppendLine("coins: " + Inventory.Instance.GetCoin());
        LevelsManager levels = LevelsManager.Instance;
        if (levels != null)
            s.AppendLine($"selected: stage {levels.GetStageSelecting() + 1}, level {levels.GetLevelSelecting() + 1}; unlocked: stage {levels.GetStageUnlocked() + 1}, level {levels.GetLevelAtStage() + 1}");
        PlayerController player = PlayerController.Instance;
        if (player != null)
            s.AppendLine($"player: {player.GetComponent<StickmanRenderer>().GetState()}, sprite {Sprite(player.GetComponent<SpriteRenderer>().sprite)}, at {player.transform.position}");
        foreach (Transform dialog in Dialogs())
        {
            s.AppendLine("-- " + Name(dialog));
            for (int i = 0; i < dialog.childCount; i++) Describe(dialog.GetChild(i), 1, s);
        }
        // Searched for across the scene; FindObjectOfType returns only active objects.
        UIDebugInput debug = UnityEngine.Object.FindObjectOfType<UIDebugInput>();
        if (debug != null)
        {
            s.Append("debug panel: loading " + (debug.loading.activeSelf ? "shown" : "hidden"));
            s.Append($"; previews: logo {Texture(debug.quadLogo)}, icon {Texture(debug.quadIcon)}, image {Texture(debug.quadImage)}");
            s.AppendLine($"; native layouts: top {debug.topRect.childCount}, mid {debug.midRect.childCount}, bottom {debug.botRect.childCount}");
            foreach (Transform rect in new[] { debug.topRect, debug.midRect, debug.botRect })
                for (int i = 0; i < rect.childCount; i++) Describe(rect.GetChild(i), 1, s);
        }
        return s.ToString();
    }

    static string Sprite(UnityEngine.Sprite sprite) => sprite == null ? "none" : sprite.name;
    static string Texture(MeshRenderer quad) => quad.material.mainTexture == null ? "empty" : "filled";

    static void Describe(Transform t, int depth, StringBuilder s)
    {
        // An inactive object is skipped together with everything below it.
        if (!t.gameObject.activeSelf) return;
        string line = null;
        Button button = t.GetComponent<Button>();
        Text text = t.GetComponent<Text>();
        Image image = t.GetComponent<Image>();
        // The first case that matches decides the line: button, Stars row, named text, partly
        // filled image, visible sprite, then wheel.
        if (button != null)
        {
            // A button's text is its own Text or, failing that, a first child named "Label", which
            // is where Btn puts it.
            Text label = text ?? (t.childCount > 0 && t.GetChild(0).name == "Label" ? t.GetChild(0).GetComponent<Text>() : null);
            line = "[" + Name(t) + (string.IsNullOrEmpty(label?.text) ? "" : " \"" + label.text + "\"") + "]"
                + (button.interactable ? "" : " (not interactable)") + (button.image?.sprite == null ? "" : " icon " + button.image.sprite.name);
        }
        else if (Name(t) == "Stars")
            line = "Stars: " + string.Concat(Enumerable.Range(0, t.childCount).Select(i => Star(t.GetChild(i).GetComponent<Image>().color)));
        else if (text != null && !string.IsNullOrEmpty(text.text) && Name(t) != "Label")
            line = Name(t) + ": " + text.text;
        else if (image != null && image.fillAmount < 1f)
            line = Name(t) + ": " + Math.Round(image.fillAmount * 100) + "%";
        else if (image != null && image.sprite != null && image.color.a > 0f)
            line = Name(t) + ": " + image.sprite.name + (image.color.r == 1f && image.color.g == 1f && image.color.b == 1f ? "" : " (tinted)");
        else if (t.GetComponent<SpinController>() is SpinController spin)
            line = "Wheel: frame on slot " + (Enumerable.Range(0, spin.container.childCount).FirstOrDefault(i => spin.container.GetChild(i).position == spin.slotBoder.position) + 1);
        // Indented two spaces per level.
        if (line != null) s.Append(' ', depth * 2).AppendLine(line);
        // A Stars row is printed as one line, so its stars aren't described again.
        if (Name(t) == "Stars") return;
        for (int i = 0; i < t.childCount; i++) Describe(t.GetChild(i), depth + 1, s);
    }

    /// <summary>
    /// A transparent star gives no mark, red and green equal to StarOn's give a full star, and any
    /// other colour gives a hollow one.
    /// </summary>
    static string Star(Color color) => color.a == 0f ? "" : color.r == GameScene.StarOn.r && color.g == GameScene.StarOn.g ? "★" : "☆";
}
