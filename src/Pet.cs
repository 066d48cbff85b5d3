/*
 * Fires a pooled PetMissile from the pet's position every FireInterval seconds while
 * GameManager.IsAlive. Each shot aims at a random active block of StageManager.currentStageBlock.
 * Init restarts the firing loop with a new damage value, and OnPlayerDead stops it and hides the
 * pet.
 */
using EZ_Pooling;
using System.Collections;
using UnityEngine;

public class Pet : MonoBehaviour {
    public PetMissile Missile;
    public float FireInterval = 1f;

    int damage;

    public void Init(int level, int damage) {
        this.damage = damage;
        // The coroutine was started by name, so it can be stopped by name. Stopping first keeps
        // repeated Init calls from running two firing loops.
        StopCoroutine("Fire");
        StartCoroutine("Fire");
    }

    IEnumerator Fire() {
        // The wait is built once, so a FireInterval change after Init takes effect only on the
        // next Init.
        WaitForSeconds wait = new WaitForSeconds(FireInterval);
        while (true) {
            yield return wait;
            // While the player is not alive the loop keeps running and just skips the shot.
            if (GameManager.IsAlive) {
                var missile = EZ_PoolManager.Spawn(Missile.transform, transform.position, Quaternion.identity).GetComponent<PetMissile>();
                missile.Shoot(TargetPosition() - (Vector2)transform.position, damage);
            }
        }
    }

    // 현재 스테이지에서 살아있는 블럭 하나를 노린다
    Vector2 TargetPosition() {
        Block[] blocks = StageManager.Instance.currentStageBlock.MyBlocksArray;
        var alive = System.Array.FindAll(blocks, b => b.gameObject.activeInHierarchy);
        if (alive.Length == 0) {
            // With no active block left, the pet aims one unit straight up.
            return (Vector2)transform.position + Vector2.up;
        }
        return alive[Random.Range(0, alive.Length)].transform.position;
    }

    public void OnPlayerDead() {
        StopCoroutine("Fire");
        gameObject.SetActive(false);
    }
}
