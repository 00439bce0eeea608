/*
 * Finds which loaded asset bundle holds a named resource and returns that bundle's key in
 * AssetLoader.m_LoadWWWClasses, sometimes with a rewritten resource name. LocateWWWResource walks
 * an ordered chain of path-prefix and bundle-content tests, and the first match wins. Its last
 * resorts are the free-area shared bundle and then map bundles around the cell stored by
 * SetPosition.
 */
using System;
using UnityEngine;

public class ResourceLocator
{

	/// <summary>
	/// Grid cell from the last SetPosition call; both indices are 0 until it runs.
	/// </summary>
	public static int m_CurrentPosX = 0;
	public static int m_CurrentPosY = 0;
	
	public static string[] CharSelect_Wear_Strings = new string[] {
		"CharacterSelection_wear_head.resourceFile",
		"CharacterSelection_wear_face.resourceFile",
		"CharacterSelection_wear_back.resourceFile",
		"CharacterSelection_wear_glass.resourceFile",
		"CharacterSelection_wear_hat.resourceFile",
		"CharacterSelection_wear_pants.resourceFile",
		"CharacterSelection_wear_shirts.resourceFile",
		"CharacterSelection_wear_shoes.resourceFile",
		"CharacterSelection_wear_weapon.resourceFile",
		"CharacterSelection_wear_vehicle.resourceFile",
	};
	
	public static string[] Character_Texture_Strings = new string[] {
		"Character_Texture_misc.resourceFile",
		"Character_Texture_face.resourceFile",
		"Character_Texture_head.resourceFile",
		"Character_Texture_pants.resourceFile",
		"Character_Texture_weapon.resourceFile",
		"Character_Texture_back.resourceFile",
		"Character_Texture_hat.resourceFile",
		"Character_Texture_glass.resourceFile",
		"Character_Texture_shirts.resourceFile",
		"Character_Texture_shoes.resourceFile",
		"Character_Texture_vehicle.resourceFile",
		"Character_Texture_npc1.resourceFile",
		"Character_Texture_npc2.resourceFile",
		"Character_Texture_npc3.resourceFile",
	};

	private static int NumNanos = -1;

	public static void SetPosition(Vector3 position)
	{
		// FloorToInt rounds toward negative infinity, so with a grid size of 100 an x of 250 gives
		// cell 2 and an x of -5 gives cell -1, not 0.
		m_CurrentPosX = Mathf.FloorToInt(position.x / JalvelorLoader.GridSize);
		m_CurrentPosY = Mathf.FloorToInt(position.z / JalvelorLoader.GridSize);
	}

	/// <summary>
	/// Checks the current cell, then the 3x3 block around it, returning the first map bundle
	/// containing input or null and false. Each index is padded to two digits, so cell 3,7 becomes
	/// JalvelorResources_03_07.resourceFile.
	/// </summary>
	public static bool CheckSurroundingArea(string input, out string wwwName)
	{
		// check current pos
		string baseString = string.Format("JalvelorResources_{0,2:00}_{1,2:00}.resourceFile", m_CurrentPosX, m_CurrentPosY);
           
		// Update for localization
		if (localized.local != 0)
		{
			// With a non-zero localized.local, a localized bundle name replaces the base name when
			// AssetLoader returns one.
			string localizedName = AssetLoader.GetLocalMapWWWName(baseString);
			if (localizedName != null)
				baseString = localizedName;
		}
              
		AssetBundle ab = (AssetBundle)AssetLoader.m_LoadWWWClasses[baseString];
		if (ab != null && ab.Contains(input))
		{
			wwwName = baseString;
			return true;
		}
		// The block includes the current cell again; x is the outer loop, so cells are tried
		// column by column from the lowest x and y.
		for (int x = m_CurrentPosX - 1; x <= m_CurrentPosX + 1; x++)
		{
			for (int y = m_CurrentPosY - 1; y <= m_CurrentPosY + 1; y++)
			{
				baseString = string.Format("JalvelorResources_{0,2:00}_{1,2:00}.resourceFile", x, y);

				// Update for localization
				if (localized.local != 0)
				{
					string localizedName = AssetLoader.GetLocalMapWWWName(baseString);
					if (localizedName != null)
						baseString = localizedName;
				}
                                  
				ab = (AssetBundle)AssetLoader.m_LoadWWWClasses[baseString];
				if (ab != null && ab.Contains(input))
				{
					wwwName = baseString;
					return true;
				}
			}
		}
		wwwName = null;
		return false;
	}

	/// <summary>
	/// Logs a warning on each call, then returns the first paid-zone manifest file whose loaded
	/// bundle contains input.
	/// </summary>
	public static bool CheckWorldShared(string input, out string wwwName)
	{
		Logger.LogWarning("Seeking '" + input + "' from world shared.");
		foreach (CachingManifest.Data Info in AssetLoader.m_Singleton.m_AssetBundleManifest.m_PaidZone)
		{
			AssetBundle ab = (AssetBundle)AssetLoader.m_LoadWWWClasses[Info.fileName];
			if (ab != null && ab.Contains(input))
			{
				wwwName = Info.fileName;
				return true;
			}
		}
		wwwName = null;
		return false;
	}

	public static bool LocateWWWResource(string input, out string wwwName, out string resourceName)
	{
		AssetBundle CharCreationResource = (AssetBundle)AssetLoader.m_LoadWWWClasses["CharacterCreation.resourceFile"];

		AssetBundle CharSelectResource = (AssetBundle)AssetLoader.m_LoadWWWClasses["CharacterSelection.resourceFile"];

		AssetBundle[] CharSelectWear = new AssetBundle[CharSelect_Wear_Strings.Length];
		for (int i = 0; i < CharSelect_Wear_Strings.Length; i++)
		{
			CharSelectWear[i] = (AssetBundle)AssetLoader.m_LoadWWWClasses[CharSelect_Wear_Strings[i]];
		}

		AssetBundle EffectsResource = (AssetBundle)AssetLoader.m_LoadWWWClasses["Effects.resourceFile"];
		
		AssetBundle TG_Resource = (AssetBundle)AssetLoader.m_LoadWWWClasses["TrainingGrounds.resourceFile"];

		AssetBundle[] CharTex = new AssetBundle[Character_Texture_Strings.Length];
		for (int i = 0; i < Character_Texture_Strings.Length; i++)
		{
			CharTex[i] = (AssetBundle)AssetLoader.m_LoadWWWClasses[Character_Texture_Strings[i]];
		}
		
		int NumNano = 0;
		resourceName = input;
		// Branches are tested in order and the first match decides, so
		// CharacterCreationAssets/Font/ paths take the font branch before the general
		// CharacterCreationAssets one.
		if (resourceName.StartsWith("bgm/"))
		{
		
			AssetBundle LobbyMusic = (AssetBundle)AssetLoader.m_LoadWWWClasses["LobbyMusic.resourceFile"];
			AssetBundle TGMusic	   = (AssetBundle)AssetLoader.m_LoadWWWClasses["TrainingGroundsMusic.resourceFile"];
			AssetBundle GameMusic  = (AssetBundle)AssetLoader.m_LoadWWWClasses["GameMusic.resourceFile"];
			if (LobbyMusic && LobbyMusic.Contains(resourceName))
			{
				wwwName = "LobbyMusic.resourceFile";
			}
			else if (TGMusic && TGMusic.Contains(resourceName))
			{
				wwwName = "TrainingGroundsMusic.resourceFile";
			}
			else if (GameMusic && GameMusic.Contains(resourceName))
			{
				wwwName = "GameMusic.resourceFile";
			}
			else
			{
				wwwName = "invalid.resourceFile";
				Logger.Log("Looked like bgm/ but not found");
				return false;
			}
		}
		else if (input.IndexOf("FU Sound/") == 0)
		{
			wwwName = "FUSound.resourceFile";
		}
		else if (input.IndexOf("CharacterCreationAssets/Font/") == 0)
		{
			// Update for localization
			if (localized.local != 0)
				wwwName = "Font" + localized.attachStr[(int)localized.local] + ".resourceFile";
			else
				wwwName = "";
		}
		else if (input.IndexOf("CC Sound/") == 0
			|| input.IndexOf("ui sound") == 0
			|| input.IndexOf("CharacterCreationAssets") == 0
			|| CharCreationResource != null && CharCreationResource.Contains(resourceName))
		{
			// && binds tighter than ||, so only the last test checks bundle contents; any of the
			// prefixes alone picks this bundle.
			wwwName = "CharacterCreation.resourceFile";
		}
		else if (input.IndexOf("Prefabs/Particle/EffectScripts") == 0
			|| EffectsResource != null && EffectsResource.Contains(resourceName))
		{
			wwwName = "Effects.resourceFile";
		}
		else if (input.IndexOf("TutorialAssets/Shaders/") == 0
			|| CharSelectResource != null && CharSelectResource.Contains(resourceName))
		{
			wwwName = "CharacterSelection.resourceFile";
		}
		else if (input.IndexOf("UIAssets/") == 0)
		{
			// Split keeps at most three parts, so UIAssets/Hud/a/b.png gives Hud and the bundle
			// key Hud.resourceFile.
			string[] split = input.Split(new char[] { '/' }, 3);
			wwwName = split[1] + ".resourceFile";
			AssetBundle UIBundle = (AssetBundle)AssetLoader.m_LoadWWWClasses[wwwName];
			if (UIBundle != null)
			{
				// If the bundle holds the name only with an Assets/ prefix, resourceName is
				// rewritten to match; if neither form is found, both names stay as they are.
				if (UIBundle.Contains(resourceName))
				{
				}
				else if (UIBundle.Contains("Assets/" + resourceName))
				{
					resourceName = "Assets/" + resourceName;
				}
			}
			else
			{
				Logger.LogError("ERROR!! UIBundle is NULL!!");
			}
		}
		else if (input.IndexOf("wear/") == 0)
		{
			Logger.Log("Looking in Wear: " + CharSelectWear.Length);

			wwwName = "wear - ERROR";
			// The loop does not stop at a match, so the last wear bundle holding the name wins;
			// with none, the placeholder name is returned with true.
			for (int i = 0; i < CharSelectWear.Length; i++)
			{
				if (CharSelectWear[i] != null && CharSelectWear[i].Contains(resourceName))
				{
					wwwName = CharSelect_Wear_Strings[i];
				}
			}
		}
		else if (input.IndexOf("xdtdatas") == 0
			|| input.IndexOf("all_hnpc") == 0
			|| input.IndexOf("clientnpc") == 0
			|| input.IndexOf("worldname") == 0
			|| input.IndexOf("bullettable.asset") != -1
			|| input.IndexOf("male.bsd.asset") == 0)
		{
			wwwName = "TableData.resourceFile";
		}
		else if ((NumNano = CheckNanoBundles(resourceName)) != 0)
		{
			// CheckNanoBundles returns 0 for not found, and the 00# format gives at least three
			// digits, so index 7 maps to Nano_007.resourceFile.
			wwwName = string.Format("Nano_{0:00#}.resourceFile", NumNano);
		}
		else if (input.IndexOf("TutorialAssets/") == 0
			|| input.IndexOf("Tut Sound/") == 0
			|| TG_Resource != null && TG_Resource.Contains(resourceName))
		{
			wwwName = "TrainingGrounds.resourceFile";
		}
		else if (input.IndexOf("Texture") == 0
			|| input.IndexOf("texture") == 0
			|| input.IndexOf(".dds") != -1)
		{
			Logger.Log("Looking in Textures: " + CharTex.Length);
			wwwName = "Textures - ERROR";
			// Same last-match rule as the wear search, with Textures - ERROR left when no texture
			// bundle has the name.
			for (int i = 0; i < CharTex.Length; i++)
			{
				if (CharTex[i] != null && CharTex[i].Contains(resourceName))
				{
					wwwName = Character_Texture_Strings[i];
				}
			}
		}
		else if (input.IndexOf("Icons") == 0 || input.IndexOf("Help") == 0)
		{
			wwwName = "Icons.resourceFile";
		}
		else
		{
			// check the shared bundle
			string baseString = "Freearea_shared.resourceFile";
			// Fallback for unmatched paths: the free-area shared bundle first, then the map
			// bundles around the current cell.
			AssetBundle sharedAB = (AssetBundle)AssetLoader.m_LoadWWWClasses[baseString];
			if (sharedAB != null && sharedAB.Contains(resourceName))
			{
				Logger.Log("Using free zone shared file");
				wwwName = baseString;
			}

			else if(CheckSurroundingArea(resourceName,out wwwName))
			{
				Logger.Log("Loading from neighbour jalvelor "+wwwName);
			}
			
			else
			{
				wwwName = "invalid.resourceFile";
				Logger.Log("Not found!. invalid resourcefile");
				return false;
			}
		}
		// Every branch except the two not-found ones returns true, including those that leave a
		// placeholder or empty bundle name.
		return true;
	}

	public static int CheckNanoBundles(string ResourceName)
	{
		// The count is read once from the nano table in xdtdatas.asset and cached in NumNanos for
		// later calls.
		if (NumNanos == -1)
		{
			XdtTableScript XDT = (XdtTableScript)AssetLoader.Load("xdtdatas.asset",typeof(XdtTableScript));
			NumNanos = XDT.m_pNanoTable.m_pNanoData.Length;
		}
		// Index 0 is never checked, which keeps 0 free to mean not found; a table of length 5
		// probes Nano_001 to Nano_004.
		for (int i = 1; i < NumNanos; i++)
		{
			AssetBundle NanoAB = (AssetBundle)AssetLoader.m_LoadWWWClasses[string.Format("Nano_{0:00#}.resourceFile", i)];
			if (NanoAB != null && NanoAB.Contains(ResourceName))
			{
				return i;
			}
		}
		return 0;
	}
}
