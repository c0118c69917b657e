/*
 * Home screen panel. Awake wires each button either to a broadcast or to showing another panel,
 * and Show refreshes the best score before the base Show runs.
 */
using UnityEngine;
using TMPro;

public class HomeUI : UIComponent
{
    public UIButton playButton;
    public UIButton shopButton;
    public ChallengeButton challengeButton;
    public UIButton infoButton;
    public TextMeshProUGUI bestScore;

    void Awake()
    {
        playButton.OnButtonClicked = () => {
            Messenger.Broadcast("OnHomePlayClicked");
        };

        // OnShopClicked unblocks once the shop has slid in.
        shopButton.OnButtonClicked = () => {
            // Block stops the UI's CanvasGroup from taking raycasts, so nothing can be tapped
            // while the shop opens.
            GameController.Instance.ui.Block();
            Messenger.Broadcast("OnShopClicked");
        };

        challengeButton.OnButtonClicked = () => {
            GameController.Instance.ui.challengeUI.Show();
        };

        infoButton.OnButtonClicked = () => {
            GameController.Instance.ui.infoUI.Show();
        };
    }

    public override void Reset()
    {
        // Reads the saved best score through GameController; UIBase.Reset calls this on every
        // panel, and Show calls it too.
        bestScore.text = GameController.Instance.Data.bestScore.ToString();
    }

    public override void Show()
    {
        Reset();
        base.Show();
    }
}
