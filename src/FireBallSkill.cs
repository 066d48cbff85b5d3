/*
 * On each spawn this pooled fireball turns its circle trigger on for 0.1 seconds. Every
 * Block-layer collider that enters during that window takes dmg.
 */
using EZ_Pooling;
using System.Collections;
using UnityEngine;

public class FireBallSkill : MonoBehaviour {
    public int dmg;
    CircleCollider2D myCollider;

    void OnSpawned() {
        // The collider is looked up once and then reused across respawns.
        if(myCollider == null) {
            myCollider = GetComponent<CircleCollider2D>();
        }
        if (!myCollider.enabled) {
            myCollider.enabled = true;
        }

        StartCoroutine(SetOffMyCollider());
    }

    IEnumerator SetOffMyCollider() {
        // Only blocks that overlap or enter within this window are hit.
        yield return new WaitForSeconds(0.1f);
        myCollider.enabled = false;
    }

    // 화염구 데미지 Init
    public void InitFireBall(int damage) {
        dmg = damage;
    }

    private void OnTriggerEnter2D(Collider2D coll) {
        if (coll.gameObject.layer.Equals(LayerMask.NameToLayer("Block"))) {
            Block b = coll.gameObject.GetComponent<Block>();
            b.TakeHit(dmg, false, false, 0f);
        }
    }
}
