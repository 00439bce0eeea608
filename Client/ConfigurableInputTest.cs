/*
 * Debug window that lists each ConfigurableInput key by pad key name; clicking one starts a remap
 * that Update retries every frame until RemapPadKey reports success.
 */
using UnityEngine;

public class ConfigurableInputTest : MonoBehaviour
{
	private float winX = 10;
	private float winY = 10;

	/// <summary>
	/// -1 means no key is waiting to be remapped.
	/// </summary>
	private int config = -1;
	
	private void InputTestFunc(int id)
	{
		int cfgCount = ConfigurableInput.NumKeys();
		string[] names = new string[cfgCount];
		for (int i=0; i<cfgCount; i++)
			names[i] = ConfigurableInput.GetPadKeyName((ConfigurableInput.Key)i);
		config = GUI.SelectionGrid(new Rect(10, 30, 100, cfgCount*20), config, names, 1);
	}

	private void OnGUI()
	{
		int winID = 0;
		Rect winRect = new Rect(winX, winY, 150, 550);
		GUI.Window(winID, winRect, InputTestFunc, "Input Setup");
	}

	private void Update()
	{
		if (config != -1)
		{
			int cfgCount = ConfigurableInput.NumKeys();
			if (config < cfgCount && ConfigurableInput.RemapPadKey((ConfigurableInput.Key)config))
				config = -1;
		}
	}
}
