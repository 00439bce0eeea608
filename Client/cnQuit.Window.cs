using UnityEngine;

// The rest of cnQuit: OnGUI calls ScrollWindow each frame to place the quit menu in the middle
// of the screen, sized to its buttons.
internal partial class cnQuit : MonoBehaviour
{
    void ScrollWindow()
    {
        back = new Rect(0, 0, Screen.width, Screen.height);

        float width = rectButton.x * 2 + rectButton.width;
        float height = rectButton.y * 2 + (rectButton.height + 8) * ButtonName.Count;
        rectDlg = new Rect((Screen.width - width) / 2, (Screen.height - height) / 2, width, height);
        rectButtonBox = new Rect(rectButton.x, rectButton.y, rectButton.width, height - rectButton.y * 2);
    }

    // The choice waiting for OK in the confirmation box: a SEND_TO_MODE event for one of the main
    // game's exits (ToCharacter, ToQuit, ToQuitLogOut).
    cnEvent pendingChoice;

    // An OK/Cancel box asking "<the button's label>?" whose OK sends the choice to the main game;
    // the box calls back on this object, which stays in the scene while the menu is off.
    void ConfirmBox(cnEvent choice, string label)
    {
        pendingChoice = choice;
        cnSystemMessageManager.SendSystemMessageBox(cnSystemMessageElement.Type.eMsg_OkCancel, gameObject, "OnConfirmOk", "OnConfirmNo", label + "?");
    }

    void OnConfirmOk()
    {
        if (pendingChoice != null)
            cnEvent.SendEvent(pendingChoice, (int)eGameMode.MainGame);
        pendingChoice = null;
    }

    void OnConfirmNo()
    {
        pendingChoice = null;
    }
}
