using System;
using UnityEngine;

public class CoordUtil {

	// client는 y축을 베이스로함
	public static void ServerToClient(ref int x, ref int y, ref int z, ref Vector3 kVec)
	{
		// convert to meter
		kVec.x = x * 0.01f;
		kVec.y = z * 0.01f; 
		kVec.z = y * 0.01f;
	}
	// client는 y축을 베이스로함
	public static void ClientToServer(ref int x, ref int y, ref int z, ref Vector3 kVec)
	{
		// convert to cm
		x = (int)(kVec.x * 100);
		y = (int)(kVec.z * 100);
		z = (int)(kVec.y * 100);
	}

	// client는 y축을 베이스로함
	public static void ServerToClientF(ref float x, ref float y, ref float z, ref Vector3 kVec)
	{
		kVec.x = x;
		kVec.y = z; 
		kVec.z = y;
	}
	// client는 y축을 베이스로함
	public static void ClientToServerF(ref float x, ref float y, ref float z, ref Vector3 kVec)
	{
		x = kVec.x;
		y = kVec.z;
		z = kVec.y;
	}

	/// <summary>
	/// A single wrap is applied, so only angles within about ±720 are brought into ±360 before
	/// clamping.
	/// </summary>
	public static float ClampAngle ( float angle, float min, float max )
	{
		if ( angle < -360 )
			angle += 360;
		if ( angle > 360 )
			angle -= 360;
		return Mathf.Clamp ( angle, min, max );
	}

	public static float DegreeToRad(int iAngle)
	{
		// Uses 3.14 rather than the exact value of pi, so 180 gives 3.14.
		float fRet = (((iAngle * 3.14f) / 180.0f));

		return fRet;
		
	}
	/// <summary>
	/// A client value in the server's form, by kind (iType): the player's angle, a yaw in degrees,
	/// goes as the movement packets send it, turned by 180 degrees.
	/// </summary>
	public static void ClientToServer_Viit(ref int iOut, float fValue, int iType)
	{
		iOut = (int)fValue - 180;
	}

	// CM to METER
	public static float Distance_SToC(int iDist)
	{
		float fRet = iDist * 0.01f;

		return fRet;
	}

    /// <summary>
    /// Removes every occurrence of cha. For example "a,b,c" with ',' gives "abc".
    /// </summary>
    public static string StringSplit(string source, char cha)
    {
        string[] convertData = source.Split(cha);
        string convertString = "";

        foreach (string data in convertData)
            convertString += data;

        return convertString;
    }
}
