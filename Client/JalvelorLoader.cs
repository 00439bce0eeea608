/*
 * Keeps a 16 by 16 grid of 512-unit tiles as a static flat array and, as a position moves,
 * additively loads the scene of the nearest unloaded tile near it and destroys tiles that have
 * moved out of range, starting at most one load or unload per call. Update runs a three-state
 * readiness flag: 0 while preloading around m_PreloadPosition, 2 while waiting for pending unload
 * work, and 1 while following the Player-tagged object. The static ms_IsLoading flag and the
 * m_IsUnloading counter act as a shared busy gate: while either is set, no new load or unload
 * starts. After each tile loads, its environment sounds are created under its root object and the
 * terrains around it are linked. Per-tile fog, sky and light colors are blended bilinearly for any
 * position. Awake must run before any static member is used, because it creates m_Dongs and
 * ms_Singleton.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

/// <summary>
/// This class decides what dongs to load depending on the players location.
/// the current unloaded position is "preloaded", and when done the game will 
/// start. Then the closer dongs are loaded.
/// terrain's method setNeighbors is set so that seamless LOD transitions can
/// be used for terrain.
/// Each terrain consist of 512x512 meters, and the "preloaded" area is 3x3 terrain.
/// First the current terrain is loaded and then the closer surounding, prioritizing
/// for the area to preload so that it's loaded before.
/// </summary>
public class JalvelorLoader : MonoBehaviour
{
    /// <summary>
    /// A tile that is not loaded is loaded when the squared distance from the position to its
    /// square is below 280 squared, and a loaded tile is unloaded only beyond 340. The 60-unit gap
    /// stops a tile from flipping: at 300 units away, an unloaded tile stays unloaded and a loaded
    /// one stays loaded.
    /// </summary>
    const float m_LoadDistance = 280.0f;
    const float m_UnloadDistance = 340.0f;
    /// <summary>
    /// Tile size in world units. A coordinate divided by it and floored gives the tile index, so x
    /// = 1300 falls in column 2.
    /// </summary>
    const float m_GridSize = 512.0f;

    /// <summary>
    /// 16 by 16 gives the 256 entries that Awake allocates.
    /// </summary>
    const int m_JalvelorCountX = 16;
    const int m_JalvelorCountY = 16;

    /// <summary>
    /// State kept for one tile, stored at index x + 16 * y in m_Dongs.
    /// </summary>
    public class Jalvelor
    {
        /// <summary>
        /// LoadPosition overwrites this from the manifest for the current zone type. Tiles where it
        /// is false are never loaded and are skipped in the readiness and neighbour-bundle checks.
        /// </summary>
        public bool m_IsLoadable = true;
        /// <summary>
        /// Set by the preload coroutines once the scene is loaded and cleared by UnloadJalvelor.
        /// GetLoadedTerrain, the unload scans and the readiness check all depend on it.
        /// </summary>
        public bool m_Loaded;
        /// <summary>
        /// Found by object name after the load. It stays null when no such object exists and is
        /// reset to null on unload.
        /// </summary>
        public Terrain m_Terrain;
        public string m_JalvelorName = "";

        /// <summary>
        /// Blended with the other tiles' values in GetPositionColor, then clamped to 0..1.
        /// </summary>
        public float m_FogDepth;

        public Color m_Fog;
        public Color m_Sky;
        public Color m_Light;

        /// <summary>
        /// Only tiles with this flag set contribute samples to GetPositionColor.
        /// </summary>
        public bool m_DidSetupColors;
    }


    /*------------------------------------------------------------------------------
    SetJalvelorColors(Public Function, Argument sequence)
    ------------------------------------------------------------------------------*/
    public static float GridSize
    {
        get { return m_GridSize; }
    }
    public static int JalvelorCountX
    {
        get { return m_JalvelorCountX; }
    }
    public static int JalvelorCountY
    {
        get { return m_JalvelorCountY; }
    }

    /// <summary>
    /// Calls with indices outside the grid are ignored. For example, (3, 2) writes entry 3 + 16 * 2
    /// = 35 and marks it as having colors.
    /// </summary>
    public static void SetJalvelorColors(int x, int y, Color fogIn, Color skyIn, Color lightIn, float fogDepthIn)
    {
        if (x < 0 || y < 0 || x >= m_JalvelorCountX || y >= m_JalvelorCountY)
        {
            return;
        }

        Jalvelor jalvelor = m_Dongs[x + m_JalvelorCountX * y];
        jalvelor.m_Fog = fogIn;
        jalvelor.m_Sky = skyIn;
        jalvelor.m_Light = lightIn;
        jalvelor.m_FogDepth = fogDepthIn;
        jalvelor.m_DidSetupColors = true;
    }
    /*------------------------------------------------------------------------------
    GabageCollect(Public Function, Argument sequence)
    ------------------------------------------------------------------------------*/
    public static void GabageCollect()
    {
        // Goes through the singleton because coroutines need a MonoBehaviour instance.
        // PerformGarbageCollect2 does nothing while any unload is pending, and unlike
        // PerformGarbageCollect it neither holds the unload counter nor resets the unloaded-tile
        // count.
        ms_Singleton.StartCoroutine(ms_Singleton.PerformGarbageCollect2());
    }

    /*------------------------------------------------------------------------------
    HasJalvelorColors(Function, Argument sequence)
    ------------------------------------------------------------------------------*/
    static bool HasJalvelorColors(int x, int y)
    {
        // Makes it safe for GetPositionColor to probe neighbours at -1 or 16. Those report no
        // colors instead of indexing outside the array.
        if (x < 0 || y < 0 || x >= m_JalvelorCountX || y >= m_JalvelorCountY)
            return false;

        return (m_Dongs[x + m_JalvelorCountX * y].m_DidSetupColors);
    }

    /*------------------------------------------------------------------------------
    GetPositionColor(Public Function, Argument sequence)
    Calculates fog and sky colors for a specified position
    ------------------------------------------------------------------------------*/
    public static void GetPositionColor(Vector3 pos, out Color fogOut, out Color skyOut, out Color lightOut, out float fogDepthOut)
    {
        // Calculate pixel blendig values in Jalvelor space
        float posAbsX = (pos.x / m_GridSize) - 0.5f;
        float posAbsZ = (pos.z / m_GridSize) - 0.5f;
        // Subtracting 0.5 puts tile centers on whole numbers, so positionX is the tile whose
        // center lies at or before the position. For x = 1300: 1300 / 512 = 2.539, minus 0.5 gives
        // 2.039, so positionX = 2 and positionX2 = 3.
        int positionX = (int)Mathf.Floor(posAbsX);
        int positionX2 = positionX + 1;
        int positionZ = (int)Mathf.Floor(posAbsZ);
        int positionZ2 = positionZ + 1;
        // The fraction between two centers is remapped by (f - 0.25) * 2 and clamped. In the first
        // quarter only the lower tile counts, in the last quarter only the upper tile, and in
        // between the blend is linear. Example: f = 0.039 gives 0 (all tile 2), f = 0.5 gives 0.5,
        // and f = 0.75 gives 1.
        float positionXFract = Mathf.Clamp01((posAbsX - positionX - 0.25f) * 2.0f);
        float positionZFract = Mathf.Clamp01((posAbsZ - positionZ - 0.25f) * 2.0f);

        // The outputs start at zero because the weighted samples are added into them.
        fogDepthOut = 0.0f;
        fogOut = Color.black;
        skyOut = Color.black;
        lightOut = Color.black;

        // Sample the four surrounding dongs
        float sampleCount = 0.0f;

        // The four corners use bilinear weights that add up to 1 when all four tiles have colors.
        // A corner whose tile lacks colors is skipped, and its weight is left out of sampleCount.
        if (HasJalvelorColors(positionX, positionZ))
        {
            float sampleWeight = (1.0f - positionXFract) * (1.0f - positionZFract);
            Jalvelor d = m_Dongs[positionX + m_JalvelorCountX * positionZ];

            fogOut += sampleWeight * d.m_Fog;
            skyOut += sampleWeight * d.m_Sky;
            lightOut += sampleWeight * d.m_Light;
            fogDepthOut += sampleWeight * d.m_FogDepth;
            sampleCount += sampleWeight;
        }
        if (HasJalvelorColors(positionX2, positionZ))
        {
            float sampleWeight = positionXFract * (1.0f - positionZFract);
            Jalvelor d = m_Dongs[positionX2 + m_JalvelorCountX * positionZ];

            fogOut += sampleWeight * d.m_Fog;
            skyOut += sampleWeight * d.m_Sky;
            lightOut += sampleWeight * d.m_Light;
            fogDepthOut += sampleWeight * d.m_FogDepth;
            sampleCount += sampleWeight;
        }
        if (HasJalvelorColors(positionX, positionZ2))
        {
            float sampleWeight = (1.0f - positionXFract) * positionZFract;
            Jalvelor d = m_Dongs[positionX + m_JalvelorCountX * positionZ2];

            fogOut += sampleWeight * d.m_Fog;
            skyOut += sampleWeight * d.m_Sky;
            lightOut += sampleWeight * d.m_Light;
            fogDepthOut += sampleWeight * d.m_FogDepth;
            sampleCount += sampleWeight;
        }
        if (HasJalvelorColors(positionX2, positionZ2))
        {
            float sampleWeight = positionXFract * positionZFract;
            Jalvelor d = m_Dongs[positionX2 + m_JalvelorCountX * positionZ2];

            fogOut += sampleWeight * d.m_Fog;
            skyOut += sampleWeight * d.m_Sky;
            lightOut += sampleWeight * d.m_Light;
            fogDepthOut += sampleWeight * d.m_FogDepth;
            sampleCount += sampleWeight;
        }

        // Normalise the samples
        if (sampleCount > 0.0f)
        {
            // Dividing by the sum of the weights actually used rescales the result, so missing
            // tiles do not darken it. If only one corner with weight 0.25 is present, everything
            // is multiplied by 4 and that tile's colors come back unchanged.
            fogOut *= (1.0f / sampleCount);
            skyOut *= (1.0f / sampleCount);
            lightOut *= (1.0f / sampleCount);
            fogDepthOut *= (1.0f / sampleCount);
            fogDepthOut = Mathf.Clamp(fogDepthOut, 0.0f, 1.0f);
        }
        else
        {
            // Reached when no surrounding tile has colors, or when every present tile had zero
            // weight. Fog stays black, sky and light become white, and depth is 0.
            fogDepthOut = 0.0f;
            skyOut = Color.white;
            lightOut = Color.white;
        }
    }

    /*------------------------------------------------------------------------------
    GetPrefix(Public Function, Argument sequence)
    ------------------------------------------------------------------------------*/
    public static string GetPrefix(string prefix, int x, int y)
    {
        // Pads each index below 10 to two digits. For example, ("Map_", 3, 12) gives "Map_03_12",
        // and indices of 100 or more get three digits.
        string prefixOut = prefix;

        if (x < 10)
            prefixOut += "0";
        prefixOut += x.ToString();

        prefixOut += "_";

        if (y < 10)
            prefixOut += "0";
        prefixOut += y.ToString();

        return prefixOut;
    }

    public static string GetPrefix(int x, int y)
    {
        // This default name is used as the scene name, as the root object name, and, with
        // ".unity3d" added, as the bundle name checked in AssetLoader.IsWWWLoaded.
        return GetPrefix("Map_", x, y);
    }

    /*------------------------------------------------------------------------------
    PreloadJalvelor(Private Coroutine function, Argument sequence)
    Preloads the specified Jalvelor
    ------------------------------------------------------------------------------*/

    IEnumerator PreloadJalvelor(int x, int y)
    {
        // Set first so that UpdatePosition, UnloadAllDongs and TryPreloadJalvelor start nothing
        // else until it is cleared after the sounds have loaded.
        ms_IsLoading = true;
        // The literal 16 here and in later indices must match m_JalvelorCountX. The flat array is
        // row-major, so tile (x, y) sits at x + 16 * y.
        Jalvelor thisJalvelor = m_Dongs[(16 * y) + x];
        string prefix = GetPrefix(x, y);
        Logger.Log("Begin Loading" + x + " x " + y);
        if (AssetLoader.UseWWW())
        {
            if (AssetLoader.kThreadedLoading)
            {
                // Polls once per frame until the asynchronous additive load reports that it is
                // done.
                AsyncOperation op = Application.LoadLevelAdditiveAsync(prefix, 0, m_LateAwakeDelay);

                while (!op.isDone)
                    yield return 0;
            }
            else
            {
                Application.LoadLevelAdditive(prefix);
            }
            // A synchronous additive load finishes at the end of the frame. Waiting one frame lets
            // the tile's objects exist before m_Loaded is set and before GameObject.Find looks for
            // its terrain.
            yield return 0;

            thisJalvelor.m_Loaded = true;
        }
        else
        {
            Logger.Log("Application.LoadLevelAdditive " + prefix);
            Application.LoadLevelAdditive(prefix);
            yield return 0;
            thisJalvelor.m_Loaded = true;


        }
        // The sounds load as a nested coroutine, so ms_IsLoading stays true until every clip has
        // been handled.
        yield return StartCoroutine(LoadEnvSound(x, y));

        ms_IsLoading = false;

        // The terrain is looked up as a child path, for example "Map_03_12/Terrain_03_12".
        GameObject terrainObject = GameObject.Find(GetPrefix(x, y) + "/" + GetPrefix("Terrain_", x, y));
        if (terrainObject)
        {
            thisJalvelor.m_Terrain = ((Terrain)(terrainObject.GetComponent(typeof(Terrain))));
        }
        else
        {
            // no terrain in this jalvelor!
        }

        // Set neighbours
        for (int j = Mathf.Max(y - 1, 0); j < Mathf.Min(y + 2, m_JalvelorCountY); j++)
        {
            // Loading one tile changes the neighbours of every tile around it. So every loaded
            // terrain in the 3 by 3 block, clipped at the grid edges, is given fresh left, right,
            // top (y + 1) and bottom (y - 1) neighbours, with null for tiles that are unloaded or
            // outside the grid.
            for (int i = Mathf.Max(x - 1, 0); i < Mathf.Min(x + 2, m_JalvelorCountX); i++)
            {
                Jalvelor d = m_Dongs[16 * j + i];
                if (d.m_Terrain)
                {
                    Terrain left = GetLoadedTerrain(i - 1, j);
                    Terrain right = GetLoadedTerrain(i + 1, j);
                    Terrain top = GetLoadedTerrain(i, j + 1);
                    Terrain bottom = GetLoadedTerrain(i, j - 1);
                    // Terrain.SetNeighbors takes its arguments in the order left, top, right,
                    // bottom.
                    d.m_Terrain.SetNeighbors(left, top, right, bottom);
                }
            }
        }

        Logger.Log("End Loading" + x + " x " + y);

        yield break;
    }

    /*------------------------------------------------------------------------------
    PreloadJalvelorLocal(Private Coroutine function, Argument sequence)
    Preloads the specified Jalvelor
    ------------------------------------------------------------------------------*/

    IEnumerator PreloadJalvelorLocal(int x, int y)
    {
        // The name suffix comes from the current locale, so the scene name is "Map" + suffix +
        // indices.
        string localextend = localized.attachFolderNameStr[(int)localized.local];
        ms_IsLoading = true;
        Jalvelor thisJalvelor = m_Dongs[(16 * y) + x];
        string prefix = GetPrefix("Map" + localextend, x, y);
        if (AssetLoader.UseWWW())
        {
            string jalvelorDataName = AssetLoader.GetLocalMapWWWName(GetPrefix(x, y));
            // When AssetLoader has no localized entry for the default tile name, the default
            // "Map_" scene is loaded instead. The suffix is reset to "_" so that the terrain
            // lookup below builds matching default names.
            if (jalvelorDataName == null)
            {
                prefix = GetPrefix(x, y);
                localextend = "_";
            }
        }
        Logger.Log("Begin Loading " + prefix);

        if (AssetLoader.UseWWW())
        {

            if (AssetLoader.kThreadedLoading)
            {
                AsyncOperation op = Application.LoadLevelAdditiveAsync(prefix, 0, m_LateAwakeDelay);
                while (!op.isDone)
                    yield return 0;
            }
            else
            {
                Application.LoadLevelAdditive(prefix);
            }
            yield return 0;
            thisJalvelor.m_Loaded = true;

        }
        else
        {
            Logger.Log("Application.LoadLevelAdditive " + prefix);
            Application.LoadLevelAdditive(prefix);
            yield return 0;
            thisJalvelor.m_Loaded = true;

        }
        yield return StartCoroutine( LoadEnvSound( x, y ) );

        ms_IsLoading = false;

        // Built from the same suffix as the scene name. With the fallback, tile (3, 12) looks up
        // "Map_03_12/Terrain_03_12".
        GameObject terrainObject = GameObject.Find(GetPrefix("Map" + localextend, x, y) + "/" + GetPrefix("Terrain" + localextend, x, y));
        if (terrainObject)
        {
            thisJalvelor.m_Terrain = ((Terrain)(terrainObject.GetComponent(typeof(Terrain))));
        }
        else
        {
            // no terrain in this jalvelor!
        }

        // Set neighbours
        for (int j = Mathf.Max(y - 1, 0); j < Mathf.Min(y + 2, m_JalvelorCountY); j++)
        {
            for (int i = Mathf.Max(x - 1, 0); i < Mathf.Min(x + 2, m_JalvelorCountX); i++)
            {
                Jalvelor d = m_Dongs[16 * j + i];
                if (d.m_Terrain)
                {
                    Terrain left = GetLoadedTerrain(i - 1, j);
                    Terrain right = GetLoadedTerrain(i + 1, j);
                    Terrain top = GetLoadedTerrain(i, j + 1);
                    Terrain bottom = GetLoadedTerrain(i, j - 1);
                    d.m_Terrain.SetNeighbors(left, top, right, bottom);
                }
            }
        }

        Logger.Log("End Loading" + x + " x " + y);

        yield break;
    }


    /*------------------------------------------------------------------------------
    LoadEnvSound(Private Coroutine function, Argument sequence)
    Loads the environment sounds of the specified Jalvelor
    ------------------------------------------------------------------------------*/
    IEnumerator LoadEnvSound(int x, int y)
    {
        // ToString("00") pads the same way GetPrefix does, so tile (3, 12) reads "EvSound/" +
        // locale string + "Sound_03_12.asset".
        string evSoundFileName = "EvSound/" + localized.attachStr[(int)localized.local] + "Sound_" + x.ToString("00") + "_" + y.ToString("00") + ".asset";

        AssetLoader.ResultHolder request = new AssetLoader.ResultHolder();
        // The request stores its result in the holder. When there is no result, the tile simply
        // gets no sounds.
        yield return AssetLoader.RequestLoad(evSoundFileName, typeof(EnviroSoundScript), request);

        if (request.result)
        {
            EnviroSoundScript envSoundScript = (EnviroSoundScript)request.result;
            // The root is created before the tile object is looked up, so it is destroyed again if
            // the tile object cannot be found.
            GameObject environmentSoundRoot = new GameObject("EvSoundRoot");
            GameObject jalvelorObject = GameObject.Find(GetPrefix(x, y));
            if (jalvelorObject == null)
            {
                Logger.Log("Jalvelor Object Sound SFX Load Error : " + x.ToString() + "x" + y.ToString());
                Object.Destroy(environmentSoundRoot);
                yield break;
            }
            // Parenting under the tile root means that UnloadJalvelor, by destroying that root,
            // also removes every sound created here.
            environmentSoundRoot.transform.parent = jalvelorObject.transform;

            EvSound[] evSoundArray = envSoundScript.EvSoundArray;
            int arrayLength = evSoundArray.Length;
            for (int i = 0; i < arrayLength; ++i)
            {
                EvSound evSound = evSoundArray[i];
                AssetLoader.ResultHolder clipRequest = new AssetLoader.ResultHolder();
                // Each clip is requested one at a time with a yield, so this loop can span many
                // frames.
                yield return AssetLoader.RequestLoad ("Enviro Sound/" + evSound.FileName, typeof (AudioClip), clipRequest);
				if( clipRequest.result )
				{
					// A destroyed Unity object compares as false. If the root was destroyed during
					// the wait, the coroutine stops instead of attaching children to it.
					if(!environmentSoundRoot)
					{
						yield break;
					}
				    GameObject newSoundObject = new GameObject ("EnviroSound " + evSound.FileName);
				    // Each sound object is tagged "EnviroSound", set to loop without playing on
				    // awake, and takes the ambient volume at the moment it is created.
				    newSoundObject.tag = "EnviroSound";
				    newSoundObject.AddComponent (typeof (AudioSource));
				    newSoundObject.GetComponent<AudioSource>().playOnAwake = false;
				    newSoundObject.GetComponent<AudioSource> ().loop = true;
				    newSoundObject.AddComponent (typeof (SoundLoopManager));
				    // The world position is set before parenting, and assigning transform.parent
				    // keeps that world position.
				    newSoundObject.transform.position = evSound.Position;
				    newSoundObject.GetComponent<AudioSource> ().volume = cnOption.soundOption.GetAmbientVolume ();
				    newSoundObject.GetComponent<AudioSource> ().rolloffFactor = 0.4f;
                    AudioClip _clip = (AudioClip)clipRequest.result;
                    newSoundObject.GetComponent<AudioSource> ().clip = _clip;
				    newSoundObject.transform.parent = environmentSoundRoot.transform;
				    newSoundObject.GetComponent<AudioSource>().rolloffFactor = 0.4f;
                }
            }
        }

        yield break;
    }



    /*------------------------------------------------------------------------------
    TryPreloadJalvelor(Private Function, Argument sequence)
    Tries to load the specified jalvelor
    If the loader is loading something or if the specified jalvelor doesnt exist
    in the curren level then false is ret.
    ------------------------------------------------------------------------------*/
    bool TryPreloadJalvelor(int x, int y)
    {
        // Returns false without side effects. UpdatePosition runs every frame, so the same tile is
        // tried again on a later call.
        if (ms_IsLoading)
        {
            Logger.Log("TryPreloadJalvelor ms_IsLoading " + ms_IsLoading);
            return false;
        }

        Jalvelor d = m_Dongs[16 * y + x];
        if (d.m_IsLoadable == false)
        {
            Logger.Log("TryPreloadJalvelor m_IsLoadable " + d.m_IsLoadable);
            return false;
        }

        if (AssetLoader.IsFullLoaded() == false)
        {
            Logger.Log("AssetLoader.IsFullLoaded() faile " + GetPrefix("Map_", x, y));
            return false;
        }


        // wait with the current jalvelor until it is loaded
        for (int iy = Mathf.Max(y - 1, 0); iy < Mathf.Min(y + 2, m_JalvelorCountY); iy++)
        {
            // Every loadable tile in the 3 by 3 block around the target, clipped at the edges,
            // must already report its ".unity3d" bundle as loaded. For target (0, 0), only tiles
            // (0..1, 0..1) are checked.
            for (int ix = Mathf.Max(x - 1, 0); ix < Mathf.Min(x + 2, m_JalvelorCountX); ix++)
            {
                Jalvelor d2 = m_Dongs[16 * iy + ix];
                if (d2.m_IsLoadable)
                {
                    if (!AssetLoader.IsWWWLoaded(GetPrefix(ix, iy) + ".unity3d"))
                    {
                        // its still not loaded, abort
                        return false;
                    }
                }
            }
        }

        Logger.Log("Start load coroutine2 " + x + " " + y);
        // A return of true only means the load coroutine was started. m_Loaded is set later, when
        // the load completes.
        StartCoroutine(PreloadJalvelor(x, y));
        return true;
    }

    /*------------------------------------------------------------------------------
    UnloadJalvelor(Private Coroutine function, Argument sequence)
    Unloads the specified Jalvelor
    ------------------------------------------------------------------------------*/
    IEnumerator UnloadJalvelor(int x, int y)
    {
        m_IsUnloading++; // Yield required for properly initiating unload, otherwise this is done too late and something else might be loaded simultaneously

        Jalvelor thisJalvelor = m_Dongs[16 * y + x];
        // Cleared before Destroy so that GetLoadedTerrain stops handing out this terrain
        // immediately.
        thisJalvelor.m_Loaded = false;
        thisJalvelor.m_Terrain = null;
        GameObject objectTemp = GameObject.Find(GetPrefix(x, y));
        if (objectTemp != null)
        {
            // Destroying the root removes the tile's scene objects along with the sound root
            // parented under it.
            Destroy(objectTemp);
        }
        else
            Logger.Log("Didn't find:" + GetPrefix(x, y));

        // Destroy takes effect at the end of the frame. Holding the counter through this yield
        // keeps new loads blocked until then.
        yield return 0;

        // Necessary to gabage collect after unloading in order to unload assetbundle directly

        m_DongsUnloadedSinceLastAssetUnload++;

        // The unloaded-tile count is raised before the counter drops. This lets Update start
        // PerformGarbageCollect, which resets the count to zero.
        m_IsUnloading--;

        yield break;
    }

    /*------------------------------------------------------------------------------
    PerformGarbageCollect(Private Coroutine function, Argument sequence)
    Unloads all resources that are not references, cleaning the memory space.
    ------------------------------------------------------------------------------*/
    IEnumerator PerformGarbageCollect()
    {
        // Only asset unloading in WWW mode is done here. Otherwise the coroutine ends at once and
        // leaves the counters untouched.
        if (AssetLoader.UseWWW() == false)
            yield break;


        // Counting as an unload pauses UpdatePosition and UnloadAllDongs, and holds Update in
        // state 2, until UnloadUnusedAssets finishes.
        m_IsUnloading++;
        AsyncOperation asyncOp = Resources.UnloadUnusedAssets();
        while (!asyncOp.isDone)
            yield return 0;

        // Reset only after the unload finishes, so tiles unloaded before this run are not counted
        // again.
        m_DongsUnloadedSinceLastAssetUnload = 0;
        m_IsUnloading--;

        yield break;
    }

    IEnumerator PerformGarbageCollect2()
    {
        // Skips entirely while any unload or collection is in progress.
        if (AssetLoader.UseWWW() == false || m_IsUnloading != 0)
            yield break;


        AsyncOperation asyncOp = Resources.UnloadUnusedAssets();
        while (!asyncOp.isDone)
            yield return 0;

        yield break;
    }

    /*------------------------------------------------------------------------------
    Awake(Private Function, Argument sequence)
    Awake, mm
    ------------------------------------------------------------------------------*/
    void Awake()
    {
        // 256 entries equal 16 * 16. Every entry is allocated here, so lookups by valid index
        // never return null.
        m_Dongs = new Jalvelor[256];
        for (int i = 0; i < m_Dongs.Length; i++)
        {
            m_Dongs[i] = new Jalvelor();
        }

        // Static methods such as LoadPosition and GabageCollect reach instance coroutines through
        // this reference.
        ms_Singleton = this;
    }

    /*------------------------------------------------------------------------------
    IsReadyForPlay(Public Function, Argument sequence)
    Returns true if the jalvelor loader is done
    ------------------------------------------------------------------------------*/
    public static bool IsReadyForPlay()
    {
        // Only state 1 counts as ready. State 0 is still preloading and state 2 is waiting for
        // unloads to finish.
        return (m_IsReadyForPlay == 1);
    }

    /*------------------------------------------------------------------------------
    LoadPosition(Public Function, Argument sequence)
    Loads a specific position
    ------------------------------------------------------------------------------*/
    public static void LoadPosition(Vector3 position)
    {
        Logger.Log("LoadPosition :" + position.ToString());

        // The starting tile picks the zone type. Tutorial, free and paid zones are checked in that
        // order and the first match wins. A paid zone also sets the free-zone flag. If none match,
        // ms_ZoneType keeps its previous value.
        int gridPositionX = Mathf.FloorToInt(position.x / m_GridSize);
        int gridPositionY = Mathf.FloorToInt(position.z / m_GridSize);

        if (CachingManifest.singleton.IsTutorialZone(gridPositionX, gridPositionY))
        {
            ms_ZoneType = ZoneType.TutorialZone;
        }
        else if (CachingManifest.singleton.IsFreeZone(gridPositionX, gridPositionY))
        {
            AssetLoader.ms_LoadFreezone = true;

            ms_ZoneType = ZoneType.FreeZone;
        }
        else if (CachingManifest.singleton.IsPaidZone(gridPositionX, gridPositionY))
        {
            AssetLoader.ms_LoadFreezone = true;
            AssetLoader.ms_LoadPayzone = true;
            ms_ZoneType = ZoneType.PaidZone;
        }
        else
        {
            Logger.LogError("Jalvelor " + gridPositionX + " x " + gridPositionY + " not found in manifest");
        }

        // Every tile's m_IsLoadable is replaced with the manifest's answer for the chosen zone
        // type.
        for (int y = 0; y < m_JalvelorCountY; y++)
        {
            for (int x = 0; x < m_JalvelorCountX; x++)
            {
                Jalvelor d = m_Dongs[(16 * y) + x];
                d.m_IsLoadable = CachingManifest.singleton.HasJalvelorInZoneType(x, y, ms_ZoneType);
            }
        }


        // Restarts the preload phase, so Update waits for the surrounding tiles before play
        // resumes.
        m_IsReadyForPlay = 0;

        ResourceLocator.SetPosition(position);

        // Starts the first load or unload at once instead of waiting for the next Update.
        ms_Singleton.UpdatePosition(position);
    }



    /*------------------------------------------------------------------------------
    GetSqrDistance(Private Function, Argument sequence)
    Gets the shortest distance to the specified position to 512x512 tile at grid
    square[x,y]
    ------------------------------------------------------------------------------*/
    float GetSqrDistance(Vector3 position, int x, int y)
    {
        // Returns the squared distance from the position to tile (x, y)'s square on the x-z plane,
        // and 0 when inside it. Tile (2, 3) spans x 1024..1536 and z 1536..2048, so a point at
        // (1000, 2100) gives 24 squared plus 52 squared = 3280. Comparing against squared
        // thresholds avoids a square root.
        float boundaryX0, boundaryX1;
        boundaryX0 = x * m_GridSize;
        boundaryX1 = (x + 1) * m_GridSize;


        float boundaryZ0, boundaryZ1;
        boundaryZ0 = y * m_GridSize;
        boundaryZ1 = (y + 1) * m_GridSize;

        float distanceX = 0.0f;
        float distanceZ = 0.0f;
        if (position.x < boundaryX0) // to the left
        {
            distanceX = Mathf.Abs(boundaryX0 - position.x);
        }
        else if (position.x > boundaryX1) // to the right
        {
            distanceX = Mathf.Abs(boundaryX1 - position.x);
        }

        if (position.z < boundaryZ0) // below
        {
            distanceZ = Mathf.Abs(boundaryZ0 - position.z);
        }
        else if (position.z > boundaryZ1) // above
        {
            distanceZ = Mathf.Abs(boundaryZ1 - position.z);
        }

        return distanceX * distanceX + distanceZ * distanceZ;
    }

    /*------------------------------------------------------------------------------
    Update(Private Function, Argument sequence)
    Handles the logic for the loader
    ------------------------------------------------------------------------------*/
    void Update()
    {
        // Resets this shared static to zero at the start of every frame.
        Combiner.ms_CombineMeshesTime = 0.0f;

        // Defaults to the preload position's tile. In state 1 this is replaced by the player's
        // tile.
        int gridPositionX = Mathf.FloorToInt(m_PreloadPosition.x / m_GridSize);
        int gridPositionY = Mathf.FloorToInt(m_PreloadPosition.z / m_GridSize);

        // State 1 follows the Player-tagged object every frame. State 0 preloads around
        // m_PreloadPosition. State 2 waits for the unload counter to reach zero.
        if (m_IsReadyForPlay == 1)
        {
            GameObject player = GameObject.FindGameObjectWithTag("Player");
            if (player != null)
            {
                Vector3 position = player.transform.position;

                gridPositionX = Mathf.FloorToInt(position.x / m_GridSize);
                gridPositionY = Mathf.FloorToInt(position.z / m_GridSize);
                ResourceLocator.SetPosition(position);
                UpdatePosition(position);

                // Assets are collected only when the player enters a different tile and some tile
                // has been unloaded since the last collection. The previous tile comes from the
                // values stored at the end of the last Update.
                if (m_LastGridPositionX != gridPositionX || m_LastGridPositionY != gridPositionY)
                {
                    if (m_DongsUnloadedSinceLastAssetUnload != 0)
                        StartCoroutine(PerformGarbageCollect());
                }

            }
            else
            {
                // With no player, loaded tiles are unloaded one per call, and a collection is run
                // once nothing is unloading.
                UnloadAllDongs();

                if (m_DongsUnloadedSinceLastAssetUnload != 0 && m_IsUnloading == 0)
                    StartCoroutine(PerformGarbageCollect());
            }
        }
        else if (m_IsReadyForPlay == 0)
        {
            UpdatePosition(m_PreloadPosition);

            bool bReady = true;
            // Ready when no loadable, unloaded tile in the 3 by 3 block lies closer than 280.
            // Standing at a tile's center, the edge neighbours are 256 away and must load, while
            // the diagonal ones are about 362 away and need not.
            float nearDistance = m_LoadDistance * m_LoadDistance;
            for (int iy = Mathf.Max(gridPositionY - 1, 0); iy < Mathf.Min(gridPositionY + 2, m_JalvelorCountY); iy++)
            {
                for (int ix = Mathf.Max(gridPositionX - 1, 0); ix < Mathf.Min(gridPositionX + 2, m_JalvelorCountX); ix++)
                {
                    Jalvelor d = m_Dongs[16 * iy + ix];
                    if (!d.m_Loaded && d.m_IsLoadable)
                    {
                        float distance = GetSqrDistance(m_PreloadPosition, ix, iy);
                        if (distance < nearDistance)
                        {
                            bReady = false;
                        }
                    }
                }
            }

            if (bReady)
            {
                // Moves to state 2. The collection holds m_IsUnloading above zero, so play begins
                // only after it completes.
                StartCoroutine(PerformGarbageCollect());
                m_IsReadyForPlay = 2;


            }
        }
        else if (m_IsReadyForPlay == 2)
        {
            if (m_IsUnloading == 0)
                m_IsReadyForPlay = 1;
        }


        // Stored for the next frame's check for a tile change.
        m_LastGridPositionX = gridPositionX;
        m_LastGridPositionY = gridPositionY;
    }

    /// <summary>
    /// The array holds x, y pairs. The function returns the name of the pair nearest to
    /// m_PreloadPosition whose bundle is not loaded yet, or null when every listed bundle is
    /// loaded. On equal distances the earlier pair wins, because only a strictly smaller distance
    /// replaces it.
    /// </summary>
    public static string GetBestWWWDownloadJalvelor(int[] dongs)
    {
        float closestDistance = float.PositiveInfinity;
        int closestX = -1;
        int closestY = -1;

        for (int i = 0; i < dongs.Length; i += 2)
        {
            int x = dongs[i];
            int y = dongs[i + 1];
            float distance = ms_Singleton.GetSqrDistance(m_PreloadPosition, x, y);
            if (distance < closestDistance)
            {
                if (AssetLoader.IsWWWLoaded(GetPrefix(x, y) + ".unity3d") == false)
                {
                    closestDistance = distance;
                    closestX = x;
                    closestY = y;
                }
            }
        }

        if (closestX == -1)
            return null;

        return GetPrefix(closestX, closestY);
    }


    /*------------------------------------------------------------------------------
    UnloadAllDongs(Private Function, Argument sequence)
    Unloads all dongs
    ------------------------------------------------------------------------------*/
    public void UnloadAllDongs()
    {
        // Starts at most one unload per call, scanning row by row. Called once per frame, it
        // empties the grid over successive frames as the busy gate clears.
        if (ms_IsLoading || m_IsUnloading != 0)
            return;

        for (int iy = 0; iy < m_JalvelorCountY; iy++)
        {
            for (int ix = 0; ix < m_JalvelorCountX; ix++)
            {
                Jalvelor d = m_Dongs[16 * iy + ix];
                if (d.m_Loaded)
                {
                    // unload the next jalvelor
                    StartCoroutine(UnloadJalvelor(ix, iy));
                    return;
                }
            }
        }
    }

    /*------------------------------------------------------------------------------
    UpdatePosition(Private Function, Argument sequence)
    Updates the position, loads and unloads dongs as required
    ------------------------------------------------------------------------------*/
    public void UpdatePosition(Vector3 position)
    {
        // The position is stored even when busy, so the next call and GetBestWWWDownloadJalvelor use
        // the latest spot.
        m_PreloadPosition = position;

        // The busy gate allows only one load or unload to be in flight at a time.
        if (ms_IsLoading || m_IsUnloading != 0)
            return;


        // Unloading comes before loading. Once an unload is started the call returns, so the same
        // call never also starts a load.
        for (int iy = 0; iy < m_JalvelorCountY; iy++)
        {
            for (int ix = 0; ix < m_JalvelorCountX; ix++)
            {
                Jalvelor d = m_Dongs[16 * iy + ix];
                if (d.m_Loaded)
                {
                    // Unload the jalvelor if it is too far away
                    float distance = GetSqrDistance(position, ix, iy);
                    if (distance > m_UnloadDistance * m_UnloadDistance)
                    {
                        // unload it!
                        StartCoroutine(UnloadJalvelor(ix, iy));
                        return;
                    }
                }
            }
        }

        // Find the nearest jalvelor that isn't loaded
        int gridPositionX = Mathf.FloorToInt(position.x / m_GridSize);
        int gridPositionY = Mathf.FloorToInt(position.z / m_GridSize);

        // Candidates are limited to the 3 by 3 block around the position's tile. A tile exactly at
        // the load distance is not picked, because the comparison is strict.
        float nearDistance = m_LoadDistance * m_LoadDistance;
        int nearestX = -1;
        int nearestY = -1;

        for (int iy = Mathf.Max(gridPositionY - 1, 0); iy < Mathf.Min(gridPositionY + 2, m_JalvelorCountY); iy++)
        {
            for (int ix = Mathf.Max(gridPositionX - 1, 0); ix < Mathf.Min(gridPositionX + 2, m_JalvelorCountX); ix++)
            {
                Jalvelor d = m_Dongs[16 * iy + ix];
                if (!d.m_Loaded && d.m_IsLoadable)
                {
                    float distance = GetSqrDistance(position, ix, iy);
                    if (distance < nearDistance)
                    {
                        nearDistance = distance;
                        nearestX = ix;
                        nearestY = iy;
                    }
                }
            }
        }

        // TryPreloadJalvelor may refuse the load. The result is ignored because the same choice is
        // made again on a later call.
        if (nearestX != -1)
        {
            // We have something to load
            TryPreloadJalvelor(nearestX, nearestY);
        }
    }


    /*------------------------------------------------------------------------------
    GetLoadedTerrain(private Function, Argument sequence)
    Gets the terrain of the specific jalvelor position
    ------------------------------------------------------------------------------*/

    Terrain GetLoadedTerrain(int x, int y)
    {
        // Returns null outside the grid or for unloaded tiles, so terrains at the grid edge get
        // null neighbours.
        if (x < 0 || x >= m_JalvelorCountX || y < 0 || y >= m_JalvelorCountY)
            return null;

        Jalvelor d = m_Dongs[16 * y + x];
        if (d.m_Loaded)
            return d.m_Terrain;
        return null;
    }


    //Part of the singleton pattern, makes this class globally accessed
    public static JalvelorLoader ms_Singleton;

    // Flags telling us if the system busy loading or unloading
    static bool ms_IsLoading;
    /// <summary>
    /// A counter rather than a flag, because UnloadJalvelor and PerformGarbageCollect can each hold
    /// it while they run.
    /// </summary>
    static int m_IsUnloading;
    static int m_LateAwakeDelay;


    /// <summary>
    /// Tile indices from the previous Update, used to detect when the player has moved to a
    /// different tile.
    /// </summary>
    static int m_LastGridPositionX;
    static int m_LastGridPositionY;

    /// <summary>
    /// The number of tiles unloaded since PerformGarbageCollect last finished. A nonzero value lets
    /// Update start a collection.
    /// </summary>
    static int m_DongsUnloadedSinceLastAssetUnload;


    /// <summary>
    /// Stays None until LoadPosition finds the starting tile in the manifest.
    /// </summary>
    static ZoneType ms_ZoneType = ZoneType.None;

    // Position that the dongs are preloading to
    static Vector3 m_PreloadPosition;

    // The list of Jalvelor
    static Jalvelor[] m_Dongs;

    // Flag that tells that everything that is ready for play (preloading before you start)
    static int m_IsReadyForPlay;
}
