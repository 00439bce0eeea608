/*
 * Holds one particle definition: lists of material, texture and animation keys, each with its own
 * count field, plus texture and generation settings. Nothing here keeps a count equal to its
 * list's size. The nested structs carry MarshalAs attributes that fix an unmanaged layout, which
 * Marshal.PtrToStructure follows when building them from raw bytes, as
 * ImportUtilities.ConvertToType does.
 */
using System.Runtime.InteropServices;
using System.Collections;
using UnityEngine;

public class Particle
{
	public int index;
	public string particleName;
	/// <summary>
	/// ArrayList is untyped, so entries come back as object and need a cast when read.
	/// </summary>
	public ArrayList materialKeys = new ArrayList();
	public int materialKeyCount;
	public ArrayList textureKeys = new ArrayList();
	public int textureKeyCount;
	public sTextureProperty textureProperty;
	public ArrayList animationKeys = new ArrayList();
	public int animationKeyCount;
	public sGenerateProperty generateProperty;
	
	public struct sAnimationKey
	{
		[MarshalAs(UnmanagedType.R4)]
		public float rotation;
		[MarshalAs(UnmanagedType.R4)]
		public float scaleX;
		[MarshalAs(UnmanagedType.R4)]
		public float scaleY;
		[MarshalAs(UnmanagedType.R4)]
		public float time;
	}
   
	public struct sGenerateProperty
	{
		[MarshalAs(UnmanagedType.LPArray, SizeConst = 3)]
		public Vector3 initVelocity;
		[MarshalAs(UnmanagedType.LPArray, SizeConst = 3)]
		public Vector3 gravityForce;
		[MarshalAs(UnmanagedType.LPArray, SizeConst = 3)]
		public Vector3 plane;
		[MarshalAs(UnmanagedType.R4)]
		public float randomPosition;
		[MarshalAs(UnmanagedType.R4)]
		public float randomAngle;
		[MarshalAs(UnmanagedType.R4)]
		public float randomVelocity;
		[MarshalAs(UnmanagedType.R4)]
		public float randomTime;
		[MarshalAs(UnmanagedType.I4)]
		public int genType;
		[MarshalAs(UnmanagedType.I4)]
		public int billboardType;
		[MarshalAs(UnmanagedType.R4)]
		public float lifeTime;
		[MarshalAs(UnmanagedType.I4)]
		public int genPerSec;
		[MarshalAs(UnmanagedType.I4)]
		public int NumPerGen;
	}
   
	public struct sMaterialKey
	{
		[MarshalAs(UnmanagedType.R4)]
		public float r;
		[MarshalAs(UnmanagedType.R4)]
		public float g;
		[MarshalAs(UnmanagedType.R4)]
		public float b;
		[MarshalAs(UnmanagedType.R4)]
		public float a;
		[MarshalAs(UnmanagedType.R4)]
		public float time;
	}
   
	public struct sTextureKey
	{
		[MarshalAs(UnmanagedType.R4)]
		public float posX;
		[MarshalAs(UnmanagedType.R4)]
		public float posY;
		[MarshalAs(UnmanagedType.R4)]
		public float scaleX;
		[MarshalAs(UnmanagedType.R4)]
		public float scaleY;
		[MarshalAs(UnmanagedType.R4)]
		public float time;
	}
	
	public struct sTextureProperty
	{
		[MarshalAs(UnmanagedType.I4)]
		public int blendOP;
		[MarshalAs(UnmanagedType.I4)]
		public int srcBlendType;
		[MarshalAs(UnmanagedType.I4)]
		public int destBlendType;
		/// <summary>
		/// UnmanagedType.Bool is the four-byte Win32 BOOL, so this field takes four bytes in the
		/// layout.
		/// </summary>
		[MarshalAs(UnmanagedType.Bool)]
		public bool uvScroll;
		/// <summary>
		/// ByValTStr stores the name inline in a fixed 128-character buffer; longer names are cut.
		/// </summary>
		[MarshalAs(UnmanagedType.ByValTStr, SizeConst = 128)]
		public string textureName;
	}
}
