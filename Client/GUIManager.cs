using UnityEngine;

/// <summary>
/// Spawns the interface prefabs listed in GUIComponents and parents them under this object.
/// </summary>
public class GUIManager : MonoBehaviour {

	public GameObject[] GUIComponents;

	/// <summary>
	/// The functions of cnEvent.ManagerType.GUI: the interface hides while the game loads and shows
	/// again with the login screen.
	/// </summary>
	public enum FuncType
	{
		IsRenderGUI = 0,
		LoadLoginScreenGUI,
		Max
	}

	public void ReceiveEvent(cnEvent myevent)
	{
		switch ((FuncType)myevent.FuncNumber)
		{
		case FuncType.IsRenderGUI:
			ShowComponents(false);
			break;
		case FuncType.LoadLoginScreenGUI:
			ShowComponents(true);
			break;
		}
	}

	void ShowComponents(bool bShow)
	{
		foreach (GameObject ob in GUIComponents)
			ob.SetActiveRecursively(bShow);
	}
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

	/// <summary>
	/// The component T on one of the interface instances that Init made, or null before Init has
	/// run or when none carries it.
	/// </summary>
	public static T AssignGUIComponent<T>() where T : Component
	{
		if (gm == null)
			return null;
		foreach (GameObject ob in gm.GUIComponents)
		{
			T comp = ob.GetComponent(typeof(T)) as T;
			if (comp != null)
				return comp;
		}
		return null;
	}
}
