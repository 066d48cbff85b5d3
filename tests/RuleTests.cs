// The rules the jobs rest on, related cases grouped.
using System.Linq;
using EZ_Pooling;
using SA.Common.Pattern;
using UnityEngine;
using Xunit;
using static Play;

public class RuleTests {
    /// <summary>
    /// Sets the level first because LevelUp advances from it, then waits 1.5 seconds, which the
    /// clearing job shows is enough for the transition to finish.
    /// </summary>
    static void LevelUpFrom(int level) {
        GameManager.CurrentLevel = level;
        Sm.LevelUp();
        Engine.RunSeconds(1.5f);
    }

    [Fact]
    public void Stage_for_a_level_wraps_at_20_and_is_the_boss_every_50() {
        Game();
        Park();
        // Level 20 is expected to use a 14-block stage again. The first block's HP is the new
        // level plus one: 21 here, 2 at level 1 and 51 at level 50.
        LevelUpFrom(19);
        Assert.Equal(14, Sm.currentStageBlock.blockCount);
        Assert.Equal(21, Sm.currentStageBlock.MyBlocksArray[0].CurrentHP);
        LevelUpFrom(49);
        Assert.True(Sm.currentStageBlock.IsBoss);
        Assert.Equal(51, Sm.currentStageBlock.MyBlocksArray[0].CurrentHP);
        // On the boss stage both the remaining block count and the goal are expected to be 10.
        Assert.Equal((10, 10), (Sm.currentLeftBlock, Sm.goalLeftBlock));
    }

    [Fact]
    public void Skill_damage_and_thunder_chance_grow_every_5_levels_from_4() {
        // Three kind-0 balls are expected to deal 1 damage, ten kind-1 balls 3, and ten kind-3
        // balls to carry a 0.25 thunder chance.
        Game("SkillBalls0=3", "SkillBalls1=10", "SkillBalls3=10");
        Engine.RunSeconds(1f);
        var balls = Sm.CurrentSpawnedBall;
        Assert.Equal(1, balls.First(b => b.SkillKind == 0).Damage);
        Assert.Equal(3, balls.First(b => b.SkillKind == 1).Damage);
        Assert.Equal(0.25f, balls.First(b => b.SkillKind == 3).ThunderPercent, 3);
    }

    [Fact]
    public void Paddle_shrinks_12_percent_a_level_but_not_below_3() {
        Game();
        Park();
        LevelUpFrom(0);
        // After the first level-up the paddle is expected at 3.08 by 0.9. The next level-up must
        // leave the width at 3.08.
        Assert.Equal(3.08f, Sm.playerObject.transform.localScale.x, 2);
        Assert.Equal(0.9f, Sm.playerObject.transform.localScale.y, 2);
        LevelUpFrom(1);
        Assert.Equal(3.08f, Sm.playerObject.transform.localScale.x, 2);
    }

    [Fact]
    public void Digits_show_hundredths_and_9999_above_99_seconds() {
        Game();
        // One 16.7 ms frame takes 12.345 down to about 12.328, which shows as "1232". Any value
        // above 99, such as 150, shows as "9999".
        Sm.CurrentLeftTime = 12.345f;
        Engine.Frame();
        Assert.Equal("1232", Digits);
        Sm.CurrentLeftTime = 150f;
        Engine.Frame();
        Assert.Equal("9999", Digits);
    }

    [Fact]
    public void Countdown_text_turns_yellow_at_5_and_red_at_3() {
        Game();
        var text = UIManager.Instance.Ingame_LeftTimeText;
        // From 4.9, half a second leaves about 4.4, where the text is yellow (green high, blue
        // low). From 2.9, one second leaves about 1.9, where green has dropped.
        Sm.CurrentLeftTime = 4.9f;
        Engine.RunSeconds(0.5f);
        Assert.True(text.color.b < 0.9f && text.color.g > 0.9f);
        Sm.CurrentLeftTime = 2.9f;
        Engine.RunSeconds(1f);
        Assert.True(text.color.g < 0.9f);
    }

    [Fact]
    public void Every_sixth_death_shows_an_ad_and_the_score_goes_once() {
        // With the count at 1, a death shows an ad and resets the count to 6. Calling OnPlayerDead
        // a second time must not show another ad or submit a second score.
        Game("AdmobCount=1");
        int shown = UM_AdManager.Shown;
        Die();
        Sm.OnPlayerDead();
        Assert.Equal(shown + 1, UM_AdManager.Shown);
        Assert.Equal(6, GameManager.AdmobCount);
        Assert.Single(Singleton<UM_GameServiceManager>.Instance.Scores);
    }

    [Fact]
    public void A_ball_removed_twice_goes_back_to_the_pool_once() {
        Game();
        var ball = Park()[0];
        // After the same ball is removed twice, two spawns must return different objects, so the
        // pool cannot hold that ball twice.
        Sm.RemoveBallOnList(ball);
        Sm.RemoveBallOnList(ball);
        var a = EZ_PoolManager.Spawn(Sm.NewBallObject, Vector3.zero, Quaternion.identity);
        var b = EZ_PoolManager.Spawn(Sm.NewBallObject, Vector3.zero, Quaternion.identity);
        Assert.NotSame(a, b);
    }

    [Fact]
    public void A_laser_does_nothing_while_waiting() {
        Game();
        Park();
        var block = Sm.currentStageBlock.MyBlocksArray[0];
        // While IsWating is set, a laser aimed at a block must leave that block active.
        GameManager.IsWating = true;
        Sm.SetThunderBall(block.transform.position);
        Engine.RunSeconds(0.1f);
        Assert.True(block.gameObject.activeSelf);
    }

    [Fact]
    public void A_block_of_the_old_stage_gives_a_coin_but_does_not_count() {
        Game();
        Park();
        LevelUpFrom(0);
        int left = Sm.currentLeftBlock, coins = UIManager.Instance.GetedCoin;
        // A hit on a block still active in the previous stage must add a coin without changing the
        // new stage's remaining block count.
        Sm.beforeStageBlock.MyBlocksArray.First(b => b.gameObject.activeSelf).TakeHit(1, false, false, 0f);
        Assert.Equal(left, Sm.currentLeftBlock);
        Assert.Equal(coins + 1, UIManager.Instance.GetedCoin);
    }
}
