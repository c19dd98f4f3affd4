using System;
using System.Linq;
using UnityEngine;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

/// <summary>Each test starts the player afresh, with the example's levels.</summary>
public abstract class Play
{
    protected Play()
    {
        Engine.Reset();
        Levels.Register();
    }

    protected static T Find<T>(string name) where T : Component { return GameObject.Find(name).GetComponent<T>(); }

    protected static string Text(string name) { return Find<TextMesh>(name).text; }

    protected static bool Drawn(string what) { return GUI.drawn.Any(d => d.Contains(what)); }

    /// <summary>Runs frames until the condition holds, for at most some seconds; true if it held.</summary>
    protected static bool Until(Func<bool> condition, float seconds)
    {
        for (int i = 0; i < seconds / 0.02f; i++)
        {
            if (condition()) return true;
            Engine.Frame();
        }
        return condition();
    }

    /// <summary>The game level, with training off as the Options screen saves it.</summary>
    protected static PlayerScript Game(int training = 0)
    {
        PlayerPrefs.SetInt("tutorial", training);
        Engine.Load("game");
        return Find<PlayerScript>("Mouse");
    }
}
