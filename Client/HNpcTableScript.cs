/*
 * Serializable asset listing humanoid NPC looks: per row, mesh and texture names for hair, face,
 * clothes, hat, glasses, back item and both hand weapons, plus integer type, height, shape, skin
 * and hair color.
 */
using UnityEngine;
using System;

[Serializable]
public class HNpcTableElement {
	public int iType;
	public string strHairMesh;
	public string strHairTexture;
	public string strFaceMesh;
	public string strFaceTexture;
	public string strShirtMesh;
	public string strShirtTexture;
	public string strPantsMesh;
	public string strPantsTexture;
	public string strShoesMesh;
	public string strShoesTexture;
	public string strHatMesh;
	/// <summary>
	/// Hat, glasses, back and weapon parts carry two texture names, suffixed M and S; the other
	/// parts carry one.
	/// </summary>
	public string strHatTextureM;
	public string strHatTextureS;
	public string strGlassMesh;
	public string strGlassTextureM;
	public string strGlassTextureS;
	public string strBackMesh;
	public string strBackTextureM;
	public string strBackTextureS;
	public string strRHandWpnMesh;
	public string strRHandWpnTextureM;
	public string strRHandWpnTextureS;
	public string strLHandWpnMesh;
	public string strLHandWpnTextureM;
	public string strLHandWpnTextureS;
	public int iHeight;
	public int iShape;
	public int iSkinColor;
	public int iHairColor;
}

[Serializable]
public class HNpcTableScript : ScriptableObject {
	public HNpcTableElement[] TableElement;
}
