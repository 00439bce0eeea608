/*
 * Static helpers for making directories, normalizing paths and listing files recursively. GetFiles
 * passes its root through NormalizePath, which calls AppendTrailingSlash before converting both
 * slash kinds to the platform separator. Because the root then ends in a separator, relative
 * results can be cut from each full path by the root's length.
 */
using UnityEngine;
using System;
using System.Collections.Generic;
using System.IO;

public class FileIO : MonoBehaviour
{
    /// <summary>
    /// With clean set, an existing directory is deleted with all its contents first, so the call
    /// yields an empty directory; otherwise an existing directory is left untouched.
    /// </summary>
    public static void MakeDirectory(string dir, bool clean)
    {
        if (clean && Directory.Exists(dir))
        {
            Directory.Delete(dir, true);
        }

        Logger.Log("Creating directory: " + dir);
        if (!Directory.Exists(dir))
        {
            Directory.CreateDirectory(dir);
        }    
    }

    public static string AppendTrailingSlash(string path)
    {
        // A null or empty path becomes the current directory, so "" returns "." followed by the
        // separator.
        if(string.IsNullOrEmpty(path))
        {
            path = ".";
        }

        if (!path.EndsWith(Path.DirectorySeparatorChar + ""))
        {
            path = path + Path.DirectorySeparatorChar;
        }

        return path;
    }

    public static string NormalizePath(string path)
    {
        path = AppendTrailingSlash(path);
        
        path = path.Replace('\\', Path.DirectorySeparatorChar);
        path = path.Replace('/', Path.DirectorySeparatorChar);

        return path;
    }

    public enum Pathing
    {
        Absolute = 0x00, 
        Relative = 0x01, 
    }

    #region FileIO Functions

    public static string[] GetFiles(string path, string[] searchPattern, Pathing style)
    {
        List<string> list = new List<string>();

        path = FileIO.NormalizePath(path);

        // Null search pattern will result in exceptions, handle it.
        if (searchPattern == null || searchPattern.Length == 0)
        {
            searchPattern = new string[] { "*" };
        }

        foreach (string pattern in searchPattern)
        {
            // Each pattern is searched separately across all subdirectories, so a file matching
            // two patterns appears twice in the result.
            string[] files = Directory.GetFiles(path, pattern, SearchOption.AllDirectories);

            foreach (string file in files)
            {
                // Relative results drop the normalized root prefix: root "Data" becomes "Data"
                // plus a separator (5 characters), so a file under it, "Data", separator, "x.txt",
                // yields "x.txt".
                if (style == Pathing.Absolute)
                    list.Add(file);
                else
                    list.Add(file.Remove(0, path.Length));
            }
        }

        return list.ToArray();
    }

    #endregion
}
