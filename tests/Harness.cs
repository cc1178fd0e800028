// Test harness: every test starts from a fresh process state and drives the host's own commands.
using System;
using System.IO;
using System.Linq;
using System.Reflection;
using UnityEngine;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

public abstract class GameTest
{
    readonly StringWriter output = new StringWriter();

    static readonly (FieldInfo field, object value)[] initial = typeof(GameManager).Assembly.GetTypes()
        .Concat(typeof(Engine).Assembly.GetTypes()).Concat(typeof(Host).Assembly.GetTypes())
        .Where(t => !t.IsGenericTypeDefinition && !t.Name.StartsWith("<"))
        .SelectMany(t => t.GetFields(BindingFlags.Static | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
        .Where(f => !f.IsLiteral && !f.IsInitOnly)
        .Select(f => (f, f.GetValue(null) is Array a ? a.Clone() : f.GetValue(null))).ToArray();

    /// <summary>Every static field as the process started: collections empty, objects new.</summary>
    protected GameTest()
    {
        foreach (var (field, value) in initial)
            field.SetValue(null, value is Array a ? a.Clone()
                : value == null || value is string || value is Delegate || value is TextWriter || value.GetType().IsValueType || value.GetType().GetConstructor(Type.EmptyTypes) == null
                ? value : Activator.CreateInstance(value.GetType()));
        Engine.output = output;
        UnityEngine.Random.InitState(7);
        WWW.folder = Path.Combine(Root, "stubs", "www");
    }

    static string Root => Path.GetFullPath(Path.Combine(AppContext.BaseDirectory, "../../../.."));

    /// <summary>Runs the host's commands, one a line, and returns what the program printed.</summary>
    protected string Run(string commands)
    {
        return Printed(() => { foreach (var line in commands.Split('\n')) Host.Command(line); });
    }

    /// <summary>What the program printed while the action ran.</summary>
    protected string Printed(Action action)
    {
        int start = output.GetStringBuilder().Length;
        action();
        return output.ToString().Substring(start);
    }

    /// <summary>The start command's program, up to the menu.</summary>
    protected string StartGame()
    {
        Host.Start();
        return Run("wait 4");
    }

    /// <summary>From the menu's map, the level button n.</summary>
    protected string PlayLevel(int n) => StartGame() + Run("click Play\nwait 1\nclick " + n + "\nwait 1");

    protected static string Moves(params string[] moves) => string.Join("\n", moves.Select(m => "click " + m + "\nwait 0.5"));

    protected static GameObject Find(string name) => Host.Find(name, false);
    protected static T Get<T>(string name) => Find(name).GetComponent<T>();
    protected static string Text(string name) => Get<TMPro.TextMeshProUGUI>(name)?.text ?? Get<UnityEngine.UI.Text>(name)?.text;
}
