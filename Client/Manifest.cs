/*
 * Builds, stores and compares a list of content entries keyed by relative file name, each holding
 * size, hash, version and state. Entries come from Populate and AddFileEntry scanning disk, from
 * AddBundleEntry combining file hashes, or from Deserialize reading the tab-separated text that
 * Serialize writes. SetFileStateAndVersion then compares the manifest with a previous one to mark
 * entries New, Current, Modified or Deleted and to carry their versions forward. The
 * SortedDictionary keeps entries ordered by name, so Serialize and ToArray emit them in key order.
 */
using System.Collections.Generic;
using System.IO;

[System.Serializable]
public class Manifest
{
    /// <summary>
    /// Set to the source path by Deserialize; the other members leave it as it is.
    /// </summary>
    public string name = string.Empty;
    /// <summary>
    /// Keyed by the entry's fileName after root-prefix removal; Dictionary.Add throws on a repeated
    /// key.
    /// </summary>
    public SortedDictionary<string, Entry> content = new SortedDictionary<string, Entry>();

    public Manifest()
    {
    }

    /// <summary>
    /// Version given to every newly built entry and to names that first appear in
    /// SetFileStateAndVersion.
    /// </summary>
    private static long InitialEntryVersion { get { return 20110216L; } }

    #region Manifest Generation

    public bool Populate(string root, string[] searchPattern)
    {
        // True when the folder is there and every entry is added; a failed entry clears it.
        bool success = Directory.Exists(root);

        if (content.Count > 0)
        {
            Logger.Log("Appending additional content to the manifest from path: " + root + "");
        }
        else
        {
            Logger.Log("Appending additional content to the manifest from path: " + root + "");
        }

        if (Directory.Exists(root))
        {
            // Absolute paths are requested so each file can be opened directly;
            // RemoveAssetRootPrefix trims the key later.
            FileIO.Pathing style = FileIO.Pathing.Absolute;
            string[] files = FileIO.GetFiles(root, searchPattern, style);

            string currDir = Directory.GetCurrentDirectory();

            Logger.Log("Current directory: " + currDir);

            foreach (string fileName in files)
            {
                success = (AddFileEntry(fileName)) ? success : false;
            }

            // Four fixed build products are added after the scan whatever the pattern; they
            // resolve against the working directory, and a missing one makes the result false.
            success = (AddFileEntry("Assets/_BuildProducts/xdtdatas.asset")) ? success : false;
            success = (AddFileEntry("Assets/_BuildProducts/worldname.asset")) ? success : false;
            success = (AddFileEntry("Assets/_BuildProducts/clientnpc.asset")) ? success : false;
            success = (AddFileEntry("Assets/_BuildProducts/all_hnpc.asset")) ? success : false;
        }
        else
        {
            Logger.LogError("Failed to find directory '" + root + "' to build manifest.");
        }

        return success;
    }

    /// <summary>
    /// Returns the first listed root that the name starts with, so longer roots come before plain
    /// "Assets"; with '/' separators, "Assets/_ExternalAssets/ui/a.png" yields
    /// "Assets/_ExternalAssets/". No match gives "".
    /// </summary>
    private static string FindAssetRootPath(string fileName)
    {
        string[] roots = {
            "Assets" + Path.DirectorySeparatorChar + "_ExternalAssets" + Path.DirectorySeparatorChar, 
            "Assets" + Path.DirectorySeparatorChar + "_BuildProducts" + Path.DirectorySeparatorChar + "Player" + Path.DirectorySeparatorChar, 
            "Assets/_BuildProducts" + Path.DirectorySeparatorChar, 
            "_ExternalAssets" + Path.DirectorySeparatorChar, 
            "_BuildProducts" + Path.DirectorySeparatorChar, 
            "Assets" + Path.DirectorySeparatorChar,
        };

        foreach (string root in roots)
        {
            if (fileName.IndexOf(root) == 0)
                return root;
        }
        return "";
    }

    private static string RemoveAssetRootPrefix(string fileName)
    {
        string assetPath = FindAssetRootPath(fileName);
        // When no root matches, the name is returned whole.
        return fileName.Substring(assetPath.Length, fileName.Length - assetPath.Length);
    }

    public bool AddFileEntry(string path)
    {
        bool success = false;

        if (File.Exists(path))
        {
            FileInfo fileInfo = new FileInfo(path);

            Entry entry = new Entry();
            entry.fileName = RemoveAssetRootPrefix(path);
            entry.fileSize = fileInfo.Length;

            // Of .asset files, only those whose name contains an image extension get a partial
            // hash; other .asset files fall through to a whole-file hash.
            if (fileInfo.Extension == ".asset")
            {
                if (fileInfo.Name.IndexOf(".dds", System.StringComparison.OrdinalIgnoreCase) >= 0 ||
                    fileInfo.Name.IndexOf(".tif", System.StringComparison.OrdinalIgnoreCase) >= 0 || 
                    fileInfo.Name.IndexOf(".tga", System.StringComparison.OrdinalIgnoreCase) >= 0 ||
                    fileInfo.Name.IndexOf(".png", System.StringComparison.OrdinalIgnoreCase) >= 0 ||
                    fileInfo.Name.IndexOf(".bmp", System.StringComparison.OrdinalIgnoreCase) >= 0 ||
                    fileInfo.Name.IndexOf(".psd", System.StringComparison.OrdinalIgnoreCase) >= 0)
                {
                    // The name length without the extension is padded up to a multiple of 4:
                    // "ui.png.asset" gives 12 - 6 = 6, padded to 8, so the 32-bit count is read at
                    // offset 48 and that many bytes are read from 96.
                    int pos = (fileInfo.Name.Length - fileInfo.Extension.Length);
                    pos += (pos % 4 > 0) ? (4 - (pos % 4)) : (0);

                    BinaryReader reader = new BinaryReader(File.Open(path, FileMode.Open, FileAccess.Read, FileShare.ReadWrite));
                    reader.BaseStream.Seek(40 + pos, SeekOrigin.Begin);
                    int countOfBytes = reader.ReadInt32();
                    reader.BaseStream.Seek(40 + pos + 48, SeekOrigin.Begin);
                    byte[] bytes = reader.ReadBytes(countOfBytes);
                    reader.Close();
                    entry.hash = HashBuilder.GetChecksum(bytes);
                }
            }
            else if (fileInfo.Extension == ".mat")
            {
                // The whole file is read so that a region can be blanked in memory before hashing;
                // the file itself is never written.
                BinaryReader reader = new BinaryReader(File.Open(path, FileMode.Open, FileAccess.Read, FileShare.ReadWrite));
                byte[] bytes = reader.ReadBytes((int)fileInfo.Length);
                reader.Close();

                byte[] str = { 95, 65, 109, 98, 67, 111, 108, 111, 114 }; // "_AmbColor"
                int pos = 0;
                for (int i = 0; i < bytes.Length; i++)
                {
                    for (int j = 0; j < str.Length; j++)
                    {
                        // Only files that actually contain the marker reach the zeroing step; if
                        // no match is found pos stays 0. A partial match at the file's end stops
                        // at the last byte.
                        if (i + j >= bytes.Length || bytes[i + j] != str[j])
                            break;
                        if (j == str.Length - 1)
                        {
                            pos  = (i + str.Length);
                            i = bytes.Length; // kills outer loop
                        }
                    }
                }

                // The zeroed region starts 16 bytes past pos, aligned up to a multiple of 8 by
                // pos's remainder: a marker ending at 21 gives 21 + 16 + 3 = 40, so bytes 40 to 55
                // are zeroed.
                pos = pos + 16 + ((pos % 8 <= 0) ? (0) : (8 - (pos % 8)));
                for (int i = 0; i < 16; i++)
                {
                    bytes[pos + i] = 0;
                }

                entry.hash = HashBuilder.GetChecksum(bytes);
            }

            // If no special case produced a hash, or it came back empty (for example, a zero
            // count), the whole file is hashed.
            if(entry.hash == string.Empty)
                entry.hash = HashBuilder.GetChecksum(path);

            entry.version = InitialEntryVersion;

            // At this point success means only that a hash exists; the duplicate check below can
            // still clear it.
            success = !string.IsNullOrEmpty(entry.hash);

            // A repeat with the same hash keeps the first entry and still counts as success; a
            // differing hash also keeps the first entry but reports failure.
            if (!content.ContainsKey(entry.fileName))
            {
                content.Add(entry.fileName, entry);
            }
            else
            {
                if (content[entry.fileName].hash == entry.hash)
                {
                    Logger.LogWarning("Attempted to add entry for file that already exists in manifest: " + entry.fileName + " from (" + path + ")");
                }
                else
                {
                    success = false;
                    Logger.LogError("Multiple manifest entries for file '" + entry.fileName + "' from (" + path + ") but hashes differ.");
                }
            }
        }
        else
        {
            Logger.LogError("Failed to find file '" + path + "' when attempting to add entry to the manifest.");
        }

        return success;
    }

    /// <summary>
    /// A bundle's hash is the digest of a fixed prefix string followed by the hashes of its listed
    /// files, joined in the given order, and its size is the sum of their sizes. Blank names and
    /// names missing from filesManifest are skipped and change neither value. A null list throws.
    /// Unlike AddFileEntry, an existing entry is replaced.
    /// </summary>
    public bool AddBundleEntry(string bundle, string[] files, Manifest filesManifest)
    {
        Logger.Log("Building bundle entry for: " + bundle);
        if (files == null)
        {
            throw new System.Exception("No files associated with the bundle: " + bundle);
        }

        Logger.Log("Adding bundle entry with " + files.Length + " files for consideration of hashing.");

        Entry entry = new Entry();
        entry.fileName = bundle;
        entry.fileSize = 0;
        entry.hash = string.Empty;
        entry.version = InitialEntryVersion;
        entry.fileState = Entry.FileState.New;

        string hashString = "[Example Studio FusionFall 2009]";
        foreach (string file in files)
        {
            if (file == null || string.IsNullOrEmpty(file.Trim()))
                continue;

            if (filesManifest.content.ContainsKey(file))
            {
                Entry fileEntry = filesManifest.content[file];
                
                hashString += fileEntry.hash;
                entry.fileSize += fileEntry.fileSize;
            }
        }
        // Because hashes are joined in list order, the same files listed in another order produce
        // a different bundle hash.
        byte[] bytes = System.Text.Encoding.ASCII.GetBytes(hashString);
        entry.hash = HashBuilder.GetChecksum(bytes);

        if (content.ContainsKey(entry.fileName))
        {
            if (content[entry.fileName].hash == entry.hash)
            {
                Logger.LogWarning("Reading entry for bundle that already exists in manifest: " + entry.fileName);
            }
            else
            {
                Logger.LogError("Multiple manifest entries for bundle '" + entry.fileName + "' where hashes differ. Overwriting previous entry.");
            }
            // Removing the old entry first lets Add succeed whether or not the hashes matched.
            content.Remove(entry.fileName);
        }
        Logger.Log("Adding bundle to mainfest: " + entry.fileName);
        content.Add(entry.fileName, entry);
        // The prefix is never empty, so the digest input is never empty either.
        return !string.IsNullOrEmpty(entry.hash);
    }

    #endregion

    #region File IO

    public void Serialize(string path)
    {
        // Writes two '#' lines, then one tab-separated line per entry in key order (name, size,
        // hash, version, and state as its number), the layout Deserialize reads back.
        StreamWriter writer = new StreamWriter(path);        writer.WriteLine("# Manifest created on " + System.String.Format("{0:dddd, MMMM d, yyyy HH:mm:ss}", System.DateTime.Now));        writer.WriteLine("# fileName\tfileSize(bytes)\thash(md5)\tversionNumber\tfileState{New, Current, Modified, Deleted}");        foreach (KeyValuePair<string, Entry> pair in content)
        {
            Entry entry = pair.Value;
            string output = entry.fileName + "\t" + entry.fileSize + "\t" + entry.hash + "\t" + entry.version + "\t" + (long)entry.fileState;
            writer.WriteLine(output);
        }
        writer.Close();

        Logger.Log("Manifest has " + content.Count + " entries.");
        // The logged location assumes path is relative to the working directory.
        Logger.Log("Manifest written to: " + FileIO.NormalizePath(Directory.GetCurrentDirectory()) + path);
    }

    /// <summary>
    /// Lines are added to any existing content: a name already present throws from Add, and a line
    /// with fewer than five fields or a non-numeric field throws from indexing or Int64.Parse.
    /// Blank lines and lines starting with '#' are skipped.
    /// </summary>
    public void Deserialize(string path)
    {
        if (content.Count > 0)
        {
            Logger.LogWarning("Manifest content NOT empty when loading external file.");
        }

        if (File.Exists(path))
        {
            StreamReader reader = new StreamReader(path);
            while (!reader.EndOfStream)
            {
                string buffer = reader.ReadLine().Trim();

                if(string.IsNullOrEmpty(buffer) || buffer.StartsWith("#"))
                    continue;

                string[] split = buffer.Split('\t');

                Entry entry = new Entry();
                entry.fileName = split[0];
                entry.fileSize = System.Int64.Parse(split[1]);
                entry.hash = split[2];
                entry.version = System.Int64.Parse(split[3]);
				// State is stored by number, so reordering FileState members changes how saved
				// manifests read back.
				entry.fileState = (Entry.FileState)System.Int64.Parse(split[4]);

                content.Add(entry.fileName, entry);
            }
            reader.Close();

            // name is set only after every line has been read without throwing.
            name = path;

            Logger.Log("Manifest has " + content.Count + " entries.");
            Logger.Log("Manifest read from: " + name);
        }
        else
        {
            Logger.LogError("Failed to find manifest file: " + path);
        }
    }

    #endregion

    /// <summary>
    /// For a name in both manifests, an entry marked SameVersionOverride, or one with an unchanged
    /// hash that is not UpdatePending, becomes Current at the previous version. Otherwise it
    /// becomes Modified at the previous version plus one, so 5 becomes 6. Names found only here
    /// become New at the initial version.
    /// </summary>
    public void SetFileStateAndVersion(Manifest previous, bool merge)
    {
        foreach (KeyValuePair<string, Entry> pair in content)
        {
            string fileName = pair.Key;
            Entry currEntry = pair.Value;

            if (previous.content.ContainsKey(fileName))
            {
                Entry prevEntry = previous.content[fileName];
                if (currEntry.fileState == Entry.FileState.SameVersionOverride
                    || (prevEntry.hash == currEntry.hash && currEntry.fileState != Entry.FileState.UpdatePending))
                {
                    currEntry.fileState = Entry.FileState.Current;
                    currEntry.version = prevEntry.version;
                }
                else
                {
                    currEntry.fileState = Entry.FileState.Modified;
                    currEntry.version = prevEntry.version + 1;
                }
            }
            else
            {
                currEntry.fileState = Entry.FileState.New;
                currEntry.version = InitialEntryVersion;
            }
        }

        // Names found only in previous are copied in with their old version, Deleted when merge is
        // true and Current otherwise, so the result covers every file of both manifests.
        foreach (KeyValuePair<string, Entry> pair in previous.content)
        {
            if (!content.ContainsKey(pair.Key))
            {
                Entry prevEntry = pair.Value;
                Entry currEntry = new Entry();

                currEntry.fileName = prevEntry.fileName;
                currEntry.fileSize = prevEntry.fileSize;
                currEntry.hash = prevEntry.hash;
                if (merge)
                {
                    currEntry.fileState = Entry.FileState.Deleted;
                }
                else
                {
                    currEntry.fileState = Entry.FileState.Current;
                }
                currEntry.version = prevEntry.version;

                content.Add(pair.Key, currEntry);
            }
        }
    }

    /// <summary>
    /// Entries come out in the dictionary's key order, not CompareTo order.
    /// </summary>
    public Manifest.Entry[] ToArray()
    {
        Entry[] array = new Entry[content.Count];
        int i = 0;
        foreach (KeyValuePair<string, Entry> pair in content)
        {
            array[i] = pair.Value;
            i++;
        }
        return array;
    }

    public bool FromArray(Manifest.Entry[] array)
    {
        // Content is cleared first, so an exception in AddArray leaves only the entries added
        // before it.
        content.Clear();
        return AddArray(array);
    }

    public bool AddArray(Manifest.Entry[] array)
    {
        int prevCount = content.Count;
        // A repeated fileName, within the array or against existing content, throws from Add.
        foreach (Entry entry in array)
            content.Add(entry.fileName, entry);
        return (content.Count - prevCount) == array.Length;
    }

    #region Manifest Entry

    /// <summary>
    /// One manifest row; marked serializable so it can be stored as an object as well as written as
    /// text.
    /// </summary>
    [System.Serializable]
    public class Entry : System.IComparable<Entry>
    {
        public enum FileState
        {
            New, 
            Current, 
            Modified, 
            Deleted, 
            UpdatePending,
            SameVersionOverride, 
        };
        public string fileName = string.Empty;
        public string hash = string.Empty;
        public long fileSize;
        public long version = -1408;
        public FileState fileState;

        public Entry()
        {
        }

        /// <summary>
        /// Orders by state in enum order, then by name, size and hash, so a New entry sorts before
        /// any Current entry whatever its name.
        /// </summary>
        public int CompareTo(Entry entry)
        {
            // Comparison order
            if (this.fileState != entry.fileState)
                return ((int)this.fileState - (int)entry.fileState);
            if (this.fileName != entry.fileName)
                return this.fileName.CompareTo(entry.fileName);
            if (this.fileSize != entry.fileSize)
                return (int)this.fileSize - (int)entry.fileSize;
            if (this.hash != entry.hash)
                return this.hash.CompareTo(entry.hash);
            return 0;
        }
    }

    #endregion
}
