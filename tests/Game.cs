using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Reflection;
using UnityEngine;

[assembly: Xunit.CollectionBehavior(DisableTestParallelization = true)]

/// <summary>
/// A fresh start of the example for one test, as a new launch of the game: every static of the game
/// and its stand-ins as at load time, empty PlayerPrefs, then Host.Start. Printed output is captured.
/// </summary>
public sealed class Game : IDisposable
{
    // Every static of the game's assembly as it stood before the first test touched it.
    static readonly List<(FieldInfo field, object value)> initial = typeof(Admins).Assembly.GetTypes()
        .Where(t => !t.IsGenericTypeDefinition && !t.Name.Contains('<'))
        .SelectMany(t => t.GetFields(BindingFlags.Static | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
        .Where(f => !f.IsLiteral && !f.IsInitOnly)
        .Select(f => (f, f.GetValue(null))).ToList();

    readonly StringWriter output = new StringWriter();
    readonly TextWriter console = Console.Out;

    public Game(params string[] args) : this(null, args) { }

    /// <summary>Setup runs after the reset, before the start: the device's or SDK's own state.</summary>
    public Game(Action setup, params string[] args)
    {
        // Values are put back as they were; collections and other objects are made anew, empty.
        foreach (var (field, value) in initial)
            field.SetValue(null, value == null || value is string || value.GetType().IsValueType ? value : Activator.CreateInstance(value.GetType()));
        setup?.Invoke();
        Console.SetOut(output);
        Host.Start(args);
    }

    /// <summary>Runs the example's commands and returns what they printed.</summary>
    public string Run(params string[] commands)
    {
        output.GetStringBuilder().Clear();
        foreach (var command in commands) Host.Command(command);
        return output.ToString();
    }

    /// <summary>On level 1 this runs the hole through the five blocks and the coin ahead of it.</summary>
    public const string Forward = "drag 540 900 540 1300 60";
    /// <summary>On level 1 this takes the hole right, onto the bombs.</summary>
    public const string Right = "drag 540 960 800 960 40";

    public static GameObject Find(string name) => GameObject.Find(name);
    public static string Text(string name) => Find(name).GetComponent<UnityEngine.UI.Text>().text;
    public static bool Shown(string name) => Find(name) != null;

    public void Dispose() => Console.SetOut(console);
}
