// The start: a console program standing in for Unity's player. It loads the first scene, runs the player loop in
// game time and reads one command a line from standard input (see README.md); the end of input quits.
using System;
using System.Globalization;
using System.Linq;
using System.Text;
using UnityEngine;

static class Program
{
    static readonly CultureInfo Inv = CultureInfo.InvariantCulture;

    static void Main()
    {
        Console.OutputEncoding = Encoding.UTF8;
        Engine.LoadScene("Loading");
        Engine.Run(0.5f);
        string line;
        while (!Engine.HasQuit && (line = Console.ReadLine()) != null)
        {
            line = line.Trim();
            if (line.Length == 0 || line.StartsWith("#")) continue;
            Console.WriteLine("> " + line);
            try { Execute(line.Split(new[] { ' ' }, StringSplitOptions.RemoveEmptyEntries)); }
            catch (Exception e) when (e is FormatException || e is ArgumentException || e is IndexOutOfRangeException) { Console.WriteLine("bad command: " + e.Message); }
        }
        if (!Engine.HasQuit)
        {
            Application.Quit();
            Engine.Frame();
        }
    }

    static void Execute(string[] w)
    {
        switch (w[0])
        {
            case "click": Find(w[1])?.SendMessage("OnClick"); break;
            case "send": Find(w[1])?.SendMessage(w[2], w.Length > 3 ? string.Join(" ", w.Skip(3)) : null); break;
            case "set": Set(Find(w[1]), string.Join(" ", w.Skip(2))); break;
            case "key": Input.Press((KeyCode)Enum.Parse(typeof(KeyCode), w[1], true)); break;
            case "mouse": Input.Mouse(w[1] != "off", w[1] == "off" ? Vector3.zero : new Vector3(F(w[1]), F(w[2]), 0)); break;
            case "stick":
                var controller = (TouchController)UnityEngine.Object.FindObjectOfType(typeof(TouchController));
                if (controller == null) { Console.WriteLine("no touch sticks here"); return; }
                TouchStick stick = controller.GetStick(int.Parse(w[1]));
                if (w[2] == "off") stick.Release();
                else stick.Hold(new Vector2(F(w[2]), F(w[3])));
                break;
            case "pause": Engine.Pause(w[1] == "on"); break;
            case "wait": Engine.Run(F(w[1])); return;
            case "show": Show(w.Length > 1 ? w[1] : null); return;
            case "quit": Application.Quit(); break;
            default: Console.WriteLine("unknown command " + w[0]); return;
        }
        Engine.Frame();
    }

    static float F(string s) { return float.Parse(s, Inv); }

    // A path as GameObject.Find takes it; a last part "name#N" picks the Nth active child of that name, from 0.
    static GameObject Find(string path)
    {
        int hash = path.LastIndexOf('#');
        int slash = path.LastIndexOf('/');
        GameObject go;
        if (hash > slash && slash > 0)
        {
            GameObject parent = GameObject.Find(path.Substring(0, slash));
            string name = path.Substring(slash + 1, hash - slash - 1);
            go = parent == null ? null : Enumerable.Range(0, parent.transform.childCount).Select(i => parent.transform.GetChild(i).gameObject)
                .Where(c => c.name == name && c.activeSelf).ElementAtOrDefault(int.Parse(path.Substring(hash + 1)));
        }
        else go = GameObject.Find(path);
        if (go == null) Console.WriteLine("no active object " + path);
        return go;
    }

    // Typing into a label, or moving a slider, toggle or popup list.
    static void Set(GameObject go, string value)
    {
        if (go == null) return;
        if (go.GetComponent<UISlider>() != null) go.GetComponent<UISlider>().value = F(value);
        else if (go.GetComponent<UIToggle>() != null) go.GetComponent<UIToggle>().value = bool.Parse(value);
        else if (go.GetComponent<UIPopupList>() != null) go.GetComponent<UIPopupList>().value = value;
        else if (go.GetComponent<UILabel>() != null) go.GetComponent<UILabel>().text = value;
        else Console.WriteLine("nothing to set on " + go.name);
    }

    // What a person would see: the active objects, their texts, sprites, scales, colours, values and volumes, then the
    // frame's GUI texts and the listener's volume.
    static void Show(string path)
    {
        if (path == null)
            foreach (GameObject root in Engine.LiveObjects().Where(o => o.transform.parent == null)) Print(root, 0);
        else if (Find(path) is GameObject go) Print(go, 0);
        foreach (string text in GUI.texts) Console.WriteLine("GUI: " + text);
        Console.WriteLine(string.Format(Inv, "volume {0:0.##}", AudioListener.volume));
    }

    static void Print(GameObject go, int depth)
    {
        if (!go.activeSelf) return;
        var sb = new StringBuilder(new string(' ', depth * 2) + go.name);
        Vector3 p = go.transform.position;
        if (go.transform.parent == null || go.GetComponent<UIPanel>() != null || go.GetComponent<BaseHuman>() != null || go.GetComponent<Item>() != null)
            sb.AppendFormat(Inv, " at ({0:0.##}, {1:0.##})", p.x, p.y);
        else if (go.GetComponent<UILabel>() != null && go.transform.localPosition != Vector3.zero)
            sb.AppendFormat(Inv, " at ({0:0.##}, {1:0.##})", go.transform.localPosition.x, go.transform.localPosition.y);
        Vector3 scale = go.transform.localScale;
        if (scale.x != 1 || scale.y != 1 || scale.z != 1) sb.AppendFormat(Inv, " scale=({0:0.##}, {1:0.##})", scale.x, scale.y);
        foreach (Component c in go.GetComponents<Component>())
        {
            switch (c)
            {
                case UILabel l: sb.Append(" \"" + l.text + "\""); break;
                case UISprite s: sb.Append(" sprite=" + s.spriteName + Colour(s.color)); break;
                case UISlider s: sb.AppendFormat(Inv, " value={0:0.##}", s.value); break;
                case UIToggle t: sb.Append(" value=" + t.value); break;
                case UIPopupList l: sb.Append(" value=" + l.value); break;
                case SpriteRenderer r: sb.Append((r.sprite != null ? " sprite=" + r.sprite.name : "") + Colour(r.color)); break;
                case BaseHuman h: sb.AppendFormat(Inv, " hp={0:0}/{1:0} life={2} weapon={3}{4}", h.HP, h.MaxHp, h.Life, h.CurrentWeaponId, h.IsDead ? " dead" : ""); break;
                case AudioSource a when a.clip != null: sb.AppendFormat(Inv, " audio={0} volume={1:0.##}{2}", a.clip.name, a.volume, a.playing ? " playing" : ""); break;
                case Animator a when a.state.Length > 0: sb.Append(" animation=" + a.state); break;
            }
        }
        Console.WriteLine(sb);
        foreach (Transform child in Enumerable.Range(0, go.transform.childCount).Select(go.transform.GetChild)) Print(child.gameObject, depth + 1);
    }

    // A colour other than white, as " colour=(r, g, b, a)".
    static string Colour(Color c)
    {
        if (c.r == 1 && c.g == 1 && c.b == 1 && c.a == 1) return "";
        return string.Format(Inv, " colour=({0:0.##}, {1:0.##}, {2:0.##}, {3:0.##})", c.r, c.g, c.b, c.a);
    }
}
