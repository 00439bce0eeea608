using System;
using System.IO;

// The editor's part in building the asset files' manifest, run in the project's folder as the editor runs:
// builds the manifest of FOLDER, sets each file's state and version against MANIFEST's previous content
// (when there is one; with `merge` a file gone since is kept as Deleted) and writes it over MANIFEST.
public static class ManifestExample
{
    public static int Main(string[] args)
    {
        if (args.Length < 2)
        {
            Console.Error.WriteLine("usage: dotnet run --project manifest -- FOLDER MANIFEST [merge]");
            return 2;
        }
        Manifest manifest = new Manifest();
        bool populated = manifest.Populate(args[0], new string[] { "*" });
        Manifest previous = new Manifest();
        if (File.Exists(args[1]))
            previous.Deserialize(args[1]);
        manifest.SetFileStateAndVersion(previous, args.Length > 2 && args[2] == "merge");
        manifest.Serialize(args[1]);
        foreach (Manifest.Entry entry in manifest.content.Values)
            Console.WriteLine(entry.fileName + "\t" + entry.fileState + "\t" + entry.version);
        return populated ? 0 : 1;
    }
}
