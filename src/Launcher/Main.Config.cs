/*
 * Saves the launcher's choices to config.ini as Key=integer lines and restores them at start.
 * Main_Load builds the native adapter list and fills the lists before LoadConfigFile runs, because
 * saved values are matched against list entries. SaveConfigFile runs from both cmdPlay_Click and
 * FormClosing, and turns the selected indices back into mode values through the same native list.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.IO;
using System.Windows.Forms;

namespace Launcher
{
	public partial class Main
	{
		/// <summary>
		/// The game's config file, in the working folder where the launcher and the game are started.
		/// </summary>
		private const string ConfigFile = "config.ini";

		private unsafe void Main_Load(object sender, EventArgs e)
		{
			adapters = RALLALIX.TGraphicManager.CreateAdapterList();
			FillUIAdapters();
			// Calling the handler directly applies the starting fullscreen state: it fills the
			// antialiasing list and enables the adapter and resolution lists only for fullscreen.
			chkFullscreen_CheckedChanged(this, EventArgs.Empty);
			if (File.Exists(ConfigFile))
				LoadConfigFile();
		}

		void cmdPlay_Click(object sender, EventArgs e)
		{
			SaveConfigFile();
			Process.Start("Game.exe");
			// Close raises FormClosing, which saves again with the same values.
			Close();
		}

		private unsafe void SaveConfigFile()
		{
			RALLALIX.TGraphicManager.Adapter* adapter = Module1.zd((RALLALIX.AdapterCollection*)adapters, (uint)cbAdapter.SelectedIndex);
			_D3DDISPLAYMODE mode = default;
			int multisampleType = 0;
			if (cbResolution.SelectedIndex != -1)
				mode = *Module1.yy((RALLALIX.DisplayModeSet*)adapter, (uint)cbResolution.SelectedIndex);
			// The antialiasing set is the one FillUIAAMode listed: offset 20 fullscreen, 40 windowed.
			if (cbAAMode.SelectedIndex != -1)
				multisampleType = *(int*)Module1.za((RALLALIX.MultisampleSet*)((nint)adapter + (chkFullscreen.Checked ? 20 : 40)), (uint)cbAAMode.SelectedIndex);

			// With nothing selected, the mode stays all zero and MultisampleType is 0.
			// MultisampleQuality is the quality list's index, so the entry "3" is written as 2.
			File.WriteAllLines(ConfigFile, new[]
			{
				"Adapter=" + cbAdapter.SelectedIndex,
				"Width=" + mode.Width,
				"Height=" + mode.Height,
				"RefreshRate=" + mode.RefreshRate,
				"Fullscreen=" + (chkFullscreen.Checked ? 1 : 0),
				"VSync=" + (chkVSync.Checked ? 1 : 0),
				"Antialiasing=" + (chkAntialiasing.Checked ? 1 : 0),
				"MultisampleType=" + multisampleType,
				"MultisampleQuality=" + Math.Max(0, cbAAQuality.SelectedIndex),
			});
		}

		/// <summary>
		/// Sets the controls from config.ini; a value that the lists no longer hold keeps what the
		/// FillUI* methods chose.
		/// </summary>
		private void LoadConfigFile()
		{
			Dictionary<string, int> config = new Dictionary<string, int>();
			foreach (string line in File.ReadAllLines(ConfigFile))
			{
				string[] pair = line.Split(new[] { '=' }, 2);
				int value;
				if (pair.Length == 2 && int.TryParse(pair[1], out value))
					config[pair[0].Trim()] = value;
			}
			Func<string, int> get = key => config.ContainsKey(key) ? config[key] : 0;

			chkAntialiasing.Checked = get("Antialiasing") == 1;
			chkVSync.Checked = get("VSync") == 1;
			chkFullscreen.Checked = get("Fullscreen") == 1;
			if (get("Adapter") < cbAdapter.Items.Count)
				cbAdapter.SelectedIndex = get("Adapter");
			// The adapter is selected first because the resolution and mode lists are filled from
			// it. The mode comes before the quality because choosing a mode refills the quality
			// list.
			SelectText(cbResolution, get("Width") + " x " + get("Height") + " @ " + get("RefreshRate"));
			SelectText(cbAAMode, Module1.GetMultisampleName((_D3DMULTISAMPLE_TYPE)get("MultisampleType")));
			SelectText(cbAAQuality, (get("MultisampleQuality") + 1).ToString());
		}

		private static void SelectText(ComboBox list, string text)
		{
			if (list.Items.IndexOf(text) != -1)
				list.Text = text;
		}
	}
}
