/*
 * Holds five AudioSources behind one static Instance set in Awake, where the last Awake wins. Each
 * method plays or stops one source.
 */
using UnityEngine;

public class SoundManager : MonoBehaviour {
    public static SoundManager Instance;

    public AudioSource BGM;
    public AudioSource TickTock;
    public AudioSource EndRingSound;
    public AudioSource LevelUpSound;
    public AudioSource DeadSound;

    private void Awake() {
        Instance = this;
    }

    public void SetBGM(bool tru) {
        if (tru) BGM.Play();
        else BGM.Stop();
    }

    public void SetTickTock(bool tru) {
        if (tru) TickTock.Play();
        else TickTock.Stop();
    }

    public void EndRing() {
        EndRingSound.Play();
    }

    public void OnLevelUp(int level) {
        LevelUpSound.Play();
    }

    public void OnPlayerDead() {
        DeadSound.Play();
    }
}
