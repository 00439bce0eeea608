using System;
using System.IO;
using System.Runtime.InteropServices;

public class ImportUtilities
{
	/// <summary>
	/// Copies exactly Marshal.SizeOf(typeIn) bytes from the start of the array, so the array must
	/// be at least that long, or Marshal.Copy throws.
	/// </summary>
	public static void ConvertToType<T>(byte[] byteArray, ref T typeIn)
	{
		int length = Marshal.SizeOf(typeIn);
		
		IntPtr classMemPtr = Marshal.AllocHGlobal(length);
	   
		Marshal.Copy(byteArray, 0, classMemPtr, length);
		typeIn = (T) Marshal.PtrToStructure(classMemPtr, typeof (T));
	   
		Marshal.FreeHGlobal(classMemPtr);
	}
   
	public static void ConvertToString(byte[] byteArray, ref string stringIn, int bytesToRead)
	{
		// create a char array to store the string
		IntPtr structMemPtr = Marshal.AllocHGlobal(bytesToRead);
	   
		// copy the bytes in
		Marshal.Copy(byteArray, 0, structMemPtr, bytesToRead);
	   
		// read in the string as an ansi string
		stringIn = Marshal.PtrToStringAnsi(structMemPtr, bytesToRead);
	   
		// free the unmanaged memory
		Marshal.FreeHGlobal(structMemPtr);
	}
   
	/// <summary>
	/// BinaryReader.Read can return fewer bytes than asked for near the end of the stream, and the
	/// rest of the array then stays zero.
	/// </summary>
	public static byte[] ReadBinaryStream(BinaryReader binReader, int size)
	{
		byte[] byteArray = new byte[size];
		
		binReader.Read(byteArray, 0, size);
		
		return byteArray;
	}
}
