/*
 * Copies Direct3D 9's adapter information into unmanaged memory. For each adapter it stores the
 * description and every display mode. For both fullscreen and windowed use, it also stores the
 * multisample types from 2 to 8 samples that the device accepts, with their quality-level counts.
 * Main reads these through the Module1 accessors and through raw offsets into Adapter.
 */
using System.Runtime.InteropServices;
using std;

namespace RALLALIX
{
	/// <summary>
	/// Native arrays in unmanaged memory: the items and their count.
	/// </summary>
	internal unsafe struct DisplayModeSet
	{
		public _D3DDISPLAYMODE* items;
		public uint count;
	}

	internal unsafe struct MultisampleSet
	{
		public TGraphicManager.AntialialingMode* items;
		public uint count;
	}

	internal unsafe struct AdapterCollection
	{
		public TGraphicManager.Adapter* items;
		public uint count;
	}

	/// <summary>
	/// The antialiasing modes of one adapter in fullscreen or windowed mode.
	/// </summary>
	internal struct AdapterModes
	{
		public MultisampleSet modes;
	}

	internal struct AdapterList
	{
		public AdapterCollection adapters;
	}

	/// <summary>
	/// Lists the Direct3D 9 device's adapters with their display and antialiasing modes.
	/// </summary>
	internal static unsafe class TGraphicManager
	{
		/// <summary>
		/// The offsets 20, 40 and 64 are also added by hand to Adapter pointers in Main and
		/// Main.Config, so they must change together.
		/// </summary>
		[StructLayout(LayoutKind.Explicit, Size = 72)]
		internal struct Adapter
		{
			[FieldOffset(0)] public DisplayModeSet displayModes;
			[FieldOffset(20)] public AdapterModes fullscreenModes;
			[FieldOffset(40)] public AdapterModes windowedModes;
			[FieldOffset(64)] public NativeString description;
		}

		internal struct AntialialingMode
		{
			public _D3DMULTISAMPLE_TYPE type;
			public uint qualityLevels;
		}

		internal static AdapterList* CreateAdapterList()
		{
			Direct3D9 d3d = new Direct3D9();
			AdapterList* list = Alloc<AdapterList>(1);
			list->adapters.count = d3d.GetAdapterCount();
			list->adapters.items = Alloc<Adapter>(list->adapters.count);
			for (uint i = 0; i < list->adapters.count; i++)
			{
				Adapter* adapter = list->adapters.items + i;
				// StringToHGlobalUni adds the null terminator that FillUIAdapters' new
				// string(char*) relies on.
				adapter->description.chars = (char*)Marshal.StringToHGlobalUni(d3d.GetAdapterDescription(i));
				adapter->displayModes.count = d3d.GetAdapterModeCount(i);
				adapter->displayModes.items = Alloc<_D3DDISPLAYMODE>(adapter->displayModes.count);
				for (uint m = 0; m < adapter->displayModes.count; m++)
					d3d.EnumAdapterModes(i, m, out adapter->displayModes.items[m]);
				// windowed is false for the fullscreen set and true for the windowed set.
				EnumAntialiasingModes(d3d, i, false, &adapter->fullscreenModes.modes);
				EnumAntialiasingModes(d3d, i, true, &adapter->windowedModes.modes);
			}
			return list;
		}

		static void EnumAntialiasingModes(Direct3D9 d3d, uint adapter, bool windowed, MultisampleSet* set)
		{
			const _D3DMULTISAMPLE_TYPE first = _D3DMULTISAMPLE_TYPE.D3DMULTISAMPLE_2_SAMPLES, last = _D3DMULTISAMPLE_TYPE.D3DMULTISAMPLE_8_SAMPLES;
			// There is room for all seven types from 2 to 8, but only supported ones are kept,
			// packed from index 0. If 2 and 4 are supported, count is 2 and items[1] holds type 4.
			set->items = Alloc<AntialialingMode>(last - first + 1);
			set->count = 0;
			for (_D3DMULTISAMPLE_TYPE type = first; type <= last; type++)
			{
				uint qualityLevels;
				if (d3d.CheckDeviceMultiSampleType(adapter, windowed, type, out qualityLevels))
				{
					set->items[set->count].type = type;
					set->items[set->count++].qualityLevels = qualityLevels;
				}
			}
		}

		static T* Alloc<T>(uint count) where T : unmanaged
		{
			return (T*)Marshal.AllocHGlobal((int)(count * sizeof(T)));
		}
	}
}
