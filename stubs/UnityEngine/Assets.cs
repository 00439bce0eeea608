// Part of the stand-in for the game engine: the data folder, WWW, resources and asset bundles.
using System;

namespace UnityEngine
{
	public sealed class WWW : IDisposable { public void Dispose() { } }
	public sealed class WWWForm { }
	public static class Resources { }
	public sealed class AssetBundle : Object { }
	public sealed class AssetBundleRequest : AsynchronousOperation { }
	public sealed class TextAsset : Object { }
}
