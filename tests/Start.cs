using System.IO;
using System.Linq;
using UnityEngine;

/// <summary>
/// Drives the start as a player types into it.
/// </summary>
static class Start
{
    public static void Type(params string[] commands)
    {
        foreach (var command in commands)
        {
            Program.Run(command, TextWriter.Null);
        }
    }

    /// <summary>
    /// The active scene object of that name, or null.
    /// </summary>
    public static GameObject Find(string name) => UnityPlayer.Scene.FirstOrDefault(g => g.name == name && g.activeInHierarchy);

    public static T Find<T>(string name) where T : Component => Find(name).GetComponent<T>();
}
