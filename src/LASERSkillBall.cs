/*
 * Deals the damage given to InitDamage to each Block-layer collider entering its trigger, except
 * while GameManager.IsWating is true.
 */
using UnityEngine;

public class LASERSkillBall : MonoBehaviour {
    int dmg;

    /// <summary>
    /// 레이저 데미지 Init
    /// </summary>
    public void InitDamage(int damage) {
        // Until this is called, dmg stays at 0.
        dmg = damage;
    }

    private void OnTriggerEnter2D(Collider2D coll) {
        if (!GameManager.IsWating) {
            if (coll.gameObject.layer.Equals(LayerMask.NameToLayer("Block"))) {
                Block b = coll.gameObject.GetComponent<Block>();
                b.TakeHit(dmg, false, false, 0f);
            }
        }
    }

}
