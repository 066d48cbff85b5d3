/*
 * Returns this pooled object to its pool suicideTime seconds after each OnSpawned call, and resets
 * its local scale to one on spawn.
 */
using EZ_Pooling;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class AutoSuicide : MonoBehaviour {
    public float suicideTime;
    public ParticleSystem particleChild;

    void OnSpawned() {
        StartCoroutine(StartSuicide());
        transform.localScale = Vector3.one;
    }

    IEnumerator StartSuicide() {
        yield return new WaitForSeconds(suicideTime);
        EZ_PoolManager.Despawn(transform);
    }
}
