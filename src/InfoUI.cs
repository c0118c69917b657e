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

    }
    public override void Reset()
    {
        // Only the close button is wired here; the link fields and other buttons get no handlers
        // in this class.
        closeButton.OnButtonClicked = Hide;
    }

    public override void Show()
    {
    }

    public override void Hide()
    {
        
    }
}
