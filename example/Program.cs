// Starts the game as the engine would ("Loading" first) and plays the command file named on the command line:
//   wait S | click Name | press X Y | drag X Y | release | state      (X, Y in screen pixels of 1080 x 1920)
using System;
using System.Globalization;
using System.IO;
using System.Linq;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

public static class Program {
    public static void Main(string[] args) {
        if (args.Length < 1) { Console.WriteLine("usage: dotnet run --project example -- <command file>"); return; }
        Scenes.Register();
        SceneManager.LoadScene("Loading");
        foreach (var line in File.ReadAllLines(args[0])) {
            var w = line.Split(' ', StringSplitOptions.RemoveEmptyEntries);
            if (w.Length == 0 || w[0].StartsWith("#")) continue;
            Console.WriteLine("> " + line);
            float F(int i) => float.Parse(w[i], CultureInfo.InvariantCulture);
            switch (w[0]) {
                case "wait": Engine.RunSeconds(F(1)); break;
                case "click": Click(w[1]); break;
                case "press": case "drag": Engine.Mouse(new Vector3(F(1), F(2)), true); break;
                case "release": Engine.Mouse(Input.mousePosition, false); break;
                case "state": Console.WriteLine(State()); break;
                default: Console.WriteLine("unknown command: " + w[0]); break;
            }
        }
    }

    /// <summary>A tap on a button as the engine sends it: OnMouseDown, OnMouseUp, then the Button's onClick.</summary>
    public static void Click(string name) {
        var go = GameObject.Find(name);
        if (go == null) { Console.WriteLine($"no active object named {name}"); return; }
        go.SendMessage("OnMouseDown");
        go.SendMessage("OnMouseUp");
        go.GetComponent<Button>()?.onClick.Invoke();
    }

    public static string State() {
        var sm = StageManager.Instance;
        var ui = UIManager.Instance;
        if (sm == null) return "loading";
        int panel = Array.FindIndex(ui.Panels, p => p.gameObject.activeSelf);
        string digits = string.Concat(sm.NumberSpriteRenderArrays.Select(r => r.sprite?.name ?? "-"));
        return $"panel {panel} | level {GameManager.CurrentLevel} best {GameManager.BestLevel} | time {sm.CurrentLeftTime:0.00} digits {digits}"
            + $" | blocks {sm.currentLeftBlock}/{sm.goalLeftBlock} | balls {sm.CurrentSpawnedBall.Count} | coins {ui.GetedCoin}"
            + $" | paddle x {sm.playerObject.transform.position.x:0.00} | pet shots {sm.currentSpawnedBullet.Count} | {Engine.Label}";
    }
}
