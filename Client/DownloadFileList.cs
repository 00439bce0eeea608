/*
 * Downloads a list of URLs separated by delim, then fetches each listed URL and keeps the good
 * results for conversion into byte, texture, audio or movie arrays. Download is a coroutine, so
 * callers start it with StartCoroutine and poll started, completed, success and errors while it
 * runs. The list fetch is retried on error, and so is each file fetch, with 0.125 s between tries,
 * up to maxAttempts. Kept WWW objects build up in files across calls, and the To...Array methods
 * read them in download order.
 */
using UnityEngine;
using System;
using System.Collections;

public class DownloadFileList : MonoBehaviour
{

    public string filesToDownload = "";
    /// <summary>
    /// Bounds the fetch count for the list and for each file; the two retry loops in Download count
    /// differently.
    /// </summary>
    public int maxAttempts = 5;
    public ArrayList files;
    /// <summary>
    /// With the default '\n', a list with CR LF line endings still works, because each entry is
    /// trimmed before use.
    /// </summary>
    public char delim = '\n';
    object key = new object();
    bool complete = false;
    bool start = false;
    /// <summary>
    /// Set only when something fails and not cleared by Download, so messages from an earlier call
    /// remain until a later failure replaces them.
    /// </summary>
    public String[] errors = null;

	// Use this for initialization
	void Start () {
	
	}

    public bool HasFiles()
    {
        return files != null && files.Count > 0;
    }

    public bool completed { 
        get {
            return complete;
        }
    }

    public bool started { 
        get {
            return start;
        }
    }

    /// <summary>
    /// True only after Download ran its full path and kept at least one file; every early exit
    /// leaves completed false, so success stays false.
    /// </summary>
    public bool success
    {
        get {
            return completed && HasFiles();
        }
    }

    public bool HadErrors() {
        return null != errors;
    }

    public int errorCount { 
        get { 
            return errors == null ? 0 : errors.Length;
        }
    }

    /// <summary>
    /// The flags are set first, so started is true even when the URL check below fails; every yield
    /// break before the end leaves complete false.
    /// </summary>
    public IEnumerator Download(string fileName)
    {
        filesToDownload = fileName.Trim();
        complete  = false;
        start = true;
        lock (key)
        {
            string url = filesToDownload;
            if (String.IsNullOrEmpty(url))
            {
                Logger.LogError("Empty url submitted for DownloadFileList.Download.");
                errors = new String[1];
                errors[0] = url + ": No content in file, therfore no url to fetch from.";
                yield break;
            }

            Logger.Log("Begin getting files list from: " +url);
            WWW www = new WWW(url);
            yield return www;

            // After the first request fails, each retry waits 0.125 s, then a new WWW is awaited
            // before it is checked. With maxAttempts 5, the loop gives up when attempts reaches 6.
            for (int attempts = 1; www.error != null; )
            {
                Logger.LogError("Error loading files list from " + url + ": " + www.error);
                attempts++;
                if (maxAttempts < attempts)
                {
                    Logger.LogError("Failed url fetch " + attempts + " times. i give up");
                    errors = new String[1];
                    errors[0] = url + ": " + www.error;
                    yield break;
                }
                yield return new WaitForSeconds(0.125f);
                www = new WWW(url);
                yield return www;
            }

            // A list that downloaded without error but is empty ends the call with one error
            // message, like the empty URL case.
            if (www.data.Length == 0)
            {
                Logger.LogError(url + " has a zero length.");
                errors = new String[1];
                errors[0] = url + ": No data available in file.";
                yield break;
            }
            string[] fileUrls = www.data.Split(delim);
            Logger.Log("There are " + fileUrls.Length + " files to download in the retrieved file, based on strtok('" + delim + "').");
            // files is created once and not cleared here, so a second Download appends to the
            // results of the first.
            if (files == null)
            {
                files = new ArrayList();
            }
            ArrayList errorList = new ArrayList();
            
            // index is 1-based only for the log lines; the array is read at index - 1.
            for (int index = 1; index <= fileUrls.Length; index++)
            {
                string fileUrl = fileUrls[index - 1]; 
                
                // Trimming drops spaces and the CR of CR LF lines; blank entries, such as the one
                // after a trailing newline, are skipped.
                url = fileUrl.Trim();
                if (String.IsNullOrEmpty(url))
                {
                    Logger.Log("empty string for file/url, skipping to next.");
                    continue;
                }
                Debug.Log("--> Fetching file: " + url);
                www = new WWW(url);
                yield return www;

                // With maxAttempts 5, a failing file is fetched at most 5 times: the first try
                // plus retries at attempts 2 to 5, and the error is recorded when attempts reaches
                // 5. With maxAttempts 1 or below the loop does not run, so a failing file is
                // skipped with no errorList entry.
                for (int attempts = 1; www.error != null && maxAttempts > attempts; )
                {
                    Logger.LogError("Error loading file from " + url + ": " + www.error);
                    attempts++;
                    //at least wait
                    yield return new WaitForSeconds(0.125f);
                    //and try again.
                    www = new WWW(url);
                    yield return www;
                    //retry a bit before we give up ...
                    if (www.error != null && maxAttempts <= attempts)
                    {
                        Logger.LogError(index + ". Failed of '" + url + "' fetch " + attempts + " times. skipping to next in the list.");
                        errorList.Add(url + ": " + www.error);
                        break;
                    }
                }

                // Only fetches with no error and a non-null texture are kept, whatever kind of
                // file the URL holds.
                if (www.error == null && www.texture != null)
                {

                    Logger.Log(index + ". Added file from '" + url + "' to the files array.");
                    files.Add(www);
                }

            }

            // errors is replaced only when at least one file failed; the files that succeeded are
            // kept either way.
            if (errorList.Count > 0)
            {
                errors = (String[])errorList.ToArray(typeof(String));
            }

            Logger.Log("Actual file count downloaded and added to the list is " + files.Count + ".");
            complete = true;
        }
    }

    WWW[] ToArray() {
        return !HasFiles() ? null : (WWW[])files.ToArray(typeof(WWW));
    }

    /// <summary>
    /// Like the other To...Array methods, returns null when no files are kept, else one entry per
    /// kept WWW in download order.
    /// </summary>
    public byte[][] ToByteArray() {
        byte[][] bytes = null;
        if (HasFiles()) {
            bytes = new byte[files.Count][];
            int index = 0;
            foreach (WWW www in files) {
                bytes[index++] = www.bytes;
            }
        }
        return bytes;
    }

    public Texture2D[] ToTextureArray() {
        Texture2D[] textures = null;
        if (HasFiles()) {
            textures = new Texture2D[files.Count];
            int index = 0;
            foreach (WWW www in files) {
                textures[index++] = www.texture;
            }
        }
        return textures;
    }

    public AudioClip[] ToAudioClipArray() {
        AudioClip[] clips = null;
        if (HasFiles()) {
            clips = new AudioClip[files.Count];
            int index = 0;
            foreach (WWW www in files) {
                clips[index++] = www.audioClip;
            }
        }
        return clips;
    }

    public MovieTexture[] ToMovieArray() {
        MovieTexture[] movs = null;
        if (HasFiles()) {
            movs = new MovieTexture[files.Count];
            int index = 0;
            foreach (WWW www in files) {
                movs[index++] = www.movie;
            }
        }
        return movs;
    }
}
