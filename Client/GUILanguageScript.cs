/*
 * Localized GUI strings: each row holds one string per language, and column 0 also serves as the
 * lookup key once Makedictionary has filled the key map.
 */
using UnityEngine;
using System.Collections.Generic;

[System.Serializable]
public class GUILanguageElement : BaseTableElement {
	public string[] m_String = new string[ 1 ];
}

[System.Serializable]
public class GUILanguageTableScript {
	public GUILanguageElement[] m_pGUILanguageData;
	
	Dictionary<string, int> m_KeyData = new Dictionary<string, int>();
	
	public void AddKey(string key, int val){
		m_KeyData.Add(key, val);
	}
	
	/// <summary>
	/// Must run before GetStr(string); a repeated column-0 key makes Dictionary.Add throw.
	/// </summary>
	public void Makedictionary(){
		for(int i = 0; i < m_pGUILanguageData.GetLength(0); i++){
			AddKey(m_pGUILanguageData[i].m_String[0], i);
		}
	}
	
	public string GetStr(int index){
		return m_pGUILanguageData[index].m_String[(int)localized.local];
	}
	
	/// <summary>
	/// Unknown keys come back unchanged, so untranslated text still shows.
	/// </summary>
	public string GetStr(string str){
		if(m_KeyData.ContainsKey(str)){
			int index = m_KeyData[str];
			return m_pGUILanguageData[index].m_String[(int)localized.local];
		}
		else{
			return str;
		}
	}
	
}

public class GUILanguageXdtTableScript : ScriptableObject {
	public GUILanguageTableScript	m_pGUILanguageTable;
}
