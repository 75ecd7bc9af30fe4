using System;
using System.Collections;
using System.Collections.Generic;
using System.IO;
using System.Reflection;
using UnityEngine;
using Xunit;

// The game keeps its state in statics, so the tests run one at a time.
[assembly: CollectionBehavior(DisableTestParallelization = true)]

/// <summary>
/// Plays the level the player program loads through the stand-in's typed commands, as a player does.
/// </summary>
static class Game
{
    public static StringWriter Log;
    static Dictionary<FieldInfo, object> fresh;

    /// <summary>A new run: the game's statics as a fresh process has them, the level loaded, the menu up.</summary>
    public static void Start()
    {
        if (fresh == null)
        {
            fresh = new Dictionary<FieldInfo, object>();
            foreach (Type t in typeof(Logic).Assembly.GetTypes())
                if (!t.IsGenericTypeDefinition)
                    foreach (FieldInfo f in t.GetFields(BindingFlags.Static | BindingFlags.Public | BindingFlags.NonPublic))
                        if (!f.IsLiteral && !f.IsInitOnly) fresh[f] = f.GetValue(null);
        }
        foreach (KeyValuePair<FieldInfo, object> f in fresh)
            f.Key.SetValue(null, f.Value is IList && !(f.Value is Array) ? Activator.CreateInstance(f.Value.GetType()) : f.Value);
        Host.Out = Log = new StringWriter();
        Host.Load(Level.Build);
        Do("wait 0.2");
    }

    /// <summary>Past the menu and the tutorial: the van driven into the IntroTownDetect trigger, then home.</summary>
    public static void Play()
    {
        Start();
        Do("click PLAY GAME", "wait 2.5", "point 15 -38", "click");
        Assert.True(Until(() => !IntroTutorial.vanGameplayOnly, 5));
        Assert.True(Until(() => Near(Van, 0, -10), 8));
    }

    /// <summary>A PR Agency built at (0, 18) and the level 4 agent it has started to bribe.</summary>
    public static FBITruck Bribed()
    {
        Play();
        Logic.cash = 5000;
        Logic.fbiLevel = 4;
        Do("wait 0.1");
        Build("PR Agency", 0, 18);
        FBITruck agent = One<FBITruck>();
        Assert.True(Until(() => All<ParticleFollow>().Length == 1, 15));
        return agent;
    }

    public static void Do(params string[] lines)
    {
        foreach (string line in lines)
            Assert.True(Host.Command(line), line);
    }

    /// <summary>Runs frames until done holds, checking every 0.1 s; false if it never did.</summary>
    public static bool Until(Func<bool> done, float seconds)
    {
        for (float t = 0; t < seconds; t += 0.1f)
        {
            if (done()) return true;
            Do("wait 0.1");
        }
        return done();
    }

    /// <summary>Picks a building from the button row and places it on the ground at x, z.</summary>
    public static void Build(string label, int x, int z)
    {
        Do("click " + label, "wait 0.1", "point " + x + " " + z, "click");
    }

    public static string Screen()
    {
        int from = Log.GetStringBuilder().Length;
        Do("screen");
        return Log.ToString().Substring(from);
    }

    public static T[] All<T>() where T : UnityEngine.Object
    {
        return (T[])UnityEngine.Object.FindObjectsOfType(typeof(T));
    }

    public static T One<T>() where T : UnityEngine.Object
    {
        return Assert.Single(All<T>());
    }

    public static T Get<T>(string path) where T : Component
    {
        return GameObject.Find(path).GetComponent<T>();
    }

    public static Abductor Van
    {
        get { return GameObject.FindWithTag("Recruiter").GetComponent<Abductor>(); }
    }

    public static bool Near(Component c, float x, float z, float d = 1.5f)
    {
        Vector3 p = c.transform.position;
        return new Vector3(p.x - x, 0, p.z - z).magnitude < d;
    }

    public static void Close(float expected, float actual, float tolerance = 0.01f)
    {
        Assert.True(Math.Abs(expected - actual) <= tolerance, "expected " + expected + ", got " + actual);
    }
}
