namespace Logging
{
	/// <summary>
	/// The library's string table under the name the 004 files use; it reads App.Logging.StringTable.
	/// </summary>
	internal static class StringPool
	{
		internal static string ReadPooledString(int index)
		{
			return App.Logging.StringTable.ReadString(index);
		}
	}
}
