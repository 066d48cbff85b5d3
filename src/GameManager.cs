/*
 * Holds game state and upgrade values shared through static fields. The static constructor runs
 * LoadAllData on first access, so PlayerPrefs values are in place before any read.
 * CheckStageAchivement changes only memory, and SaveAllData writes everything back. On a first
 * run, AdmobCount starts at 6, UPGRADE_ServeBallCount at 1 and the other saved values at 0.
 */
using UnityEngine;

/// <summary>
/// 게임 상태와 설정, 업그레이드 값을 모아둔 곳. 시작할 때 PlayerPrefs에서 읽어온다.
/// </summary>
public static class GameManager {
    public static bool IsWating = true;
    public static bool IsAlive;
    public static int CurrentLevel;

    public static float Default_BarSize = 3.5f;
    public static float Default_MaxTime = 30f;
    public static float Default_BallSize = 0.3f;

    public static float UPGRADE_BarSize;
    public static float UPGRADE_ServeMaxTime;
    public static float UPGRADE_PETLEVEL;
    public static float UPGRADE_ServeBallCount;

    /// <summary>
    /// Six entries stored under keys "SkillBalls0" to "SkillBalls5", one per skill ball kind.
    /// </summary>
    public static float[] SkillBalls = new float[6];

    /// <summary>
    /// Stored as a float, while CurrentLevel is an int. A best level of 12 still prints as "12" on
    /// the result panel.
    /// </summary>
    public static float BestLevel;
    public static int AdmobCount;

    static GameManager() {
        LoadAllData();
    }

    // 저장된 값 불러오기
    internal static void LoadAllData() {
        BestLevel = PlayerPrefs.GetFloat("BestLevel", 0f);
        AdmobCount = PlayerPrefs.GetInt("AdmobCount", 6);
        UPGRADE_BarSize = PlayerPrefs.GetFloat("UPGRADE_BarSize", 0f);
        UPGRADE_ServeMaxTime = PlayerPrefs.GetFloat("UPGRADE_ServeMaxTime", 0f);
        UPGRADE_PETLEVEL = PlayerPrefs.GetFloat("UPGRADE_PETLEVEL", 0f);
        UPGRADE_ServeBallCount = PlayerPrefs.GetFloat("UPGRADE_ServeBallCount", 1f);
        for (int i = 0; i < SkillBalls.Length; i++)
            SkillBalls[i] = PlayerPrefs.GetFloat("SkillBalls" + i, 0f);
    }

    // 최고 레벨 저장
    public static void CheckStageAchivement() {
        // Only raises the best level, never lowers it; it is kept only after SaveAllData runs.
        if (CurrentLevel > BestLevel) {
            BestLevel = CurrentLevel;
        }
    }

    public static void SaveAllData() {
        PlayerPrefs.SetFloat("BestLevel", BestLevel);
        PlayerPrefs.SetInt("AdmobCount", AdmobCount);
        PlayerPrefs.SetFloat("UPGRADE_BarSize", UPGRADE_BarSize);
        PlayerPrefs.SetFloat("UPGRADE_ServeMaxTime", UPGRADE_ServeMaxTime);
        PlayerPrefs.SetFloat("UPGRADE_PETLEVEL", UPGRADE_PETLEVEL);
        PlayerPrefs.SetFloat("UPGRADE_ServeBallCount", UPGRADE_ServeBallCount);
        for (int i = 0; i < SkillBalls.Length; i++)
            PlayerPrefs.SetFloat("SkillBalls" + i, SkillBalls[i]);
        // PlayerPrefs.Save writes the values set above to storage.
        PlayerPrefs.Save();
    }
}
