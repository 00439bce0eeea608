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
}
