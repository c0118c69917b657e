using UnityEngine;

public class OnLogin : MonoBehaviour
{
    void Awake()
    {
        Messenger.AddListener("OnLogin", Execute);
    }

    void Execute()
    {
        // The stored best score is sent again on every sign-in.
        GameController.Instance.socialManager.ReportScore(GameController.Instance.Data.bestScore);
        // Sign-in and sign-out buttons are kept mutually exclusive.
        GameController.Instance.ui.infoUI.signinButton.gameObject.SetActive(false);
        GameController.Instance.ui.infoUI.signoutButton.gameObject.SetActive(true);


    }
}
