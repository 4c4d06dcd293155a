/*
 * Runs the game from a console as the player's device. Start prepares the prefabs, level prefabs
 * and scene builder, loads scene 0 and runs two frames; Main then feeds each input line to Command
 * until input ends. Command turns each verb into simulated input followed by frames, and Show
 * prints the visible canvas and the state of the platform, pieces and hole.
 */
using System;
using System.Linq;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

/// <summary>
/// The host's part, played by a console program: it registers the scene and the level prefabs, loads
/// scene 0 and then acts as the player's device, one typed command a line.
/// </summary>
public static class Host
{
    public const string Commands = "frames N | key K | drag X1 Y1 X2 Y2 N | click NAME | video CODE | videoready 0|1 | show";

    public static void Main(string[] args)
    {
        Start(args);
        string line;
        while ((line = Console.ReadLine()) != null) Command(line);
    }

    /// <summary>Saves the game version V when given, registers scene and prefabs, loads scene 0.</summary>
    public static void Start(params string[] args)
    {
        if (args.Length > 0)
        {
            // Only the first argument is read; a non-number throws before anything is built.
            if (!int.TryParse(args[0], out int version)) throw new ArgumentException("V must be a number: " + args[0]);
            PlayerPrefs.SetInt("v", version);
        }
        GameScene.CreatePrefabs();
        Levels.Register();
        Engine.sceneBuilder = GameScene.Build;
        SceneManager.LoadScene(0);
        Engine.Frame();
        Engine.Frame();
    }

    public static void Command(string line)
    {
        var words = line.Split(' ', StringSplitOptions.RemoveEmptyEntries);
        if (words.Length == 0) return;
        // Words that are not numbers become NaN, so counts(n) fails and the line falls to the help
        // message. For example, "drag 0 0 x 0 5" is rejected.
        var numbers = words.Skip(1).Select(w => float.TryParse(w, out float f) ? f : float.NaN).ToArray();
        bool counts(int n) => numbers.Length == n && numbers.All(f => !float.IsNaN(f));
        switch (words[0])
        {
            // The loop compares against the float, so "frames 2.5" runs three frames and "frames
            // 0" runs none.
            case "frames" when counts(1) && numbers[0] >= 0:
                for (int i = 0; i < numbers[0]; i++) Engine.Frame();
                break;
            // Enum.TryParse also accepts numbers such as "999"; IsDefined then rejects those.
            case "key" when words.Length == 2 && Enum.TryParse(words[1], out KeyCode key) && Enum.IsDefined(key) && key != KeyCode.None:
                Input.PressKey(key);
                Engine.Frame();
                break;
            case "drag" when counts(5) && numbers[4] >= 1:
                Drag(new Vector3(numbers[0], numbers[1]), new Vector3(numbers[2], numbers[3]), (int)numbers[4]);
                break;
            // The name is rejoined with single spaces, since Split dropped the empty entries.
            case "click" when words.Length >= 2:
                Click(string.Join(" ", words.Skip(1)));
                break;
            case "video" when words.Length == 2:
                GameObject.Find("Seltetix")?.SendMessage("Android_video", words[1]);
                Engine.Frame();
                break;
            case "videoready" when words.Length == 2 && (words[1] == "0" || words[1] == "1"):
                AndroidJavaObject.hasVideoAds = words[1] == "1";
                break;
            case "show":
                Show();
                break;
            default:
                Console.WriteLine("? " + line + "  (commands: " + Commands + "; keys: R P L C H Space I A M)");
                break;
        }
    }

    /// <summary>
    /// Takes N + 2 frames: a press at from, N moves with the last landing exactly on to, then a
    /// release. With N = 4 from (0, 0) to (100, 0), the pointer x reads 25, 50, 75, 100.
    /// </summary>
    static void Drag(Vector3 from, Vector3 to, int frames)
    {
        Input.mousePosition = from;
        Input.SetMouseButton(true);
        Engine.Frame();
        for (int i = 1; i <= frames; i++)
        {
            Input.mousePosition = Vector3.Lerp(from, to, (float)i / frames);
            Input.SetMouseButton(true);
            Engine.Frame();
        }
        Input.SetMouseButton(false);
        Engine.Frame();
    }

    /// <summary>
    /// Matches the exact GameObject name and takes the first hit. A listener's exception goes to
    /// Engine.Report and a frame still runs, so one failing click doesn't end the input loop.
    /// </summary>
    static void Click(string name)
    {
        var button = UnityEngine.Object.FindObjectsOfType<Button>().FirstOrDefault(b => b.gameObject.name == name);
        if (button == null)
        {
            Console.WriteLine("No button " + name + " on the screen.");
            return;
        }
        EventSystem.current.SetSelectedGameObject(button.gameObject);
        try
        {
            button.onClick.Invoke();
        }
        catch (Exception e)
        {
            Engine.Report(e);
        }
        Engine.Frame();
    }

    static void Show()
    {
        var canvas = GameObject.Find("Canvas");
        for (int i = 0; canvas != null && i < canvas.transform.childCount; i++) Print(canvas.transform.GetChild(i), 0);
        var platform = GameObject.Find("Platform")?.transform;
        if (platform != null)
        {
            var ahead = platform.rotation * new Vector3(0, 0, 1);
            // The yaw of the platform's forward axis, in whole degrees folded into 0 to 359.
            // Forward (1, 0, 0) gives 90; (-1, 0, 0) gives -90, which prints as 270.
            int turn = ((int)Math.Round(Math.Atan2(ahead.x, ahead.z) * 180 / Math.PI) + 360) % 360;
            Console.WriteLine("platform at " + platform.position + ", turned " + turn + "°");
        }
        Console.WriteLine("Player colours: " + string.Join(" ", GameObject.FindGameObjectsWithTag("Player").Select(p => p.GetComponent<MeshRenderer>()?.material?.name)));
        var hole = GameObject.Find("Hole");
        Console.WriteLine("hole at " + hole?.transform.position + ", Player pieces: " + GameObject.FindGameObjectsWithTag("Player").Length);
    }

    /// <summary>
    /// An inactive node is skipped with its whole subtree. Fill shows only below 1, so the progress
    /// bar at start prints as "Progress [bar 0.00]", indented four spaces: two per depth, under
    /// Game and PanelUI.
    /// </summary>
    static void Print(Transform t, int depth)
    {
        if (!t.gameObject.activeSelf) return;
        var text = t.GetComponent<Text>();
        var image = t.GetComponent<Image>();
        Console.WriteLine(new string(' ', 2 * depth) + t.gameObject.name
            + (text != null ? ": " + text.text : "")
            + (image != null ? " [" + image.sprite?.name + (image.fillAmount < 1 ? " " + image.fillAmount.ToString("0.00") : "") + "]" : "")
            + (t.GetComponent<Button>() != null ? " (button)" : ""));
        for (int i = 0; i < t.childCount; i++) Print(t.GetChild(i), depth + 1);
    }
}
