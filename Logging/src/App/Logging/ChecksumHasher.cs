using System;
using System.Security.Cryptography;

namespace App.Logging
{
	/// <summary>
	/// The 16-byte MD5 digest of the data appended since the last reset.
	/// </summary>
	internal sealed class ChecksumHasher
	{
		private MD5 md5 = MD5.Create();

		internal void AppendData(byte[] buffer, int offset, int count)
		{
			md5.TransformBlock(buffer, offset, count, null, 0);
		}

		internal int GetHashAndReset(byte[] destination, int offset)
		{
			md5.TransformFinalBlock(new byte[0], 0, 0);
			byte[] hash = md5.Hash;
			Buffer.BlockCopy(hash, 0, destination, offset, hash.Length);
			md5.Initialize();
			return hash.Length;
		}
	}
}
