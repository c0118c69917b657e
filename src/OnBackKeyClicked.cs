/*
 * Maps the back key to the close or back button of the first visible popup, where visible means
 * Alpha above zero. Popups are checked in a fixed order: continue, result, daily reward, skin
 * popup, then shop. A click sound plays for the one handled. Nothing happens while the UI is
 * blocked or when none of these popups shows.
 */
using UnityEngine;

public class OnBackKeyClicked : MonoBehaviour
{
    void Awake()
    {
        Messenger.AddListener("OnBackKeyPressed", Execute);
    }

    void Execute()
    {
        UI ui = GameController.Instance.ui;
        // While the UI is blocked, the key press is dropped rather than queued.
        if (ui.IsBlocked) return;

        if (ui.continueUI.Alpha > 0)
        {
            GameController.Instance.soundManager.PlaySound("Click");
            ui.continueUI.closeButton.OnButtonClicked();
        }
        else if (ui.resultUI.Alpha > 0)
        {
            GameController.Instance.soundManager.PlaySound("Click");
            ui.resultUI.buttonHolder.homeButton.OnButtonClicked();
        }
        else if(ui.dailyRewardUI.Alpha > 0)
        {
            GameController.Instance.soundManager.PlaySound("Click");
            ui.dailyRewardUI.closeButton.OnButtonClicked();
        }
        else if(ui.skinPopupUI.Alpha > 0)
        {
            GameController.Instance.soundManager.PlaySound("Click");
            ui.skinPopupUI.closeButton.OnButtonClicked();
        }
        else if (ui.shopUI.Alpha > 0)
        {
            GameController.Instance.soundManager.PlaySound("Click");
            ui.shopUI.backButton.OnButtonClicked();
        }
    }
}
