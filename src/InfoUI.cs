using UnityEngine;

public class InfoUI : UIComponent
{
    [Header("Components")]
    public Transform holder;
    public UIButton closeButton;
    public UIButton privacyButton;
    public UIButton termsButton;
    public UIButton adButton;
    public UIButton signinButton;
    public UIButton signoutButton;

    [Header("Link")]
    public string privacyLink = "";
    public string termsLink = "";
    public string adLink = "";

    private void Start()
    {
        privacyButton.OnButtonClicked = () => Application.OpenURL(privacyLink);
        termsButton.OnButtonClicked = () => Application.OpenURL(termsLink);
        adButton.OnButtonClicked = () => Application.OpenURL(adLink);
        signinButton.OnButtonClicked = GameController.Instance.socialManager.SignIn;
        signoutButton.OnButtonClicked = GameController.Instance.socialManager.SignOut;
    }
    public override void Reset()
    {
        // The close button is wired here; the links and sign-in buttons are wired in Start.
        closeButton.OnButtonClicked = Hide;
    }

    public override void Show()
    {
        // Both show and hide are instant, as in PauseUI.
        Fade(1, 0, 0);
    }

    public override void Hide()
    {
        Fade(0, 0, 0);
    }
}
