/*
 * Static build-time settings built on BaseOptions: they fix the asset data source to XDT and build
 * folder paths from BaseOptions.AssetsDir, with each path ending in the platform separator. Asset
 * determinism is reported as off.
 */
using UnityEngine;
using System.IO;


	public class BuildTimeOptions : BaseOptions
	{
		public static AssetData.Source AssetDataSrc
		{
			get { return AssetData.Source.XDT; }
		}

		#region Directories

		public static string BuildProductsPath
		{
			get { return BaseOptions.AssetsDir + "_BuildProducts" + Path.DirectorySeparatorChar; }
		}

		public static string BuildPlayerPath
		{
			// This appends "Player_", while BaseOptions.PlayerDirectory appends "Player", so the
			// two properties name different folders.
			get { return BuildProductsPath + "Player_" + Path.DirectorySeparatorChar; }
		}

		public static string ExternalAssetsPath
		{
			get { return BaseOptions.AssetsDir + "_ExternalAssets" + Path.DirectorySeparatorChar; }
		}

		public static string XdtTablesPath
		{
			get { return ExternalAssetsPath + "Tables" + Path.DirectorySeparatorChar + "1us_client_table" + Path.DirectorySeparatorChar; }
		}

		#endregion

		#region Determinism

		/// <summary>
		/// Is assets used in this build deterministic?
		/// </summary>
		public static bool IsDeterministicAssets
		{
			get
			{
				// false for now because already built assets where not-deterministic
				return false;
			}
		}

		#endregion
	}
