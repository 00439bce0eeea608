/*
 * Each frame the mouse position, scaled by 11.5, goes to the MusicController as a non-instance
 * point; OnGUI shows raw and scaled positions.
 */
using UnityEngine;

public class MusicTester : MonoBehaviour
{
	Vector2 pos;
	MusicController musicController;
	
	void Start()
	{
		musicController = FindObjectOfType(typeof(MusicController)) as MusicController;
	}

	void Update()
	{
		pos = new Vector2(Input.mousePosition.x, Input.mousePosition.y) * 11.5f;
		
		musicController.LoadSoundByCoordinate(pos, false);
	}
	
	void OnGUI()
	{
		Rect r = new Rect(20, 20, 200, 20);
		GUI.Label(r, "" + Input.mousePosition.x + " " + Input.mousePosition.y);
		
		r = new Rect(Input.mousePosition.x, -Input.mousePosition.y, 200, 20);
		GUI.Label(r, "" + pos);
		
	}
}
