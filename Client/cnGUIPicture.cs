using UnityEngine;

// A picture drawn over the screen (the logo the tutorial removes when it ends).
public class cnGUIPicture : MonoBehaviour
{
	public Texture picture;
	public Rect rect;

	void OnGUI()
	{
		if (picture != null)
			GUI.DrawTexture(rect, picture);
	}
}
