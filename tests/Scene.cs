using System;
using System.IO;
using System.Linq;
using Lornelia;
using UnityEngine;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

/// <summary>
/// Loads the house scene through the host, as the start does, and drives it with host commands.
/// </summary>
public abstract class Scene
{
    protected Scene()
    {
        Program.Start(new string[0]);
        Run("frames 5");
    }

    /// <summary>Runs host commands and returns what the game logged meanwhile.</summary>
    protected static string Run(params string[] commands)
    {
        TextWriter console = Console.Out;
        var log = new StringWriter();
        Console.SetOut(log);
        try
        {
            foreach (string command in commands)
            {
                Program.Run(command);
            }
        }
        finally
        {
            Console.SetOut(console);
        }
        return log.ToString();
    }

    protected static GameObject Find(string name) => Resources.FindObjectsOfTypeAll<GameObject>().First(g => g.name == name);

    protected static T Get<T>(string name) => Find(name).GetComponent<T>();

    protected static PlayerGameSystem Players => Game.GetSystem<PlayerGameSystem>();
}
