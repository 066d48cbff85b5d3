// Starts the game as the example does (same scenes, same clicks) on a fresh prefs file.
using System;
using System.IO;
using System.Linq;
using UnityEngine;
using UnityEngine.SceneManagement;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

static class Play {
    public static readonly string Prefs = Path.Combine(Path.GetTempPath(), $"prefs-{Environment.ProcessId}.txt");
    public static StageManager Sm => StageManager.Instance;

    /// <summary>Fresh prefs (optionally with lines), fresh GameManager, "Loading" opened and run to the title.</summary>
    public static void Title(params string[] prefs) {
        Environment.SetEnvironmentVariable("PLAYERPREFS", Prefs);
        File.WriteAllLines(Prefs, prefs);
        PlayerPrefs.Reload();
        GameManager.IsWating = true;
        GameManager.IsAlive = false;
        GameManager.CurrentLevel = 0;
        GameManager.LoadAllData();
        Engine.Output = _ => { };
        Engine.Reset();
        Scenes.Register();
        SceneManager.LoadScene("Loading");
        Engine.RunSeconds(0.5f);
    }

    /// <summary>Title, then Play, then the intro until the balls are served.</summary>
    public static void Game(params string[] prefs) {
        Title(prefs);
        Program.Click("Upgrade_PlayButton");
        Engine.RunSeconds(3f);
    }

    public static int Panel => Array.FindIndex(UIManager.Instance.Panels, p => p.gameObject.activeSelf);
    public static string Digits => string.Concat(Sm.NumberSpriteRenderArrays.Select(r => r.sprite.name));

    /// <summary>Parks every ball at the side, still, so only what a test does hits the blocks.</summary>
    public static Ball[] Park() {
        foreach (var b in Sm.CurrentSpawnedBall) {
            b.transform.position = new Vector3(-3.3f, 2f);
            b.GetComponent<Rigidbody2D>().velocity = Vector2.zero;
        }
        return Sm.CurrentSpawnedBall.ToArray();
    }

    /// <summary>Sends a ball straight up from just under a block.</summary>
    public static void ShootAt(Ball ball, Block block) {
        ball.transform.position = block.transform.position - new Vector3(0, 0.6f);
        ball.SubBallShoot(0f);
    }

    public static void Die() {
        Sm.CurrentLeftTime = 0.01f;
        Engine.RunSeconds(3f);
    }
}
