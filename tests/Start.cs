using System.IO;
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

    public static T Find<T>(string name) where T : Component => GameObject.Find(name).GetComponent<T>();
}
