/*
 * Switches the three panels and fills their texts from GameManager and StageManager. While
 * StartCountCurrentTime is true, Update writes the remaining time every frame;
 * OnPlayerDeadTimeCallback stops that and shows 0.00. Coin and level texts change only when
 * ResetCoinText or CheckAndSetColor is called.
 */
using DG.Tweening;
using UnityEngine;
using UnityEngine.UI;

public class UIManager : MonoBehaviour {
    public static UIManager Instance;

    // 0: 타이틀/업그레이드, 1: 인게임, 2: 결과
    public Transform[] Panels;

    public Button Upgrade_PlayButton;
    public Transform LoadingPanel;

    [Header("In Game")]
    public Text Ingame_LeftTimeText;
    public Text Ingame_CoinText;
    public Text Ingame_LevelText;
    public Color[] LevelColors;
    public Transform WarningPanel;
    public Transform Ingame_PauseButton;

    [Header("Result")]
    public Text Result_LevelText;
    public Text Result_BestText;
    public Button Result_HomeButton;

    public int GetedCoin;
    public bool StartCountCurrentTime;

    private void Awake() {
        Instance = this;
        // 결과 화면에서 타이틀로 돌아가 다시 Play 할 수 있게
        Result_HomeButton.onClick.AddListener(() => SetPanel(0, true));
    }

    void Update() {
        if (StartCountCurrentTime) {
            Ingame_LeftTimeText.text = StageManager.Instance.CurrentLeftTime.ToString("0.00");
        }
    }

    public void SetPanel(int index, bool tru) {
        for (int i = 0; i < Panels.Length; i++) {
            // Exactly one panel is left active: the one at index.
            Panels[i].gameObject.SetActive(i == index);
        }

        if (index == 1) {
            WarningPanel.gameObject.SetActive(false);
            // Kills tweens on the timer text's transform and resets its scale, so the timer starts
            // at normal size.
            Ingame_LeftTimeText.transform.DOKill();
            Ingame_LeftTimeText.transform.localScale = Vector3.one;
            ResetCoinText();
            CheckAndSetColor(GameManager.CurrentLevel);
        }

        if (index == 2) {
            Result_LevelText.text = GameManager.CurrentLevel.ToString();
            Result_BestText.text = GameManager.BestLevel.ToString();
        }

        if (tru) {
            // From() sets the scale to 0.8 at once, then tweens it back to its current scale over
            // 0.3 s.
            Panels[index].DOScale(Vector3.one * 0.8f, 0.3f).From();
        }
    }

    public void OnPlayerDeadTimeCallback() {
        StartCountCurrentTime = false;
        Ingame_LeftTimeText.text = "0.00";
    }

    public void ResetCoinText() {
        Ingame_CoinText.text = GetedCoin.ToString();
    }

    // 레벨에 따라 레벨 텍스트 색을 바꿔준다
    public void CheckAndSetColor(int level) {
        Ingame_LevelText.text = level.ToString();
        // The colour index wraps: with four colours, level 5 uses 5 % 4 = 1.
        Ingame_LevelText.color = LevelColors[level % LevelColors.Length];
    }
}
