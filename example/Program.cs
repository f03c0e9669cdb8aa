using System;
using System.Linq;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

/// <summary>
/// The engine's part of the program: starts the host with the wave-shooter scene, then turns typed
/// commands into key presses and frames, printing what the screen shows after each.
/// </summary>
public class Program
{
    public const string Usage = "usage: KEY[+KEY...] [N] | wait N | mouse X Y | type TEXT";

    /// <summary>
    /// How many chat entries have been printed so far.
    /// </summary>
    private int _chatPrinted;

    public static void Main()
    {
        Program program = Start();
        string line;
        while ((line = Console.ReadLine()) != null)
            program.Run(line);
    }

    /// <summary>
    /// Seeds Random, starts the host and loads the scene as build index 0.
    /// </summary>
    public static Program Start()
    {
        UnityEngine.Random.InitState(1);
        Host.RegisterScene(0, WaveShooterScene.Build);
        Host.StartHost();
        SceneManager.LoadScene(0);
        return new Program();
    }

    /// <summary>
    /// Runs one typed command, then prints the screen.
    /// </summary>
    public void Run(string line)
    {
        string[] words = line.Trim().Split(new[] { ' ' }, 2, StringSplitOptions.RemoveEmptyEntries);
        if (words.Length == 0)
            return;
        string rest = words.Length > 1 ? words[1] : "";
        int count;
        if (words[0] == "wait" && int.TryParse(rest, out count))
            Host.RunFrames(count);
        else if (words[0] == "mouse" && rest.Split(' ').Length == 2 && rest.Split(' ').All(n => int.TryParse(n, out count)))
        {
            string[] xy = rest.Split(' ');
            Host.SetMousePosition(new Vector3(int.Parse(xy[0]), int.Parse(xy[1]), 0f));
            Host.RunFrames(1);
        }
        else if (words[0] == "type")
            Type(rest);
        else if (!Press(words[0], rest))
        {
            Console.WriteLine(Usage);
            return;
        }
        Print();
    }

    /// <summary>
    /// Holds the keys for the frames asked (default 1), then releases them.
    /// </summary>
    private static bool Press(string keyNames, string frames)
    {
        int count = 1;
        KeyCode[] keys = keyNames.Split('+').Select(name =>
        {
            KeyCode key;
            return Enum.TryParse(name, true, out key) && Enum.IsDefined(typeof(KeyCode), key) && !char.IsDigit(name[0]) ? key : KeyCode.None;
        }).ToArray();
        if (keys.Contains(KeyCode.None) || frames != "" && !int.TryParse(frames, out count))
            return false;
        foreach (KeyCode key in keys)
            Host.SetKey(key, true);
        Host.RunFrames(count);
        foreach (KeyCode key in keys)
            Host.SetKey(key, false);
        return true;
    }

    /// <summary>
    /// Types into the focused input field, else the name field when it shows, and presses Enter.
    /// </summary>
    private static void Type(string text)
    {
        InputField field = UnityEngine.Object.FindObjectsOfType<InputField>().FirstOrDefault(f => f.isFocused);
        if (field == null && UIManager.Instance.UsernameInputField.gameObject.activeInHierarchy)
            field = UIManager.Instance.UsernameInputField;
        if (field == null)
        {
            Console.WriteLine("type: no input field is focused");
            return;
        }
        field.text = text;
        field.onEndEdit.Invoke(text);
        Host.RunFrames(1);
    }

    /// <summary>
    /// Prints what the screen shows, where things are, and the new chat entries.
    /// </summary>
    private void Print()
    {
        UIManager ui = UIManager.Instance;
        string screen = "screen: start screen " + (ui.StartScreenGroup.alpha > 0f ? "shown" : "hidden")
            + " | " + ui.ScoreTextField.text + " | " + ui.LivesTextField.text
            + " | health " + ui.HealthBubbleFiller.fillAmount.ToString("0.00");
        if (ui.EndGameScreenGroup.alpha > 0f)
            screen += " | " + ui.EndGameScoreField.text + " | " + ui.HighScoreTextField.text;
        Console.WriteLine(screen);

        PlayerController3D player = UnityEngine.Object.FindObjectOfType<PlayerController3D>();
        Console.WriteLine("world: player " + player.transform.position
            + " | enemies " + string.Join(" ", UnityEngine.Object.FindObjectsOfType<BaseEnemy>().Select(e => e.transform.position.ToString()))
            + " | camera " + GameObject.FindGameObjectWithTag("MainCamera").transform.position);

        Transform chat = ui.ChatQueueContentNode;
        if (_chatPrinted > chat.childCount)
            _chatPrinted = 0;
        for (; _chatPrinted < chat.childCount; _chatPrinted++)
            Console.WriteLine("chat: " + chat.GetChild(_chatPrinted).GetComponent<Text>().text);
    }
}
