/*
 * Flies a missile in a straight line at a fixed speed. It is listed in
 * StageManager.currentSpawnedBullet while in flight. It removes itself when it leaves the top of
 * the main camera's view or touches a block, dealing plain damage with no fire or thunder.
 */
using EZ_Pooling;
using UnityEngine;

public class PetMissile : MonoBehaviour {
    public float speed = 10f;

    int damage;

    public void Shoot(Vector2 direction, int dmg) {
        damage = dmg;
        // The direction is normalized, so the distance to the target does not change the speed.
        GetComponent<Rigidbody2D>().velocity = direction.normalized * speed;
        StageManager.Instance.currentSpawnedBullet.Add(this);
    }

    void Update() {
        // 화면 위로 나가면 회수
        if (StageManager.Instance.mainCam.WorldToViewportPoint(transform.position).y > 1f) {
            Remove();
        }
    }

    private void OnTriggerEnter2D(Collider2D coll) {
        if (coll.gameObject.layer.Equals(LayerMask.NameToLayer("Block"))) {
            coll.gameObject.GetComponent<Block>().TakeHit(damage, false, false, 0f);
            Remove();
        }
    }

    void Remove() {
        StageManager.Instance.currentSpawnedBullet.Remove(this);
        // The list entry is removed in every case, but Despawn runs only while the object is
        // active.
        if (gameObject.activeSelf) {
            EZ_PoolManager.Despawn(transform);
        }
    }
}
