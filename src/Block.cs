/*
 * Tracks one brick's HP. All three Init variants go through SetBlock, which restores HP, makes the
 * collider solid and reactivates the block. TakeHit subtracts damage and asks StageManager for
 * fire and thunder effects. At HP 0 or below it breaks the block, adds a coin and lowers
 * StageManager.currentLeftBlock, but only for blocks of the current stage.
 */
using DG.Tweening;
using EZ_Pooling;
using UnityEngine;

public class Block : MonoBehaviour {
    public BlockHead myParent;
    public int level;
    public int CurrentHP;

    //깨질때 나오는 이펙트 (AutoSuicide 가 붙은 프리팹)
    public Transform BreakEffect;

    BoxCollider2D myCollider;

    /// <summary>
    /// Fetched on first use and then cached, so SetBlock and SetShoveTrigger work whichever runs
    /// first.
    /// </summary>
    BoxCollider2D MyCollider {
        get {
            if (myCollider == null) {
                myCollider = GetComponent<BoxCollider2D>();
            }
            return myCollider;
        }
    }

    public void Init(int HP, int level) {
        SetBlock(HP, level);
    }

    public void InitUpto20(int HP, int level) {
        SetBlock(HP, level);
    }

    public void Init50BossBlock(int HP, int level) {
        SetBlock(HP, level);
    }

    void SetBlock(int HP, int level) {
        CurrentHP = HP;
        this.level = level;
        MyCollider.isTrigger = false;
        gameObject.SetActive(true);
    }

    public void TakeHit(int damage, bool fire, bool thunder, float range) {
        // Effects are requested before the death check, so a killing hit still splashes or strikes
        // thunder.
        CurrentHP -= damage;

        if (fire) {
            StageManager.Instance.SetFireBallSplashImage(transform.position, range);
        }
        if (thunder) {
            StageManager.Instance.SetThunderBall(transform.position);
        }

        if (CurrentHP <= 0) {
            Break();

            UIManager.Instance.GetedCoin++;
            UIManager.Instance.ResetCoinText();

            //현재 스테이지의 블럭만 카운트
            if (myParent == StageManager.Instance.currentStageBlock) {
                StageManager.Instance.currentLeftBlock--;
            }
        }
    }

    void Break() {
        var effect = EZ_PoolManager.Spawn(BreakEffect, transform.position, Quaternion.identity);
        // The effect is tinted with the owning BlockHead's BlockDeadColor, so myParent must be set
        // before a block can break.
        effect.GetComponent<SpriteRenderer>().color = myParent.BlockDeadColor;
        gameObject.SetActive(false);
    }

    // 게임 오버시 한번에 터트림
    public void AddForceDead() {
        // Skips blocks that are already broken, so a forced death spawns no second effect and
        // gives no coin.
        if (gameObject.activeSelf) {
            Break();
        }
    }

    public void AddForceOut(float time, Ease ease) {
        // Drops the block 10 world units over time, then hides it. Unlike Break, this gives no
        // coin and leaves currentLeftBlock unchanged.
        transform.DOMoveY(transform.position.y - 10f, time).SetEase(ease).OnComplete(() => gameObject.SetActive(false));
    }

    public void SetShoveTrigger(bool tru) {
        // In trigger mode balls pass through the block and still hit it through
        // Ball.OnTriggerEnter2D.
        MyCollider.isTrigger = tru;
    }
}
