/*
 * Table row of mesh and texture name strings, kept separately for M and F variants.
 */
using System;

[Serializable]
public class MeshNameElement : BaseTableElement {
    public string m_pstrMMeshModelString;
    public string m_pstrMTextureString;
	public string m_pstrMTextureString2;

    public string m_pstrFTextureString;
	public string m_pstrFTextureString2;
    public string m_pstrFMeshModelString;
};
