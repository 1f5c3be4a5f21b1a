// The start: does the Unity player's part for this game. It loads scene 0, then reads one command a
// line until the input ends or the game quits: press NAME... (buttons down for one frame),
// hold AXIS VALUE, wait SECONDS (50 frames a second), click NAME (a UI button), look (the screen).
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Linq;
using UnityEngine;
using UnityEngine.UI;
using XInputDotNetPure;

public static class Program
{
    /// <summary>
    /// One frame is 0.02 seconds, so "wait 1" runs 50 frames and "wait 1.5" runs 75.
    /// </summary>
    const float Frame = 1f / 50;

    public static void Main()
    {
        Boot(0);
        string line;
        // HasQuit is tested before reading, so once a script has called Application.Quit no
        // further line is taken from the input.
        while (!UnityPlayer.HasQuit && (line = Console.ReadLine()) != null)
        {
            Run(line, Console.Out);
        }
    }

    /// <summary>
    /// Starts the build on a scene and runs its first frame.
    /// </summary>
    public static void Boot(int scene)
    {
        UnityPlayer.Boot(scene, ("Main Menu", Scenes.MainMenu), ("Tutorial", Scenes.Tutorial), ("Gameplay", Scenes.Gameplay), ("Credits", Scenes.Credits));
        UnityPlayer.Step(Frame);
    }

    public static void Run(string line, TextWriter output)
    {
        var words = line.Split(' ', StringSplitOptions.RemoveEmptyEntries);
        // Everything after the command word is joined again with single spaces, so "click Play
        // Again" looks for an object named "Play Again".
        var name = string.Join(" ", words.Skip(1));
        float number = 0;
        // Only the last word is parsed, and with the invariant culture, so "0.5" parses on any
        // machine and "hold Horizontal -1" gives -1. If the parse fails, numeric stays false and
        // hold or wait gets the unknown-command reply.
        var numeric = words.Length > 1 && float.TryParse(words[^1], NumberStyles.Float, CultureInfo.InvariantCulture, out number);
        // This is worked out for every line, not only click. Only a visible object with a Button
        // whose name matches exactly is found, so clicking a hidden button is reported as an
        // unknown command.
        var button = UnityPlayer.Scene.Where(Visible).Select(g => g.GetComponent<Button>()).FirstOrDefault(b => b != null && b.gameObject.name == name);
        switch (words.FirstOrDefault())
        {
            // A blank or all-space line has no words and is skipped without output.
            case null:
                break;
            case "press" when words.Length > 1:
                // Each name stays in Input.down only for the frame that Show runs, because Step
                // clears the set at its end. Any word is accepted, even one that no script reads.
                foreach (var buttonName in words.Skip(1))
                {
                    UnityPlayer.Press(buttonName);
                }
                Show();
                break;
            case "hold" when words.Length == 3 && numeric:
                // The value stays until another hold on the same axis. No frame runs here, so
                // scripts see it only on a later wait, press or click.
                UnityPlayer.Hold(words[1], number);
                break;
            case "wait" when words.Length == 2 && numeric:
                // The count is rounded to whole frames: "wait 0.025" is 1.25 frames and runs 1,
                // and zero or negative seconds run none. The loop stops early if a frame quits the
                // game.
                for (int i = 0; i < Math.Round(number / Frame) && !UnityPlayer.HasQuit; i++)
                {
                    UnityPlayer.Step(Frame);
                }
                break;
            case "click" when button != null:
                UnityPlayer.Click(button);
                Show();
                break;
            case "look" when words.Length == 1:
                Look(output);
                break;
            default:
                output.WriteLine("unknown command: " + line.Trim());
                break;
        }
    }

    /// <summary>
    /// Runs a frame, and the first frame of a scene that it loads, so the screen shows that scene.
    /// </summary>
    static void Show()
    {
        if (UnityPlayer.Step(Frame))
        {
            UnityPlayer.Step(Frame);
        }
    }

    /// <summary>
    /// An object counts as shown only if it and its parents are active and no Canvas on it or on
    /// any ancestor is disabled.
    /// </summary>
    static bool Visible(GameObject obj)
    {
        for (var t = obj.transform; t != null; t = t.parent)
        {
            if (t.GetComponent<Canvas>() is Canvas canvas && !canvas.enabled)
            {
                return false;
            }
        }
        return obj.activeInHierarchy;
    }

    /// <summary>
    /// Prints at most two decimals with no trailing zeros: 1.5f prints "1.5", 2f prints "2" and
    /// 0.333f prints "0.33".
    /// </summary>
    static string Number(float value) => value.ToString("0.##", CultureInfo.InvariantCulture);

    static void Look(TextWriter output)
    {
        output.WriteLine("scene: " + UnityPlayer.SceneName);
        foreach (var obj in UnityPlayer.Scene.Where(Visible))
        {
            var renderer = obj.GetComponent<SpriteRenderer>();
            var image = obj.GetComponent<Image>();
            var text = obj.GetComponent<Text>();
            // Objects with no sprite renderer, image or text draw nothing and are left out, even
            // when visible.
            if (renderer == null && image == null && text == null)
            {
                continue;
            }
            var position = obj.transform.position;
            var line = $"{obj.name} ({Number(position.x)}, {Number(position.y)})";
            // Only the object's own scale is checked, so Player 2's visual, set to -1, shows
            // "flipped" while its parent does not.
            if (obj.transform.localScale.x < 0)
            {
                line += " flipped";
            }
            // When an object has both a sprite renderer and an image, the renderer's sprite is
            // shown.
            var sprite = renderer != null ? renderer.sprite : image?.sprite;
            line += sprite != null ? " sprite " + sprite.name : "";
            line += text != null ? $" text \"{text.text}\"" : "";
            if (obj.GetComponent<Animator>() is Animator animator)
            {
                line += " animation " + animator.runtimeAnimatorController?.name + (animator.trigger != null ? " trigger " + animator.trigger : "");
            }
            // Each float set on the renderer's material is listed, such as "_Level 1" on a new
            // furniture meter.
            foreach (var value in renderer?.material.values ?? Enumerable.Empty<KeyValuePair<string, float>>())
            {
                line += $" {value.Key} {Number(value.Value)}";
            }
            output.WriteLine(line);
        }
        if (Button.selected)
        {
            output.WriteLine("selected: " + Button.selected.gameObject.name);
        }
        // Pads One and Two are listed in that order, written as "pad N left/right".
        var pads = new[] { PlayerIndex.One, PlayerIndex.Two }.Select(p => GamePad.Vibration.GetValueOrDefault(p));
        output.WriteLine("rumble: " + string.Join(", ", pads.Select((v, i) => $"pad {i + 1} {Number(v.left)}/{Number(v.right)}")));
    }
}
