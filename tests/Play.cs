global using Object = UnityEngine.Object;
global using Random = UnityEngine.Random;
using System;
using System.IO;
using System.Linq;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

/// <summary>
/// Plays the example's scenes through the engine's SceneManager and frame loop, from an empty
/// world, with Random seeded so that items come in known colours.
/// </summary>
public abstract class Play
{
    protected Play()
    {
        Engine.Reset();
        Scenes.Register();
        Random.InitState(2);
    }

    protected static string Scene => SceneManager.GetActiveScene().name;

    /// <summary>
    /// Builds the scene at the end of one frame and starts it in the next.
    /// </summary>
    protected static void Load(string scene)
    {
        SceneManager.LoadScene(scene);
        Engine.Frame();
        Engine.Frame();
    }

    protected static T Script<T>() where T : Object => Object.FindObjectOfType<T>();

    protected static string Text(string name) => GameObject.Find(name).GetComponent<Text>().text;

    protected static Box[] Shapes() => Object.FindObjectsOfType<Box>().Where(b => b.tag == "Player").ToArray();

    protected static Collectable[] Items() => Object.FindObjectsOfType<Collectable>();

    protected static string Printed(Action action)
    {
        TextWriter console = Console.Out;
        StringWriter printed = new StringWriter();
        Console.SetOut(printed);
        action();
        Console.SetOut(console);
        return printed.ToString();
    }

    /// <summary>
    /// With seed 2 the first item is red and meets the unturned square; the second is yellow and
    /// ends the round.
    /// </summary>
    protected static void PlayClassicToTheAdOffer()
    {
        Random.InitState(2);
        Load("Classic");
        Host.Run("ClassicController.Rotate");
        Engine.Play(8);
        Engine.Play(16);
    }
}
