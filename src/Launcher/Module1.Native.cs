/*
 * Gives raw access to the native arrays: a set's count, and the address of its item i by pointer
 * arithmetic with no range check, so callers must keep i below the count. aad returns a native
 * string's characters, and aaj and wo copy one struct value over another.
 */
using RALLALIX;
using std;

namespace Launcher
{
	internal partial class Module1
	{
		internal static unsafe uint zc(AdapterCollection* adapters)
		{
			return adapters->count;
		}

		internal static unsafe TGraphicManager.Adapter* zd(AdapterCollection* adapters, uint i)
		{
			return adapters->items + i;
		}

		internal static unsafe uint yx(DisplayModeSet* modes)
		{
			return modes->count;
		}

		internal static unsafe _D3DDISPLAYMODE* yy(DisplayModeSet* modes, uint i)
		{
			return modes->items + i;
		}

		internal static unsafe uint yz(MultisampleSet* modes)
		{
			return modes->count;
		}

		internal static unsafe TGraphicManager.AntialialingMode* za(MultisampleSet* modes, uint i)
		{
			return modes->items + i;
		}

		internal static unsafe char* aad(NativeString* text)
		{
			return text->chars;
		}

		internal static unsafe void aaj(NativeMoveHelper* target, NativeMoveHelper* source)
		{
			*target = *source;
		}

		internal static unsafe void wo(NativeCopyHelper* target, NativeCopyHelper* source)
		{
			*target = *source;
		}
	}
}
