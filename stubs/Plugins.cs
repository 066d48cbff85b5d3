// Stand-ins for the mobile plug-ins the game calls (not served by NuGet):
// EZ_Pooling (object pool), SA.Common.Pattern.Singleton, UM_GameServiceManager (leaderboard and sign-in
// service: records and prints each score) and UM_AdManager (ad service: prints that an ad would show).
using System.Collections.Generic;
using UnityEngine;

namespace EZ_Pooling {
    public static class EZ_PoolManager {
        static readonly Dictionary<Transform, List<Transform>> free = new Dictionary<Transform, List<Transform>>();
        static readonly Dictionary<Transform, Transform> prefabOf = new Dictionary<Transform, Transform>();

        public static Transform Spawn(Transform prefab, Vector3 position, Quaternion rotation) {
            if (!free.TryGetValue(prefab, out var list)) free[prefab] = list = new List<Transform>();
            list.RemoveAll(t => t == null);
            Transform item;
            if (list.Count > 0) {
                item = list[0];
                list.RemoveAt(0);
                item.position = position;
                item.gameObject.SetActive(true);
            } else {
                item = Object.Instantiate(prefab, position, rotation);
                prefabOf[item] = prefab;
            }
            item.gameObject.SendMessage("OnSpawned");
            return item;
        }

        public static void Despawn(Transform item) {
            item.gameObject.SendMessage("OnDespawned");
            item.gameObject.SetActive(false);
            free[prefabOf[item]].Add(item);
        }
    }
}

namespace SA.Common.Pattern {
    public class Singleton<T> : MonoBehaviour where T : MonoBehaviour {
        static T instance;
        public static T Instance => instance != null ? instance : instance = new GameObject(typeof(T).Name).AddComponent<T>();
    }
}

public class UM_GameServiceManager : SA.Common.Pattern.Singleton<UM_GameServiceManager> {
    public List<int> Scores = new List<int>();
    public void SubmitScore(string leaderboardId, int score) {
        Scores.Add(score);
        Engine.Output($"[leaderboard] {leaderboardId}: {score}");
    }
}

public static class UM_AdManager {
    public static int Shown;
    public static void StartInterstitialAd() {
        Shown++;
        Engine.Output("[ad] an interstitial ad would show");
    }
}
