using UnityEngine;

public class cnMySlot : MonoBehaviour {

	// Use this for initialization
	void Start () {
	
	}
	
	// Update is called once per frame
	void Update () {
	
	}

	/// <summary>
	/// Has an empty body, so calling it with any load data changes nothing on this slot.
	/// </summary>
	void SetSlot( sPCLoadData2CL data2cl)
	{
	}
}
