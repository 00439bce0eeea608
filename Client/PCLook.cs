using UnityEngine;
using System.Runtime;

/// <summary>
/// Has no behaviour; Start and Update are empty.
/// </summary>
public class PCLook : MonoBehaviour
{
	void Start ()
	{
	}
	
	// Update is called once per frame
	void Update ()
	{
	}
}
