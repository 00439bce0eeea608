/*
 * Holds the client's saved settings as five option groups: graphics, sound, display, text color
 * and social. Each group has a working instance and a backup instance, both created in the static
 * constructor. Every group follows the same cycle: Load reads PlayerPrefs through the typed
 * GetValue overloads, Apply pushes the values into the engine (or does nothing for the plain-data
 * groups), and Save writes them back through SetValue. The static Load ends by calling the static
 * Apply, which ends by calling Save, so a single Load also rewrites every key. Push and Pop copy
 * each working group into its backup and back, without applying or saving.
 */
using System;
using UnityEngine;


/// <summary>
/// Callers share the static instances below, so a change made through one reference is seen by
/// every reader of that field.
/// </summary>
public class cnOption
{
	/// <summary>
	/// Presets filled in by SetDetailLevel. Each individual setter switches to Custom when it
	/// changes a value, and SetDetailLevel leaves all fields untouched for Custom. The level is
	/// saved as its integer value, so reordering the members changes the meaning of values already
	/// saved.
	/// </summary>
	public enum DetailLevel
	{
		BestQuality,
		GoodQuality,
		Balanced,
		GoodPerformance,
		BestPerformance,
		Custom
	}
	/// <summary>
	/// PlayerOnly is 0 and AllCharacters is 1; the shadow getters compare against these numbers,
	/// and the value is saved as an int.
	/// </summary>
	public enum ShadowDetail
	{
		PlayerOnly,
		AllCharacters
	}
	/// <summary>
	/// Apply maps High to masterTextureLimit 0, Medium to 1, and any other value to 2.
	/// </summary>
	public enum TextureQuality
	{
		High,
		Medium,
		Low
	}
	/// <summary>
	/// Mixes user choices (screen size, window mode, visibility, particle level, toggles, shadow
	/// and texture choices) with distances that Apply derives from fVisibility. CopyFrom, Save and
	/// Load handle only the user choices, and every Apply overwrites the distances.
	/// </summary>
	public class cnGraphicOption
	{
		/// <summary>
		/// Default restores this size, because CopyFrom copies it from a freshly built instance
		/// that SetDetailLevel leaves untouched.
		/// </summary>
		public int iScreenWidth = 1024;

		public int iScreenHeight = 768;

		public cnOption.TextureQuality eTextureQuality;

		public bool bWindow = true;

		/// <summary>
		/// Set only by RegisterDesktopResolution and read by FindBestResolution; until
		/// registration, its width and height are 0.
		/// </summary>
		public Resolution desktopResolution;

		public cnOption.DetailLevel eDetailLevel = cnOption.DetailLevel.Balanced;

		/// <summary>
		/// Expected range is 0 to 1; it selects an entry in each five-step table below. Apply and
		/// Load clamp it, but SetVisibility does not.
		/// </summary>
		public float fVisibility = 0.5f;

		/// <summary>
		/// Index into particleCountLimits, so it must be 0 to 3; the presets use exactly that
		/// range.
		/// </summary>
		public int iParticleEffect = 2;

		/// <summary>
		/// Particle caps by density level, read by GetCurrentParticleLimit.
		/// </summary>
		public int[] particleCountLimits = new int[]
		{
			2000,
			4000,
			6000,
			8000
		};

		public bool bToonShading = true;

		public bool bGlow = true;

		public bool bFade = true;

		public bool bSoftVegetation = true;

		public bool bAnisotropicFiltering = true;

		public cnOption.ShadowDetail eShadowDetail = cnOption.ShadowDetail.AllCharacters;

		/// <summary>
		/// Each distance field below is overwritten by Apply. Their initial values equal the middle
		/// entry (index 2) of the matching table, which is what fVisibility 0.5 selects.
		/// </summary>
		public float cameraCull = 300f;

		public float terrainCull = 300f;

		public float defaultObjectCull = 175f;

		public float largeObjectCull = 300f;

		public float smallObjectCull = 130f;

		public float tinyObjectCull = 75f;

		public float playerCull = 125f;

		public float npcCull = 120f;

		public float nanoCull = 75f;

		public float detailObjectCull = 80f;

		public float basemapDistance = 150f;

		public float heightmapPixelError = 20f;

		/// <summary>
		/// Five steps from lowest to highest visibility; Apply reads index RoundToInt(fVisibility *
		/// (Length - 1)). Changing a table's length shifts which fVisibility values reach each
		/// entry.
		/// </summary>
		private float[] cameraCulls = new float[]
		{
			100f,
			200f,
			300f,
			450f,
			600f
		};

		private float[] terrainCulls = new float[]
		{
			100f,
			200f,
			300f,
			450f,
			600f
		};

		private float[] defaultObjectCulls = new float[]
		{
			50f,
			100f,
			175f,
			265f,
			350f
		};

		private float[] largeObjectCulls = new float[]
		{
			100f,
			200f,
			300f,
			450f,
			600f
		};

		private float[] smallObjectCulls = new float[]
		{
			35f,
			75f,
			130f,
			195f,
			260f
		};

		private float[] tinyObjectCulls = new float[]
		{
			20f,
			40f,
			75f,
			110f,
			150f
		};

		private float[] playerCulls = new float[]
		{
			30f,
			65f,
			125f,
			185f,
			250f
		};

		private float[] npcCulls = new float[]
		{
			30f,
			60f,
			120f,
			180f,
			240f
		};

		private float[] nanoCulls = new float[]
		{
			20f,
			40f,
			75f,
			110f,
			150f
		};

		/// <summary>
		/// The first entry is 0, so at visibility 0 the detail-object distance is 0.
		/// </summary>
		private float[] detailObjectCulls = new float[]
		{
			0f,
			40f,
			80f,
			120f,
			160f
		};

		private float[] baseMapDistances = new float[]
		{
			40f,
			75f,
			150f,
			225f,
			300f
		};

		/// <summary>
		/// This table runs in reverse, so higher visibility gives a smaller pixel error, from 40 at
		/// index 0 to 5 at index 4.
		/// </summary>
		private float[] heightMapPixelErrors = new float[]
		{
			40f,
			30f,
			20f,
			10f,
			5f
		};

		/// <summary>
		/// Apply looks up these names with Shader.Find, skips any name it doesn't find, and sets
		/// maximumLOD to 300 with toon shading on or 0 with it off.
		/// </summary>
		private static string[] toonShaders = new string[]
		{
			"SkinnedToonShading",
			"SkinnedToonShading_blendOneOne",
			"SkinnedToonShading_blendSrcalphaInvsrcalpha",
			"SkinnedToonShading_blendSrcalphaInvsrcalpha_cullOff",
			"SkinnedToonShading_blendSrcalphaInvsrcalphaTest",
			"SkinnedToonShading_blendSrcalphaInvsrcalphaTest_cullOff",
			"SkinnedToonShading_cullOff",
			"SkinnedToonShading_vertexColorAD",
			"SkinnedToonShadingWithOutline",
			"ToonShading",
			"ToonShading_blendOneOne",
			"ToonShading_blendSrcalphaInvsrcalpha",
			"ToonShading_blendSrcalphaInvsrcalphaTest"
		};

		/// <summary>
		/// Gated by bFade alone: maximumLOD is 300 when fading is on and 0 when it is off.
		/// </summary>
		private static string[] fadeShaders = new string[]
		{
			"normal_blendSrcalphaInvsrcalpha_fade_tiny",
			"normal_blendSrcalphaInvsrcalpha_cullOff_fade_tiny",
			"normal_blendSrcalphaInvsrcalpha_vertexColorAD_fade_tiny",
			"normal_blendSrcalphaInvsrcalpha_cullOff_vertexColorAD_fade_tiny",
			"normal_blendSrcalphaInvsrcalpha_fade_small",
			"normal_blendSrcalphaInvsrcalpha_cullOff_fade_small",
			"normal_blendSrcalphaInvsrcalpha_vertexColorAD_fade_small",
			"normal_blendSrcalphaInvsrcalpha_cullOff_vertexColorAD_fade_small",
			"normal_blendSrcalphaInvsrcalpha_fade_normal",
			"normal_blendSrcalphaInvsrcalpha_cullOff_fade_normal",
			"normal_blendSrcalphaInvsrcalpha_vertexColorAD_fade_normal",
			"normal_blendSrcalphaInvsrcalpha_cullOff_vertexColorAD_fade_normal",
			"normal_blendSrcalphaInvsrcalpha_fade_huge",
			"normal_blendSrcalphaInvsrcalpha_cullOff_fade_huge",
			"normal_blendSrcalphaInvsrcalpha_vertexColorAD_fade_huge",
			"normal_blendSrcalphaInvsrcalpha_cullOff_vertexColorAD_fade_huge"
		};

		/// <summary>
		/// Gated by both bSoftVegetation and bFade, which gives four possible LOD limits in Apply.
		/// </summary>
		private static string[] treeAndFadeShaders = new string[]
		{
			"normal_blendSrcalphaInvsrcalphaTest_fade_tiny",
			"normal_blendSrcalphaInvsrcalphaTest_cullOff_fade_tiny",
			"normal_blendSrcalphaInvsrcalphaTest_cullOff_vertexColorAD_fade_tiny",
			"normal_blendSrcalphaInvsrcalphaTest_fade_small",
			"normal_blendSrcalphaInvsrcalphaTest_cullOff_fade_small",
			"normal_blendSrcalphaInvsrcalphaTest_cullOff_vertexColorAD_fade_small",
			"normal_blendSrcalphaInvsrcalphaTest_fade_normal",
			"normal_blendSrcalphaInvsrcalphaTest_cullOff_fade_normal",
			"normal_blendSrcalphaInvsrcalphaTest_cullOff_vertexColorAD_fade_normal",
			"normal_blendSrcalphaInvsrcalphaTest_fade_huge",
			"normal_blendSrcalphaInvsrcalphaTest_cullOff_fade_huge",
			"normal_blendSrcalphaInvsrcalphaTest_cullOff_vertexColorAD_fade_huge"
		};

		/// <summary>
		/// Gated by bSoftVegetation alone: 300 when on, 0 when off.
		/// </summary>
		private static string[] treeShaders = new string[]
		{
			"normal_blendSrcalphaInvsrcalphaTest",
			"normal_blendSrcalphaInvsrcalphaTest_cullOff",
			"normal_blendSrcalphaInvsrcalphaTest_cullOff_fade",
			"normal_blendSrcalphaInvsrcalphaTest_cullOff_vertexColorAD",
			"normal_blendSrcalphaInvsrcalphaTest_cullOff_vertexColorAD_fade",
			"normal_blendSrcalphaInvsrcalphaTest_fade",
			"normal_blendSrcalphaInvsrcalphaTest_vertexColorAD"
		};

		/// <summary>
		/// PlayerOnly is the lowest member (0), so this is true for both defined values; only the
		/// shadows of other characters depend on the choice.
		/// </summary>
		public bool GetOwnPlayerShadow()
		{
			return this.eShadowDetail >= cnOption.ShadowDetail.PlayerOnly;
		}

		/// <summary>
		/// True only for AllCharacters, the same test as GetNpcShadows.
		/// </summary>
		public bool GetPlayerShadows()
		{
			return this.eShadowDetail == cnOption.ShadowDetail.AllCharacters;
		}

		public bool GetNpcShadows()
		{
			return this.eShadowDetail == cnOption.ShadowDetail.AllCharacters;
		}

		public bool GetToonShading()
		{
			return this.bToonShading;
		}

		public bool GetGlow()
		{
			return this.bGlow;
		}

		public bool GetFade()
		{
			return this.bFade;
		}

		public bool GetSoftVegetation()
		{
			return this.bSoftVegetation;
		}

		/// <summary>
		/// These getters return the values computed by the last Apply; before any Apply, they
		/// return the field initializers.
		/// </summary>
		public float GetDetailObjectCull()
		{
			return this.detailObjectCull;
		}

		public float GetBasemapDistance()
		{
			return this.basemapDistance;
		}

		public float GetHeightMapPixelError()
		{
			return this.heightmapPixelError;
		}

		public float GetCameraCull()
		{
			return this.cameraCull;
		}

		public float GetTerrainCull()
		{
			return this.terrainCull;
		}

		public float GetDefaultObjectCull()
		{
			return this.defaultObjectCull;
		}

		public float GetLargeObjectCull()
		{
			return this.largeObjectCull;
		}

		public float GetSmallObjectCull()
		{
			return this.smallObjectCull;
		}

		public float GetTinyObjectCull()
		{
			return this.tinyObjectCull;
		}

		public float GetPlayerCull()
		{
			return this.playerCull;
		}

		public float GetNpcCull()
		{
			return this.npcCull;
		}

		public float GetNanoCull()
		{
			return this.nanoCull;
		}

		/// <summary>
		/// For example, iParticleEffect 2 gives 6000. An index outside 0 to 3 throws
		/// IndexOutOfRangeException.
		/// </summary>
		public int GetCurrentParticleLimit()
		{
			return this.particleCountLimits[this.iParticleEffect];
		}

		/// <summary>
		/// Records Screen.currentResolution for later use by FindBestResolution, so it needs to run
		/// before that method relies on the desktop size.
		/// </summary>
		public void RegisterDesktopResolution()
		{
			this.desktopResolution = Screen.currentResolution;
			Logger.Log("Registered Desktop resolution " + this.desktopResolution.width + "x" + this.desktopResolution.height);
		}

		/// <summary>
		/// Builds a fresh instance, applies the preset chosen from the hardware to it, and copies
		/// its user fields (including 1024x768 windowed) into this one. It then applies them. It
		/// doesn't save; only the static Apply does.
		/// </summary>
		public void Default()
		{
			cnOption.cnGraphicOption cnGraphicOption = new cnOption.cnGraphicOption();
			cnGraphicOption.SetDetailLevel(cnGraphicOption.GetCurrentLevel());
			this.CopyFrom(cnGraphicOption);
			this.Apply();
		}

		/// <summary>
		/// Runs in this order: clamp, screen mode, distances, shader LODs, fog globals, quality
		/// settings, observer notice. The fog matrices read the distances, so they must follow the
		/// table lookups.
		/// </summary>
		public void Apply()
		{
			// Keeps the table index within 0 to 4. For example, 1.3 becomes 1 and reads index 4,
			// and -0.2 becomes 0 and reads index 0.
			if (this.fVisibility > 1f)
			{
				this.fVisibility = 1f;
			}
			else if (this.fVisibility < 0f)
			{
				this.fVisibility = 0f;
			}
			Console.WriteLine(string.Concat(new object[]
			{
				"Setting resolution ",
				this.iScreenWidth,
				" ",
				this.iScreenHeight,
				" to ",
				((!this.bWindow) ? "Fullscreen" : "Windowed")
			}));
			// Windowed mode always calls Screen.SetResolution. Fullscreen mode calls it only when
			// the size differs or the screen isn't already fullscreen, so a call that would change
			// nothing is skipped.
			if (this.bWindow)
			{
				Screen.SetResolution(this.iScreenWidth, this.iScreenHeight, false);
			}
			else
			{
				Resolution currentResolution = Screen.currentResolution;
				if (currentResolution.width != this.iScreenWidth || Screen.currentResolution.height != this.iScreenHeight || !Screen.fullScreen)
				{
					Screen.SetResolution(this.iScreenWidth, this.iScreenHeight, true);
				}
			}
			Console.WriteLine(string.Concat(new object[]
			{
				"After Setting resolution ",
				this.iScreenWidth,
				" ",
				this.iScreenHeight,
				" to ",
				((!this.bWindow) ? "Fullscreen" : "Windowed"),
				" ",
				Screen.fullScreen
			}));
			// The tables are read from a freshly built instance, so their values always come from
			// the field initializers. Trace: fVisibility 0.6 gives 2.4, rounded to 2, so
			// cameraCull is 300 and heightmapPixelError is 20; 0.75 gives 3, so cameraCull is 450.
			// Mathf.RoundToInt rounds halves to the even number, so 0.625 (2.5) gives 2.
			cnOption.cnGraphicOption cnGraphicOption = new cnOption.cnGraphicOption();
			this.cameraCull = cnGraphicOption.cameraCulls[Mathf.RoundToInt(this.fVisibility * (float)(this.cameraCulls.Length - 1))];
			this.terrainCull = cnGraphicOption.terrainCulls[Mathf.RoundToInt(this.fVisibility * (float)(this.terrainCulls.Length - 1))];
			this.defaultObjectCull = cnGraphicOption.defaultObjectCulls[Mathf.RoundToInt(this.fVisibility * (float)(this.defaultObjectCulls.Length - 1))];
			this.largeObjectCull = cnGraphicOption.largeObjectCulls[Mathf.RoundToInt(this.fVisibility * (float)(this.largeObjectCulls.Length - 1))];
			this.smallObjectCull = cnGraphicOption.smallObjectCulls[Mathf.RoundToInt(this.fVisibility * (float)(this.smallObjectCulls.Length - 1))];
			this.tinyObjectCull = cnGraphicOption.tinyObjectCulls[Mathf.RoundToInt(this.fVisibility * (float)(this.tinyObjectCulls.Length - 1))];
			this.playerCull = cnGraphicOption.playerCulls[Mathf.RoundToInt(this.fVisibility * (float)(this.playerCulls.Length - 1))];
			this.npcCull = cnGraphicOption.npcCulls[Mathf.RoundToInt(this.fVisibility * (float)(this.npcCulls.Length - 1))];
			this.nanoCull = cnGraphicOption.nanoCulls[Mathf.RoundToInt(this.fVisibility * (float)(this.nanoCulls.Length - 1))];
			this.detailObjectCull = cnGraphicOption.detailObjectCulls[Mathf.RoundToInt(this.fVisibility * (float)(this.detailObjectCulls.Length - 1))];
			this.basemapDistance = cnGraphicOption.baseMapDistances[Mathf.RoundToInt(this.fVisibility * (float)(this.baseMapDistances.Length - 1))];
			this.heightmapPixelError = cnGraphicOption.heightMapPixelErrors[Mathf.RoundToInt(this.fVisibility * (float)(this.heightMapPixelErrors.Length - 1))];
			// Shader.maximumLOD makes a shader skip subshaders whose LOD is above the limit, so 0
			// keeps only the cheapest ones and 300 allows the toon subshaders.
			string[] array = cnOption.cnGraphicOption.toonShaders;
			for (int i = 0; i < array.Length; i++)
			{
				string name = array[i];
				Shader shader = Shader.Find(name);
				if (shader)
				{
					shader.maximumLOD = ((!this.bToonShading) ? 0 : 300);
				}
			}
			string[] array2 = cnOption.cnGraphicOption.fadeShaders;
			for (int i = 0; i < array2.Length; i++)
			{
				string name2 = array2[i];
				Shader shader2 = Shader.Find(name2);
				if (shader2)
				{
					shader2.maximumLOD = ((!this.bFade) ? 0 : 300);
				}
			}
			// Matrix4x4's single index is column-major (row + 4 × column). Indices 0, 4, 8 and 12
			// clear row 0, indices 1, 5, 9 and 13 clear row 1, and rows 2 and 3 stay identity.
			// Index 8 (row 0, column 2) then holds -1/distance, so multiplying (x, y, z, 1) puts
			// -z/distance in the first component; with tinyObjectCull 75, a z of -75 gives 1.
			Matrix4x4 identity = Matrix4x4.identity;
			identity[0] = 0f;
			identity[4] = 0f;
			identity[8] = 0f;
			identity[12] = 0f;
			identity[1] = 0f;
			identity[5] = 0f;
			identity[9] = 0f;
			identity[13] = 0f;
			// The same matrix is reused and only index 8 changes, so each global gets its own
			// distance: tiny, small, default and large, in that order.
			identity[8] = -1f / this.tinyObjectCull;
			Shader.SetGlobalMatrix("_FogMatrixTiny", identity);
			identity[8] = -1f / this.smallObjectCull;
			Shader.SetGlobalMatrix("_FogMatrixSmall", identity);
			identity[8] = -1f / this.defaultObjectCull;
			Shader.SetGlobalMatrix("_FogMatrixNormal", identity);
			identity[8] = -1f / this.largeObjectCull;
			Shader.SetGlobalMatrix("_FogMatrixHuge", identity);
			// With soft vegetation on, the limit is 300 with fade and 100 without. With it off,
			// the limit is 200 with fade and 0 without.
			string[] array3 = cnOption.cnGraphicOption.treeAndFadeShaders;
			for (int i = 0; i < array3.Length; i++)
			{
				string name3 = array3[i];
				Shader shader3 = Shader.Find(name3);
				if (shader3)
				{
					if (this.bSoftVegetation)
					{
						shader3.maximumLOD = ((!this.bFade) ? 100 : 300);
					}
					else
					{
						shader3.maximumLOD = ((!this.bFade) ? 0 : 200);
					}
				}
			}
			string[] array4 = cnOption.cnGraphicOption.treeShaders;
			for (int i = 0; i < array4.Length; i++)
			{
				string name4 = array4[i];
				Shader shader4 = Shader.Find(name4);
				if (shader4)
				{
					shader4.maximumLOD = ((!this.bSoftVegetation) ? 0 : 300);
				}
			}
			// These are engine-wide settings rather than per-shader ones.
			QualitySettings.softVegetation = this.bSoftVegetation;
			QualitySettings.anisotropicFiltering = ((!this.bAnisotropicFiltering) ? AnisotropicFiltering.Disable : AnisotropicFiltering.Enable);
			// masterTextureLimit drops that many top mip levels, so 1 halves texture size and 2
			// quarters it. Any value other than High or Medium, including an out-of-range loaded
			// int, lands on 2.
			if (this.eTextureQuality == cnOption.TextureQuality.High)
			{
				QualitySettings.masterTextureLimit = 0;
			}
			else if (this.eTextureQuality == cnOption.TextureQuality.Medium)
			{
				QualitySettings.masterTextureLimit = 1;
			}
			else
			{
				QualitySettings.masterTextureLimit = 2;
			}
			// Runs last, so observers see the new distances, LODs and quality settings.
			OptionObserver.NotifySettingChange();
		}

		/// <summary>
		/// Acts only while windowed and only changes the recorded size; the screen changes when a
		/// caller later calls Screen.SetResolution.
		/// </summary>
		public void FindBestResolution()
		{
			if (this.bWindow)
			{
				// The float closest to 4:3.
				float num = 1.33333337f;
				float num2 = (float)this.desktopResolution.width / (float)this.desktopResolution.height;
				if (num2 > num)
				{
					Resolution[] resolutions = Screen.resolutions;
					// Takes the first entry, in Screen.resolutions order, that is wider than 4:3
					// with a width from 1001 to 1299. For example, with a 1920x1080 desktop (ratio
					// 1.78) and 1280x720 in the list, 1280x720 is chosen. If none matches, the
					// desktop size itself is used.
					for (int i = 0; i < resolutions.Length; i++)
					{
						Resolution resolution = resolutions[i];
						if ((float)resolution.width / (float)resolution.height > num && resolution.width > 1000 && resolution.width < 1300)
						{
							this.SetResolution(resolution, this.bWindow);
							return;
						}
					}
					this.SetResolution(this.desktopResolution, this.bWindow);
				}
				else
				{
					// Reached when the desktop is 4:3 or narrower. It is also reached before
					// RegisterDesktopResolution: then both sizes are 0, 0/0 is NaN, and the
					// comparison above is false.
					this.SetResolution(1024, 768, this.bWindow);
				}
			}
		}

		/// <summary>
		/// FindBestResolution runs before the flip, so it picks a size only when leaving windowed
		/// mode, for example 1280x720 on a 1920x1080 desktop that then goes fullscreen. Leaving
		/// fullscreen keeps the current size. Only the graphics keys are saved, and Apply isn't
		/// called, so distances and observers are untouched.
		/// </summary>
		public void ToggleFullScreen()
		{
			this.FindBestResolution();
			this.bWindow = !this.bWindow;
			Console.WriteLine(string.Concat(new object[]
			{
				"Setting resolution ",
				this.iScreenWidth,
				" ",
				this.iScreenHeight,
				" to ",
				((!this.bWindow) ? "Fullscreen" : "Windowed")
			}));
			// Same switching rule as Apply: in fullscreen, a call is made only when the size or
			// mode actually differs.
			if (this.bWindow)
			{
				Screen.SetResolution(this.iScreenWidth, this.iScreenHeight, false);
			}
			else
			{
				Resolution currentResolution = Screen.currentResolution;
				if (currentResolution.width != this.iScreenWidth || Screen.currentResolution.height != this.iScreenHeight || !Screen.fullScreen)
				{
					Screen.SetResolution(this.iScreenWidth, this.iScreenHeight, true);
				}
			}
			Console.WriteLine(string.Concat(new object[]
			{
				"After Setting resolution ",
				this.iScreenWidth,
				" ",
				this.iScreenHeight,
				" to ",
				((!this.bWindow) ? "Fullscreen" : "Windowed"),
				" ",
				Screen.fullScreen
			}));
			this.Save();
		}

		/// <summary>
		/// Only records the size and mode; nothing changes on screen until Apply or
		/// ToggleFullScreen calls Screen.SetResolution.
		/// </summary>
		public void SetResolution(Resolution r, bool windowed)
		{
			this.bWindow = windowed;
			this.iScreenWidth = r.width;
			this.iScreenHeight = r.height;
			Logger.Log(string.Concat(new string[]
			{
				"Set Resolution : ",
				this.iScreenWidth.ToString(),
				"x",
				this.iScreenHeight.ToString(),
				" ",
				this.bWindow.ToString()
			}));
		}

		/// <summary>
		/// Same as the Resolution overload, for an explicit width and height.
		/// </summary>
		public void SetResolution(int x, int y, bool windowed)
		{
			this.bWindow = windowed;
			this.iScreenWidth = x;
			this.iScreenHeight = y;
			Logger.Log(string.Concat(new string[]
			{
				"Set Resolution : ",
				this.iScreenWidth.ToString(),
				"x",
				this.iScreenHeight.ToString(),
				" ",
				this.bWindow.ToString()
			}));
		}

		/// <summary>
		/// Tests run in order and the first match wins; graphicsMemorySize and systemMemorySize are
		/// in megabytes. Examples: 1024 VRAM, 4096 RAM and 4 cores give BestQuality. 512 VRAM, 1024
		/// RAM and 2 cores give GoodQuality. 512 VRAM, 4096 RAM and 1 core give Balanced. 128 VRAM
		/// and 2 cores give Balanced. 256 VRAM and 1 core give GoodPerformance. Anything lower
		/// gives BestPerformance.
		/// </summary>
		public cnOption.DetailLevel GetCurrentLevel()
		{
			if (SystemInfo.graphicsMemorySize >= 512 && SystemInfo.systemMemorySize >= 2000 && SystemInfo.processorCount >= 2)
			{
				return cnOption.DetailLevel.BestQuality;
			}
			if (SystemInfo.graphicsMemorySize >= 512 && SystemInfo.processorCount >= 2)
			{
				return cnOption.DetailLevel.GoodQuality;
			}
			if (SystemInfo.graphicsMemorySize >= 512 && SystemInfo.systemMemorySize >= 2000)
			{
				return cnOption.DetailLevel.Balanced;
			}
			if (SystemInfo.processorCount >= 2)
			{
				return cnOption.DetailLevel.Balanced;
			}
			if (SystemInfo.graphicsMemorySize >= 256)
			{
				return cnOption.DetailLevel.GoodPerformance;
			}
			return cnOption.DetailLevel.BestPerformance;
		}

		/// <summary>
		/// Fills the preset fields without applying them and without touching screen size or window
		/// mode. The visibilities 1, 0.75, 0.5, 0.25 and 0 select table indices 4, 3, 2, 1 and 0.
		/// Custom, or any undefined value, changes only eDetailLevel.
		/// </summary>
		public void SetDetailLevel(cnOption.DetailLevel eValue)
		{
			this.eDetailLevel = eValue;
			if (this.eDetailLevel == cnOption.DetailLevel.BestQuality)
			{
				this.fVisibility = 1f;
				this.iParticleEffect = 3;
				this.bToonShading = true;
				this.bGlow = true;
				this.bAnisotropicFiltering = true;
				this.bFade = true;
				this.bSoftVegetation = true;
				this.eShadowDetail = cnOption.ShadowDetail.AllCharacters;
				this.eTextureQuality = cnOption.TextureQuality.High;
			}
			if (this.eDetailLevel == cnOption.DetailLevel.GoodQuality)
			{
				this.fVisibility = 0.75f;
				this.iParticleEffect = 3;
				this.bToonShading = true;
				this.bGlow = true;
				this.bAnisotropicFiltering = true;
				this.bFade = true;
				this.bSoftVegetation = true;
				this.eShadowDetail = cnOption.ShadowDetail.AllCharacters;
				this.eTextureQuality = cnOption.TextureQuality.High;
			}
			if (this.eDetailLevel == cnOption.DetailLevel.Balanced)
			{
				this.fVisibility = 0.5f;
				this.iParticleEffect = 2;
				this.bToonShading = true;
				this.bGlow = true;
				this.bAnisotropicFiltering = true;
				this.bFade = true;
				this.bSoftVegetation = false;
				this.eShadowDetail = cnOption.ShadowDetail.AllCharacters;
				this.eTextureQuality = cnOption.TextureQuality.High;
			}
			if (this.eDetailLevel == cnOption.DetailLevel.GoodPerformance)
			{
				this.fVisibility = 0.25f;
				this.iParticleEffect = 1;
				this.bToonShading = true;
				this.bGlow = true;
				this.bAnisotropicFiltering = false;
				this.bFade = false;
				this.bSoftVegetation = false;
				this.eShadowDetail = cnOption.ShadowDetail.PlayerOnly;
				this.eTextureQuality = cnOption.TextureQuality.Medium;
			}
			if (this.eDetailLevel == cnOption.DetailLevel.BestPerformance)
			{
				this.fVisibility = 0f;
				this.iParticleEffect = 0;
				this.bToonShading = false;
				this.bGlow = false;
				this.bAnisotropicFiltering = false;
				this.bFade = false;
				this.bSoftVegetation = false;
				this.eShadowDetail = cnOption.ShadowDetail.PlayerOnly;
				this.eTextureQuality = cnOption.TextureQuality.Low;
			}
		}

		/// <summary>
		/// Each setter switches to Custom only when the value differs, so re-setting a value a
		/// preset already chose keeps the preset name. None of them clamps or applies;
		/// SetVisibility(1.5) is stored as is and clamped by the next Apply.
		/// </summary>
		public void SetVisibility(float fValue)
		{
			if (fValue != this.fVisibility)
			{
				this.eDetailLevel = cnOption.DetailLevel.Custom;
			}
			this.fVisibility = fValue;
		}

		/// <summary>
		/// There is no range check here, yet GetCurrentParticleLimit needs a value from 0 to 3.
		/// </summary>
		public void SetParticleEffectDensity(int iValue)
		{
			if (iValue != this.iParticleEffect)
			{
				this.eDetailLevel = cnOption.DetailLevel.Custom;
			}
			this.iParticleEffect = iValue;
		}

		public void SetToonShading(bool bValue)
		{
			if (bValue != this.bToonShading)
			{
				this.eDetailLevel = cnOption.DetailLevel.Custom;
			}
			this.bToonShading = bValue;
		}

		public void SetGlow(bool bValue)
		{
			if (bValue != this.bGlow)
			{
				this.eDetailLevel = cnOption.DetailLevel.Custom;
			}
			this.bGlow = bValue;
		}

		public void SetAnisotropicFiltering(bool bValue)
		{
			if (bValue != this.bAnisotropicFiltering)
			{
				this.eDetailLevel = cnOption.DetailLevel.Custom;
			}
			this.bAnisotropicFiltering = bValue;
		}

		public void SetFade(bool bValue)
		{
			if (bValue != this.bFade)
			{
				this.eDetailLevel = cnOption.DetailLevel.Custom;
			}
			this.bFade = bValue;
		}

		public void SetSoftVegetation(bool bValue)
		{
			if (bValue != this.bSoftVegetation)
			{
				this.eDetailLevel = cnOption.DetailLevel.Custom;
			}
			this.bSoftVegetation = bValue;
		}

		public void SetShadowLevel(cnOption.ShadowDetail eValue)
		{
			if (eValue != this.eShadowDetail)
			{
				this.eDetailLevel = cnOption.DetailLevel.Custom;
			}
			this.eShadowDetail = eValue;
		}

		public void SetTextureQuality(cnOption.TextureQuality eValue)
		{
			if (eValue != this.eTextureQuality)
			{
				this.eDetailLevel = cnOption.DetailLevel.Custom;
			}
			this.eTextureQuality = eValue;
		}

		/// <summary>
		/// Copies only the user fields; desktopResolution and the derived distances stay as they
		/// were, so the target needs an Apply to bring its distances in line.
		/// </summary>
		public void CopyFrom(cnOption.cnGraphicOption option)
		{
			this.iScreenHeight = option.iScreenHeight;
			this.iScreenWidth = option.iScreenWidth;
			this.bWindow = option.bWindow;
			this.eDetailLevel = option.eDetailLevel;
			this.fVisibility = option.fVisibility;
			this.iParticleEffect = option.iParticleEffect;
			this.bToonShading = option.bToonShading;
			this.bGlow = option.bGlow;
			this.bAnisotropicFiltering = option.bAnisotropicFiltering;
			this.bFade = option.bFade;
			this.bSoftVegetation = option.bSoftVegetation;
			this.eShadowDetail = option.eShadowDetail;
			this.eTextureQuality = option.eTextureQuality;
		}

		/// <summary>
		/// Each field goes under its own key; enums are stored as ints and bools as the strings
		/// "true" or "false".
		/// </summary>
		public void Save()
		{
			cnOption.SetValue("Screen Width", this.iScreenWidth);
			cnOption.SetValue("Screen Height", this.iScreenHeight);
			cnOption.SetValue("Window", this.bWindow);
			cnOption.SetValue("Detail Level", this.eDetailLevel);
			cnOption.SetValue("Visibility", this.fVisibility);
			cnOption.SetValue("Particle Effect", this.iParticleEffect);
			cnOption.SetValue("Toon shading", this.bToonShading);
			cnOption.SetValue("Glow", this.bGlow);
			cnOption.SetValue("AnisotropicFiltering", this.bAnisotropicFiltering);
			cnOption.SetValue("Fade", this.bFade);
			cnOption.SetValue("Soft Vegetation", this.bSoftVegetation);
			cnOption.SetValue("Shadow Detail", this.eShadowDetail);
			cnOption.SetValue("Texture Quality", this.eTextureQuality);
		}

		/// <summary>
		/// Applies the hardware preset first, so any key missing from PlayerPrefs falls back to
		/// that preset's value; screen size and window mode fall back to the current fields. The
		/// saved detail level is read separately from the fields, so a saved Custom level keeps its
		/// saved fields. Only values above 1 are clamped here; negative values wait for Apply's
		/// clamp.
		/// </summary>
		public void Load()
		{
			this.SetDetailLevel(this.GetCurrentLevel());
			this.iScreenWidth = cnOption.GetValue("Screen Width", this.iScreenWidth);
			this.iScreenHeight = cnOption.GetValue("Screen Height", this.iScreenHeight);
			this.bWindow = cnOption.GetValue("Window", this.bWindow);
			this.eDetailLevel = cnOption.GetValue("Detail Level", this.eDetailLevel);
			this.fVisibility = cnOption.GetValue("Visibility", this.fVisibility);
			if (this.fVisibility > 1f)
			{
				this.fVisibility = 1f;
			}
			this.iParticleEffect = cnOption.GetValue("Particle Effect", this.iParticleEffect);
			this.bToonShading = cnOption.GetValue("Toon shading", this.bToonShading);
			this.bGlow = cnOption.GetValue("Glow", this.bGlow);
			this.bAnisotropicFiltering = cnOption.GetValue("AnisotropicFiltering", this.bAnisotropicFiltering);
			this.bFade = cnOption.GetValue("Fade", this.bFade);
			this.bSoftVegetation = cnOption.GetValue("Soft Vegetation", this.bSoftVegetation);
			this.eShadowDetail = cnOption.GetValue("Shadow Detail", this.eShadowDetail);
			this.eTextureQuality = cnOption.GetValue("Texture Quality", this.eTextureQuality);
		}
	}
	/// <summary>
	/// Each channel has an on flag and a level from 0 to 1; the getters return 0 for a channel that
	/// is off.
	/// </summary>
	public class cnSoundOption
	{
		public bool bMasterVolume = true;

		public float fMasterVolume = 0.5f;

		public bool bSFXVolume = true;

		public float fSFXVolume = 0.5f;

		public bool bVOVolume = true;

		public float fVOVolume = 0.65f;

		public bool bAmbientVolume = true;

		public float fAmbientVolume = 0.4f;

		public bool bMusicVolume = true;

		public float fMusicVolume = 0.15f;

		/// <summary>
		/// For example, with the flag off, 0 is returned even though the level stays 0.5 and is
		/// still saved.
		/// </summary>
		public float GetMasterVolume()
		{
			if (!this.bMasterVolume)
			{
				return 0f;
			}
			return this.fMasterVolume;
		}

		public float GetSFXVolume()
		{
			if (!this.bSFXVolume)
			{
				return 0f;
			}
			return this.fSFXVolume;
		}

		public float GetVOVolume()
		{
			if (!this.bVOVolume)
			{
				return 0f;
			}
			return this.fVOVolume;
		}

		public float GetAmbientVolume()
		{
			if (!this.bAmbientVolume)
			{
				return 0f;
			}
			return this.fAmbientVolume;
		}

		public float GetMusicVolume()
		{
			if (!this.bMusicVolume)
			{
				return 0f;
			}
			return this.fMusicVolume;
		}

		/// <summary>
		/// Restores the field initializers and applies them at once, without saving.
		/// </summary>
		public void Default()
		{
			cnOption.cnSoundOption option = new cnOption.cnSoundOption();
			this.CopyForm(option);
			this.Apply();
		}

		/// <summary>
		/// The master level goes to AudioListener.volume, which scales all audio; the other levels
		/// are set on the AudioSource of each tagged object. FindGameObjectsWithTag returns only
		/// active objects, so sounds created or activated later keep their own volume until the
		/// next Apply.
		/// </summary>
		public void Apply()
		{
			Logger.Log("Sound Setting Apply");
			AudioListener.volume = this.GetMasterVolume();
			GameObject[] array = GameObject.FindGameObjectsWithTag("SFXSound");
			GameObject[] array2 = array;
			for (int i = 0; i < array2.Length; i++)
			{
				GameObject gameObject = array2[i];
				if (gameObject.audio)
				{
					gameObject.audio.volume = this.GetSFXVolume();
				}
			}
			GameObject[] array3 = GameObject.FindGameObjectsWithTag("VoiceSound");
			GameObject[] array4 = array3;
			for (int i = 0; i < array4.Length; i++)
			{
				GameObject gameObject2 = array4[i];
				if (gameObject2.audio)
				{
					gameObject2.audio.volume = this.GetVOVolume();
				}
			}
			GameObject[] array5 = GameObject.FindGameObjectsWithTag("EnviroSound");
			GameObject[] array6 = array5;
			for (int i = 0; i < array6.Length; i++)
			{
				GameObject gameObject3 = array6[i];
				if (gameObject3.audio)
				{
					gameObject3.audio.volume = this.GetAmbientVolume();
				}
			}
			// One MusicController receives both the music and ambient levels; if none exists, both
			// calls are skipped.
			MusicController musicController = UnityEngine.Object.FindObjectOfType(typeof(MusicController)) as MusicController;
			if (musicController)
			{
				musicController.SetMusicVolume(this.GetMusicVolume());
			}
			if (musicController)
			{
				musicController.SetAmbientVolume(this.GetAmbientVolume());
			}
		}

		/// <summary>
		/// Copies all ten fields; Push and Pop use it for the backup copy.
		/// </summary>
		public void CopyForm(cnOption.cnSoundOption option)
		{
			this.bMasterVolume = option.bMasterVolume;
			this.fMasterVolume = option.fMasterVolume;
			this.bSFXVolume = option.bSFXVolume;
			this.fSFXVolume = option.fSFXVolume;
			this.bVOVolume = option.bVOVolume;
			this.fVOVolume = option.fVOVolume;
			this.bAmbientVolume = option.bAmbientVolume;
			this.fAmbientVolume = option.fAmbientVolume;
			this.bMusicVolume = option.bMusicVolume;
			this.fMusicVolume = option.fMusicVolume;
		}

		public void Save()
		{
			cnOption.SetValue("Master Volume Flag", this.bMasterVolume);
			cnOption.SetValue("Master Volume", this.fMasterVolume);
			cnOption.SetValue("SFX Volume Flag", this.bSFXVolume);
			cnOption.SetValue("SFX Volume", this.fSFXVolume);
			cnOption.SetValue("Voice Volume Flag", this.bVOVolume);
			cnOption.SetValue("Voice Volume", this.fVOVolume);
			cnOption.SetValue("Ambient Volume Flag", this.bAmbientVolume);
			cnOption.SetValue("Ambient Volume", this.fAmbientVolume);
			cnOption.SetValue("Music Volume Flag", this.bMusicVolume);
			cnOption.SetValue("Music Volume", this.fMusicVolume);
		}

		/// <summary>
		/// Each current field value is the fallback for a missing key; the levels are not
		/// range-checked.
		/// </summary>
		public void Load()
		{
			this.bMasterVolume = cnOption.GetValue("Master Volume Flag", this.bMasterVolume);
			this.fMasterVolume = cnOption.GetValue("Master Volume", this.fMasterVolume);
			this.bSFXVolume = cnOption.GetValue("SFX Volume Flag", this.bSFXVolume);
			this.fSFXVolume = cnOption.GetValue("SFX Volume", this.fSFXVolume);
			this.bVOVolume = cnOption.GetValue("Voice Volume Flag", this.bVOVolume);
			this.fVOVolume = cnOption.GetValue("Voice Volume", this.fVOVolume);
			this.bAmbientVolume = cnOption.GetValue("Ambient Volume Flag", this.bAmbientVolume);
			this.fAmbientVolume = cnOption.GetValue("Ambient Volume", this.fAmbientVolume);
			this.bMusicVolume = cnOption.GetValue("Music Volume Flag", this.bMusicVolume);
			this.fMusicVolume = cnOption.GetValue("Music Volume", this.fMusicVolume);
		}
	}
	/// <summary>
	/// Plain data: Apply has no body, so these flags take effect only where other code reads them.
	/// </summary>
	public class cnDisplayOption
	{
		/// <summary>
		/// This flag, bNpcName and bFloatNumber start false and are turned on by Default and Load
		/// when localized.DisplayOpt is eDisplayNameOption.eView.
		/// </summary>
		public bool bMyName;

		public bool bOtherName;

		public bool bGroupName;

		public bool bNpcName;

		public bool bMonsterName;

		public bool bFloatNumber;

		public bool bBaloonChat = true;

		public bool bCurrentObjective = true;

		public bool bGuideEmail = true;

		public bool bWayPoint = true;

		public bool bGameHint = true;

		public bool bNewControls = true;

		public bool bEventMessage1 = true;

		public bool bEventMessage2;

		/// <summary>
		/// The eView check is done on the fresh instance before copying, so the three name flags
		/// can differ from the field initializers.
		/// </summary>
		public void Default()
		{
			cnOption.cnDisplayOption option = new cnOption.cnDisplayOption();
			if (localized.DisplayOpt == eDisplayNameOption.eView)
			{
				option.bMyName = true;
				option.bNpcName = true;
				option.bFloatNumber = true;
			}
			this.CopyFrom(option);
			this.Apply();
		}

		public void Apply()
		{
		}

		public void CopyFrom(cnOption.cnDisplayOption option)
		{
			this.bMyName = option.bMyName;
			this.bOtherName = option.bOtherName;
			this.bGroupName = option.bGroupName;
			this.bNpcName = option.bNpcName;
			this.bMonsterName = option.bMonsterName;
			this.bFloatNumber = option.bFloatNumber;
			this.bBaloonChat = option.bBaloonChat;
			this.bCurrentObjective = option.bCurrentObjective;
			this.bGuideEmail = option.bGuideEmail;
			this.bWayPoint = option.bWayPoint;
			this.bGameHint = option.bGameHint;
			this.bNewControls = option.bNewControls;
			this.bEventMessage1 = option.bEventMessage1;
			this.bEventMessage2 = option.bEventMessage2;
		}

		public void Save()
		{
			cnOption.SetValue("Floating My Name", this.bMyName);
			cnOption.SetValue("Floating User Name", this.bOtherName);
			cnOption.SetValue("Floating Group Name", this.bGroupName);
			cnOption.SetValue("Floating Npc Name", this.bNpcName);
			cnOption.SetValue("Floating Monster Name", this.bMonsterName);
			cnOption.SetValue("Floating Number", this.bFloatNumber);
			cnOption.SetValue("Baloon Chat", this.bBaloonChat);
			cnOption.SetValue("Current Objective", this.bCurrentObjective);
			cnOption.SetValue("Guide Email", this.bGuideEmail);
			cnOption.SetValue("Game WayPoint", this.bWayPoint);
			cnOption.SetValue("Game Hint", this.bGameHint);
			cnOption.SetValue("New Controls", this.bNewControls);
			cnOption.SetValue("Event msg1", this.bEventMessage1);
			cnOption.SetValue("Event msg2", this.bEventMessage2);
		}

		/// <summary>
		/// Setting the three flags first makes true their fallback when a key is missing; a stored
		/// "false" still wins.
		/// </summary>
		public void Load()
		{
			if (localized.DisplayOpt == eDisplayNameOption.eView)
			{
				this.bMyName = true;
				this.bNpcName = true;
				this.bFloatNumber = true;
			}
			this.bMyName = cnOption.GetValue("Floating My Name", this.bMyName);
			this.bOtherName = cnOption.GetValue("Floating User Name", this.bOtherName);
			this.bGroupName = cnOption.GetValue("Floating Group Name", this.bGroupName);
			this.bNpcName = cnOption.GetValue("Floating Npc Name", this.bNpcName);
			this.bMonsterName = cnOption.GetValue("Floating Monster Name", this.bMonsterName);
			this.bFloatNumber = cnOption.GetValue("Floating Number", this.bFloatNumber);
			this.bBaloonChat = cnOption.GetValue("Baloon Chat", this.bBaloonChat);
			this.bCurrentObjective = cnOption.GetValue("Current Objective", this.bCurrentObjective);
			this.bGuideEmail = cnOption.GetValue("Guide Email", this.bGuideEmail);
			this.bWayPoint = cnOption.GetValue("Game WayPoint", this.bWayPoint);
			this.bGameHint = cnOption.GetValue("Game Hint", this.bGameHint);
			this.bNewControls = cnOption.GetValue("New Controls", this.bNewControls);
			this.bEventMessage1 = cnOption.GetValue("Event msg1", this.bEventMessage1);
			this.bEventMessage2 = cnOption.GetValue("Event msg2", this.bEventMessage2);
		}
	}
	/// <summary>
	/// Three integer values saved under their own keys; Apply has no body.
	/// </summary>
	public class cnTextColorOption
	{
		public int iGeneral = 1;

		public int iBuddy = 2;

		public int iGroup = 3;

		public void Default()
		{
			cnOption.cnTextColorOption option = new cnOption.cnTextColorOption();
			this.CopyFrom(option);
			this.Apply();
		}

		public void Apply()
		{
		}

		public void CopyFrom(cnOption.cnTextColorOption option)
		{
			this.iGeneral = option.iGeneral;
			this.iBuddy = option.iBuddy;
			this.iGroup = option.iGroup;
		}

		public void Save()
		{
			cnOption.SetValue("General Text Color", this.iGeneral);
			cnOption.SetValue("Buddy Text Color", this.iBuddy);
			cnOption.SetValue("Group Text Color", this.iGroup);
		}

		public void Load()
		{
			this.iGeneral = cnOption.GetValue("General Text Color", this.iGeneral);
			this.iBuddy = cnOption.GetValue("Buddy Text Color", this.iBuddy);
			this.iGroup = cnOption.GetValue("Group Text Color", this.iGroup);
		}
	}
	/// <summary>
	/// Three flags saved under their own keys; Apply has no body.
	/// </summary>
	public class cnSocialOption
	{
		public bool bGroup = true;

		public bool bBuddy = true;

		public bool bTrade = true;

		public void Default()
		{
			cnOption.cnSocialOption option = new cnOption.cnSocialOption();
			this.CopyFrom(option);
			this.Apply();
		}

		public void Apply()
		{
		}

		public void CopyFrom(cnOption.cnSocialOption option)
		{
			this.bGroup = option.bGroup;
			this.bBuddy = option.bBuddy;
			this.bTrade = option.bTrade;
		}

		public void Save()
		{
			cnOption.SetValue("Allow Group", this.bGroup);
			cnOption.SetValue("Allow Buddy", this.bBuddy);
			cnOption.SetValue("Allow Trade", this.bTrade);
		}

		public void Load()
		{
			this.bGroup = cnOption.GetValue("Allow Group", this.bGroup);
			this.bBuddy = cnOption.GetValue("Allow Buddy", this.bBuddy);
			this.bTrade = cnOption.GetValue("Allow Trade", this.bTrade);
		}
	}
	/// <summary>
	/// 24 colors, filled in the static constructor.
	/// </summary>
	public static Color[] arrayColor;

	/// <summary>
	/// Working instances read and written by Load, Apply and Save.
	/// </summary>
	public static cnOption.cnGraphicOption graphicOption;

	public static cnOption.cnSoundOption soundOption;

	public static cnOption.cnDisplayOption displayOption;

	public static cnOption.cnTextColorOption textOption;

	public static cnOption.cnSocialOption socialOption;

	/// <summary>
	/// Backups filled by Push and copied back by Pop.
	/// </summary>
	public static cnOption.cnGraphicOption Backup_graphicOption;

	public static cnOption.cnSoundOption Backup_soundOption;

	public static cnOption.cnDisplayOption Backup_displayOption;

	public static cnOption.cnTextColorOption Backup_textOption;

	public static cnOption.cnSocialOption Backup_socialOption;

	/// <summary>
	/// The int, float and enum overloads all store numbers, and each enum is cast to its int value.
	/// </summary>
	public static void SetValue(string key, int iFlag)
	{
		PlayerPrefs.SetInt(key, iFlag);
	}

	public static void SetValue(string key, float fFlag)
	{
		PlayerPrefs.SetFloat(key, fFlag);
	}

	public static void SetValue(string key, cnOption.DetailLevel eValue)
	{
		PlayerPrefs.SetInt(key, (int)eValue);
	}

	public static void SetValue(string key, cnOption.ShadowDetail eValue)
	{
		PlayerPrefs.SetInt(key, (int)eValue);
	}

	public static void SetValue(string key, cnOption.TextureQuality eValue)
	{
		PlayerPrefs.SetInt(key, (int)eValue);
	}

	/// <summary>
	/// Booleans are stored as the strings "true" or "false", not as ints, so they must be read back
	/// with the bool GetValue overload.
	/// </summary>
	public static void SetValue(string key, bool bFlag)
	{
		if (bFlag)
		{
			PlayerPrefs.SetString(key, "true");
		}
		else
		{
			PlayerPrefs.SetString(key, "false");
		}
	}

	public static void SetValue(string key, string value)
	{
		PlayerPrefs.SetString(key, value);
	}

	public static int GetValue(string key, int iFlag)
	{
		return PlayerPrefs.GetInt(key, iFlag);
	}

	public static float GetValue(string key, float fFlag)
	{
		return PlayerPrefs.GetFloat(key, fFlag);
	}

	/// <summary>
	/// Enum.ToObject doesn't check the value. For example, a stored 5 yields an unnamed
	/// TextureQuality that Apply treats like Low, giving a limit of 2.
	/// </summary>
	public static cnOption.TextureQuality GetValue(string key, cnOption.TextureQuality eValue)
	{
		int value = PlayerPrefs.GetInt(key, (int)eValue);
		return (cnOption.TextureQuality)Enum.ToObject(typeof(cnOption.TextureQuality), value);
	}

	public static cnOption.DetailLevel GetValue(string key, cnOption.DetailLevel eValue)
	{
		int value = PlayerPrefs.GetInt(key, (int)eValue);
		return (cnOption.DetailLevel)Enum.ToObject(typeof(cnOption.DetailLevel), value);
	}

	public static cnOption.ShadowDetail GetValue(string key, cnOption.ShadowDetail eValue)
	{
		int value = PlayerPrefs.GetInt(key, (int)eValue);
		return (cnOption.ShadowDetail)Enum.ToObject(typeof(cnOption.ShadowDetail), value);
	}

	/// <summary>
	/// The default is turned into the same string form; any stored string other than exactly
	/// "true", such as "True", reads as false.
	/// </summary>
	public static bool GetValue(string key, bool bFlag)
	{
		string text = "false";
		if (bFlag)
		{
			text = "true";
		}
		string value = PlayerPrefs.GetString(key, text);
		return value.Equals("true");
	}

	public static string GetValue(string key, string str)
	{
		return PlayerPrefs.GetString(key, str);
	}

	/// <summary>
	/// The graphics copy skips the derived distances and desktopResolution, as CopyFrom does.
	/// </summary>
	public static void Push()
	{
		cnOption.Backup_displayOption.CopyFrom(cnOption.displayOption);
		cnOption.Backup_graphicOption.CopyFrom(cnOption.graphicOption);
		cnOption.Backup_socialOption.CopyFrom(cnOption.socialOption);
		cnOption.Backup_soundOption.CopyForm(cnOption.soundOption);
		cnOption.Backup_textOption.CopyFrom(cnOption.textOption);
	}

	/// <summary>
	/// Restores the working groups but neither applies nor saves them; call Apply to bring the
	/// engine and PlayerPrefs in line.
	/// </summary>
	public static void Pop()
	{
		cnOption.displayOption.CopyFrom(cnOption.Backup_displayOption);
		cnOption.graphicOption.CopyFrom(cnOption.Backup_graphicOption);
		cnOption.socialOption.CopyFrom(cnOption.Backup_socialOption);
		cnOption.soundOption.CopyForm(cnOption.Backup_soundOption);
		cnOption.textOption.CopyFrom(cnOption.Backup_textOption);
	}

	/// <summary>
	/// Each group writes only its own keys, in the order display, graphics, social, sound, text.
	/// </summary>
	public static void Save()
	{
		cnOption.displayOption.Save();
		cnOption.graphicOption.Save();
		cnOption.socialOption.Save();
		cnOption.soundOption.Save();
		cnOption.textOption.Save();
	}

	/// <summary>
	/// Apply ends in Save, so every loaded value is written back, including clamped visibility and
	/// fallbacks for missing keys.
	/// </summary>
	public static void Load()
	{
		cnOption.displayOption.Load();
		cnOption.graphicOption.Load();
		cnOption.socialOption.Load();
		cnOption.soundOption.Load();
		cnOption.textOption.Load();
		cnOption.Apply();
	}

	/// <summary>
	/// Applies each group, then saves all of them.
	/// </summary>
	public static void Apply()
	{
		cnOption.displayOption.Apply();
		cnOption.graphicOption.Apply();
		cnOption.socialOption.Apply();
		cnOption.soundOption.Apply();
		cnOption.textOption.Apply();
		cnOption.Save();
	}

	/// <summary>
	/// Builds the palette, then the working and backup instances with their field initializer
	/// values; PlayerPrefs isn't read until Load is called.
	/// </summary>
	static cnOption()
	{
		Color[] array = new Color[24];
		Color color = new Color(1f, 0f, 0f);
		array[0] = color;
		Color color2 = new Color(1f, 0.6f, 0f);
		array[1] = color2;
		Color color3 = new Color(0.5f, 0.66f, 0f);
		array[2] = color3;
		Color color4 = new Color(0f, 0.39f, 0f);
		array[3] = color4;
		Color color5 = new Color(0f, 0.47f, 0.47f);
		array[4] = color5;
		Color color6 = new Color(0.5f, 0f, 0.5f);
		array[5] = color6;
		Color color7 = new Color(1f, 1f, 0f);
		array[6] = color7;
		Color color8 = new Color(0f, 0f, 0f);
		array[7] = color8;
		Color color9 = new Color(1f, 0f, 1f);
		array[8] = color9;
		Color color10 = new Color(1f, 0.78f, 0f);
		array[9] = color10;
		Color color11 = new Color(1f, 1f, 0f);
		array[10] = color11;
		Color color12 = new Color(0f, 1f, 0f);
		array[11] = color12;
		Color color13 = new Color(0f, 1f, 1f);
		array[12] = color13;
		Color color14 = new Color(0f, 0.7f, 1f);
		array[13] = color14;
		Color color15 = new Color(0.56f, 0.12f, 0.35f);
		array[14] = color15;
		Color color16 = new Color(0.39f, 0.39f, 0.39f);
		array[15] = color16;
		Color color17 = new Color(1f, 0.6f, 0.8f);
		array[16] = color17;
		Color color18 = new Color(1f, 0.8f, 0.6f);
		array[17] = color18;
		Color color19 = new Color(1f, 1f, 0.6f);
		array[18] = color19;
		Color color20 = new Color(0.8f, 1f, 0.8f);
		array[19] = color20;
		Color color21 = new Color(0.8f, 1f, 1f);
		array[20] = color21;
		Color color22 = new Color(0.6f, 0.8f, 1f);
		array[21] = color22;
		Color color23 = new Color(0.8f, 0.6f, 1f);
		array[22] = color23;
		Color color24 = new Color(1f, 1f, 1f);
		array[23] = color24;
		cnOption.arrayColor = array;
		cnOption.graphicOption = new cnOption.cnGraphicOption();
		cnOption.soundOption = new cnOption.cnSoundOption();
		cnOption.displayOption = new cnOption.cnDisplayOption();
		cnOption.textOption = new cnOption.cnTextColorOption();
		cnOption.socialOption = new cnOption.cnSocialOption();
		cnOption.Backup_graphicOption = new cnOption.cnGraphicOption();
		cnOption.Backup_soundOption = new cnOption.cnSoundOption();
		cnOption.Backup_displayOption = new cnOption.cnDisplayOption();
		cnOption.Backup_textOption = new cnOption.cnTextColorOption();
		cnOption.Backup_socialOption = new cnOption.cnSocialOption();
	}

	/// <summary>
	/// Forwards to the working graphics instance.
	/// </summary>
	public static void RegisterDesktopResolution()
	{
		cnOption.graphicOption.RegisterDesktopResolution();
	}

	/// <summary>
	/// Forwards to ToggleFullScreen, which saves only the graphics keys.
	/// </summary>
	public static void ToggleScreen()
	{
		cnOption.graphicOption.ToggleFullScreen();
	}
}
