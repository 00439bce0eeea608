using UnityEngine;

// Puts the vehicle model on another player's avatar that rides one (GameFrame.LoadVehicle waits
// until it can, then calls Loadvehicle). The model is the one the vehicle item table names for
// the avatar's vehicle slot (iEquipSlot[8]), hung on the avatar's "vehicle" attach point, as
// InventoryManagerScript does for the player's own avatar.
public static class vehicleUnion
{
	// the vehicle item table, there once the tables are loaded
	public static BaseTableObject Prefabcontainer
	{
		get { return TableContainer.GetTable((int)TableContainer.TableObject.VehicleItemTable); }
	}

	// the effect priority the vehicle model is loaded with (0 = load now)
	public static int iEffectPriority = 0;

	public static void Loadvehicle(Transform user)
	{
		cnAvatarStatus status = user.GetComponent(typeof(cnAvatarStatus)) as cnAvatarStatus;
		ItemElement item = (ItemElement)Prefabcontainer.GetAt(0, status.iEquipSlot[8]);
		if (item == null)
			return;
		MeshNameElement mesh = (MeshNameElement)Prefabcontainer.GetAt(3, item.m_iMesh);
		GameObject model = AssetLoader.Load("wear/" + mesh.m_pstrMMeshModelString + ".nif", typeof(GameObject)) as GameObject;
		Transform to = AvatarUtil.FindObjectByName(user, "vehicle");
		if (model == null || to == null)
			return;

		if (status.VehicleObj)
			Object.Destroy(status.VehicleObj);
		// turned 90 degrees around X to line it up with the attach point
		status.VehicleObj = (GameObject)Object.Instantiate(model, to.position, to.rotation * Quaternion.Euler(90, 0, 0));
		status.VehicleObj.transform.parent = to;
	}
}
