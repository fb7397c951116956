using System;
using System.Globalization;
using System.IO;
using System.Linq;
using StandIn;
using UnityEngine;

/// <summary>
/// The start: does the part of the Unity player. Registers the example scenes, loads the startup
/// scene named on the command line, runs frames and plays an input script.
/// Usage: Host SCENE [SCRIPT]
/// </summary>
public static class Program
{
    public static int Main(string[] args)
    {
        if (args.Length < 1)
        {
            Console.WriteLine("usage: Host SCENE [SCRIPT]   scenes: " + string.Join(", ", ExampleScenes.Names));
            return 2;
        }

        ExampleScenes.Register();
        Engine.LoadScene(args[0]);

        string[] lines = args.Length > 1 ? File.ReadAllLines(args[1]) : new[] { "wait 5" };
        foreach (string line in lines)
        {
            if (Engine.quitRequested)
                break;
            Play(line);
        }

        Console.WriteLine("[Host] script ended at " + Time.time.ToString("0.00", CultureInfo.InvariantCulture) + " s");
        return 0;
    }

    /// <summary>
    /// One script line: wait SECONDS | press ACTION | key KEY | hold ACTION [VALUE] | release ACTION |
    /// send OBJECT METHOD [ARGUMENT] | show OBJECT. Blank lines and # comments are skipped.
    /// </summary>
    public static void Play(string line)
    {
        string[] word = line.Split((char[])null, StringSplitOptions.RemoveEmptyEntries);
        if (word.Length == 0 || word[0].StartsWith("#"))
            return;

        Console.WriteLine("[Host] > " + line.Trim());
        switch (word[0])
        {
            case "wait":
                Engine.Run(Number(word[1]));
                break;
            case "press":
                Device.Press(word[1]);
                Engine.Step();
                break;
            case "key":
                Engine.keysDown.Add((KeyCode)Enum.Parse(typeof(KeyCode), word[1]));
                Engine.Step();
                break;
            case "hold":
                Device.Hold(word[1], word.Length > 2 ? Number(word[2]) : 1f);
                break;
            case "release":
                Device.Release(word[1]);
                break;
            case "send":
                Send(word[1], word[2], word.Length > 3 ? word[3] : null);
                Engine.Step();
                break;
            case "show":
                Show(word[1]);
                break;
            default:
                Console.WriteLine("[Host] unknown command " + word[0]);
                break;
        }
    }

    /// <summary>
    /// What a click on a UI button wired to OBJECT.METHOD does: calls the public method on the
    /// object's component that has it, with the button's one optional argument.
    /// </summary>
    static void Send(string objectName, string method, string argument)
    {
        GameObject target = GameObject.Find(objectName);
        if (target == null)
        {
            Console.WriteLine("[Host] no active object " + objectName);
            return;
        }

        foreach (MonoBehaviour component in target.GetComponents<MonoBehaviour>())
        {
            var info = component.GetType().GetMethods()
                .FirstOrDefault(m => m.Name == method && m.GetParameters().Length == (argument == null ? 0 : 1));
            if (info == null)
                continue;

            object[] values = argument == null ? new object[0]
                : new[] { Convert.ChangeType(argument, info.GetParameters()[0].ParameterType, CultureInfo.InvariantCulture) };
            info.Invoke(component, values);
            return;
        }

        Console.WriteLine("[Host] " + objectName + " has no method " + method);
    }

    /// <summary>
    /// Prints where an object is, how it is turned, whether it is active and its game tags, for
    /// reading the run.
    /// </summary>
    static void Show(string objectName)
    {
        GameObject target = GameObject.Find(objectName);
        TagsAvailable tags = target == null ? null : target.GetComponent<TagsAvailable>();
        Console.WriteLine(target == null
            ? "[Host] " + objectName + ": not found"
            : "[Host] " + objectName + ": at " + target.transform.position + ", rotation " + target.transform.eulerAngles
                + ", active " + target.activeInHierarchy + (tags == null ? "" : ", tags " + string.Join(" ", tags.tags)));
    }

    static float Number(string text)
    {
        return float.Parse(text, CultureInfo.InvariantCulture);
    }
}
