namespace std
{
	/// <summary>
	/// A native string: null-terminated UTF-16 characters in unmanaged memory.
	/// </summary>
	internal unsafe struct NativeString
	{
		public char* chars;
	}
}
