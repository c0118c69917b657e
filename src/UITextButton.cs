/*
 * A UIButton that also holds a TextMeshPro text component.
 */
using TMPro;

public class UITextButton : UIButton
{
    public TextMeshProUGUI text;
}
