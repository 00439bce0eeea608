/*
 * Streams the game's asset bundles into a shared table keyed by file name, loads single assets out
 * of them, and draws the loading progress on screen. Start runs the download sequence once: it
 * waits for a base URL, fetches the manifest if none is assigned, then walks the manifest's groups
 * in a fixed order through DownloadGroup or DownloadDongs, each of which calls LoadWWW per file.
 * LoadWWW stores every bundle in m_LoadWWWClasses and feeds the static fReadProgress, and each
 * finished group sets its flag in m_CurrentStreamCompleted; IsReadyFor and the progress functions
 * read both. The static load functions reach the instance through m_Singleton, so Awake must have
 * run before any of them is called. Once a manifest exists, OnGUI redraws the full or small
 * progress panel from this shared state, and a non-null m_StreamingError both shows an error
 * window and halts the download sequence.
 */
using UnityEngine;
using System;
using System.IO;
using System.Collections;
using System.Collections.Generic;

/// <summary>
/// Static members reach this component's coroutines, manifest and instance fields through
/// m_Singleton, so one instance must be awake before they are used. A second instance would replace
/// m_Singleton and run its own Start sequence.
/// </summary>
public class AssetLoader : MonoBehaviour
{
    public enum EditorResourceLocation
    {
        Unstable,
        Dev,
        LocalPlayerDir
    }

    /// <summary>
    /// Download groups, each tied to one manifest list. The values from CharacterCreation (0) to
    /// UILoad (7) index m_CurrentStreamCompleted, whose length is NumberOfModes (8). Unused is -1
    /// and must not be used as an index; DownloadGroup skips the completion flag for that value.
    /// </summary>
    public enum Mode
    {
        Unused = -1,
        CharacterCreation,
        Tutorial,
        CharacterSelection,
        FreeZone,
        FreeZoneComplete,
        PaidZone,
        PaidZoneComplete,
        UILoad,
        NumberOfModes
    }

    // The asset manager events that the modes send (Manager.Asset).
    public enum FuncType
    {
        UnLoadAllOutCombatAsset,
        LoadCharSelectScreenNoChars
    }

    /// <summary>
    /// Cumulative progress stages. Preload covers character creation and selection, Tutorial adds
    /// the tutorial list, Future adds the free zone and its completion list, and Past adds both
    /// paid-zone lists. Max means no stage is left: GetCurrentStep returns it once all seven groups
    /// are complete, and GetProgress gives 0 for it.
    /// </summary>
    public enum eStep
    {
        Preload,
        Tutorial,
        Future,
        Past,
        Max
    }

    public const bool kForceWWWTest = true;

    #region Member
    /// <summary>
    /// Evaluated once, at type load, from UseWWW, which returns true. The request functions
    /// therefore take their LoadAsync paths rather than a plain Load.
    /// </summary>
    public static bool kThreadedLoading = UseWWW();
    /// <summary>
    /// When false, DrawAll stops after the error window and draws no progress panel at all.
    /// </summary>
    public static bool kDisplayProgress = true;
    /// <summary>
    /// Start raises these at fixed points of the sequence: bLoadBGM after the free-zone list,
    /// bLoadMainMusic after character creation, and bPastBGMLoad after the paid-zone list and
    /// before the paid-zone maps.
    /// </summary>
    public static bool bLoadMainMusic = false;
    public static bool bLoadBGM = false;
    public static bool bPastBGMLoad = false;

    /// <summary>
    /// While false, DrawAll draws MiniScreen instead of FullScreen, even when the game is not yet
    /// ready for play.
    /// </summary>
    public static bool bFullScreen = true;


    /// <summary>
    /// Any non-null value is a fatal streaming failure. DrawAll shows it in a window, and
    /// DownloadGroup and DownloadDongs loop forever instead of marking their group complete, so the
    /// Start sequence stops. LoadWWW and DownloadDongs set it, and ErrorPopup's OK button clears
    /// it.
    /// </summary>
    private string m_StreamingError = null;


    /// <summary>
    /// Shared table from bundle file name to AssetBundle, filled only by LoadWWW. Hashtable's
    /// indexer returns null for a missing key, so the lookups here treat a missing key and a stored
    /// null from a failed attempt alike as not loaded.
    /// </summary>
    public static Hashtable m_LoadWWWClasses = new Hashtable();
    /// <summary>
    /// These choose which branch FullScreen and MiniScreen check first and which eStep their bar
    /// measures. Start also waits until ms_LoadFreezone is true before it fetches the paid-zone
    /// groups.
    /// </summary>
    public static bool ms_LoadPayzone = false;
    public static bool ms_LoadFreezone = true;

    public static int m_DebugLevel = 0;

    public const EditorResourceLocation editorResourceLocation = EditorResourceLocation.LocalPlayerDir;

    /// <summary>
    /// Set in Awake. Every static entry point that starts a coroutine or reads the manifest goes
    /// through it, so calling one before Awake throws a NullReferenceException.
    /// </summary>
    public static AssetLoader m_Singleton;

    /// <summary>
    /// When assigned in the inspector, Start uses it as is and skips the manifest download.
    /// Otherwise it stays null until Start has fetched it, and OnGUI draws nothing until then.
    /// </summary>
    public CachingManifest m_AssetBundleManifest;

    /// <summary>
    /// One completion flag per Mode from 0 to 7. DownloadGroup or DownloadDongs set a flag to true
    /// when its group finished with no streaming error, and nothing in this class resets it.
    /// </summary>
    public static bool[] m_CurrentStreamCompleted = new bool[(int)Mode.NumberOfModes];

    private GameObject cso;

    /// <summary>
    /// When true, DrawAll paints BackTexture over the whole screen and LoadTexture scaled to fit on
    /// top of it, before the progress panel.
    /// </summary>
    public static bool bLoadingFromGameframe = false;

    #endregion


    /// <summary>
    /// Prefix that GetFullUrl puts in front of file names outside the editor and the OSX player.
    /// DoBaseUrlLookup fills it and then sets HasBaseUrl, which Start polls before any download.
    /// </summary>
    public static string BaseUrl
    {
        get { return baseUrl_; }
    }
    private static string baseUrl_ = "";

    public static bool HasBaseUrl
    {
        get { return hasBaseUrl_; }
    }
    private static bool hasBaseUrl_ = false;

    /// <summary>
    /// Counts the entries of one manifest list whose bundle is already in m_LoadWWWClasses, adds
    /// the fractional progress of the file being read, and divides by the list length. For example,
    /// 4 entries with 1 loaded and fReadProgress at 0.5 give (1 + 0.5) / 4 = 0.375. An empty list
    /// gives 0. fReadProgress is added whether or not the file being read belongs to this list.
    /// </summary>
    private static float CalculateProgress(CachingManifest.Data[] manifests)
    {
        float count = 0.0f;
        for (int i = 0; i < manifests.Length; ++i)
        {
            string name = manifests[i].fileName;
            if (m_LoadWWWClasses[name] != null)
            {
                count += 1.0f;
            }
        }
        count += fReadProgress;
        return (manifests.Length != 0) ? count / manifests.Length : 0.0f;
    }

    /// <summary>
    /// Returns the fraction of one mode's group that is in memory: 1 once the mode's flag is set,
    /// otherwise CalculateProgress over the matching manifest list. The flag is read before the
    /// switch, so mode must be a valid index into m_CurrentStreamCompleted. UILoad has no case, so
    /// it reaches the error branch until its flag is set.
    /// </summary>
    public static float GetProgressFor(Mode mode)
    {
        if (!UseWWW()) return 1.0f;

        if (m_CurrentStreamCompleted[(int)mode])
            return 1.0f;
        switch (mode)
        {
            case Mode.CharacterCreation:
                return CalculateProgress(m_Singleton.m_AssetBundleManifest.m_CharacterCreation);
            case Mode.Tutorial:
                return CalculateProgress(m_Singleton.m_AssetBundleManifest.m_Tutorial);
            case Mode.CharacterSelection:
                return CalculateProgress(m_Singleton.m_AssetBundleManifest.m_CharacterSelection);
            case Mode.FreeZone:
                return CalculateProgress(m_Singleton.m_AssetBundleManifest.m_FreeZone);
            case Mode.FreeZoneComplete:
                return CalculateProgress(m_Singleton.m_AssetBundleManifest.m_FreeZoneComplete);
            case Mode.PaidZone:
                return CalculateProgress(m_Singleton.m_AssetBundleManifest.m_PaidZone);
            case Mode.PaidZoneComplete:
                return CalculateProgress(m_Singleton.m_AssetBundleManifest.m_PaidZoneComplete);
            default:
                Logger.LogError("Unknown is ready mode");
                return 0.0f;
        }
    }

    /// <summary>
    /// Progress of a cumulative stage. It takes the number of loaded bundles across every group up
    /// to and including that stage, adds fReadProgress, and divides by the total entry count of
    /// those groups. The sums ignore m_CurrentStreamCompleted and count each entry by file name, so
    /// a file listed in two groups counts twice, in both the numerator and the denominator.
    /// </summary>
    public static float GetProgress(eStep step)
    {
        if (!UseWWW()) return 1.0f;

        switch (step)
        {
            // Example: 10 character creation and 6 character selection entries, with 8 loaded and
            // fReadProgress at 0.25, give (8 + 0.25) / 16 = 0.515625, which the small panel shows
            // as 52%.
            case eStep.Preload:
                float count1 = 0.0f;
                int itemCount1 = 0;

                itemCount1 += m_Singleton.m_AssetBundleManifest.m_CharacterCreation.Length;
                for (int i = 0; i < m_Singleton.m_AssetBundleManifest.m_CharacterCreation.Length; ++i)
                {
                    string name = m_Singleton.m_AssetBundleManifest.m_CharacterCreation[i].fileName;
                    if (m_LoadWWWClasses[name] != null)
                        count1 += 1.0f;
                }
                itemCount1 += m_Singleton.m_AssetBundleManifest.m_CharacterSelection.Length;
                for (int i = 0; i < m_Singleton.m_AssetBundleManifest.m_CharacterSelection.Length; ++i)
                {
                    string name = m_Singleton.m_AssetBundleManifest.m_CharacterSelection[i].fileName;
                    if (m_LoadWWWClasses[name] != null)
                        count1 += 1.0f;
                }
                count1 += fReadProgress;
                return (itemCount1 != 0) ? count1 / itemCount1 : 0.0f;
            // The same counting as Preload, with the tutorial list added after the two character
            // lists.
            case eStep.Tutorial:
                float count2 = 0.0f;
                int itemCount2 = 0;

                itemCount2 += m_Singleton.m_AssetBundleManifest.m_CharacterCreation.Length;
                for (int i = 0; i < m_Singleton.m_AssetBundleManifest.m_CharacterCreation.Length; ++i)
                {
                    string name = m_Singleton.m_AssetBundleManifest.m_CharacterCreation[i].fileName;
                    if (m_LoadWWWClasses[name] != null)
                        count2 += 1.0f;
                }
                itemCount2 += m_Singleton.m_AssetBundleManifest.m_CharacterSelection.Length;
                for (int i = 0; i < m_Singleton.m_AssetBundleManifest.m_CharacterSelection.Length; ++i)
                {
                    string name = m_Singleton.m_AssetBundleManifest.m_CharacterSelection[i].fileName;
                    if (m_LoadWWWClasses[name] != null)
                        count2 += 1.0f;
                }
                itemCount2 += m_Singleton.m_AssetBundleManifest.m_Tutorial.Length;
                for (int i = 0; i < m_Singleton.m_AssetBundleManifest.m_Tutorial.Length; ++i)
                {
                    string name = m_Singleton.m_AssetBundleManifest.m_Tutorial[i].fileName;
                    if (m_LoadWWWClasses[name] != null)
                        count2 += 1.0f;
                }
                count2 += fReadProgress;
                return (itemCount2 != 0) ? count2 / itemCount2 : 0.0f;
            // Adds the free-zone and free-zone completion lists. The panels measure this stage
            // while ms_LoadFreezone is set, unless the paid-zone branch has already drawn.
            case eStep.Future:
                float count3 = 0.0f;
                int itemCount3 = 0;

                itemCount3 += m_Singleton.m_AssetBundleManifest.m_CharacterCreation.Length;
                for (int i = 0; i < m_Singleton.m_AssetBundleManifest.m_CharacterCreation.Length; ++i)
                {
                    string name = m_Singleton.m_AssetBundleManifest.m_CharacterCreation[i].fileName;
                    if (m_LoadWWWClasses[name] != null)
                        count3 += 1.0f;
                }
                itemCount3 += m_Singleton.m_AssetBundleManifest.m_CharacterSelection.Length;
                for (int i = 0; i < m_Singleton.m_AssetBundleManifest.m_CharacterSelection.Length; ++i)
                {
                    string name = m_Singleton.m_AssetBundleManifest.m_CharacterSelection[i].fileName;
                    if (m_LoadWWWClasses[name] != null)
                        count3 += 1.0f;
                }
                itemCount3 += m_Singleton.m_AssetBundleManifest.m_Tutorial.Length;
                for (int i = 0; i < m_Singleton.m_AssetBundleManifest.m_Tutorial.Length; ++i)
                {
                    string name = m_Singleton.m_AssetBundleManifest.m_Tutorial[i].fileName;
                    if (m_LoadWWWClasses[name] != null)
                        count3 += 1.0f;
                }
                itemCount3 += m_Singleton.m_AssetBundleManifest.m_FreeZone.Length;
                for (int i = 0; i < m_Singleton.m_AssetBundleManifest.m_FreeZone.Length; ++i)
                {
                    string name = m_Singleton.m_AssetBundleManifest.m_FreeZone[i].fileName;
                    if (m_LoadWWWClasses[name] != null)
                        count3 += 1.0f;
                }
                itemCount3 += m_Singleton.m_AssetBundleManifest.m_FreeZoneComplete.Length;
                for (int i = 0; i < m_Singleton.m_AssetBundleManifest.m_FreeZoneComplete.Length; ++i)
                {
                    string name = m_Singleton.m_AssetBundleManifest.m_FreeZoneComplete[i].fileName;
                    if (m_LoadWWWClasses[name] != null)
                        count3 += 1.0f;
                }
                count3 += fReadProgress;
                return (itemCount3 != 0) ? count3 / itemCount3 : 0.0f;
            // Covers every group of the manifest except m_UI: all seven lists from character
            // creation to paid-zone completion. The panels use it whenever ms_LoadPayzone is set
            // and one of those groups is pending.
            case eStep.Past:
                float count4 = 0.0f;
                int itemCount4 = 0;
                itemCount4 += m_Singleton.m_AssetBundleManifest.m_CharacterCreation.Length;
                for (int i = 0; i < m_Singleton.m_AssetBundleManifest.m_CharacterCreation.Length; ++i)
                {
                    string name = m_Singleton.m_AssetBundleManifest.m_CharacterCreation[i].fileName;
                    if (m_LoadWWWClasses[name] != null)
                        count4 += 1.0f;
                }
                itemCount4 += m_Singleton.m_AssetBundleManifest.m_CharacterSelection.Length;
                for (int i = 0; i < m_Singleton.m_AssetBundleManifest.m_CharacterSelection.Length; ++i)
                {
                    string name = m_Singleton.m_AssetBundleManifest.m_CharacterSelection[i].fileName;
                    if (m_LoadWWWClasses[name] != null)
                        count4 += 1.0f;
                }
                itemCount4 += m_Singleton.m_AssetBundleManifest.m_Tutorial.Length;
                for (int i = 0; i < m_Singleton.m_AssetBundleManifest.m_Tutorial.Length; ++i)
                {
                    string name = m_Singleton.m_AssetBundleManifest.m_Tutorial[i].fileName;
                    if (m_LoadWWWClasses[name] != null)
                        count4 += 1.0f;
                }
                itemCount4 += m_Singleton.m_AssetBundleManifest.m_FreeZone.Length;
                for (int i = 0; i < m_Singleton.m_AssetBundleManifest.m_FreeZone.Length; ++i)
                {
                    string name = m_Singleton.m_AssetBundleManifest.m_FreeZone[i].fileName;
                    if (m_LoadWWWClasses[name] != null)
                        count4 += 1.0f;
                }
                itemCount4 += m_Singleton.m_AssetBundleManifest.m_FreeZoneComplete.Length;
                for (int i = 0; i < m_Singleton.m_AssetBundleManifest.m_FreeZoneComplete.Length; ++i)
                {
                    string name = m_Singleton.m_AssetBundleManifest.m_FreeZoneComplete[i].fileName;
                    if (m_LoadWWWClasses[name] != null)
                        count4 += 1.0f;
                }
                itemCount4 += m_Singleton.m_AssetBundleManifest.m_PaidZone.Length;
                for (int i = 0; i < m_Singleton.m_AssetBundleManifest.m_PaidZone.Length; ++i)
                {
                    string name = m_Singleton.m_AssetBundleManifest.m_PaidZone[i].fileName;
                    if (m_LoadWWWClasses[name] != null)
                        count4 += 1.0f;
                }
                itemCount4 += m_Singleton.m_AssetBundleManifest.m_PaidZoneComplete.Length;
                for (int i = 0; i < m_Singleton.m_AssetBundleManifest.m_PaidZoneComplete.Length; ++i)
                {
                    string name = m_Singleton.m_AssetBundleManifest.m_PaidZoneComplete[i].fileName;
                    if (m_LoadWWWClasses[name] != null)
                        count4 += 1.0f;
                }

                count4 += fReadProgress;
                return (itemCount4 != 0) ? count4 / itemCount4 : 0.0f;
            // eStep.Max, and any value outside the enum, gives 0.
            default:
                return 0.0f;
        }
    }

    /// <summary>
    /// Returns true on every call and checks no state.
    /// </summary>
    public static bool IsFullLoaded()
    {
        return true;
    }

    /// <summary>
    /// Tests whether the key is present in the shared table that LoadWWW fills. DownloadDongs uses
    /// it to confirm that each manifest entry was fetched.
    /// </summary>
    public static bool IsWWWLoaded(string url)
    {
        bool b = m_LoadWWWClasses.Contains(url);
        return b;
    }

    /// <summary>
    /// True once the mode's group has finished downloading with no streaming error. mode must lie
    /// between 0 and 7, the index range of m_CurrentStreamCompleted.
    /// </summary>
    public static bool IsReadyFor(Mode mode)
    {
        if (!UseWWW()) return true;

        return m_CurrentStreamCompleted[(int)mode];
    }

    /// <summary>
    /// Starts LoadWWW for one file on the singleton without progress tracking, so the panel's file
    /// label and bReadProgress are left alone, although fReadProgress is still reset at each
    /// attempt. A file already holding a bundle returns at once. Yield on the returned Coroutine
    /// when the bundle is needed before going on.
    /// </summary>
    public static Coroutine RequestLoadWWW(string path, int version)
    {
        return m_Singleton.StartCoroutine(m_Singleton.LoadWWW(path, version, false));
    }

    /// <summary>
    /// Loads one asset over several frames on the singleton and writes it into rh.result. The
    /// caller must yield on the returned Coroutine before it reads the holder.
    /// </summary>
    public static Coroutine RequestLoad(string path, System.Type t, ResultHolder rh)
    {
        return m_Singleton.StartCoroutine(m_Singleton.RequestedLoadHandler(path, t, rh));
    }

    /// <summary>
    /// Loads an asset from an already downloaded bundle within the current call. ResourceLocator
    /// splits the path into the bundle's file name and the asset's name inside it. If that bundle
    /// is not in m_LoadWWWClasses, the call logs an error and returns null; it does not download
    /// anything.
    /// </summary>
    public static UnityEngine.Object RequestImmediateLoad(string path, System.Type t)
    {
        if (!Application.isPlaying)
            throw new Exception("Must not use AssetLoader.Load during building process ");

        // Any path that contains the text null anywhere, for example inside a folder name such as
        // nullable, gives null without a lookup.
        if (path.Contains("null"))
        {
            return null;
        }

        if (!UseWWW())
            return Load(path, t);

        string fileName;
        string assetName;
        ResourceLocator.LocateWWWResource(path, out fileName, out assetName);
        AssetBundle ab = (AssetBundle)m_LoadWWWClasses[fileName];
        if (ab != null)
        {
            UnityEngine.Object tempResult = null;
            if (kThreadedLoading)
            {
                // The async request is checked only once, right away. If it has not finished in
                // that same call, the asset is loaded synchronously instead.
                AssetBundleRequest resultRequest = ab.LoadAsync(assetName, t, 0);
                if (resultRequest.isDone)
                {
                    return resultRequest.asset;
                }
                else
                {
                    tempResult = ab.Load(assetName, t);
                    if (tempResult != null)
                        return tempResult;
                    Logger.LogError("Thread Failed to load " + path + " - OBJECT WAS: " + assetName + " in " + fileName);
                    return null;
                }
            }
            else
            {
                tempResult = ab.Load(assetName, t);
                if (tempResult != null)
                {
                    return tempResult;
                }
                else
                {
                    Logger.LogError("Obj Failed to load " + path + " - OBJECT WAS: " + assetName + " in " + fileName);
                    return null;
                }
            }
        }

        // Reached only when no bundle is stored for fileName, either because it was never
        // requested or because its download stored null.
        Logger.LogError("AssetBundel Failed to load " + path + " - URL Asset bundle has not been loaded WAS: " + fileName);
        return null;
    }

    /// <summary>
    /// Works like Load, but first asks ResourceLocator whether the path maps to any bundle. A file
    /// name of invalid.resourceFile means it does not, and the call then logs a warning instead of
    /// the error Load would log. A known file name whose bundle is not loaded still reaches Load
    /// and gets its error.
    /// </summary>
    public static UnityEngine.Object LoadIfAvailable(string path, System.Type type)
    {
        string fileName;
        string assetName;
        ResourceLocator.LocateWWWResource(path, out fileName, out assetName);
        if (fileName != "invalid.resourceFile")
        {
            return Load(path, type);
        }
        Logger.LogWarning("Could not find " + path + " in any asset bundle");
        return null;
    }

    /// <summary>
    /// Synchronous load by path. With bundles in use, which UseWWW reports, it looks up the bundle
    /// by the file name the locator gives and loads the named asset from it. Each failure logs an
    /// error and returns null, and nothing is downloaded here.
    /// </summary>
    public static UnityEngine.Object Load(string path, System.Type type)
    {
        if (!Application.isPlaying)
            throw new Exception("Must not use AssetLoader.Load during building process ");

        // Same substring rule as RequestImmediateLoad: any path containing null returns null.
        if (path.Contains("null"))
            return null;

        if (UseWWW())
        {
            string fileName;
            string assetName;
            ResourceLocator.LocateWWWResource(path, out fileName, out assetName);
            AssetBundle ab = (AssetBundle)m_LoadWWWClasses[fileName];
            if (ab != null)
            {
                UnityEngine.Object tempResult = ab.Load(assetName, type);
                if (tempResult != null)
                {
                    return tempResult;
                }
                else
                {
                    Logger.LogError("Failed to load " + path + " - OBJECT WAS: " + assetName + " in " + fileName);
                }
            }
            else
            {
                Logger.LogError("Failed to load " + path + " - AssetBundle could not be loaded : " + fileName);

            }
        }
        else
        {
            UnityEngine.Object resource = Resources.LoadAssetAtPath("Assets/cnGUISkin/" + path, type);

            if (resource != null)
            {
                return resource;
            }

            resource = Resources.LoadAssetAtPath("Assets/_ExternalAssets/" + path, type);

            if (resource != null)
            {
                return resource;
            }

            resource = Resources.LoadAssetAtPath("Assets/_BuildProducts/" + path, type);

            if (resource != null)
            {
                return resource;
            }

            resource = Resources.LoadAssetAtPath("Assets/_BuildProducts/Player/" + path, type);

            if (resource != null)
            {
                return resource;
            }

            if (path.IndexOf("UIAssets") == 0)
            {
                resource = Resources.LoadAssetAtPath("Assets/" + path, type);
                if (resource != null)
                {
                    return resource;
                }
            }
            else if (path.IndexOf("FreezoneSharedAssets") == 0 || path.IndexOf("TutorialAssets") == 0 || path.IndexOf("CharacterCreationAssets") == 0 || path.IndexOf("CharacterSelectionAssets") == 0)
            {
                resource = Resources.LoadAssetAtPath("Assets/" + path, type);
                if (resource != null)
                {
                    return resource;
                }
            }
            if (path.IndexOf("FreezoneSharedAssets") == 0)
            {
                resource = Resources.LoadAssetAtPath("Assets/" + path, type);

                if (resource != null)
                {
                    return resource;
                }
            }
            Logger.LogError("Failed to load " + path);
        }
        return null;
    }

    /// <summary>
    /// Thin typed wrapper over Load. The as cast yields null both when loading fails and when the
    /// asset found is not an AudioClip.
    /// </summary>
    public static AudioClip LoadAudioClip(string path)
    {
        return Load(path, typeof(AudioClip)) as AudioClip;
    }

    /// <summary>
    /// Starts a background load at priority -1 and returns the request without waiting, so the
    /// caller must poll isDone or yield on it. It returns null when the bundle has not been
    /// downloaded or threaded loading is off.
    /// </summary>
    public static AssetBundleRequest RequestPreload(string path, System.Type t)
    {
        if (UseWWW())
        {
            string fileName;
            string assetName;
            ResourceLocator.LocateWWWResource(path, out fileName, out assetName);
            AssetBundle ab = (AssetBundle)m_LoadWWWClasses[fileName];
            if (ab != null)
            {
                if (kThreadedLoading)
                {
                    AssetBundleRequest asset = ab.LoadAsync(assetName, t, -1);
                    return asset;
                }
            }
        }
        return null;
    }

    /// <summary>
    /// Coroutine body behind RequestLoad. After the null checks it either loads synchronously or
    /// starts LoadAsync and waits frame by frame. On any failure it only logs and leaves rh.result
    /// as it was, so a caller that tests the holder for null afterwards should clear it before the
    /// request.
    /// </summary>
    private IEnumerator RequestedLoadHandler(string path, System.Type t, ResultHolder rh)
    {
        if (!Application.isPlaying)
            throw new Exception("Must not use AssetLoader.Load during building process ");

        // Two forms end the request with a null result: a path that starts with null after
        // trimming, as in null/x, and a path whose file name without extension is null in any
        // letter case, as in Items/NULL.prefab.
        if (path.Trim().StartsWith("null"))
        {
            rh.result = null;
            yield break;
        }
        if (System.IO.Path.GetFileNameWithoutExtension(path).ToLower().Equals("null"))
        {
            rh.result = null;
            yield break;
        }
        if (!UseWWW())
        {
            rh.result = AssetLoader.Load(path, t);
            yield return 0;
            yield break;
        }


        string fileName;
        string assetName;
        ResourceLocator.LocateWWWResource(path, out fileName, out assetName);
        AssetBundle ab = (AssetBundle)m_LoadWWWClasses[fileName];
        if (ab != null)
        {
            UnityEngine.Object tempResult = null;
            if (kThreadedLoading)
            {
                AssetBundleRequest resultRequest = ab.LoadAsync(assetName, t, 0);
                // Polls once per frame until the background load reports done, and only then reads
                // its asset.
                while (!resultRequest.isDone)
                    yield return 0;
                tempResult = resultRequest.asset;
            }
            else
            {
                tempResult = ab.Load(assetName, t);
            }
            if (tempResult != null)
            {
                rh.result = tempResult;
            }
            else
            {
                Logger.LogError("Failed to load " + path + " - OBJECT WAS: " + assetName + " in " + fileName + " type " + t.ToString());
            }
        }
        else
        {
            Logger.LogError("Failed to load " + path + " - URL Asset bundle has not been loaded WAS: " + fileName);
        }
    }

    /* IF TRUE, DOWNLOAD FROM WWW USING THE RESOURCELOCATOR CLASS TO FIGURE OUT WHERE ... */
    public static bool UseWWW()
    {
        // Every branch in this class that chooses between local assets and bundles tests this
        // value, and kThreadedLoading copies it at type load. Returning true sends every load
        // through the downloaded bundles.
        return true;
    }

    public static string GetFullUrl(string url)
    {
        if (Application.isEditor)
        {
            string baseUrl = "http://assets.example/unity/dev/";

            baseUrl = "file://" + Application.dataPath + "/_BuildProducts/Player/";
            return baseUrl + url;
        }
        else if (Application.platform == RuntimePlatform.OSXPlayer)
        {
            string baseUrl = "file:///Users/build/Autobuild-FusionFall-WIP/Assets/_BuildProducts/Player/";
            return baseUrl + url;
        }
        return BaseUrl + url;
    }

    /// <summary>
    /// Holds the shaders that PreloadShaders finds and keeps references to them for as long as the
    /// type lives. Shader.Find returns null for a name it cannot find, so any slot may be null.
    /// </summary>
    private static Shader[] ms_PreloadedShaders = null;
    /// <summary>
    /// Looks up a fixed list of shader names with Shader.Find into ms_PreloadedShaders, then
    /// applies cnOption. Start calls it once, after the character creation group and the
    /// shadow-caster assets, and before character selection.
    /// </summary>
    private static void PreloadShaders()
    {
        ms_PreloadedShaders = new Shader[40];
        ms_PreloadedShaders[0] = Shader.Find("Hidden/TerrainEngine/Splatmap/Lightmap-BaseMap");
        ms_PreloadedShaders[1] = Shader.Find("Hidden/TerrainEngine/Splatmap/Lightmap-FirstPass");
        ms_PreloadedShaders[2] = Shader.Find("Hidden/TerrainEngine/Splatmap/Lightmap-AddPass");

        ms_PreloadedShaders[3] = Shader.Find("Hidden/TerrainEngine/Splatmap/Lightmap-BlendPass");

        ms_PreloadedShaders[5] = Shader.Find("Hidden/TerrainEngine/Details/BillboardWavingDoublePass");

        ms_PreloadedShaders[6] = Shader.Find("Hidden/TerrainEngine/Details/Vertexlit");

        ms_PreloadedShaders[7] = Shader.Find("Hidden/TerrainEngine/Details/WavingDoublePass");

        ms_PreloadedShaders[8] = Shader.Find("Hidden/TerrainEngine/Details/BillboardWavingDoublePass");

        ms_PreloadedShaders[9] = Shader.Find("Hidden/TerrainEngine/Details/Vertexlit");

        ms_PreloadedShaders[10] = Shader.Find("Hidden/TerrainEngine/Details/WavingDoublePass");

        ms_PreloadedShaders[11] = Shader.Find("Skin_DirLight_AmbLight");

        ms_PreloadedShaders[12] = Shader.Find("Skin_DirLight_AmbLight_blendOneOne");

        ms_PreloadedShaders[13] = Shader.Find("Skin_DirLight_AmbLight_blendSrcalphaInvsrcalpha");

        ms_PreloadedShaders[14] = Shader.Find("Skin_DirLight_AmbLight_blendSrcalphaInvsrcalphaTest");

        ms_PreloadedShaders[15] = Shader.Find("Skin_DirLight_AmbLight_cullOff");

        ms_PreloadedShaders[16] = Shader.Find("Skin_DirLight_AmbLight_blendSrcalphaInvsrcalpha_cullOff");

        ms_PreloadedShaders[17] = Shader.Find("Skin_DirLight_AmbLight_blendSrcalphaInvsrcalpha_zwriteOff");

        ms_PreloadedShaders[18] = Shader.Find("Skin_DirLight_AmbLight_blendSrcalphaInvsrcalphaTest_cullOff");

        ms_PreloadedShaders[19] = Shader.Find("ToonShading");

        ms_PreloadedShaders[20] = Shader.Find("ToonShading_blendOneOne");

        ms_PreloadedShaders[21] = Shader.Find("ToonShading_blendSrcalphaInvsrcalpha");

        ms_PreloadedShaders[22] = Shader.Find("ToonShading_blendSrcalphaInvsrcalphaTest");

        ms_PreloadedShaders[23] = Shader.Find("shadow");

        ms_PreloadedShaders[24] = Shader.Find("SkinnedToonShading");

        ms_PreloadedShaders[25] = Shader.Find("SkinnedToonShading_blendOneOne");

        ms_PreloadedShaders[26] = Shader.Find("SkinnedToonShading_blendSrcalphaInvsrcalpha");

        ms_PreloadedShaders[27] = Shader.Find("SkinnedToonShading_blendSrcalphaInvsrcalphaTest");

        ms_PreloadedShaders[28] = Shader.Find("SkinnedToonShading_blendSrcalphaInvsrcalphaTest_cullOff");

        ms_PreloadedShaders[29] = Shader.Find("SkinnedToonShading_cullOff");

        ms_PreloadedShaders[30] = Shader.Find("SkinnedToonShading_vertexColorAD");

        ms_PreloadedShaders[31] = Shader.Find("SkinnedToonShadingWithOutline");

        cnOption.Apply();
    }

    private IEnumerator PreloadEffects()
    {
        yield return 0;
    }

    public static WWW DownloadMusicWWW(string musicName)
    {
        string theUrl = GetFullUrl("bgm/" + musicName);
        return new WWW(theUrl);
    }

    private string LoadLocalWWW(string name, int version)
    {
        string theUrl = string.Copy(name);
        if (name.IndexOf("JalvelorResources_") >= 0)
        {
            theUrl = theUrl.Replace("JalvelorResources_", "JalvelorResources" + localized.attachFolderNameStr[(int)localized.local]);
            WWW l = new WWW(theUrl);
            if (l.error == null && l.assetBundle)
            {
                Logger.Log("LoadLoacalWWW " + theUrl);
                return theUrl;
            }

        }
        else if (name.IndexOf("Map_") >= 0)
        {
            theUrl = theUrl.Replace("Map_", "Map" + localized.attachFolderNameStr[(int)localized.local]);
            WWW l = new WWW(theUrl);
            if (l.error == null && l.assetBundle)
            {
                Logger.Log("LoadLoacalWWW " + theUrl);
                return theUrl;
            }
        }
        return name;
    }

    /// <summary>
    /// Downloads one bundle by file name and stores it in m_LoadWWWClasses, retrying until a bundle
    /// arrives or a give-up rule ends the loop. With bCheckProgress true it also sets the panel's
    /// file label and the static fReadProgress and bReadProgress that the progress functions and
    /// DrawPercent read. These values are shared, so two tracked downloads running at once write
    /// over each other. A name that already holds a non-null bundle skips the loop entirely.
    /// </summary>
    private IEnumerator LoadWWW(string name, int version, bool bCheckProgress)
    {
        if (bCheckProgress)
        {
            // The label falls back to the raw file name. dicDownloadFilename replaces it with a
            // readable description when it has an entry, so LobbyMusic.resourceFile shows as
            // Background Music - Lobby.
            strFilenameForLoadingScreen = name;

            string newString = strFilenameForLoadingScreen;

            if (dicDownloadFilename.TryGetValue(strFilenameForLoadingScreen, out newString))
            {
                strFilenameForLoadingScreen = newString;
            }
        }

        // The URL is built once, so every retry requests the same address.
        string theUrl = GetFullUrl(name);

        int count = 0;

        while (m_LoadWWWClasses[name] == null)
        {
            // Start time of this attempt, used for the progress estimate while the request reports
            // no download progress.
            float time = Time.time;

            // Reset at each attempt, with or without bCheckProgress, so a retry starts its bar
            // from zero.
            fReadProgress = 0;

            WWWCached www = new WWWCached(theUrl, version);
            www.useLowPriorityDecompression = JalvelorLoader.IsReadyForPlay();

            while (!www.isDone)
            {
                if (bCheckProgress)
                {

                    // While the request is not downloading, bReadProgress switches the label in
                    // DrawPercent from DOWNLOADING to VERIFYING.
                    bReadProgress = (!www.isDownloading);

                    // While downloading, the bar follows the request's own progress. Otherwise it
                    // climbs with the seconds since the attempt began, capped at 1 and never
                    // moving backwards: 0.3 s in gives 0.3, unless the value is already higher.
                    if (www.isDownloading)
                        fReadProgress = www.progress;
                    else
                        fReadProgress = Mathf.Max(fReadProgress, Mathf.Min(1.0f, Time.time - time));
                }
                // Waits one frame per poll and does nothing else between checks.
                yield return 0;
            }

            // The result is stored even when it is null. A failed attempt therefore leaves a null
            // value, and the loop condition runs another attempt.
            m_LoadWWWClasses[name] = www.assetBundle;
            Logger.Log("m_LoadWWWClasses[name] = www.assetBundle " + name);

            ++count;

            if (m_LoadWWWClasses[name] == null)
            {
                Logger.Log("Try:" + count + " " + theUrl);
                // An .ogg file gets one attempt only and ends quietly, without a streaming error.
                if (name.Contains(".ogg"))
                {                    
                    yield break;
                }
                // count passes 20 on the 21st failed attempt.
                if (count > 20)
                {
                    // For a language other than the first, when the URL contains that language's
                    // folder tag after its first character, the loop stops without an error and
                    // the name keeps its null entry.
                    if ((int)localized.local != 0 && theUrl.IndexOf(localized.attachFolderNameStr[(int)localized.local]) > 0)
                    {
                        break;
                    }
                    // Any other file that fails 21 times becomes a streaming error, and through
                    // DownloadGroup or DownloadDongs that error stops the whole download sequence.
                    if (www.error != null)
                    {
                        m_StreamingError = www.error + ", please retry in a few minutes.";
                    }
                    else
                    {
                        m_StreamingError = "All connections busy, please retry in a few minutes.";
                    }
                    yield break;
                }
            }
        }

        // The entry can be null here only after the localized give-up break above, since the other
        // give-up paths leave the coroutine directly.
        if (m_LoadWWWClasses[name] != null)
        {
            Logger.Log("loaded m_LoadWWWClasses[name] = www.assetBundle " + name);
        }
        

    }


    /// <summary>
    /// Scales a fraction from 0 to 1 into a whole-number percentage string for the small panel:
    /// 0.456 becomes 45.6, which rounds to 46 and shows as 46%. Values above 1 are not clamped.
    /// </summary>
    private static string GetPercent(float percent)
    {
        int percentInt = Mathf.RoundToInt(percent * 100.0f);
        return percentInt.ToString() + "%";
    }

    /// <summary>
    /// Returns the first stage, in display order, that still has an incomplete group, where each
    /// test covers the groups that stage adds. In this class it only tags Reporter's progress
    /// messages, and it gives Max once all seven groups are done.
    /// </summary>
    private eStep GetCurrentStep()
    {
        eStep step = eStep.Max;

        if (!IsReadyFor(AssetLoader.Mode.CharacterCreation)
                    || !IsReadyFor(AssetLoader.Mode.CharacterSelection))
        {
            step = eStep.Preload;
        }
        else if (!IsReadyFor(AssetLoader.Mode.Tutorial))
        {
            step = eStep.Tutorial;
        }
        else if (!IsReadyFor(AssetLoader.Mode.FreeZone)
                    || !IsReadyFor(AssetLoader.Mode.FreeZoneComplete))
        {
            step = eStep.Future;
        }
        else if (!IsReadyFor(AssetLoader.Mode.PaidZone)
                    || !IsReadyFor(AssetLoader.Mode.PaidZoneComplete))
        {
            step = eStep.Past;
        }

        return step;
    }

    /// <summary>
    /// Draws the large loading panel for the first group that is not ready. It opens a 509 by 309
    /// group centered on the screen, picks a label, and hands the stage fraction to DrawPercent,
    /// whose last EndGroup closes this group. This method ends the group itself only when nothing
    /// is pending. The checks run in order: the paid-zone flag with the Past stage first, then the
    /// free-zone flag with Future, then the base Preload and Tutorial checks.
    /// </summary>
    private void FullScreen()
    {

        // Centering subtracts about half the panel size: on a 1024 by 768 screen the panel starts
        // at x 258, y 230.
        Rect r = new Rect(Screen.width / 2 - 254, Screen.height / 2 - 154, 509, 309);

        GUI.BeginGroup(r);

        float percent = 0;
        // While ms_LoadPayzone is set, every pending group from character creation through
        // paid-zone completion is measured against the Past stage, so the lower bar shows the
        // whole download rather than the current group.
        if (ms_LoadPayzone)
        {
            if (!IsReadyFor(AssetLoader.Mode.CharacterCreation))
            {
                strStepnameForLoadingScreen = "LOADING CHARACTER CREATION ASSETS";

                percent = GetProgress(eStep.Past);
                DrawPercent(percent);
                return;
            }
            if (!IsReadyFor(AssetLoader.Mode.CharacterSelection))
            {
                strStepnameForLoadingScreen = "LOADING CHARACTER SELECTION ASSETS";

                percent = GetProgress(eStep.Past);
                DrawPercent(percent);
                return;
            }
            if (!IsReadyFor(AssetLoader.Mode.Tutorial))
            {
                strStepnameForLoadingScreen = "LOADING TRAINING GROUNDS ASSETS";

                percent = GetProgress(eStep.Past);
                DrawPercent(percent);
                return;
            }
            if (!IsReadyFor(AssetLoader.Mode.FreeZone))
            {
                strStepnameForLoadingScreen = "LOADING TRAINING GROUNDS ASSETS";

                percent = GetProgress(eStep.Past);
                DrawPercent(percent);
                return;
            }
            if (!IsReadyFor(AssetLoader.Mode.FreeZoneComplete))
            {
                strStepnameForLoadingScreen = "LOADING TRAINING GROUNDS AREA";

                percent = GetProgress(eStep.Past);
                DrawPercent(percent);
                return;
            }
            if (!IsReadyFor(AssetLoader.Mode.PaidZone))
            {
                strStepnameForLoadingScreen = "LOADING WORLD ASSETS";

                percent = GetProgress(eStep.Past);
                DrawPercent(percent);
                return;
            }
            if (!IsReadyFor(AssetLoader.Mode.PaidZoneComplete))
            {
                strStepnameForLoadingScreen = "LOADING WORLD AREA";

                percent = GetProgress(eStep.Past);
                DrawPercent(percent);
                return;
            }
        }
        // Reached when paid loading is off or all seven groups are ready. The bar measures the
        // Future stage.
        if (ms_LoadFreezone)
        {
            if (!IsReadyFor(AssetLoader.Mode.CharacterCreation))
            {
                strStepnameForLoadingScreen = "LOADING CHARACTER CREATION ASSETS";

                percent = GetProgress(eStep.Future);
                DrawPercent(percent);
                return;
            }
            if (!IsReadyFor(AssetLoader.Mode.CharacterSelection))
            {
                strStepnameForLoadingScreen = "LOADING CHARACTER SELECTION ASSETS";

                percent = GetProgress(eStep.Future);
                DrawPercent(percent);
                return;
            }
            if (!IsReadyFor(AssetLoader.Mode.Tutorial))
            {
                strStepnameForLoadingScreen = "LOADING TRAINING GROUNDS ASSETS";

                percent = GetProgress(eStep.Future);
                DrawPercent(percent);
                return;
            }
            if (!IsReadyFor(AssetLoader.Mode.FreeZone))
            {
                strStepnameForLoadingScreen = "LOADING TRAINING GROUNDS ASSETS";

                percent = GetProgress(eStep.Future);
                DrawPercent(percent);
                return;
            }
            if (!IsReadyFor(AssetLoader.Mode.FreeZoneComplete))
            {
                strStepnameForLoadingScreen = "LOADING TRAINING GROUNDS AREA";

                percent = GetProgress(eStep.Future);
                DrawPercent(percent);
                return;
            }
        }
        // Base case when both flags are off or their groups are ready: the character groups are
        // measured with Preload, and the tutorial with the Tutorial stage.
        if (!IsReadyFor(AssetLoader.Mode.CharacterCreation))
        {
            strStepnameForLoadingScreen = "LOADING CHARACTER CREATION ASSETS";

            percent = GetProgress(AssetLoader.eStep.Preload);
            DrawPercent(percent);
            return;
        }
        if (!IsReadyFor(AssetLoader.Mode.CharacterSelection))
        {
            strStepnameForLoadingScreen = "LOADING CHARACTER SELECTION ASSETS";

            percent = GetProgress(eStep.Preload);
            DrawPercent(percent);
            return;
        }
        if (!IsReadyFor(AssetLoader.Mode.Tutorial))
        {
            strStepnameForLoadingScreen = "LOADING TRAINING GROUNDS ASSETS";

            percent = GetProgress(eStep.Tutorial);
            DrawPercent(percent);
            return;
        }
        // Nothing is pending. The step label is cleared, and this method closes its own group
        // because DrawPercent was not called.
        strStepnameForLoadingScreen = "";
        GUI.EndGroup();
    }

    /// <summary>
    /// Small-panel twin of FullScreen with shorter labels. It opens a 150 by 30 group 160 pixels
    /// from the right edge at y 361, and DrawPercentMini closes that group. DrawAll calls this
    /// whenever the full panel is off, so once all groups are ready it still runs on each GUI event
    /// and draws nothing.
    /// </summary>
    private void MiniScreen()
    {

        Rect r = new Rect(Screen.width - 160, 361, 150, 30);

        GUI.BeginGroup(r);

        float percent = 0;
        if (ms_LoadPayzone)
        {
            if (!IsReadyFor(AssetLoader.Mode.CharacterCreation))
            {
                strStepnameForLoadingScreen = "LOADING CHAR CREATION ASSETS";

                percent = GetProgress(eStep.Past);
                DrawPercentMini(percent);
                return;
            }
            if (!IsReadyFor(AssetLoader.Mode.CharacterSelection))
            {
                strStepnameForLoadingScreen = "LOADING CHAR SELECTION ASSETS";

                percent = GetProgress(eStep.Past);
                DrawPercentMini(percent);
                return;
            }
            if (!IsReadyFor(AssetLoader.Mode.Tutorial))
            {
                strStepnameForLoadingScreen = "LOADING TRAINING GROUNDS ASSETS";

                percent = GetProgress(eStep.Past);
                DrawPercentMini(percent);
                return;
            }
            if (!IsReadyFor(AssetLoader.Mode.FreeZone))
            {
                strStepnameForLoadingScreen = "LOADING TRAINING GROUNDS ASSETS";

                percent = GetProgress(eStep.Past);
                DrawPercentMini(percent);
                return;
            }
            if (!IsReadyFor(AssetLoader.Mode.FreeZoneComplete))
            {
                strStepnameForLoadingScreen = "LOADING TRAINING GROUNDS AREA";

                percent = GetProgress(eStep.Past);
                DrawPercentMini(percent);
                return;
            }
            if (!IsReadyFor(AssetLoader.Mode.PaidZone))
            {
                strStepnameForLoadingScreen = "LOADING WORLD ASSETS";

                percent = GetProgress(eStep.Past);
                DrawPercentMini(percent);
                return;
            }
            if (!IsReadyFor(AssetLoader.Mode.PaidZoneComplete))
            {
                strStepnameForLoadingScreen = "LOADING WORLD AREA";

                percent = GetProgress(eStep.Past);
                DrawPercentMini(percent);
                return;
            }
        }
        if (ms_LoadFreezone)
        {
            if (!IsReadyFor(AssetLoader.Mode.CharacterCreation))
            {
                strStepnameForLoadingScreen = "LOADING CHAR CREATION ASSETS";

                percent = GetProgress(eStep.Future);
                DrawPercentMini(percent);
                return;
            }
            if (!IsReadyFor(AssetLoader.Mode.CharacterSelection))
            {
                strStepnameForLoadingScreen = "LOADING CHAR SELECTION ASSETS";

                percent = GetProgress(eStep.Future);
                DrawPercentMini(percent);
                return;
            }
            if (!IsReadyFor(AssetLoader.Mode.Tutorial))
            {
                strStepnameForLoadingScreen = "LOADING TRAINING GROUNDS ASSETS";

                percent = GetProgress(eStep.Future);
                DrawPercentMini(percent);
                return;
            }
            if (!IsReadyFor(AssetLoader.Mode.FreeZone))
            {
                strStepnameForLoadingScreen = "LOADING TRAINING GROUNDS ASSETS";

                percent = GetProgress(eStep.Future);
                DrawPercentMini(percent);
                return;
            }
            if (!IsReadyFor(AssetLoader.Mode.FreeZoneComplete))
            {
                strStepnameForLoadingScreen = "LOADING TRAINING GROUNDS AREA";

                percent = GetProgress(eStep.Future);
                DrawPercentMini(percent);
                return;
            }
        }
        if (!IsReadyFor(AssetLoader.Mode.CharacterCreation))
        {
            strStepnameForLoadingScreen = "LOADING CHAR CREATION ASSETS";


            percent = GetProgress(eStep.Preload);
            DrawPercentMini(percent);
            return;
        }
        if (!IsReadyFor(AssetLoader.Mode.CharacterSelection))
        {
            strStepnameForLoadingScreen = "LOADING CHAR SELECTION ASSETS";

            percent = GetProgress(eStep.Preload);
            DrawPercentMini(percent);
            return;
        }
        if (!IsReadyFor(AssetLoader.Mode.Tutorial))
        {
            strStepnameForLoadingScreen = "LOADING TRAINING GROUNDS ASSETS";

            percent = GetProgress(eStep.Tutorial);
            DrawPercentMini(percent);
            return;
        }
        strStepnameForLoadingScreen = "";
        GUI.EndGroup();
    }

    /// <summary>
    /// The asset manager events (FuncType by FuncNumber), which GlobalManager hands over with
    /// SendMessage (cnEvent.ManagerType.Asset).
    /// </summary>
    public void ReceiveEvent(cnEvent myevent)
    {
        switch ((FuncType)myevent.FuncNumber)
        {
            case FuncType.UnLoadAllOutCombatAsset:
                // Back at the login screen: the world's assets that nothing uses any more are freed.
                Resources.UnloadUnusedAssets();
                break;
            case FuncType.LoadCharSelectScreenNoChars:
                // An account with no characters has none to load: the character screen opens with
                // the small progress display instead of the full loading screen.
                bFullScreen = false;
                break;
        }
    }

    /// <summary>
    /// Unity calls this for each GUI event. Nothing is drawn until a manifest exists, which also
    /// keeps the progress functions from reading a null manifest.
    /// </summary>
    void OnGUI()
    {
        if (m_AssetBundleManifest != null)
        {
            DrawAll();
        }
    }
    /// <summary>
    /// Draws in layers: the error window first, then, when the progress display is on, the optional
    /// full-screen background and either the full or the small progress panel.
    /// </summary>
    private void DrawAll()
    {
        // pMenuSkin must be assigned; Awake reads its styles as well.
        GUI.skin = pMenuSkin;
        if (m_StreamingError != null)
        {
            Rect rm = new Rect(Screen.width / 2 - 100, Screen.height / 2 - 50, 300, 120);
            // The window uses id 0 and ErrorPopup as its body. It is drawn again on every pass
            // until OK clears m_StreamingError.
            rm = GUI.Window(0, rm, ErrorPopup, "Could not load all assets.");
        }

        if (!kDisplayProgress || !UseWWW())
            return;

        if (bLoadingFromGameframe)
        {
            GUI.depth = 5;
            Rect rLoad = new Rect(0, 0, Screen.width, Screen.height);
            // Without LoadTexture nothing is painted, and a log line is written on each GUI event.
            if (LoadTexture)
            {
                GUI.DrawTexture(rLoad, BackTexture);
                GUI.DrawTexture(rLoad, LoadTexture, ScaleMode.ScaleToFit);
            }
            else
                Logger.Log("!!!!!!!!!!!!!!!!!!LoadTexture Not Loaded");
        }

        //Full screen
        if (bFullScreen && !JalvelorLoader.IsReadyForPlay())
        {
            // The full panel shows only while bFullScreen is set and JalvelorLoader does not
            // report ready for play. Otherwise the small panel is drawn.
            FullScreen();
        }
        //Small Screen Loader
        else
        {
            MiniScreen();
        }
    }

    /// <summary>
    /// Fills the group that FullScreen opened with a frame, a tip text, a label and bar for the
    /// file being read, then the step label and a bar for the stage fraction. Its final EndGroup
    /// closes FullScreen's group, so it must be called only from inside that group.
    /// </summary>
    private void DrawPercent(float percent)
    {
        Rect r = new Rect(0, 0, 509, 309);

        GUI.Box(r, "", MenuFrame);

        // A tip is picked once, when bSetLocalState is set and no tip is stored yet. For languages
        // other than KOREA it waits until localized.bIsFontLoad is true. If no
        // CnGuiLoadingScreenTips component sits on this GameObject, the check repeats on every GUI
        // event.
        if (bSetLocalState == true && strGameTips.Equals(""))
        {
            if ((localized.bIsFontLoad && localized.local != eLocal.KOREA) || localized.local == eLocal.KOREA)
            {
                CnGuiLoadingScreenTips tl = this.GetComponent(typeof(CnGuiLoadingScreenTips)) as CnGuiLoadingScreenTips;
                if (tl)
                {
                    Logger.Log("Load GameTips Text : " + localized.local);
                    strGameTips = tl.RandomPickTips();
                }
            }
        }

        Rect gtr = new Rect(120, 62, 350, 112);
        GUI.TextArea(gtr, strGameTips, MenuGameTips);

        string maybeChangedLocationString = strFilenameForLoadingScreen;

        // bReadProgress, set by LoadWWW, selects VERIFYING while the request is not downloading
        // and DOWNLOADING otherwise.
        if (bReadProgress)
        {
            Rect dr = new Rect(29, 196, 450, 19);
            GUI.Label(dr, "VERIFYING " + maybeChangedLocationString);
        }
        else
        {
            Rect dr = new Rect(29, 196, 450, 19);
            GUI.Label(dr, "DOWNLOADING " + maybeChangedLocationString);

        }


        Rect dbr = new Rect(30, 217, 448, 17);
        GUI.BeginGroup(dbr);


        // The width is 15 plus 448 times the file fraction: 15 pixels at 0, 239 at 0.5 and 463 at
        // 1, which the 448-pixel group clips.
        Rect dbr2 = new Rect(0, 0, 15 + 448 * fReadProgress, 17);
        GUI.Box(dbr2, "", MenuBar);

        GUI.EndGroup();

        Rect dr2 = new Rect(29, 236, 450, 19);
        GUI.Label(dr2, strStepnameForLoadingScreen);

        Rect dbr3 = new Rect(30, 257, 448, 17);
        GUI.BeginGroup(dbr3);

        // Same formula, applied to the stage fraction that FullScreen passes in.
        Rect dbr4 = new Rect(0, 0, 15 + 448 * percent, 17);
        GUI.Box(dbr4, "", MenuBar);

        GUI.EndGroup();

        // Closes the group opened by the caller, FullScreen.
        GUI.EndGroup();
    }

    /// <summary>
    /// Draws the label and bar of the small panel inside MiniScreen's group, then closes that group
    /// with its last EndGroup.
    /// </summary>
    private void DrawPercentMini(float percent)
    {
        GUI.depth = 30;

        // The label is the step name followed by the rounded percentage, such as LOADING WORLD
        // ASSETS 52%.
        string percentStr = (strStepnameForLoadingScreen) + " " + GetPercent(percent);
        Rect dr = new Rect(0, 0, 150, 10);
        GUI.Label(dr, percentStr, MenuSLabel);

        Rect d2r = new Rect(10, 15, 130, 8);
        GUI.BeginGroup(d2r);

        Rect b2r = new Rect(0, 0, 130, 8);
        GUI.Box(b2r, "", MenuSBox);

        // The inner bar sits one pixel inside the 130 by 8 box and is 128 times percent wide: 64
        // pixels at 0.5.
        Rect b2r2 = new Rect(1, 1, 128 * percent, 6);
        GUI.Box(b2r2, "", MenuSBar);

        GUI.EndGroup();

        GUI.EndGroup();
    }

    /// <summary>
    /// Styles read from pMenuSkin in Awake. The first three serve the full panel and the S styles
    /// serve the small panel.
    /// </summary>
    private GUIStyle MenuFrame;
    private GUIStyle MenuBar;
    private GUIStyle MenuGameTips;

    private GUIStyle MenuSLabel;
    private GUIStyle MenuSBar;
    private GUIStyle MenuSBox;



    public Texture LoadTexture;
    public Texture BackTexture;
    public GUISkin pMenuSkin;

    /// <summary>
    /// Text after DOWNLOADING or VERIFYING in the full panel, set by LoadWWW only when it tracks
    /// progress.
    /// </summary>
    string strFilenameForLoadingScreen = "";
    /// <summary>
    /// Step label that FullScreen or MiniScreen sets before drawing and clears when nothing is
    /// pending.
    /// </summary>
    string strStepnameForLoadingScreen = "";
    string strGameTips = "";

    /// <summary>
    /// Fraction from 0 to 1 of the file LoadWWW is reading. The progress functions add it to their
    /// loaded counts, so a partly read file counts as part of an entry. It is static and shared by
    /// every LoadWWW call.
    /// </summary>
    private static float fReadProgress = 0f;
    /// <summary>
    /// True while the current request reports that it is not downloading; it selects the VERIFYING
    /// label.
    /// </summary>
    private static bool bReadProgress = false;

    public bool bMusic = true;
    /// <summary>
    /// Must be true before DrawPercent picks a game tip.
    /// </summary>
    public static bool bSetLocalState = false;

    public static int iNumLoadingChars = 4;

    // dictionary to map file names to their human readable descriptions
    public Dictionary<string, string> dicDownloadFilename = new Dictionary<string, string>(5);

    /// <summary>
    /// Prepares everything the static functions and the GUI need before Start runs. It builds the
    /// asset table, sets up the reporter, publishes this instance as m_Singleton and the manifest
    /// as CachingManifest.singleton, caches the GUI styles and fills the label dictionary.
    /// CachingManifest.singleton may still be null here; Start sets it again after downloading the
    /// manifest.
    /// </summary>
    void Awake()
    {
        AssetData.BuildTableAsset();
        //Initializing Reporter tool
        Reporter.Init(gameObject.AddComponent(typeof(Reporter)) as Reporter);
        Application.ExternalCall("MarkProgress", 1);

        m_Singleton = this;
        CachingManifest.singleton = m_AssetBundleManifest;

        // GetStyle is called on pMenuSkin, so a missing skin fails here, before any download
        // starts.
        MenuFrame = pMenuSkin.GetStyle("frame");
        MenuBar = pMenuSkin.GetStyle("bar");
        MenuGameTips = pMenuSkin.GetStyle("GameTips");

        MenuSLabel = pMenuSkin.GetStyle("SLabel");
        MenuSBar = pMenuSkin.GetStyle("sbar");
        MenuSBox = pMenuSkin.GetStyle("SBox");

        // Dictionary.Add throws on a repeated key, so each file name may appear only once in this
        // list.
        dicDownloadFilename.Add("UI_backgrounds.resourceFile", "UI Elements");
        dicDownloadFilename.Add("UI_boosts.resourceFile", "UI Elements");
        dicDownloadFilename.Add("UI_csBGs.resourceFile", "UI Elements");
        dicDownloadFilename.Add("UI_emoteChatIcon.resourceFile", "UI Elements");
        dicDownloadFilename.Add("UI_EP.resourceFile", "UI Elements");
        dicDownloadFilename.Add("UI_FU.resourceFile", "UI Elements");
        dicDownloadFilename.Add("UI_fusionMeter.resourceFile", "UI Elements");
        dicDownloadFilename.Add("UI_launcher.resourceFile", "UI Elements");
        dicDownloadFilename.Add("UI_map.resourceFile", "UI Elements");
        dicDownloadFilename.Add("UI_minimap.resourceFile", "UI Elements");

        dicDownloadFilename.Add("LobbyMusic.resourceFile", "Background Music - Lobby");

        dicDownloadFilename.Add("CharacterCreation.resourceFile", "Character Gear");

        dicDownloadFilename.Add("TableData.resourceFile", "NPC Data Tables");
        dicDownloadFilename.Add("CharacterSelection.resourceFile", "Character Selection Data");
        dicDownloadFilename.Add("CharacterSelection_wear_back.resourceFile", "Character Selection Wearables Data");
        dicDownloadFilename.Add("CharacterSelection_wear_glass.resourceFile", "Character Selection Wearables Data");
        dicDownloadFilename.Add("CharacterSelection_wear_hat.resourceFile", "Character Selection Wearables Data");
        dicDownloadFilename.Add("CharacterSelection_wear_pants.resourceFile", "Character Selection Wearables Data");
        dicDownloadFilename.Add("CharacterSelection_wear_shirts.resourceFile", "Character Selection Wearables Data");
        dicDownloadFilename.Add("CharacterSelection_wear_shoes.resourceFile", "Character Selection Wearables Data");
        dicDownloadFilename.Add("CharacterSelection_wear_weapon.resourceFile", "Character Selection Wearables Data");
        dicDownloadFilename.Add("CharacterSelection_wear_vehicle.resourceFile", "Character Selection Wearables Data");
        dicDownloadFilename.Add("CharacterSelection_wear_head.resourceFile", "Character Selection Wearables Data");
        dicDownloadFilename.Add("CharacterSelection_wear_face.resourceFile", "Character Selection Wearables Data");

        dicDownloadFilename.Add("Character_Texture_misc.resourceFile", "Character Texture");
        dicDownloadFilename.Add("Character_Texture_hat.resourceFile", "Character Texture");
        dicDownloadFilename.Add("Character_Texture_head.resourceFile", "Character Texture");
        dicDownloadFilename.Add("Character_Texture_pants.resourceFile", "Character Texture");
        dicDownloadFilename.Add("Character_Texture_weapon.resourceFile", "Character Texture");
        dicDownloadFilename.Add("Character_Texture_back.resourceFile", "Character Texture");
        dicDownloadFilename.Add("Character_Texture_face.resourceFile", "Character Texture");
        dicDownloadFilename.Add("Character_Texture_glass.resourceFile", "Character Texture");
        dicDownloadFilename.Add("Character_Texture_shirts.resourceFile", "Character Texture");
        dicDownloadFilename.Add("Character_Texture_shoes.resourceFile", "Character Texture");
        dicDownloadFilename.Add("Character_Texture_vehicle.resourceFile", "Character Texture");

        dicDownloadFilename.Add("Character_Texture_npc1.resourceFile", "NPC Texture");
        dicDownloadFilename.Add("Character_Texture_npc2.resourceFile", "NPC Texture");
        dicDownloadFilename.Add("Character_Texture_npc3.resourceFile", "NPC Texture");

        // The format 00# pads to three digits: 0 gives Nano_000.resourceFile, 7 gives
        // Nano_007.resourceFile, and 49, the last, gives Nano_049.resourceFile.
        for (int i = 0; i < 50; ++i)
        {
            dicDownloadFilename.Add(string.Format("Nano_{0:00#}.resourceFile", i), "Nano Data");
        }
        dicDownloadFilename.Add("Icons.resourceFile", "Icons");
        dicDownloadFilename.Add("Effects.resourceFile", "Particle Effects");
        dicDownloadFilename.Add("TrainingGrounds.resourceFile", "Training Ground World Assets");
        dicDownloadFilename.Add("NpcTexture.resourceFile", "NPC Textures");
        dicDownloadFilename.Add("Map_00_00.unity3d", "loading ...");
        dicDownloadFilename.Add("TrainingGroundsMusic.resourceFile", "Background Music - Training Grounds");

        dicDownloadFilename.Add("Freearea_shared.resourceFile", "Shared Data");

        dicDownloadFilename.Add("FUSound.resourceFile", "Audio Tracks #1");
        dicDownloadFilename.Add("Map_00_01.unity3d", "Null Void S Border");
        dicDownloadFilename.Add("Map_01_01.unity3d", "Null Void SE Border Map");

        // Zone files come in pairs with the same two numbers: a JalvelorResources data bundle and
        // a Map scene bundle, matching the names that DownloadDongs builds.
        dicDownloadFilename.Add("JalvelorResources_00_02.resourceFile", "Training Grounds - Null Void");
        dicDownloadFilename.Add("Map_00_02.unity3d", "Training Grounds - Null Void");
        dicDownloadFilename.Add("Map_02_01.unity3d", "Null Void E Border Map");

        dicDownloadFilename.Add("JalvelorResources_00_03.resourceFile", "Training Grounds - The Zoo");
        dicDownloadFilename.Add("Map_00_03.unity3d", "Training Grounds - The Zoo");

        dicDownloadFilename.Add("JalvelorResources_01_03.resourceFile", "The Zoo E Border Data");
        dicDownloadFilename.Add("Map_01_03.unity3d", "The Zoo E Border Map");

        dicDownloadFilename.Add("JalvelorResources_00_04.resourceFile", "Training Grounds - Mount Neverest Data");
        dicDownloadFilename.Add("Map_00_04.unity3d", "Training Grounds - Mount Neverest Map");

        dicDownloadFilename.Add("JalvelorResources_01_04.resourceFile", "Mount Neverest E Border Data");
        dicDownloadFilename.Add("Map_01_04.unity3d", "Mount Neverest E Border Map");

        dicDownloadFilename.Add("JalvelorResources_00_05.resourceFile", "Mount Neverest N Border Data");
        dicDownloadFilename.Add("Map_00_05.unity3d", "Mount Neverest NE Border Map");

        dicDownloadFilename.Add("JalvelorResources_14_14.resourceFile", "Instanced Data 1414");
        dicDownloadFilename.Add("Map_14_14.unity3d", "Instanced Map 1414");

        dicDownloadFilename.Add("JalvelorResources_14_12.resourceFile", "Instanced Data 1412");
        dicDownloadFilename.Add("Map_14_12.unity3d", "Instanced Map 1412");

        dicDownloadFilename.Add("GameMusic.resourceFile", "Background Music - the Game");
        dicDownloadFilename.Add("Nano.resourceFile", "Nano Data");

        dicDownloadFilename.Add("JalvelorResources_03_01.resourceFile", "Orchid Bay SW Border Data");
        dicDownloadFilename.Add("Map_03_01.unity3d", "Orchid Bay SW Border Map");

        dicDownloadFilename.Add("JalvelorResources_04_01.resourceFile", "Orchid Bay W Border Data");
        dicDownloadFilename.Add("Map_04_01.unity3d", "Orchid Bay W Border Map");

        dicDownloadFilename.Add("JalvelorResources_05_01.resourceFile", "Bravo Beach S Border Data");
        dicDownloadFilename.Add("Map_05_01.unity3d", "Bravo Beach S Border Map");

        dicDownloadFilename.Add("JalvelorResources_06_01.resourceFile", "Bravo Beach SE Border Data");
        dicDownloadFilename.Add("Map_06_01.unity3d", "Bravo Beach SE Border Map");

        dicDownloadFilename.Add("JalvelorResources_03_02.resourceFile", "Orchid Bay Border Data");
        dicDownloadFilename.Add("Map_03_02.unity3d", "Orchid Bay Border Map");

        dicDownloadFilename.Add("JalvelorResources_04_02.resourceFile", "Orchid Bay Data");
        dicDownloadFilename.Add("Map_04_02.unity3d", "Orchid Bay Map");

        dicDownloadFilename.Add("JalvelorResources_05_02.resourceFile", "Bravo Beach Data");
        dicDownloadFilename.Add("Map_05_02.unity3d", "Bravo Beach Map");

        dicDownloadFilename.Add("JalvelorResources_06_02.resourceFile", "Bravo Beach E Border Data");
        dicDownloadFilename.Add("Map_06_02.unity3d", "Bravo Beach E Border Map");

        dicDownloadFilename.Add("JalvelorResources_02_03.resourceFile", "Townsville Park S Border Data");
        dicDownloadFilename.Add("Map_02_03.unity3d", "Townsville Park S Border Map");

        dicDownloadFilename.Add("JalvelorResources_03_03.resourceFile", "Townsville Center S Border Data");
        dicDownloadFilename.Add("Map_03_03.unity3d", "Townsville Center S Border Map");

        dicDownloadFilename.Add("JalvelorResources_04_03.resourceFile", "Marquee Row Data");
        dicDownloadFilename.Add("Map_04_03.unity3d", "Marquee Row Map");

        dicDownloadFilename.Add("JalvelorResources_05_03.resourceFile", "Morbucks Towers Data");
        dicDownloadFilename.Add("Map_05_03.unity3d", "Morbucks Towers Map");

        dicDownloadFilename.Add("JalvelorResources_06_03.resourceFile", "Offworld Plaza Data");
        dicDownloadFilename.Add("Map_06_03.unity3d", "Offworld Plaza Map");

        dicDownloadFilename.Add("JalvelorResources_07_03.resourceFile", "Offworld Plaza E Border Data");
        dicDownloadFilename.Add("Map_07_03.unity3d", "Offworld Plaza E Border Data");

        dicDownloadFilename.Add("JalvelorResources_02_04.resourceFile", "Townsville Park Data");
        dicDownloadFilename.Add("Map_02_04.unity3d", "Townsville Park Map");

        dicDownloadFilename.Add("JalvelorResources_03_04.resourceFile", "Townsville Center Data");
        dicDownloadFilename.Add("Map_03_04.unity3d", "Townsville Center Map");

        dicDownloadFilename.Add("JalvelorResources_04_04.resourceFile", "City Station Data");
        dicDownloadFilename.Add("Map_04_04.unity3d", "City Station Map");

        dicDownloadFilename.Add("JalvelorResources_05_04.resourceFile", "Mojo's Volcano Data");
        dicDownloadFilename.Add("Map_05_04.unity3d", "Mojo's Volcano Map");

        dicDownloadFilename.Add("JalvelorResources_06_04.resourceFile", "Steam Alley Data");
        dicDownloadFilename.Add("Map_06_04.unity3d", "Steam Alleys Map");

        dicDownloadFilename.Add("JalvelorResources_07_04.resourceFile", "Steam Alley E Border Data");
        dicDownloadFilename.Add("Map_07_04.unity3d", "Steam Alley E Border Map");

        dicDownloadFilename.Add("JalvelorResources_02_05.resourceFile", "City Hall W Border Data");
        dicDownloadFilename.Add("Map_02_05.unity3d", "City Hall W Border Map");

        dicDownloadFilename.Add("JalvelorResources_03_05.resourceFile", "City Hall Data");
        dicDownloadFilename.Add("Map_03_05.unity3d", "City Hall Map");

        dicDownloadFilename.Add("JalvelorResources_04_05.resourceFile", "City Point Data");
        dicDownloadFilename.Add("Map_04_05.unity3d", "City Point Map");

        dicDownloadFilename.Add("JalvelorResources_05_05.resourceFile", "Galaxy Gardens Data");
        dicDownloadFilename.Add("Map_05_05.unity3d", "Galaxy Gardens Map");

        dicDownloadFilename.Add("JalvelorResources_06_05.resourceFile", "Tech Square Data");
        dicDownloadFilename.Add("Map_06_05.unity3d", "Tech Square Map");

        dicDownloadFilename.Add("JalvelorResources_07_05.resourceFile", "Tech Square E Border Data");
        dicDownloadFilename.Add("Map_07_05.unity3d", "Tech Square E Border Map");

        dicDownloadFilename.Add("JalvelorResources_08_05.resourceFile", "Candy Cove S Border Data");
        dicDownloadFilename.Add("Map_08_05.unity3d", "Candy Cove S Border Map");

        dicDownloadFilename.Add("JalvelorResources_03_06.resourceFile", "Habitat Homes Data");
        dicDownloadFilename.Add("Map_03_06.unity3d", "Habitat Homes Map");

        dicDownloadFilename.Add("JalvelorResources_04_06.resourceFile", "Endsville Data");
        dicDownloadFilename.Add("Map_04_06.unity3d", "Endsville Map");

        dicDownloadFilename.Add("JalvelorResources_05_06.resourceFile", "Eternal Vistas Data");
        dicDownloadFilename.Add("Map_05_06.unity3d", "Eternal Vistas Map");

        dicDownloadFilename.Add("JalvelorResources_06_06.resourceFile", "Genius Grove Data");
        dicDownloadFilename.Add("Map_06_06.unity3d", "Genius Grove Map");

        dicDownloadFilename.Add("JalvelorResources_07_06.resourceFile", "Pokey Oaks South Data");
        dicDownloadFilename.Add("Map_07_06.unity3d", "Pokey Oaks South Map");

        dicDownloadFilename.Add("JalvelorResources_08_06.resourceFile", "Candy Cove Data");
        dicDownloadFilename.Add("Map_08_06.unity3d", "Candy Cove Map");

        dicDownloadFilename.Add("JalvelorResources_09_06.resourceFile", "Goat's Junk Yard Data");
        dicDownloadFilename.Add("Map_09_06.unity3d", "Goat's Junk Yard Map");

        dicDownloadFilename.Add("JalvelorResources_11_06.resourceFile", "Haunted Ridge S Border Data");
        dicDownloadFilename.Add("Map_11_06.unity3d", "Haunted Ridge S Border Map");

        dicDownloadFilename.Add("JalvelorResources_04_07.resourceFile", "Nuclear Plant Data");
        dicDownloadFilename.Add("Map_04_07.unity3d", "Nuclear Plant Map\t");

        dicDownloadFilename.Add("JalvelorResources_05_07.resourceFile", "Eternal Meadows Data");
        dicDownloadFilename.Add("Map_05_07.unity3d", "Eternal Meadows Map");

        dicDownloadFilename.Add("JalvelorResources_07_07.resourceFile", "Pokey Oaks North Data");
        dicDownloadFilename.Add("Map_07_07.unity3d", "Pokey Oaks North Map");

        dicDownloadFilename.Add("JalvelorResources_08_07.resourceFile", "Peach Creek Commons Data\t");
        dicDownloadFilename.Add("Map_08_07.unity3d", "Peach Creek Commons Map");

        dicDownloadFilename.Add("JalvelorResources_09_07.resourceFile", "Peach Creek Estates Data");
        dicDownloadFilename.Add("Map_09_07.unity3d", "Peach Creek Estates Map");

        dicDownloadFilename.Add("JalvelorResources_10_07.resourceFile", "Acorn Flats S Border Data");
        dicDownloadFilename.Add("Map_10_07.unity3d", "Acorn Flats S Border Map");

        dicDownloadFilename.Add("JalvelorResources_11_07.resourceFile", "Haunted Ridge Data");
        dicDownloadFilename.Add("Map_11_07.unity3d", "Haunted Ridge Map");

        dicDownloadFilename.Add("JalvelorResources_12_07.resourceFile", "Haunted Ridge E Border Data");
        dicDownloadFilename.Add("Map_12_07.unity3d", "Haunted Ridge E Border Map");

        dicDownloadFilename.Add("JalvelorResources_14_07.resourceFile", "Haunted Ridge E Border Data");
        dicDownloadFilename.Add("Map_14_07.unity3d", "Haunted Ridge E Border Map");

        dicDownloadFilename.Add("JalvelorResources_04_08.resourceFile", "Nuclear Plant N Border Data");
        dicDownloadFilename.Add("Map_04_08.unity3d", "Nuclear Plant N Border Map");

        dicDownloadFilename.Add("JalvelorResources_07_08.resourceFile", "Sector V Data");
        dicDownloadFilename.Add("Map_07_08.unity3d", "Sector V Map");

        dicDownloadFilename.Add("JalvelorResources_08_08.resourceFile", "Peach Creek Commons N Border Data");
        dicDownloadFilename.Add("Map_08_08.unity3d", "Peach Creek Commons N Border Map");

        dicDownloadFilename.Add("JalvelorResources_09_08.resourceFile", "Foster's Home Data");
        dicDownloadFilename.Add("Map_09_08.unity3d", "Foster's Home Map");

        dicDownloadFilename.Add("JalvelorResources_10_08.resourceFile", "Acorn Flats Data");
        dicDownloadFilename.Add("Map_10_08.unity3d", "Acorn Flats Map");

        dicDownloadFilename.Add("JalvelorResources_11_08.resourceFile", "Pimpleback Mountains Data");
        dicDownloadFilename.Add("Map_11_08.unity3d", "Pimpleback Mountains Map");

        dicDownloadFilename.Add("JalvelorResources_12_08.resourceFile", "Nowhere S Border Data");
        dicDownloadFilename.Add("Map_12_08.unity3d", "Nowhere S Border Map");

        dicDownloadFilename.Add("JalvelorResources_13_08.resourceFile", "Nowhere SE Border Data");
        dicDownloadFilename.Add("Map_13_08.unity3d", "Nowhere SE Border Map");

        dicDownloadFilename.Add("JalvelorResources_04_09.resourceFile", "Dinosaur Pass S Border Data");
        dicDownloadFilename.Add("Map_04_09.unity3d", "Dinosaur Pass S Border Map");

        dicDownloadFilename.Add("JalvelorResources_05_09.resourceFile", "Dinosaur Pass S Border Data");
        dicDownloadFilename.Add("Map_05_09.unity3d", "Dinosaur Pass S Border Map");

        dicDownloadFilename.Add("JalvelorResources_06_09.resourceFile", "Forsaken Valley S Border Data");
        dicDownloadFilename.Add("Map_06_09.unity3d", "Forsaken Valley S Border Map");

        dicDownloadFilename.Add("JalvelorResources_07_09.resourceFile", "Sector V N Border Data");
        dicDownloadFilename.Add("Map_07_09.unity3d", "Sector V N Border Map");

        dicDownloadFilename.Add("JalvelorResources_08_09.resourceFile", "Camp Kidney W Border Data");
        dicDownloadFilename.Add("Map_08_09.unity3d", "Camp Kidney W Border Map");

        dicDownloadFilename.Add("JalvelorResources_09_09.resourceFile", "Camp Kidney Data");
        dicDownloadFilename.Add("Map_09_09.unity3d", "Camp Kidney Map");

        dicDownloadFilename.Add("JalvelorResources_10_09.resourceFile", "Leakey Lake Data");
        dicDownloadFilename.Add("Map_10_09.unity3d", "Leakey Lake Map");

        dicDownloadFilename.Add("JalvelorResources_11_09.resourceFile", "Devil's Canyon Data");
        dicDownloadFilename.Add("Map_11_09.unity3d", "Devil's Canyon Map");

        dicDownloadFilename.Add("JalvelorResources_12_09.resourceFile", "Nowhere Data");
        dicDownloadFilename.Add("Map_12_09.unity3d", "Nowhere Map");

        dicDownloadFilename.Add("JalvelorResources_13_09.resourceFile", "Nowhere E Border Data");
        dicDownloadFilename.Add("Map_13_09.unity3d", "Nowhere E Border Map");

        dicDownloadFilename.Add("JalvelorResources_15_09.resourceFile", "Fuse's Lair Data");
        dicDownloadFilename.Add("Map_15_09.unity3d", "Fuse's Lair Map");

        dicDownloadFilename.Add("JalvelorResources_04_10.resourceFile", "Dinosaur Pass Border Data");
        dicDownloadFilename.Add("Map_04_10.unity3d", "Dinosaur Pass Border Map");

        dicDownloadFilename.Add("JalvelorResources_05_10.resourceFile", "Dinosaur Pass Data");
        dicDownloadFilename.Add("Map_05_10.unity3d", "Dinosaur Pass Map");

        dicDownloadFilename.Add("JalvelorResources_06_10.resourceFile", "Forsaken Valley Data");
        dicDownloadFilename.Add("Map_06_10.unity3d", "Forsaken Valley Map");

        dicDownloadFilename.Add("JalvelorResources_07_10.resourceFile", "Forsaken Valley E Border Data");
        dicDownloadFilename.Add("Map_07_10.unity3d", "Forsaken Valley E Border Map");

        dicDownloadFilename.Add("JalvelorResources_08_10.resourceFile", "Prickly Pines W Border Data");
        dicDownloadFilename.Add("Map_08_10.unity3d", "Prickly Pines W Border Map");

        dicDownloadFilename.Add("JalvelorResources_09_10.resourceFile", "Prickly Pines Data");
        dicDownloadFilename.Add("Map_09_10.unity3d", "Prickly Pines Map");

        dicDownloadFilename.Add("JalvelorResources_10_10.resourceFile", "Mt. Blackhead Data");
        dicDownloadFilename.Add("Map_10_10.unity3d", "Mt. Blackhead Map");

        dicDownloadFilename.Add("JalvelorResources_11_10.resourceFile", "Devil's Bluff Data");
        dicDownloadFilename.Add("Map_11_10.unity3d", "Devil's Bluff Map");

        dicDownloadFilename.Add("JalvelorResources_12_10.resourceFile", "Area 51.5 Data");
        dicDownloadFilename.Add("Map_12_10.unity3d", "Area 51.5 Map");

        dicDownloadFilename.Add("JalvelorResources_13_10.resourceFile", "Area 51.5 E Border Data");
        dicDownloadFilename.Add("Map_13_10.unity3d", "Area 51.5 E Border Map");

        dicDownloadFilename.Add("JalvelorResources_15_10.resourceFile", "Lower Catacombs Data");
        dicDownloadFilename.Add("Map_15_10.unity3d", "Lower Catacombs Map");

        dicDownloadFilename.Add("JalvelorResources_01_11.resourceFile", "Green Maw SW Border Data");
        dicDownloadFilename.Add("Map_01_11.unity3d", "Green Maw SW Border Map");

        dicDownloadFilename.Add("JalvelorResources_02_11.resourceFile", "Green Maw S Border Data");
        dicDownloadFilename.Add("Map_02_11.unity3d", "Green Maw S Border Map");

        dicDownloadFilename.Add("JalvelorResources_03_11.resourceFile", "Hero's Hollow S Border Data");
        dicDownloadFilename.Add("Map_03_11.unity3d", "Hero's Hollow S Border Map");

        dicDownloadFilename.Add("JalvelorResources_04_11.resourceFile", "Huntor's Crest S Border Data");
        dicDownloadFilename.Add("Map_04_11.unity3d", "Huntor's Crest S Border Map");

        dicDownloadFilename.Add("JalvelorResources_05_11.resourceFile", "Fireswamps Data");
        dicDownloadFilename.Add("Map_05_11.unity3d", "Fireswamps Map");

        dicDownloadFilename.Add("JalvelorResources_06_11.resourceFile", "Forsaken Valley N Border Data");
        dicDownloadFilename.Add("Map_06_11.unity3d", "Forsaken Valley N Border Map");

        dicDownloadFilename.Add("JalvelorResources_08_11.resourceFile", "Really Twisted Forest W Border Data");
        dicDownloadFilename.Add("Map_08_11.unity3d", "Really Twisted Forest W Border Map");

        dicDownloadFilename.Add("JalvelorResources_09_11.resourceFile", "Forgotten Falls Data");
        dicDownloadFilename.Add("Map_09_11.unity3d", "Forgotten Falls Map");

        dicDownloadFilename.Add("JalvelorResources_10_11.resourceFile", "Twisted Forest Data");
        dicDownloadFilename.Add("Map_10_11.unity3d", "Twisted Forest Map");

        dicDownloadFilename.Add("JalvelorResources_11_11.resourceFile", "The Ruins Data");
        dicDownloadFilename.Add("Map_11_11.unity3d", "The Ruins Map");

        dicDownloadFilename.Add("JalvelorResources_12_11.resourceFile", "Area 51.5 N Border Data");
        dicDownloadFilename.Add("Map_12_11.unity3d", "Area 51.5 N Border Map");

        dicDownloadFilename.Add("JalvelorResources_13_11.resourceFile", "Area 51.5 NE Border Data");
        dicDownloadFilename.Add("Map_13_11.unity3d", "Area 51.5 NE Border Map");

        dicDownloadFilename.Add("JalvelorResources_15_11.resourceFile", "Upper Catacombs Data");
        dicDownloadFilename.Add("Map_15_11.unity3d", "Upper Catacombs Map");

        dicDownloadFilename.Add("JalvelorResources_01_12.resourceFile", "Green Maw W Border Data");
        dicDownloadFilename.Add("Map_01_12.unity3d", "Green Maw W Border Map");

        dicDownloadFilename.Add("JalvelorResources_02_12.resourceFile", "Green Maw Data");
        dicDownloadFilename.Add("Map_02_12.unity3d", "Green Maw Map");

        dicDownloadFilename.Add("JalvelorResources_03_12.resourceFile", "Hero's Hollow Data");
        dicDownloadFilename.Add("Map_03_12.unity3d", "Hero's Hollow Map");

        dicDownloadFilename.Add("JalvelorResources_04_12.resourceFile", "Huntor's Crest Data");
        dicDownloadFilename.Add("Map_04_12.unity3d", "Huntor's Crest Map");

        dicDownloadFilename.Add("JalvelorResources_05_12.resourceFile", "Firepits Data");
        dicDownloadFilename.Add("Map_05_12.unity3d", "Firepits Map");

        dicDownloadFilename.Add("JalvelorResources_06_12.resourceFile", "Firepits E Border Data");
        dicDownloadFilename.Add("Map_06_12.unity3d", "Firepits E Border Map");

        dicDownloadFilename.Add("JalvelorResources_08_12.resourceFile", "Forgotten Falls W Border Data");
        dicDownloadFilename.Add("Map_08_12.unity3d", "Forgotten Falls W Border Map");

        dicDownloadFilename.Add("JalvelorResources_09_12.resourceFile", "Forgotten Falls Data");
        dicDownloadFilename.Add("Map_09_12.unity3d", "Forgotten Falls Map");

        dicDownloadFilename.Add("JalvelorResources_10_12.resourceFile", "Twisted Forest N Border Data");
        dicDownloadFilename.Add("Map_10_12.unity3d", "Twisted Forest N Border Map");

        dicDownloadFilename.Add("JalvelorResources_11_12.resourceFile", "The Ruins N Border Data");
        dicDownloadFilename.Add("Map_11_12.unity3d", "The Ruins N Border Map");

        dicDownloadFilename.Add("JalvelorResources_12_12.resourceFile", "Instanced Data 1212");
        dicDownloadFilename.Add("Map_12_12.unity3d", "Instanced Map 1212");

        dicDownloadFilename.Add("JalvelorResources_15_12.resourceFile", "Instanced Data 1512");
        dicDownloadFilename.Add("Map_15_12.unity3d", "Instanced Map 1512");

        dicDownloadFilename.Add("JalvelorResources_00_13.resourceFile", "Instance Data 0013");
        dicDownloadFilename.Add("Map_00_13.unity3d", "Instance Map 0013");

        dicDownloadFilename.Add("JalvelorResources_01_13.resourceFile", "Fuse's Lair W Border Data");
        dicDownloadFilename.Add("Map_01_13.unity3d", "Fuse's Lair W Border Map");

        dicDownloadFilename.Add("JalvelorResources_02_13.resourceFile", "Fuse's Lair Data");
        dicDownloadFilename.Add("Map_02_13.unity3d", "Fuse's Lair Map");

        dicDownloadFilename.Add("JalvelorResources_03_13.resourceFile", "The Precipice Data");
        dicDownloadFilename.Add("Map_03_13.unity3d", "The Precipice Map");

        dicDownloadFilename.Add("JalvelorResources_04_13.resourceFile", "Dark Glade Data");
        dicDownloadFilename.Add("Map_04_13.unity3d", "Dark Glade Map");

        dicDownloadFilename.Add("JalvelorResources_05_13.resourceFile", "Dark Glade E Border Data");
        dicDownloadFilename.Add("Map_05_13.unity3d", "Dark Glade E Border Map");

        dicDownloadFilename.Add("JalvelorResources_06_13.resourceFile", "Firepits NE Border Data");
        dicDownloadFilename.Add("Map_06_13.unity3d", "Firepits NE Border Map");

        dicDownloadFilename.Add("JalvelorResources_07_13.resourceFile", "Monkey Mountain W Border Data");
        dicDownloadFilename.Add("Map_07_13.unity3d", "Monkey Mountain W Border Map");

        dicDownloadFilename.Add("JalvelorResources_08_13.resourceFile", "Monkey Mountain Data");
        dicDownloadFilename.Add("Map_08_13.unity3d", "Monkey Mountain Map");

        dicDownloadFilename.Add("JalvelorResources_09_13.resourceFile", "Monkey Foothills Data");
        dicDownloadFilename.Add("Map_09_13.unity3d", "Monkey Foothills Map");

        dicDownloadFilename.Add("JalvelorResources_10_13.resourceFile", "Monkey Foothills E Border Data");
        dicDownloadFilename.Add("Map_10_13.unity3d", "Monkey Foothills E Border Map");

        dicDownloadFilename.Add("JalvelorResources_12_13.resourceFile", "Instanced Data 1213");
        dicDownloadFilename.Add("Map_12_13.unity3d", "Instanced Map 1213");

        dicDownloadFilename.Add("JalvelorResources_13_13.resourceFile", "Peach Creek Commons (Future) Border Data");
        dicDownloadFilename.Add("Map_13_13.unity3d", "Peach Creek Commons (Future) Border Map");

        dicDownloadFilename.Add("JalvelorResources_14_13.resourceFile", "Instanced Data 1413");
        dicDownloadFilename.Add("Map_14_13.unity3d", "Instanced Map 1413");

        dicDownloadFilename.Add("JalvelorResources_15_13.resourceFile", "Instanced Data 1513");
        dicDownloadFilename.Add("Map_15_13.unity3d", "Instanced Map");

        dicDownloadFilename.Add("JalvelorResources_00_14.resourceFile", "Instanced Data 0014");
        dicDownloadFilename.Add("Map_00_14.unity3d", "Instanced Map 0014");

        dicDownloadFilename.Add("JalvelorResources_01_14.resourceFile", "Fuse's Lair NW Border Data");
        dicDownloadFilename.Add("Map_01_14.unity3d", "Fuse's Lair NW Border Map");

        dicDownloadFilename.Add("JalvelorResources_02_14.resourceFile", "Fuse's Lair N Border Data");
        dicDownloadFilename.Add("Map_02_14.unity3d", "Fuse's Lair N Border Map");

        dicDownloadFilename.Add("JalvelorResources_03_14.resourceFile", "The Precipice N Border Data");
        dicDownloadFilename.Add("Map_03_14.unity3d", "The Precipice N Border Map");

        dicDownloadFilename.Add("JalvelorResources_04_14.resourceFile", "Dark Glade N Border Data");
        dicDownloadFilename.Add("Map_04_14.unity3d", "Dark Glade N Border Map");

        dicDownloadFilename.Add("JalvelorResources_05_14.resourceFile", "Dark Glade NE Border Data");
        dicDownloadFilename.Add("Map_05_14.unity3d", "Dark Glade NE Border Map");

        dicDownloadFilename.Add("JalvelorResources_07_14.resourceFile", "Monkey Mountain NW Border Data");
        dicDownloadFilename.Add("Map_07_14.unity3d", "Monkey Mountain NW Border Map");

        dicDownloadFilename.Add("JalvelorResources_08_14.resourceFile", "Monkey Mountain N Border Data");
        dicDownloadFilename.Add("Map_08_14.unity3d", "Monkey Mountain N Border Map");

        dicDownloadFilename.Add("JalvelorResources_09_14.resourceFile", "Monkey Foothills N Border Data");
        dicDownloadFilename.Add("Map_09_14.unity3d", "Monkey Foothills N Border Map");

        dicDownloadFilename.Add("JalvelorResources_10_14.resourceFile", "Monkey Foothills NE Border Data");
        dicDownloadFilename.Add("Map_10_14.unity3d", "Monkey Foothills NE Border Map");

        dicDownloadFilename.Add("JalvelorResources_12_14.resourceFile", "Instanced Data 1214");
        dicDownloadFilename.Add("Map_12_14.unity3d", "Instanced Map 1214");

        dicDownloadFilename.Add("JalvelorResources_13_14.resourceFile", "Instanced Data 1314");
        dicDownloadFilename.Add("Map_13_14.unity3d", "Instanced Map 1314");

        dicDownloadFilename.Add("JalvelorResources_15_14.resourceFile", "Instanced Data 1514");
        dicDownloadFilename.Add("Map_15_14.unity3d", "Instanced  Map 1514");

        dicDownloadFilename.Add("JalvelorResources_00_15.resourceFile", "Instanced Data 0015");
        dicDownloadFilename.Add("Map_00_15.unity3d", "Instanced Map 0015");

        dicDownloadFilename.Add("JalvelorResources_12_15.resourceFile", "Instanced Data 1215");
        dicDownloadFilename.Add("Map_12_15.unity3d", "Instanced Map 1215");

        dicDownloadFilename.Add("JalvelorResources_13_15.resourceFile", "Instanced Data 1315");
        dicDownloadFilename.Add("Map_13_15.unity3d", "Instanced Map 1315");

        dicDownloadFilename.Add("JalvelorResources_14_15.resourceFile", "Instanced Data 1415");
        dicDownloadFilename.Add("Map_14_15.unity3d", "Instanced Map 1415");

        dicDownloadFilename.Add("JalvelorResources_15_15.resourceFile", "Instanced Data 1515");
        dicDownloadFilename.Add("Map_15_15.unity3d", "Instanced Map 1515");

    }

    /// <summary>
    /// Downloads one manifest list file by file, one at a time and in list order, with progress
    /// tracking, then marks the group's mode complete. Language rules decide which entries are
    /// fetched. For a language other than the first, a map or zone entry is skipped when a
    /// localized name exists, and font files are fetched only if they carry the language's tag.
    /// Each entry is reported to Reporter with the current stage and its progress.
    /// </summary>
    private IEnumerator DownloadGroup(CachingManifest.Data[] manifests, Mode mode)
    {
        for (int i = 0; i < manifests.Length; ++i)
        {
            CachingManifest.Data data = manifests[i];
            // localized.local 0 is the first language, and any other value selects the localized
            // rules below.
            if ((int)localized.local != 0)
            {
                if (data.fileName.IndexOf("Map_") >= 0 || data.fileName.IndexOf("JalvelorResources_") >= 0)
                {
                    // This looks up data.fileName. A localized map or zone name found in the
                    // manifests causes the whole entry to be skipped.
                    string strResult = GetLocalMapWWWName(data.fileName);
                    if (strResult != null)
                        continue;
                }
                else if (data.fileName.IndexOf("Font_") >= 0 && data.fileName.IndexOf(localized.attachStr[(int)localized.local]) < 0)
                {
                    // Fonts of other languages are skipped: a Font_ file is fetched only if its
                    // name contains this language's attachStr.
                    continue;
                }
            }
            else if (data.fileName.IndexOf("2kor") >= 0 || data.fileName.IndexOf("Font_") >= 0)
            {
                // With the first language, any name containing 2kor or Font_ is not fetched.
                continue;
            }

            Logger.Log("load manifest " + data.fileName);
            // Waits for the whole download, retries included, before the next entry. A file that
            // is already loaded returns at once.
            yield return StartCoroutine(LoadWWW(data.fileName, data.version, true));

            // Reports after every entry, whether or not it loaded.
            Reporter.Instance().sendDownloadProgress((int) GetCurrentStep(), AssetLoader.GetProgress(GetCurrentStep()),
                                                    data.fileName, 1);
        }

        // With mode Unused the list is downloaded without setting any flag.
        if (m_StreamingError == null)
        {
            if (mode != Mode.Unused)
                m_CurrentStreamCompleted[(int)mode] = true;
        }
        else
        {
            // This loop has no exit. After a streaming error this coroutine, and Start, which
            // waits on it, never go on, while the error window shows the message.
            while (true)
            {
                yield return 0;
            }
        }
    }

    /// <summary>
    /// Downloads zones in the order JalvelorLoader picks them until it returns null. Each zone is
    /// fetched as its JalvelorResources data bundle followed by its Map scene bundle. Afterwards every
    /// manifest entry is checked so that a missing file becomes a streaming error.
    /// </summary>
    private IEnumerator DownloadDongs(int[] allDongs, CachingManifest.Data[] manifests, Mode mode)
    {
        // Asks for the next zone after each one and ends only when the call returns null for
        // allDongs.
        for (string theJalvelor = JalvelorLoader.GetBestWWWDownloadJalvelor(allDongs); theJalvelor != null; theJalvelor = JalvelorLoader.GetBestWWWDownloadJalvelor(allDongs))
        {
            // For example, "Map_04_05" becomes the data file "JalvelorResources_04_05.resourceFile"
            // and the scene file "Map_04_05.unity3d".
            string fileHeader = theJalvelor.Replace("Map", "JalvelorResources");
            string fileHeader2 = fileHeader + ".resourceFile";

            // The version of each file comes from the manifest, looked up by file name.
            yield return StartCoroutine(LoadWWW(fileHeader2, m_AssetBundleManifest.GetVersion(fileHeader2), true));

            Reporter.Instance().sendDownloadProgress((int) GetCurrentStep(), AssetLoader.GetProgress(GetCurrentStep()),
                                                    fileHeader2, 1);

            // The scene bundle is requested only after the data bundle has finished.
            string filedata = theJalvelor + ".unity3d";

            yield return StartCoroutine(LoadWWW(filedata, m_AssetBundleManifest.GetVersion(filedata), true));
        }

        // Check pass: each manifest entry that the rules below do not exempt must be present in
        // the table. Every missing one overwrites the error text, so the last missing entry is the
        // one shown.
        if (m_StreamingError == null)
        {
            foreach (var data in manifests)
            {
                if ((int)localized.local != 0)
                {
                    // For a language other than the first, map and zone entries are not checked.
                    if (data.fileName.IndexOf("Map_") >= 0 || data.fileName.IndexOf("JalvelorResources_") >= 0)
                    {
                        continue;
                    }
                }
                else if (data.fileName.IndexOf("2kor") >= 0)
                {
                    // With the first language, names containing 2kor are not checked.
                    continue;
                }
                if (!IsWWWLoaded(data.fileName))
                {
                    m_StreamingError = "Streaming failed: zone didn't complete download correctly " + data.fileName;
                    Logger.LogError(m_StreamingError);
                }
            }
        }

        if (m_StreamingError == null)
        {
            // There is no Unused check here, so mode must be a valid group index.
            m_CurrentStreamCompleted[(int)mode] = true;
        }
        else
        {
            // The same endless wait as in DownloadGroup after an error.
            while (true)
            {
                yield return 0;
            }
        }
    }

    /// <summary>
    /// The staged startup sequence. It waits for the base URL, gets the manifest if none was
    /// assigned, then downloads the free-zone maps, tutorial, UI, free zone, character creation,
    /// shaders, and character selection. After that it waits for ms_LoadFreezone, then downloads
    /// the paid zone. Each stage starts only after the previous one has finished. A failed stage,
    /// or no manifest, stops the sequence for good.
    /// </summary>
    private IEnumerator Start()
    {
        cso = GameObject.Find("CharSelectionMode");
        // Polls every 0.01 s. HasBaseUrl turns true only through DoBaseUrlLookup, so Start waits
        // until that lookup has run.
        while (!HasBaseUrl)
            yield return new WaitForSeconds(0.01f);

        if (m_AssetBundleManifest == null)
        {
            // The manifest is fetched through Get, which retries, and not through LoadWWW, so it
            // never enters m_LoadWWWClasses.
            WWWInfo info = new WWWInfo(GetFullUrl("Manifest.resourceFile"));
            yield return StartCoroutine(Get(info));
            // A failed download gives no bundle, and so no manifest.
            AssetBundle bundle = info.www.assetBundle;
            // The bundle's main asset must be a CachingManifest; any other type gives null through
            // the as cast.
            if (bundle != null)
                m_AssetBundleManifest = bundle.mainAsset as CachingManifest;

            // The manifest is published even when null, and only then checked.
            CachingManifest.singleton = m_AssetBundleManifest;
            if (m_AssetBundleManifest == null)
            {
                Logger.LogError("Failed to DL the manifest!!!");
                // Without a manifest nothing downloads, and OnGUI keeps drawing nothing.
                yield break;
            }
        }

        if (!UseWWW())
        {
            ActorShadowCaster.PreloadAssets();
            bLoadMainMusic = true;
            bLoadBGM = true;
            bPastBGMLoad = true;
            yield break;
        }

        // The free-zone maps come first, before the tutorial and UI lists.
        yield return StartCoroutine(DownloadDongs(m_AssetBundleManifest.m_FreeZoneCoordinates, m_AssetBundleManifest.m_FreeZoneComplete, Mode.FreeZoneComplete));

        // Each single yield waits one frame between stages.
        yield return 0;


        yield return StartCoroutine(DownloadGroup(m_AssetBundleManifest.m_Tutorial, Mode.Tutorial));

        yield return 0;


        yield return StartCoroutine(DownloadGroup(m_AssetBundleManifest.m_UI, Mode.UILoad));

        yield return 0;


        yield return StartCoroutine(DownloadGroup(m_AssetBundleManifest.m_FreeZone, Mode.FreeZone));

		// bLoadBGM turns true once the free-zone list has finished.
		bLoadBGM = true;  

        yield return 0;


        yield return StartCoroutine(DownloadGroup(m_AssetBundleManifest.m_CharacterCreation, Mode.CharacterCreation));

        // bLoadMainMusic turns true after the character creation group.
        bLoadMainMusic = true;

        yield return 0;

        // Shadow-caster assets and then the shaders are set up between character creation and
        // character selection.
        ActorShadowCaster.PreloadAssets();

        yield return 0;

        PreloadShaders();

        yield return 0;


        yield return StartCoroutine(DownloadGroup(m_AssetBundleManifest.m_CharacterSelection, Mode.CharacterSelection));


        yield return 0;


        // Called twice, with frame yields in between, once character selection has loaded.
        Application.PreloadAndGarbageCollect();

        yield return 0;


        yield return 0;


        Application.PreloadAndGarbageCollect();

        yield return 0;


        yield return 0;

        // ms_LoadFreezone starts true, so this passes at once unless it has been set to false.
        while (!ms_LoadFreezone)
        {
            yield return 0;
        }

        yield return 0;

        yield return StartCoroutine(DownloadGroup(m_AssetBundleManifest.m_PaidZone, Mode.PaidZone));

        // bPastBGMLoad is set after the paid-zone list and before the paid-zone maps.
        bPastBGMLoad = true;
        yield return StartCoroutine(DownloadDongs(m_AssetBundleManifest.m_PaidZoneCoordinates, m_AssetBundleManifest.m_PaidZoneComplete, Mode.PaidZoneComplete));
    }

    /// <summary>
    /// Counterpart to Load for use outside play mode. It loads only from Assets/_ExternalAssets,
    /// and during play it logs an error and returns null.
    /// </summary>
    public static UnityEngine.Object LoadSourceAsset(string path, System.Type type)
    {
        if (Application.isPlaying)
        {
            Logger.LogError("LoadSourceAsset cant be called in playmode");
            return null;
        }
        UnityEngine.Object resource = Resources.LoadAssetAtPath("Assets/_ExternalAssets/" + path, type);
        if (resource != null)
        {
            return resource;
        }
        return null;
    }

    /// <summary>
    /// Body of the error window drawn by DrawAll: the message, then an OK button. OK clears
    /// m_StreamingError, so the window closes on the next GUI pass, and outside the editor it also
    /// calls the page function HomePage with this GameObject. Clearing the text does not restart
    /// the download sequence.
    /// </summary>
    void ErrorPopup(int windowID)
    {
        GUILayout.Label(m_StreamingError);

        GUILayout.FlexibleSpace();

        if (GUILayout.Button("OK", GUILayout.MaxWidth(50)))
        {
            m_StreamingError = null;
            if (!Application.isEditor)
                Application.ExternalCall("HomePage", gameObject);
        }
    }

    public IEnumerator Get(WWWInfo info)
    {
        Logger.Log("Requesting www " + info.theUrl + "");
        WWW www = new WWW(info.theUrl);
        yield return www;

        info.error = true;

        // try to load that riddled string 5 times, if it gets all the hell zaggered out on us
        int count = 0;
        // Each retry makes a new request, waits for it, and waits 0.5 s before checking it again.
        // When count goes past 5 the loop stops and the last request is kept as it is.
        while (www.error != null)
        {
            count++;
            www = new WWW(info.theUrl);
            yield return www;
            // Counting the first request, at most seven requests are made, with 0.5 s pauses after
            // the second through the sixth.
            if (count > 5)
                break;
            yield return new WaitForSeconds(0.5f);
        }

        info.www = www;

        if (info.www.error != null)
        {
            Logger.LogError("ERROR:>> get(" + info.theUrl + ") is " + info.www.error);
        }
        else
        {
            Logger.Log("SUCCESS:>> get(" + info.theUrl + ")");

        }

        info.error = false;
    }

    /// <summary>
    /// Fills BaseUrl once per run, and a second call returns at once. Only the Windows and OSX web
    /// players ask the server: they request the relative address assetInfo.php with the same retry
    /// rule as Get and take the response text as the prefix. Every other platform sets HasBaseUrl
    /// with an empty prefix, so outside the editor and the OSX player GetFullUrl then uses file
    /// names as they are.
    /// </summary>
    public static IEnumerator DoBaseUrlLookup()
    {
        if (HasBaseUrl)
            yield break;

        string loadUrl = "";
        if ((Application.platform == RuntimePlatform.WindowsWebPlayer) || (Application.platform == RuntimePlatform.OSXWebPlayer))
        {
            loadUrl = "assetInfo.php";
        }
        else
        {
            {
                hasBaseUrl_ = true;
                yield break;
            }
        }


        Logger.Log("Requesting to " + loadUrl + "");
        WWW www = new WWW(loadUrl);
        yield return www;
        int count = 0;
        while (www.error != null)
        {
            count++;
            www = new WWW(loadUrl);
            yield return www;
            if (count > 5)
                break;
            yield return new WaitForSeconds(0.5f);
        }

        // An empty response, or a request still failing after the retries, falls back to
        // Application.dataPath plus a slash.
        if ((www.data.Length == 0) || (www.error != null))
        {
            Logger.LogError("*** assetInfo.txt has a zero length.  Using default (relative) pathing.");

            hasBaseUrl_ = true;
            baseUrl_ = Application.dataPath + "/";
            yield break;
        }
        else
        {
            // The response text is used verbatim, with no trimming, so any trailing whitespace or
            // missing final slash becomes part of every URL that GetFullUrl builds.
            baseUrl_ = www.data;
            hasBaseUrl_ = true;
            Logger.Log("Resources base url is: '" + baseUrl_ + "'.");
        }

        yield break;
    }

    /* RIDICULOUS HELPER METHOD THAT BASICALLY REPLACES THE _ WITH THE REGION TAG
     * THE ONLY SAVING GRACE IS IT DOESN'T LOAD THE RESOURCE!
     */
    public static string GetLocalMapWWWName(string name)
    {
        // Searches the tutorial, free-zone completion and paid-zone completion lists in that order
        // and returns the first localized name FindName finds, or null. It needs m_Singleton and
        // its manifest, so it can run only after Awake and after the manifest exists.
        string strResult = null;

        //---is map moudle--
        strResult = FindName(m_Singleton.m_AssetBundleManifest.m_Tutorial, name);
        if (strResult == null)
        {
            strResult = FindName(m_Singleton.m_AssetBundleManifest.m_FreeZoneComplete, name);
        }
        if (strResult == null)
        {
            strResult = FindName(m_Singleton.m_AssetBundleManifest.m_PaidZoneComplete, name);
        }
        return strResult;
    }

    /// <summary>
    /// Holds a coroutine's result, because C# iterator methods cannot take out or ref parameters.
    /// RequestedLoadHandler writes result only on success or for a null path.
    /// </summary>
    public class ResultHolder
    {
        public UnityEngine.Object result;
    }


    /// <summary>
    /// Any name containing "Map" gets the language tag inserted after "Map_". All other names are
    /// treated as JalvelorResources names. The match is a substring test, so the localized name may be
    /// a prefix of a longer manifest entry.
    /// </summary>
    private static string FindName(CachingManifest.Data[] manifests, string name)
    {
        string countryName;
        if (name.IndexOf("Map") >= 0)
        {
            // Replace changes every Map_ in the name, putting the language folder tag where the
            // underscore was: Map_04_05.unity3d becomes Map, then the tag, then 04_05.unity3d.
            countryName = name.Replace("Map_", "Map" + localized.attachFolderNameStr[(int)localized.local]);
        }
        else
        {
            // A name with neither prefix stays unchanged, so it matches any list entry that
            // contains it.
            countryName = name.Replace("JalvelorResources_", "JalvelorResources" + localized.attachFolderNameStr[(int)localized.local]);
        }
        foreach (var data in manifests)
        {
            if (data.fileName.IndexOf(countryName) >= 0)
            {
                // Returns the built name, not the manifest entry that matched.
                return countryName;
            }
        }
        return null;
    }

}
