using System;
using UnityEngine;

// The scenes of the engine-loaded tools, by name (an input script's `scene NAME` line): each holds the tool's
// objects with the game's own components and the fields its scene would set (art as blank placeholders), and
// nothing more. The actor tools and the music tester read the asset bundles the asset loader keeps; nothing in
// their scenes starts the loading, so they come after a scene that has loaded them (the world loading test's).
public static partial class Scene
{
    public static readonly string[] Tools = { "ActorTestGUI", "ActorPoseGenerator", "MusicTester", "ConfigurableInputTest", "TestJalvelorLoader", "HUDFPS" };

    // loads the named scene ("game" or a tool's) as the engine loads a level: the objects of the scene running go,
    // what the game keeps in statics (the base address, the asset bundles loaded) stays; false for no such scene
    public static bool Load(string name)
    {
        if (name != "game" && Array.IndexOf(Tools, name) < 0)
            return false;
        foreach (UnityEngine.Object o in UnityEngine.Object.FindObjectsOfTypeAll(typeof(GameObject)))
            if (((GameObject)o).transform.parent == null) UnityEngine.Object.DestroyImmediate(o);
        if (name == "game")
        {
            Build();
            return true;
        }
        EngineHost.LoadScene(delegate
        {
            Make("Main Camera", null, "MainCamera").AddComponent(typeof(Camera));
            switch (name)
            {
                case "ActorTestGUI":   // the generator with the screen that builds twenty actors and dresses the last
                    Make(new[] { "ActorTest", "ActorGenerator", "ActorTestGUI" });
                    break;
                case "ActorPoseGenerator":   // the generator with the screen that dresses, arms and poses one actor
                    Make(new[] { "ActorPoseGenerator", "ActorGenerator", "ActorPoseGenerator" });
                    break;
                case "MusicTester":   // the asset loader the music loads through, the music controller with its zones, the tester
                    Make("AssetLoaderManager", "AssetLoader");
                    Set(Make("MusicManager", "MusicController"), "MusicController", "musicDataStorage", MusicZones());
                    Make("MusicTester", "MusicTester");
                    break;
                case "ConfigurableInputTest":   // the pad key setup window
                    Make("ConfigurableInputTest", "ConfigurableInputTest");
                    break;
                case "TestJalvelorLoader":   // the loaders, the sounds' player, the player the sounds follow, the tester on tile 0,1
                    Make("AssetLoaderManager", "AssetLoader");
                    Make("JalvelorLoaderManager", "JalvelorLoader");
                    Make("SoundUtil", "SoundUtil");
                    Make("Player", null, "Player");
                    Make("TestJalvelorLoader", "TestJalvelorLoader").transform.position = new Vector3(256, 0, 768);
                    break;
                case "HUDFPS":   // the frame-rate box, with the frame rate and the sound count shown
                    Fields(Make("HUDFPS", "HUDFPS"), "HUDFPS", "m_Show", true, "m_SoundShow", true);
                    break;
            }
            foreach (Component c in UnityEngine.Object.FindObjectsOfType(typeof(MonoBehaviour)))
                Placeholders(c);
        });
        return true;
    }
}
