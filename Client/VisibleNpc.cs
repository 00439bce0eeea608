/*
 * Shows or hides an NPC by switching every renderer under a stored model; SetVisible does nothing
 * until SetModel supplies a model.
 */
using UnityEngine;

public class VisibleNpc : MonoBehaviour {
	private Transform Model = null;
	public void SetModel(Transform tr)
	{
		Model=tr;
	}

	private void RecursiveVisible(Transform tr,bool flag)
	{
		if(tr.renderer!=null)
			tr.renderer.enabled=flag;
		// Recursing into each child reaches renderers at any depth, not just direct children.
		for(int i=0;i<tr.GetChildCount();i++)
			RecursiveVisible(tr.GetChild(i),flag);
	}

	public void SetVisible(bool flag)
	{
		if(Model!=null)
		{
			RecursiveVisible(Model,flag);
		}
	}
}
