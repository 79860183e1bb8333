using System;
using System.Globalization;
using System.Linq;
using System.Reflection;
using System.Text;
using UnityEngine;
using UnityEngine.Advertisements;
using UnityEngine.SceneManagement;
using UnityEngine.UI;
using Object = UnityEngine.Object;

/// <summary>
/// The example host: does the engine's part. It loads "Splash", then plays the game from typed
/// commands and prints one status line after each.
/// </summary>
public static class Program
{
    public static void Main()
    {
        Scenes.Register();
        SceneManager.LoadScene("Splash");
        Engine.Frame();
        Console.WriteLine(Host.Status());
        string line;
        while (!Application.quitRequested && (line = Console.ReadLine()) != null)
        {
            try
            {
                Host.Run(line);
            }
            catch (Exception e)
            {
                Console.WriteLine(e.GetType().Name + ": " + e.Message);
            }
            Console.WriteLine(Host.Status());
        }
    }
}

/// <summary>
/// What a player does, as typed commands: `Type.method [arg]` (a button or pointer event),
/// `wait S`, `drag X1 Y1 X2 Y2`, `key Escape`, `prefs`, and `ad Finished|Skipped|Failed|none` for
/// how the next ads end.
/// </summary>
public static class Host
{
    public static void Run(string line)
    {
        string[] words = line.Split(' ', StringSplitOptions.RemoveEmptyEntries);
        if (words.Length == 0)
        {
            return;
        }
        switch (words[0])
        {
            case "wait":
                Engine.Play(float.Parse(words[1], CultureInfo.InvariantCulture));
                break;
            case "drag":
                float[] at = words.Skip(1).Select(w => float.Parse(w, CultureInfo.InvariantCulture)).ToArray();
                Drag(at[0], at[1], at[2], at[3]);
                break;
            case "key":
                Input.pressedKey = Enum.Parse<KeyCode>(words[1]);
                Engine.Frame();
                break;
            case "prefs":
                Console.WriteLine(string.Join(" ", PlayerPrefs.all.Select(p => p.Key + "=" + p.Value)));
                break;
            case "ad":
                Advertisement.ready = words[1] != "none";
                if (Advertisement.ready)
                {
                    Advertisement.result = Enum.Parse<ShowResult>(words[1]);
                }
                break;
            default:
                Call(words[0], words.Length > 1 ? words[1] : null);
                Engine.Frame();
                break;
        }
    }

    /// <summary>
    /// Calls the public method on the first active script whose class or a base class is Type.
    /// </summary>
    static void Call(string command, string argument)
    {
        string[] parts = command.Split('.');
        MonoBehaviour script = Object.FindObjectsOfType<MonoBehaviour>().FirstOrDefault(s => IsA(s.GetType(), parts[0]));
        if (script == null)
        {
            throw new ArgumentException("No active " + parts[0]);
        }
        MethodInfo method = script.GetType().GetMethod(parts[1], BindingFlags.Public | BindingFlags.Instance);
        method.Invoke(script, BindingFlags.DoNotWrapExceptions, null, argument == null ? null : new object[] { argument }, null);
    }

    static bool IsA(Type type, string name)
    {
        return type != null && (type.Name == name || IsA(type.BaseType, name));
    }

    /// <summary>
    /// A finger down at the first point, moved to the second over four frames, then lifted.
    /// </summary>
    static void Drag(float x1, float y1, float x2, float y2)
    {
        Input.mouseHeld = true;
        for (int i = 0; i <= 4; i++)
        {
            Input.mousePosition = new Vector3(x1 + (x2 - x1) * i / 4, y1 + (y2 - y1) * i / 4);
            Engine.Frame();
        }
        Input.mouseHeld = false;
        Engine.Frame();
    }

    /// <summary>
    /// The scene, every active Text as name=text (a button's "Text" under the button's name), and
    /// each shape and item with its y, z angle and colour.
    /// </summary>
    public static string Status()
    {
        StringBuilder status = new StringBuilder(SceneManager.GetActiveScene().name);
        foreach (Text text in Object.FindObjectsOfType<Text>())
        {
            string name = text.gameObject.name == "Text" ? text.transform.parent.gameObject.name : text.gameObject.name;
            status.Append(" " + name + "=" + text.text);
        }
        foreach (SpriteRenderer sprite in Object.FindObjectsOfType<SpriteRenderer>().Where(s => s.tag == "Player" || s.tag == "Collectable"))
        {
            int colour = Array.FindIndex(Scenes.colors, c => c.Equals(sprite.color));
            status.Append(string.Format(CultureInfo.InvariantCulture, " {0}(y {1:0.0}, z {2:0}, {3})", sprite.gameObject.name, sprite.transform.position.y, sprite.transform.rotation.eulerAngles.z, colour < 0 ? "white" : Scenes.palette[colour]));
        }
        return status.ToString();
    }
}
