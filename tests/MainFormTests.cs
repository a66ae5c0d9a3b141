/*
 * Opens the real launcher form and drives its controls, checking the lists, the enabled states and
 * the config.ini it writes. Each test object moves the process's working folder to a new temporary
 * folder, then restores and deletes it in Dispose, because config.ini is read and written relative
 * to that folder. Get finds a control by name anywhere in the form, and Items joins a combo box's
 * entries for comparison.
 */
using System;
using System.IO;
using System.Linq;
using System.Windows.Forms;
using Xunit;

namespace Launcher.Tests
{
	/// <summary>
	/// Drives the real form over the Direct3D 9 stand-in's default adapters.txt, in a fresh working
	/// folder for config.ini.
	/// </summary>
	public class MainFormTests : IDisposable
	{
		readonly string oldFolder = Environment.CurrentDirectory;
		readonly string folder = Path.Combine(Path.GetTempPath(), Path.GetRandomFileName());

		public MainFormTests()
		{
			Directory.CreateDirectory(folder);
			Environment.CurrentDirectory = folder;
		}

		public void Dispose()
		{
			Environment.CurrentDirectory = oldFolder;
			Directory.Delete(folder, true);
		}

		static Main Open()
		{
			Main form = new Main();
			// Show raises Load, so Main_Load builds the lists and reads any config.ini before the
			// test looks.
			form.Show();
			return form;
		}

		static T Get<T>(Form form, string name) where T : Control
		{
			return (T)form.Controls.Find(name, true)[0];
		}

		static string Items(Form form, string name)
		{
			return string.Join(", ", Get<ComboBox>(form, name).Items.Cast<object>());
		}

		[Fact]
		public void OpensWithTheAdaptersAndTheControlsAsTheCheckboxesSay()
		{
			using (Main form = Open())
			{
				Assert.Equal("Stand-in Adapter A, Stand-in Adapter B", Items(form, "cbAdapter"));
				// With no config.ini, the first adapter's first resolution is chosen.
				Assert.Equal("800 x 600 @ 60", Get<ComboBox>(form, "cbResolution").Text);
				// The form starts windowed, so the adapter and resolution lists are disabled.
				Assert.False(Get<ComboBox>(form, "cbAdapter").Enabled);
				Assert.False(Get<ComboBox>(form, "cbResolution").Enabled);
				Assert.True(Get<CheckBox>(form, "chkAntialiasing").Enabled);
				// The antialiasing checkbox is enabled because the windowed set has modes, but it
				// is unchecked, so the mode list stays disabled.
				Assert.False(Get<ComboBox>(form, "cbAAMode").Enabled);
			}
		}

		[Fact]
		public void AnotherAdapterListsItsModesAndKeepsTheEntriesItShares()
		{
			using (Main form = Open())
			{
				Get<CheckBox>(form, "chkFullscreen").Checked = true;
				Get<ComboBox>(form, "cbResolution").Text = "1920 x 1080 @ 60";
				Get<ComboBox>(form, "cbAAMode").Text = "8 Samples";
				Get<ComboBox>(form, "cbAdapter").SelectedIndex = 1;
				Assert.Equal("1024 x 768 @ 75, 1920 x 1080 @ 60", Items(form, "cbResolution"));
				// The second adapter also lists this resolution, so it stays chosen. "8 Samples"
				// is not in that adapter's fullscreen set, so the mode falls back to the first
				// entry.
				Assert.Equal("1920 x 1080 @ 60", Get<ComboBox>(form, "cbResolution").Text);
				Assert.Equal("4 Samples, 6 Samples", Items(form, "cbAAMode"));
				Assert.Equal("4 Samples", Get<ComboBox>(form, "cbAAMode").Text);
			}
		}

		[Fact]
		public void FullscreenSwitchesTheAntialiasingSetAndEnablesTheLists()
		{
			using (Main form = Open())
			{
				Assert.Equal("2 Samples, 4 Samples", Items(form, "cbAAMode"));
				Get<CheckBox>(form, "chkFullscreen").Checked = true;
				Assert.Equal("2 Samples, 4 Samples, 8 Samples", Items(form, "cbAAMode"));
				Assert.True(Get<ComboBox>(form, "cbAdapter").Enabled);
				Assert.True(Get<ComboBox>(form, "cbResolution").Enabled);
			}
		}

		[Fact]
		public void AModeListsItsQualityLevels()
		{
			using (Main form = Open())
			{
				Get<CheckBox>(form, "chkAntialiasing").Checked = true;
				Assert.True(Get<ComboBox>(form, "cbAAQuality").Enabled);
				// The windowed set's first mode has three quality levels; "4 Samples" has two.
				Assert.Equal("1, 2, 3", Items(form, "cbAAQuality"));
				Get<ComboBox>(form, "cbAAMode").Text = "4 Samples";
				Assert.Equal("1, 2", Items(form, "cbAAQuality"));
			}
		}

		[Fact]
		public void NoAntialiasingForTheChosenSetDisablesItsControlsUntilASetHasModes()
		{
			using (Main form = Open())
			{
				Get<CheckBox>(form, "chkAntialiasing").Checked = true;
				Get<CheckBox>(form, "chkFullscreen").Checked = true;
				Get<ComboBox>(form, "cbAdapter").SelectedIndex = 1;
				Get<CheckBox>(form, "chkFullscreen").Checked = false;
				// The second adapter's windowed set is empty, so no modes are listed.
				Assert.Equal("", Items(form, "cbAAMode"));
				Assert.False(Get<CheckBox>(form, "chkAntialiasing").Enabled);
				Assert.False(Get<ComboBox>(form, "cbAAMode").Enabled);
				Assert.False(Get<ComboBox>(form, "cbAAQuality").Enabled);

				Get<CheckBox>(form, "chkFullscreen").Checked = true;
				// The fullscreen set has modes and the checkbox is still checked, so its handler
				// enables both lists again.
				Assert.True(Get<CheckBox>(form, "chkAntialiasing").Enabled);
				Assert.True(Get<ComboBox>(form, "cbAAMode").Enabled);
				Assert.True(Get<ComboBox>(form, "cbAAQuality").Enabled);
			}
		}

		[Fact]
		public void ClosingSavesTheChoiceAndTheNextStartShowsIt()
		{
			using (Main form = Open())
			{
				Get<CheckBox>(form, "chkFullscreen").Checked = true;
				Get<ComboBox>(form, "cbAdapter").SelectedIndex = 1;
				Get<ComboBox>(form, "cbResolution").Text = "1920 x 1080 @ 60";
				Get<CheckBox>(form, "chkVSync").Checked = true;
				Get<CheckBox>(form, "chkAntialiasing").Checked = true;
				Get<ComboBox>(form, "cbAAMode").Text = "4 Samples";
				Get<ComboBox>(form, "cbAAQuality").Text = "3";
				// Close raises FormClosing, which saves; the quality entry "3" is stored as index
				// 2.
				form.Close();
			}
			Assert.Equal(new[] { "Adapter=1", "Width=1920", "Height=1080", "RefreshRate=60", "Fullscreen=1", "VSync=1",
				"Antialiasing=1", "MultisampleType=4", "MultisampleQuality=2" }, File.ReadAllLines("config.ini"));

			using (Main form = Open())
			{
				Assert.Equal(1, Get<ComboBox>(form, "cbAdapter").SelectedIndex);
				Assert.Equal("1920 x 1080 @ 60", Get<ComboBox>(form, "cbResolution").Text);
				Assert.True(Get<CheckBox>(form, "chkFullscreen").Checked);
				Assert.True(Get<CheckBox>(form, "chkVSync").Checked);
				Assert.True(Get<ComboBox>(form, "cbAAMode").Enabled);
				Assert.Equal("4 Samples", Get<ComboBox>(form, "cbAAMode").Text);
				Assert.Equal("3", Get<ComboBox>(form, "cbAAQuality").Text);
			}

			// A resolution and a mode that the adapter does not list fall back to its first entries.
			File.WriteAllLines("config.ini", new[] { "Adapter=0", "Width=1024", "Height=768", "RefreshRate=75", "MultisampleType=8" });
			using (Main form = Open())
			{
				// Fullscreen is missing and reads as 0, so the mode is looked up in adapter 0's
				// windowed set.
				Assert.Equal("800 x 600 @ 60", Get<ComboBox>(form, "cbResolution").Text);
				Assert.Equal("2 Samples", Get<ComboBox>(form, "cbAAMode").Text);
			}
		}

		[Fact]
		public void PlaySavesStartsTheGameAndCloses()
		{
			// The launcher starts Game.exe by a relative name, so a copy is placed in the working
			// folder.
			File.Copy(Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "Game.exe"), "Game.exe");
			Main form = Open();
			Get<Button>(form, "cmdPlay").PerformClick();
			// Closing a form opened with Show disposes it.
			Assert.True(form.IsDisposed);
			Assert.Contains("Adapter=0", File.ReadAllLines("config.ini"));
		}
	}
}
