using UnityEngine;

/// <summary>
/// Spawns the interface prefabs listed in GUIComponents and parents them under this object.
/// </summary>
public class GUIManager : MonoBehaviour {

	public GameObject[] GUIComponents;
	private static GUIManager gm;
	
	public void Init()
	{
		gm = this;
		for (int iLoop = 0; iLoop < GUIComponents.Length; iLoop++)
		{
			// Each prefab entry is replaced by its own instance, so calling Init twice clones the
			// instances made the first time.
			GUIComponents[iLoop] = (GameObject) Instantiate(GUIComponents[iLoop]);
			GUIComponents[iLoop].transform.parent = transform;
		}
	}
}
