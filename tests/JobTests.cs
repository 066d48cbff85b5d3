// One test a job the game offers, each through the game's own code as the example starts it.
using System.IO;
using System.Linq;
using DG.Tweening;
using SA.Common.Pattern;
using UnityEngine;
using Xunit;
using static Play;

public class JobTests {
    /// <summary>
    /// Rounds to two decimals so that positions and scales left by tweens and physics can be
    /// compared exactly, for example 1.3204 becomes 1.32.
    /// </summary>
    static float Near(float v) => System.MathF.Round(v, 2);

    [Fact]
    public void Loading_opens_the_title() {
        Title();
        // Panel is the index of the first active entry in UIManager.Panels, or -1 if none is
        // active, so 0 means the first panel is showing after loading.
        Assert.Equal(0, Panel);
        Assert.NotNull(GameObject.Find("Upgrade_PlayButton"));
    }

    [Fact]
    public void Play_button_runs_the_intro_into_the_game() {
        Title("UPGRADE_BarSize=1");
        var button = GameObject.Find("Upgrade_PlayButton");
        // SendMessage calls the button's own mouse handlers directly. Holding for 0.6 seconds is
        // expected to shrink it to 0.9, and a 0.1 second tap followed by release is expected to
        // settle back at 1.
        button.SendMessage("OnMouseDown");
        Engine.RunSeconds(0.6f);
        Assert.Equal(0.9f, Near(button.transform.localScale.x));
        button.SendMessage("OnMouseUp");
        Engine.RunSeconds(0.6f);
        button.SendMessage("OnMouseDown");
        Engine.RunSeconds(0.1f);
        button.SendMessage("OnMouseUp");
        Engine.RunSeconds(0.6f);
        Assert.Equal(1f, Near(button.transform.localScale.x));
        // After the handler checks, a normal click starts play. The camera should be near 12
        // (within 0.5) shortly after, then settle at 7.2 by 2.6 seconds. With UPGRADE_BarSize=1
        // the paddle is expected at scale 4.5.
        Program.Click("Upgrade_PlayButton");
        Engine.RunSeconds(0.1f);
        Assert.Equal(1, Panel);
        Assert.Equal(12f, Sm.mainCam.orthographicSize, 0.5f);
        Engine.RunSeconds(2.5f);
        Assert.Equal(7.2f, Sm.mainCam.orthographicSize);
        Assert.Equal(5f, Sm.mainCam.transform.position.y);
        Assert.Equal(4.5f, Near(Sm.playerObject.transform.localScale.x));
    }

    [Fact]
    public void Serve_shoots_the_upgraded_balls_and_skill_balls() {
        // Three upgraded serve balls, two kind-0 skill balls and five kind-3 skill balls give 3 +
        // 2 + 5 = 10 balls.
        Game("UPGRADE_ServeBallCount=3", "SkillBalls0=2", "SkillBalls3=5");
        Engine.RunSeconds(1f);
        var balls = Sm.CurrentSpawnedBall;
        Assert.Equal(10, balls.Count);
        Assert.Equal(2, balls.Count(b => b.SkillKind == 0));
        // With five kind-3 skill balls, every thunder ball is expected to carry a 0.2 chance.
        // RuleTests expects 0.25 with ten.
        Assert.All(balls.Where(b => b.SkillKind == 3), b => Assert.Equal(0.2f, b.ThunderPercent, 3));
    }

    [Fact]
    public void Dragging_moves_the_paddle_inside_its_bounds() {
        Game();
        // A press at x 540 dragged to x 700 is expected to leave the paddle at 1.32. A drag far
        // off screen is expected to stop it at 4.05.
        Engine.Mouse(new Vector3(540, 300), true);
        Engine.RunSeconds(0.1f);
        Engine.Mouse(new Vector3(700, 300), true);
        Engine.RunSeconds(0.1f);
        Assert.Equal(1.32f, Near(Sm.playerObject.transform.position.x));
        Engine.Mouse(new Vector3(5000, 300), true);
        Engine.RunSeconds(0.1f);
        Assert.Equal(4.05f, Near(Sm.playerObject.transform.position.x));
        // With CanMove cleared, a drag to the opposite edge must leave the paddle where it was.
        Sm.playerObject.CanMove = false;
        Engine.Mouse(new Vector3(0, 300), true);
        Engine.RunSeconds(0.1f);
        Assert.Equal(4.05f, Near(Sm.playerObject.transform.position.x));
    }

    [Fact]
    public void A_ball_breaks_a_block_and_bounces() {
        Game();
        // Park stops every ball out of the way, so only the shot ball can touch the blocks.
        var ball = Park()[0];
        var block = Sm.currentStageBlock.MyBlocksArray[3];
        ShootAt(ball, block);
        Engine.RunSeconds(0.2f);
        Assert.False(block.gameObject.activeSelf);
        // One broken block leaves 13, which matches the 14 blocks the level-20 stage shows in
        // RuleTests. Each break is expected to add one coin, both to the count and to the text.
        Assert.Equal(13, Sm.currentLeftBlock);
        Assert.Equal(1, UIManager.Instance.GetedCoin);
        Assert.Equal("1", UIManager.Instance.Ingame_CoinText.text);
        Assert.True(ball.GetComponent<Rigidbody2D>().velocity.y < 0);

        // the paddle sends it back up, turned toward the side it hit
        var paddle = Sm.playerObject.transform.position;
        // The ball is placed 0.8 right of the paddle's centre and 0.5 above it, moving down at 7.
        // After the bounce it must move up and to the right.
        ball.transform.position = paddle + new Vector3(0.8f, 0.5f);
        ball.GetComponent<Rigidbody2D>().velocity = new Vector2(0, -7);
        Engine.RunSeconds(0.1f);
        var v = ball.GetComponent<Rigidbody2D>().velocity;
        Assert.True(v.y > 0 && v.x > 0);
    }

    [Fact]
    public void Clearing_a_stage_levels_up_and_zooms_back() {
        Game();
        Park();
        // TakeHit is called directly on the first four blocks, so no ball is involved. Four breaks
        // are expected to be enough to clear the first stage.
        foreach (var b in Sm.currentStageBlock.MyBlocksArray.Take(4)) b.TakeHit(1, false, false, 0f);
        Engine.RunSeconds(0.1f);
        Assert.Equal(1, GameManager.CurrentLevel);
        Assert.Equal(1f, GameManager.BestLevel);
        // Right after the level-up the camera is wider than the 7.2 play size.
        Assert.True(Sm.mainCam.orthographicSize > 7.2f);
        Assert.True(SoundManager.Instance.LevelUpSound.isPlaying);
        // After 1.5 seconds the transition must be done. The camera is back at 7.2, and the
        // level-1 stage has 21 blocks whose first block has 2 HP, at height 0 and scale 1.
        Engine.RunSeconds(1.5f);
        Assert.False(Sm.isScaling);
        Assert.Equal(7.2f, Sm.mainCam.orthographicSize);
        Assert.Equal(21, Sm.currentStageBlock.blockCount);
        Assert.Equal(2, Sm.currentStageBlock.MyBlocksArray[0].CurrentHP);
        Assert.Equal(0f, Near(Sm.currentStageBlock.transform.position.y));
        Assert.Equal(1f, Near(Sm.currentStageBlock.transform.localScale.x));
    }

    [Fact]
    public void The_time_counts_down_and_warns() {
        Game("UPGRADE_ServeMaxTime=5");
        // With UPGRADE_ServeMaxTime=5, about 34.3 seconds are expected to be left once play
        // starts. The last digit is replaced because hundredths shift from frame to frame.
        Assert.Equal(34.3f, Sm.CurrentLeftTime, 0.1f);
        Assert.Equal("3432", Digits.Substring(0, 3) + "2");
        // Starting from 4.5 and running 0.5 seconds leaves about 4.0, inside the warning range.
        Sm.CurrentLeftTime = 4.5f;
        Engine.RunSeconds(0.5f);
        Assert.True(UIManager.Instance.WarningPanel.gameObject.activeSelf);
        Assert.True(SoundManager.Instance.TickTock.isPlaying);
        Assert.StartsWith("4.0", UIManager.Instance.Ingame_LeftTimeText.text);
    }

    [Fact]
    public void Time_over_stops_time_and_rings() {
        Game();
        // 0.01 seconds run out in the first frame. Time then freezes at scale 0 while the end ring
        // plays, and the player stays alive until the 1.1 second wait ends.
        Sm.CurrentLeftTime = 0.01f;
        Engine.RunSeconds(0.1f);
        Assert.Equal(0f, Time.timeScale);
        Assert.Equal("0000", Digits);
        Assert.True(SoundManager.Instance.EndRingSound.isPlaying);
        Assert.False(SoundManager.Instance.BGM.isPlaying);
        Assert.True(GameManager.IsAlive);
        Engine.RunSeconds(1.1f);
        Assert.Equal(1f, Time.timeScale);
        Assert.False(GameManager.IsAlive);
    }

    [Fact]
    public void Losing_every_ball_ends_the_game() {
        Game();
        var ball = Park()[0];
        // The ball starts at height -1.8 moving down at 7, so within 0.2 seconds it leaves the
        // field. As the only ball left, losing it freezes time.
        ball.transform.position = new Vector3(0, -1.8f);
        ball.GetComponent<Rigidbody2D>().velocity = new Vector2(0, -7);
        Engine.RunSeconds(0.2f);
        Assert.Empty(Sm.CurrentSpawnedBall);
        Assert.False(ball.gameObject.activeSelf);
        Assert.Equal(0f, Time.timeScale);
    }

    [Fact]
    public void Death_shows_the_result_saves_and_plays_again() {
        // Die runs the time-out path. The best level of 4 is expected on the result panel (index
        // 2) and submitted as a score exactly once.
        Game("BestLevel=4");
        Die();
        Assert.Equal(2, Panel);
        Assert.Equal("4", UIManager.Instance.Result_BestText.text);
        Assert.Equal(new[] { 4 }, Singleton<UM_GameServiceManager>.Instance.Scores);
        // With no AdmobCount in the prefs the count starts at 6, so one death leaves 5. The new
        // value must also be written to the prefs file.
        Assert.Equal(5, GameManager.AdmobCount);
        Assert.Contains("AdmobCount=5", File.ReadAllLines(Prefs));
        Assert.False(Sm.playerObject.GetComponent<SpriteRenderer>().color.a > 0);
        // Going home and pressing Play must start a fresh run after the 3.5 second intro, with one
        // ball because no serve upgrade is set.
        Program.Click("Result_HomeButton");
        Program.Click("Upgrade_PlayButton");
        Engine.RunSeconds(3.5f);
        Assert.Equal(1, Panel);
        Assert.True(GameManager.IsAlive);
        Assert.Single(Sm.CurrentSpawnedBall);
    }

    [Fact]
    public void A_fire_ball_splashes_its_neighbours() {
        Game("SkillBalls0=1");
        var fire = Park().First(b => b.SkillKind == 0);
        var blocks = Sm.currentStageBlock.MyBlocksArray;
        // Giving the three blocks 5 HP each lets their losses be counted: the hit block is
        // expected to drop to 3 and each neighbour to 4.
        blocks[2].CurrentHP = blocks[3].CurrentHP = blocks[4].CurrentHP = 5;
        ShootAt(fire, blocks[3]);
        Engine.RunSeconds(0.2f);
        var splash = GameObject.Find("FireBallSplash");
        Assert.Equal(fire.SplashRange, splash.transform.localScale.x);
        Assert.Equal(new[] { 4, 3, 4 }, new[] { blocks[2], blocks[3], blocks[4] }.Select(b => b.CurrentHP));
        // Parking stops further hits, so the splash can only disappear by its own timing within 2
        // seconds.
        Park();
        Engine.RunSeconds(2f);
        Assert.False(splash.activeSelf);
    }

    [Fact]
    public void A_thunder_ball_fires_a_laser() {
        Game("SkillBalls3=1");
        var thunder = Park().First(b => b.SkillKind == 3);
        // A chance of 1 makes the hit always fire the laser. Setting every block to 5 HP shows
        // that more than one block took damage.
        thunder.ThunderPercent = 1f;
        var blocks = Sm.currentStageBlock.MyBlocksArray;
        foreach (var b in blocks) b.CurrentHP = 5;
        ShootAt(thunder, blocks[3]);
        Engine.RunSeconds(0.1f);
        var laser = GameObject.Find("Laser");
        // Max of both axes is taken so the check holds whichever way the laser is turned. Its long
        // side is expected to be 20.
        Assert.Equal(20f, System.Math.Max(laser.transform.localScale.x, laser.transform.localScale.y));
        Assert.True(blocks.Count(b => b.CurrentHP < 5) > 1);
        Engine.RunSeconds(0.4f);
        Assert.False(laser.activeSelf);
    }

    [Fact]
    public void The_pet_shoots_blocks_until_death() {
        Game("UPGRADE_PETLEVEL=1");
        Park();
        Assert.True(Sm.PetObj.gameObject.activeSelf);
        bool shot = false;
        // The loop runs 120 frames and records whether any bullet existed on any frame, because a
        // single bullet can be gone again before a later check.
        for (int i = 0; i < 120; i++) {
            Engine.Frame();
            shot |= Sm.currentSpawnedBullet.Count > 0;
        }
        Assert.True(shot);
        Assert.Contains(Sm.currentStageBlock.MyBlocksArray, b => !b.gameObject.activeSelf);
        Die();
        Assert.False(Sm.PetObj.gameObject.activeSelf);
    }

    [Fact]
    public void Progress_is_kept_between_runs() {
        // The prefs lines load at the title. AdmobCount is absent, so it is expected to be 6.
        Title("BestLevel=7", "UPGRADE_BarSize=2", "SkillBalls5=3");
        Assert.Equal(7f, GameManager.BestLevel);
        Assert.Equal(2f, GameManager.UPGRADE_BarSize);
        Assert.Equal(3f, GameManager.SkillBalls[5]);
        Assert.Equal(6, GameManager.AdmobCount);
        GameManager.CurrentLevel = 9;
        // Level 9 must raise the best level from 7 to 9. That value has to survive saving,
        // re-reading the prefs file named in PLAYERPREFS, and loading again.
        GameManager.CheckStageAchivement();
        GameManager.SaveAllData();
        PlayerPrefs.Reload();
        GameManager.LoadAllData();
        Assert.Equal(9f, GameManager.BestLevel);
        Assert.Equal(2f, GameManager.UPGRADE_BarSize);
        Assert.Equal(3f, GameManager.SkillBalls[5]);
    }

    [Fact]
    public void Frame_time_is_shown() {
        Title();
        Engine.RunSeconds(1f);
        // One second of run time is expected to report frames of 16.7 ms, which is 60 fps.
        Assert.Equal("16.7 ms (60 fps)", Engine.Label);
    }

    [Fact]
    public void Text_mesh_gets_its_sorting() {
        Title();
        var mesh = GameObject.Find("TextMesh").GetComponent<MeshRenderer>();
        Assert.Equal("UI", mesh.sortingLayerName);
        Assert.Equal(10, mesh.sortingOrder);
    }

    [Fact]
    public void Break_effects_despawn_themselves_on_each_reuse() {
        Game();
        Park();
        var blocks = Sm.currentStageBlock.MyBlocksArray;
        // The first break brings out the effect, and 0.6 seconds later it must be inactive. The
        // second break must reuse the same object and hide it again on the same timing.
        blocks[0].TakeHit(1, false, false, 0f);
        var effect = GameObject.Find("BreakEffect");
        Engine.RunSeconds(0.6f);
        Assert.False(effect.activeSelf);
        blocks[1].TakeHit(1, false, false, 0f);
        Assert.True(effect.activeSelf);
        Engine.RunSeconds(0.6f);
        Assert.False(effect.activeSelf);
    }

    [Fact]
    public void The_intro_object_shows_only_during_the_intro() {
        Title();
        // The object is inactive at the title, active 1 second into the intro with no DPBullet
        // found, and inactive again by 3 seconds, when Game's intro wait ends.
        var dp = Sm.DpObject.gameObject;
        Assert.False(dp.activeSelf);
        Program.Click("Upgrade_PlayButton");
        Engine.RunSeconds(1f);
        Assert.True(dp.activeSelf);
        Assert.Null(GameObject.Find("DPBullet"));
        Engine.RunSeconds(2f);
        Assert.False(dp.activeSelf);
    }
}
