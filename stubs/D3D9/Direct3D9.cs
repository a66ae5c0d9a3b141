// Stand-in for the Direct3D 9 runtime, which this machine does not have: the two D3D types and the
// adapter queries the launcher's enumeration makes. Its adapters come from a text file (adapters.txt
// beside this library, or the file that the D3D9_ADAPTERS environment variable names).
using System;
using System.Collections.Generic;
using System.IO;

public struct _D3DDISPLAYMODE
{
	public uint Width;
	public uint Height;
	public uint RefreshRate;
}

public enum _D3DMULTISAMPLE_TYPE
{
	D3DMULTISAMPLE_2_SAMPLES = 2,
	D3DMULTISAMPLE_3_SAMPLES = 3,
	D3DMULTISAMPLE_4_SAMPLES = 4,
	D3DMULTISAMPLE_5_SAMPLES = 5,
	D3DMULTISAMPLE_6_SAMPLES = 6,
	D3DMULTISAMPLE_7_SAMPLES = 7,
	D3DMULTISAMPLE_8_SAMPLES = 8,
}

public class Direct3D9
{
	class Device
	{
		public string Description;
		public List<_D3DDISPLAYMODE> Modes = new List<_D3DDISPLAYMODE>();
		// Quality-level counts by multisample type, fullscreen and windowed.
		public Dictionary<int, uint> Fullscreen = new Dictionary<int, uint>(), Windowed = new Dictionary<int, uint>();
	}

	readonly List<Device> devices = new List<Device>();

	public Direct3D9()
	{
		string path = Environment.GetEnvironmentVariable("D3D9_ADAPTERS")
			?? Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "adapters.txt");
		foreach (string line in File.ReadAllLines(path))
		{
			int eq = line.IndexOf('=');
			if (line.StartsWith("#") || eq < 0)
				continue;
			string key = line.Substring(0, eq).Trim(), value = line.Substring(eq + 1).Trim();
			if (key == "adapter")
			{
				devices.Add(new Device { Description = value });
				continue;
			}
			Device device = devices[devices.Count - 1];
			foreach (string entry in value.Split(new[] { ' ' }, StringSplitOptions.RemoveEmptyEntries))
			{
				string[] n = entry.Split('x', '@', ':');
				if (key == "modes")
					device.Modes.Add(new _D3DDISPLAYMODE { Width = uint.Parse(n[0]), Height = uint.Parse(n[1]), RefreshRate = uint.Parse(n[2]) });
				else
					(key == "windowed" ? device.Windowed : device.Fullscreen)[int.Parse(n[0])] = uint.Parse(n[1]);
			}
		}
	}

	public uint GetAdapterCount()
	{
		return (uint)devices.Count;
	}

	public string GetAdapterDescription(uint adapter)
	{
		return devices[(int)adapter].Description;
	}

	public uint GetAdapterModeCount(uint adapter)
	{
		return (uint)devices[(int)adapter].Modes.Count;
	}

	public void EnumAdapterModes(uint adapter, uint mode, out _D3DDISPLAYMODE displayMode)
	{
		displayMode = devices[(int)adapter].Modes[(int)mode];
	}

	public bool CheckDeviceMultiSampleType(uint adapter, bool windowed, _D3DMULTISAMPLE_TYPE type, out uint qualityLevels)
	{
		Device device = devices[(int)adapter];
		return (windowed ? device.Windowed : device.Fullscreen).TryGetValue((int)type, out qualityLevels);
	}
}
