/*
 * Reads one effect record from a binary stream, one field at a time in stored order. The order is
 * a 128-byte name (version 3 and up), the max timer, a 128-byte file name (version 2 and up), then
 * a count followed by that many particle keys, each read by ReadParticleKey. Reading out of this
 * order shifts every later field.
 */
using System.IO;
using System.Runtime.InteropServices;
using UnityEngine;

public partial class EffectScript
{
	public int index;
	public string effectName;
	public string nifFileName;
	public float maxTimer;
	public int particleKeyCount;
	public ParticleKey[] particleKeys;
	
	public void ReadEffect(BinaryReader binReader, int iVersion)
	{
		byte[] byteArray = new byte[128];
		
		if (iVersion >= 3)
		{
			binReader.Read(byteArray, 0, 128);
			// ConvertToString takes all 128 bytes as ANSI text, so the field is fixed width
			// whatever the name's length.
			ImportUtilities.ConvertToString(byteArray, ref this.effectName, 128);
		}
		
		this.maxTimer = binReader.ReadSingle();
		
		if (iVersion >= 2)
		{
			binReader.Read(byteArray, 0, 128);
			ImportUtilities.ConvertToString(byteArray, ref this.nifFileName, 128);
		}
		
		this.particleKeyCount = binReader.ReadInt32();
		// A count of zero gives an empty array; a negative count makes the array allocation throw.
		this.particleKeys = new ParticleKey[this.particleKeyCount];
		
		for (int i = 0; i < this.particleKeyCount; i++)
		{
			ParticleKey pKey = new ParticleKey();
			pKey.ReadParticleKey(binReader);
			this.particleKeys[i] = pKey;
		}
	}
	
	public partial class ParticleKey
	{
		public string m_strParticleName;
		public int scriptKeyCount;
		public sScriptKey[] scriptKeys;

		/// <summary>
		/// Reads one key in the layout of ReadEffect: the 128-byte particle name, the key count,
		/// then per key its time, translate (three floats) and generator type.
		/// </summary>
		public void ReadParticleKey(BinaryReader binReader)
		{
			byte[] byteArray = new byte[128];
			binReader.Read(byteArray, 0, 128);
			ImportUtilities.ConvertToString(byteArray, ref this.m_strParticleName, 128);

			this.scriptKeyCount = binReader.ReadInt32();
			this.scriptKeys = new sScriptKey[this.scriptKeyCount];
			for (int i = 0; i < this.scriptKeyCount; i++)
			{
				// sScriptKey is a struct, so the array elements already exist and are filled in
				// place; each key takes 20 bytes of stream.
				this.scriptKeys[i].time = binReader.ReadSingle();
				this.scriptKeys[i].translate = new Vector3(binReader.ReadSingle(), binReader.ReadSingle(), binReader.ReadSingle());
				this.scriptKeys[i].genType = binReader.ReadInt32();
			}
		}
		
		public struct sScriptKey
		{
			[MarshalAs(UnmanagedType.R4)]
			public float time;
			[MarshalAs(UnmanagedType.LPArray, SizeConst = 3)]
			public Vector3 translate;
			[MarshalAs(UnmanagedType.I4)]
			public int genType;
		}
	}
}
