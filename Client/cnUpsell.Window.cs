using UnityEngine;

// The rest of cnUpsell: placing its window. BuildScreen opens a page through ShowWindow, and
// OnGUI calls ScrollWindow each frame to slide the window in from above the screen.
partial class cnUpsell : MonoBehaviour
{
	const int DLG_WIDTH = 800;
	const int DLG_HEIGHT = 600;
	const float SCROLL_SPEED = 2000.0f;	// pixels a second

	// The sponsor page shows in the same window as the hints page; DrawSponsorScreen fills it.
	private void BuildSponsorScreen()
	{
		ShowWindow();
	}

	// Puts the window above the screen, with its buttons at the foot of the window.
	private void ShowWindow()
	{
		rectDlg = new Rect((Screen.width - DLG_WIDTH) / 2, OFF_SCREEN, DLG_WIDTH, DLG_HEIGHT);
		rectCloseButton = new Rect(DLG_WIDTH - 40, 10, 30, 30);
		rectContinueButton = new Rect(DLG_WIDTH / 2 - 100, DLG_HEIGHT - 110, 200, 40);
		rectCancelButton = new Rect(DLG_WIDTH / 2 - 100, DLG_HEIGHT - 60, 200, 40);
	}

	// The background covers the screen; the window moves down until it is in the middle.
	private void ScrollWindow()
	{
		back = new Rect(0, 0, Screen.width, Screen.height);
		rectDlg.x = (Screen.width - rectDlg.width) / 2;
		rectDlg.y = Mathf.Min((Screen.height - rectDlg.height) / 2, rectDlg.y + SCROLL_SPEED * Time.deltaTime);
	}
}
