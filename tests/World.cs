using System;
using System.IO;
using UnityEngine;
using UnityEngine.SceneManagement;
using XInputDotNetPure;
using Xunit;

// The engine stand-in and the game's statics are one world: one test at a time.
[assembly: CollectionBehavior(DisableTestParallelization = true)]

/// <summary>
/// Builds the forest scene as the example does, and plays it frame by frame.
/// </summary>
public static class World
{
    public static ForestScene Scene => ForestScene.Current;
    public static PlayerController Player => Scene.player.GetComponent<PlayerController>();
    public static StringWriter Output { get; private set; }

    public static ForestScene Load()
    {
        Output = new StringWriter();
        Console.SetOut(Output);
        Engine.Reset();
        for (int i = 0; i < 4; i++)
        {
            GamePad.Connected[i] = i == 0;
            GamePad.Held[i].Clear();
            GamePad.LeftStickX[i] = GamePad.LeftStickY[i] = 0f;
            GamePad.SetVibration((PlayerIndex)i, 0f, 0f);
        }
        ForestScene.Register();
        SceneManager.LoadScene(ForestScene.Name);
        Engine.Frame();
        return Scene;
    }

    /// <summary>
    /// Loads the scene and runs it until the intro is over and the player may move.
    /// </summary>
    public static ForestScene LoadReady()
    {
        Load();
        RunUntil(() => EndGame.Ready, 14f);
        return Scene;
    }

    public static void Run(float seconds)
    {
        for (int i = 0; i < Math.Round(seconds * 60f); i++)
        {
            Engine.Frame();
        }
    }

    /// <summary>
    /// Runs frames until the condition holds, for at most that many seconds; false if it never did.
    /// </summary>
    public static bool RunUntil(Func<bool> condition, float seconds)
    {
        for (int i = 0; i < seconds * 60f; i++)
        {
            Engine.Frame();
            if (condition())
            {
                return true;
            }
        }
        return false;
    }

    /// <summary>
    /// Presses the buttons together on pad one, then lets them go.
    /// </summary>
    public static void Press(params string[] buttons)
    {
        GamePad.Held[0].UnionWith(buttons);
        Run(0.1f);
        GamePad.Held[0].Clear();
        Engine.Frame();
    }

    /// <summary>
    /// Adds a second player at (-10, 0), who plays with pad two. Panels that start after it see it.
    /// </summary>
    public static PlayerController SecondPlayer()
    {
        var second = new GameObject("Player 2");
        second.SetActive(false);
        second.AddComponent<CharacterController>();
        second.AddComponent<SphereCollider>().isTrigger = true;
        var player = second.AddComponent<PlayerController>();
        ForestScene.Set(player, "playerId", 1);
        new GameObject("Model", typeof(Animator)).transform.SetParent(second.transform);
        Place(second, -10f, 0f);
        second.SetActive(true);
        GamePad.Connected[1] = true;
        return player;
    }

    public static void Place(GameObject target, float x, float z) => target.transform.position = new Vector3(x, 0f, z);

    public static T Get<T>(object target, string field) => (T)ForestScene.Get(target, field);

    public static void AssertNear(float expected, float actual, float tolerance = 0.01f) => Assert.InRange(actual, expected - tolerance, expected + tolerance);
}
