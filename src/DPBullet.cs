/*
 * Destroys its own GameObject whenever this component is disabled.
 */
using UnityEngine;

public class DPBullet : MonoBehaviour {
    void OnDisable() {
        Object.Destroy(gameObject);
    }
}
