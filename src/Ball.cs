/*
 * Drives one ball by Rigidbody2D velocity; balls are reused through EZ_PoolManager. InitSubBall or
 * InitSkillBall must run before a ball is served again, because they restore speed, scale and the
 * collider. Collisions send block hits to Block.TakeHit, report a DownWall contact to
 * StageManager.RemoveBallOnList, and give a new launch angle off the paddle. TimeOverOut stops the
 * ball and despawns it after a delay.
 */
using EZ_Pooling;
using System.Collections;
using UnityEngine;

public class Ball : MonoBehaviour {
    public float speed = 7f;
    [HideInInspector]
    public float savedSpeed;
    [HideInInspector]
    public bool CurrentlyScaling;

    // SubBallArray 의 인덱스 (-1 은 일반공, 0 화염, 3 번개)
    public int SkillKind = -1;
    public float SplashRange = 2f;
    public Transform BallAttachPoint;

    public int Damage;
    public float ThunderPercent;

    // 패들 끝에 맞았을때 꺾이는 최대 각도
    float maxPaddleAngle = 60f;

    Rigidbody2D rb;
    CircleCollider2D myCollider;

    private void Awake() {
        // Keeps the speed set on the prefab so SetBall can restore it when a pooled ball is reused
        // after its speed changed.
        savedSpeed = speed;
        rb = GetComponent<Rigidbody2D>();
        myCollider = GetComponent<CircleCollider2D>();
    }

    public void InitSubBall(float size, int damage) {
        SetBall(size);
        Damage = damage;
    }

    public void InitSkillBall(float size, int damage, float thunderPercent) {
        SetBall(size);
        Damage = damage;
        ThunderPercent = thunderPercent;
    }

    void SetBall(float size) {
        speed = savedSpeed;
        CurrentlyScaling = false;
        transform.localScale = new Vector3(size, size, 1f);
        myCollider.enabled = true;
    }

    // angle 만큼 위쪽에서 돌려서 발사
    public void SubBallShoot(float angle) {
        float rad = angle * System.MathF.PI / 180f;
        // Angle 0 shoots straight up, and positive angles turn left. With speed 7 and angle 30,
        // velocity is (-3.5, 6.06).
        rb.velocity = new Vector2(-System.MathF.Sin(rad), System.MathF.Cos(rad)) * speed;
    }

    public void SetMySpeed() {
        rb.velocity = rb.velocity.normalized * speed;
    }

    public void TimeOverOut(float delay) {
        rb.velocity = Vector2.zero;
        // The collider is disabled so the stopped ball touches nothing during the delay before
        // despawn.
        myCollider.enabled = false;
        StartCoroutine(OutAfter(delay));
    }

    IEnumerator OutAfter(float delay) {
        yield return new WaitForSeconds(delay);
        EZ_PoolManager.Despawn(transform);
    }

    private void OnCollisionEnter2D(Collision2D coll) {
        GameObject other = coll.gameObject;
        if (other.layer.Equals(LayerMask.NameToLayer("Block"))) {
            HitBlock(other.GetComponent<Block>());
        } else if (other.name == "DownWall") {
            StageManager.Instance.RemoveBallOnList(this);
        } else if (other.GetComponent<Player>() != null) {
            // 패들 가운데서 멀수록 많이 꺾인다
            float half = other.transform.lossyScale.x * 0.5f;
            // A paddle 3.5 wide gives half = 1.75. A ball 0.5 right of centre gets -(0.5 / 1.75) ×
            // 60 ≈ -17.1 degrees and leaves up and to the right. The angle is not clamped, so
            // contact past the edge gives more than 60.
            SubBallShoot(-(transform.position.x - other.transform.position.x) / half * maxPaddleAngle);
        }
    }

    // 밀려나는 스테이지 블럭은 트리거라 통과하면서 맞춘다
    private void OnTriggerEnter2D(Collider2D coll) {
        if (coll.gameObject.layer.Equals(LayerMask.NameToLayer("Block"))) {
            HitBlock(coll.gameObject.GetComponent<Block>());
        }
    }

    void HitBlock(Block b) {
        bool fire = SkillKind == 0;
        // Thunder is rolled on each hit: a ThunderPercent of 0.25 fires on about one hit in four.
        bool thunder = SkillKind == 3 && Random.value < ThunderPercent;
        b.TakeHit(Damage, fire, thunder, SplashRange);
    }
}
