/*
 * Builds the launcher window and keeps its dependent lists in step with the native adapter list
 * held in adapters. Choosing an adapter refills the resolutions and antialiasing modes, and
 * choosing a mode refills its quality levels. The fullscreen checkbox picks which of the adapter's
 * two antialiasing sets is shown. Each refill keeps the previous entry if the new list holds the
 * same text, and otherwise falls back to the first entry. Entries are read by raw byte offsets
 * that match TGraphicManager.Adapter's layout.
 */
using System.Windows.Forms;

using Microsoft.VisualC;
using System;
using System.Drawing;
using System.Runtime.InteropServices;

namespace Launcher
{
	public partial class Main : System.Windows.Forms.Form
	{
		private Button cmdPlay;
		private ComboBox cbResolution;
		private CheckBox chkFullscreen;
		private CheckBox chkVSync;
		private Label label2;
		private ComboBox cbAAMode;
		private Label label3;
		private ComboBox cbAAQuality;
		private Label label4;
		private CheckBox chkAntialiasing;
		private System.Windows.Forms.NotifyIcon notifyIcon1;
		private System.Windows.Forms.TabControl tabControl1;
		private System.Windows.Forms.TabPage tabPage1;
		private System.Windows.Forms.TabPage tabPage2;
		private PictureBox pictureBox2;
		private System.ComponentModel.IContainer components;
		private ComboBox cbAdapter;
		private Label label1;

		public Main()
		{
			// If InitializeComponent throws, the half-built form is disposed before the exception
			// leaves the constructor.
			bool fSuccess = false;
			try
			{
				InitializeComponent();
				fSuccess = true;
			}
			finally
			{
				if (!fSuccess)
				{
					base.Dispose(true);
				}
			}

		}


		void __disposing()
		{
			// The container holds notifyIcon1, so disposing it releases the tray icon too.
			if (components != null)
			{
				components.Dispose();
			}
		}


		private void InitializeComponent()
		{
			this.components = new System.ComponentModel.Container();
			System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(Main));
			this.cmdPlay = new System.Windows.Forms.Button();
			this.cbResolution = new System.Windows.Forms.ComboBox();
			this.chkFullscreen = new System.Windows.Forms.CheckBox();
			this.chkVSync = new System.Windows.Forms.CheckBox();
			this.label2 = new System.Windows.Forms.Label();
			this.cbAAMode = new System.Windows.Forms.ComboBox();
			this.label3 = new System.Windows.Forms.Label();
			this.cbAAQuality = new System.Windows.Forms.ComboBox();
			this.label4 = new System.Windows.Forms.Label();
			this.chkAntialiasing = new System.Windows.Forms.CheckBox();
			this.notifyIcon1 = new System.Windows.Forms.NotifyIcon(this.components);
			this.tabControl1 = new System.Windows.Forms.TabControl();
			this.tabPage1 = new System.Windows.Forms.TabPage();
			this.cbAdapter = new System.Windows.Forms.ComboBox();
			this.label1 = new System.Windows.Forms.Label();
			this.tabPage2 = new System.Windows.Forms.TabPage();
			this.pictureBox2 = new System.Windows.Forms.PictureBox();
			this.tabControl1.SuspendLayout();
			this.tabPage1.SuspendLayout();
			this.tabPage2.SuspendLayout();
			((System.ComponentModel.ISupportInitialize)(this.pictureBox2)).BeginInit();
			this.SuspendLayout();
			// 
			// cmdPlay
			// 
			resources.ApplyResources(this.cmdPlay, "cmdPlay");
			this.cmdPlay.Name = "cmdPlay";
			this.cmdPlay.UseVisualStyleBackColor = true;
			this.cmdPlay.Click += new System.EventHandler(this.cmdPlay_Click);
			// 
			// cbResolution
			// 
			this.cbResolution.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
			this.cbResolution.FormattingEnabled = true;
			resources.ApplyResources(this.cbResolution, "cbResolution");
			this.cbResolution.Name = "cbResolution";
			// 
			// chkFullscreen
			// 
			resources.ApplyResources(this.chkFullscreen, "chkFullscreen");
			this.chkFullscreen.Name = "chkFullscreen";
			this.chkFullscreen.UseVisualStyleBackColor = true;
			this.chkFullscreen.CheckedChanged += new System.EventHandler(this.chkFullscreen_CheckedChanged);
			// 
			// chkVSync
			// 
			resources.ApplyResources(this.chkVSync, "chkVSync");
			this.chkVSync.Name = "chkVSync";
			this.chkVSync.UseVisualStyleBackColor = true;
			// 
			// label2
			// 
			resources.ApplyResources(this.label2, "label2");
			this.label2.Name = "label2";
			// 
			// cbAAMode
			// 
			this.cbAAMode.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
			resources.ApplyResources(this.cbAAMode, "cbAAMode");
			this.cbAAMode.FormattingEnabled = true;
			this.cbAAMode.Name = "cbAAMode";
			this.cbAAMode.SelectedIndexChanged += new System.EventHandler(this.cbAAMode_SelectedIndexChanged);
			// 
			// label3
			// 
			resources.ApplyResources(this.label3, "label3");
			this.label3.Name = "label3";
			// 
			// cbAAQuality
			// 
			this.cbAAQuality.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
			resources.ApplyResources(this.cbAAQuality, "cbAAQuality");
			this.cbAAQuality.FormattingEnabled = true;
			this.cbAAQuality.Name = "cbAAQuality";
			// 
			// label4
			// 
			resources.ApplyResources(this.label4, "label4");
			this.label4.Name = "label4";
			// 
			// chkAntialiasing
			// 
			resources.ApplyResources(this.chkAntialiasing, "chkAntialiasing");
			this.chkAntialiasing.Name = "chkAntialiasing";
			this.chkAntialiasing.UseVisualStyleBackColor = true;
			this.chkAntialiasing.CheckedChanged += new System.EventHandler(this.chkAntialiasing_CheckedChanged);
			// 
			// notifyIcon1
			// 
			resources.ApplyResources(this.notifyIcon1, "notifyIcon1");
			// 
			// tabControl1
			// 
			resources.ApplyResources(this.tabControl1, "tabControl1");
			this.tabControl1.Controls.Add(this.tabPage1);
			this.tabControl1.Controls.Add(this.tabPage2);
			this.tabControl1.Name = "tabControl1";
			this.tabControl1.SelectedIndex = 0;
			// 
			// tabPage1
			// 
			this.tabPage1.Controls.Add(this.cbAdapter);
			this.tabPage1.Controls.Add(this.label1);
			this.tabPage1.Controls.Add(this.chkFullscreen);
			this.tabPage1.Controls.Add(this.chkVSync);
			this.tabPage1.Controls.Add(this.cbResolution);
			this.tabPage1.Controls.Add(this.label2);
			resources.ApplyResources(this.tabPage1, "tabPage1");
			this.tabPage1.Name = "tabPage1";
			this.tabPage1.UseVisualStyleBackColor = true;
			// 
			// cbAdapter
			// 
			this.cbAdapter.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
			this.cbAdapter.FormattingEnabled = true;
			resources.ApplyResources(this.cbAdapter, "cbAdapter");
			this.cbAdapter.Name = "cbAdapter";
			this.cbAdapter.SelectedIndexChanged += new System.EventHandler(this.cbAdapter_SelectedIndexChanged);
			// 
			// label1
			// 
			resources.ApplyResources(this.label1, "label1");
			this.label1.Name = "label1";
			// 
			// tabPage2
			// 
			this.tabPage2.Controls.Add(this.cbAAQuality);
			this.tabPage2.Controls.Add(this.label3);
			this.tabPage2.Controls.Add(this.cbAAMode);
			this.tabPage2.Controls.Add(this.label4);
			this.tabPage2.Controls.Add(this.chkAntialiasing);
			resources.ApplyResources(this.tabPage2, "tabPage2");
			this.tabPage2.Name = "tabPage2";
			this.tabPage2.UseVisualStyleBackColor = true;
			// 
			// pictureBox2
			// 
			this.pictureBox2.BackColor = System.Drawing.Color.White;
			this.pictureBox2.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
			resources.ApplyResources(this.pictureBox2, "pictureBox2");
			this.pictureBox2.Name = "pictureBox2";
			this.pictureBox2.TabStop = false;
			// 
			// $this
			// 
			resources.ApplyResources(this, "$this");
			this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
			this.Controls.Add(this.tabControl1);
			this.Controls.Add(this.cmdPlay);
			this.Controls.Add(this.pictureBox2);
			this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedSingle;
			this.MaximizeBox = false;
			this.MinimizeBox = false;
			this.Name = "Main";
			this.Load += new System.EventHandler(this.Main_Load);
			this.FormClosing += new System.Windows.Forms.FormClosingEventHandler(this.Main_FormClosing);
			this.tabControl1.ResumeLayout(false);
			this.tabPage1.ResumeLayout(false);
			this.tabPage1.PerformLayout();
			this.tabPage2.ResumeLayout(false);
			this.tabPage2.PerformLayout();
			((System.ComponentModel.ISupportInitialize)(this.pictureBox2)).EndInit();
			this.ResumeLayout(false);

		}


		/// <summary>
		/// Set once in Main_Load and read by every FillUI method and by SaveConfigFile; the adapter
		/// list's indices are indices into it.
		/// </summary>
		private unsafe RALLALIX.AdapterList* adapters;



		void Main_FormClosing(object sender, System.Windows.Forms.FormClosingEventArgs e)
		{
			SaveConfigFile();
		}

		void cbAdapter_SelectedIndexChanged(object sender, System.EventArgs e)
		{
			FillUIResolutions();
			FillUIAAMode();
		}

		void cbAAMode_SelectedIndexChanged(object sender, System.EventArgs e)
		{
			FillUIAAQuality();
		}

		void chkFullscreen_CheckedChanged(object sender, System.EventArgs e)
		{
			FillUIAAMode();
			// Adapter and resolution can be chosen only in fullscreen; windowed mode keeps their
			// current entries.
			cbAdapter.Enabled = chkFullscreen.Checked;
			cbResolution.Enabled = chkFullscreen.Checked;
		}

		void chkAntialiasing_CheckedChanged(object sender, System.EventArgs e)
		{
			cbAAMode.Enabled = chkAntialiasing.Checked;
			cbAAQuality.Enabled = chkAntialiasing.Checked;
		}

		private unsafe void FillUIAdapters()
		{
			cbAdapter.Items.Clear();
			for (uint i = 0; i < Module1.zc((RALLALIX.AdapterCollection*)adapters); i++)
			{
				RALLALIX.TGraphicManager.Adapter* adapter = Module1.zd((RALLALIX.AdapterCollection*)adapters, i);
				// Offset 64 is Adapter.description, and new string reads its null-terminated
				// UTF-16 text.
				cbAdapter.Items.Add(new string(Module1.aad((std.NativeString*)((nint)adapter + 64))));
			}
			// Selecting the first adapter raises cbAdapter_SelectedIndexChanged, which fills the
			// resolution and antialiasing lists.
			if (cbAdapter.Items.Count > 0)
				cbAdapter.SelectedIndex = 0;
		}

		private unsafe void FillUIResolutions()
		{

			string oldText = cbResolution.Text;

			cbResolution.Items.Clear();

			if (cbAdapter.SelectedIndex == -1)
				return;

			RALLALIX.TGraphicManager.Adapter* adapter = Module1.zd((RALLALIX.AdapterCollection*)adapters, (uint)cbAdapter.SelectedIndex);

			for (uint i = 0; i < Module1.yx((RALLALIX.DisplayModeSet*)adapter); i++)
			{
				_D3DDISPLAYMODE* mode = Module1.yy((RALLALIX.DisplayModeSet*)adapter, i);
				// Offsets 0, 4 and 8 are Width, Height and RefreshRate. The text, such as "1920 x
				// 1080 @ 60", must match what LoadConfigFile builds.
				uint w = *(uint*)mode, h = *(uint*)((nint)mode + 4), r = *(uint*)((nint)mode + 8);
				cbResolution.Items.Add(w + " x " + h + " @ " + r);
			}
			if (cbResolution.Items.IndexOf(oldText) != -1)
				cbResolution.Text = oldText;
			else if (cbResolution.Items.Count > 0)
				cbResolution.SelectedIndex = 0;
		}


		private unsafe void FillUIAAMode()
		{
			string oldText = cbAAMode.Text;
			cbAAMode.Items.Clear();
			RALLALIX.TGraphicManager.Adapter* adapter = Module1.zd((RALLALIX.AdapterCollection*)adapters, (uint)cbAdapter.SelectedIndex);
			RALLALIX.AdapterModes* modes;
			if (chkFullscreen.Checked)
				modes = (RALLALIX.AdapterModes*)((nint)adapter + 20);
			else
				modes = (RALLALIX.AdapterModes*)((nint)adapter + 40);

			// If the set has no modes, all three antialiasing controls are disabled. Otherwise the
			// checkbox is enabled and its handler decides whether the two lists are enabled too.
			if (Module1.yz((RALLALIX.MultisampleSet*)modes) == 0)
			{
				chkAntialiasing.Enabled = false;
				cbAAMode.Enabled = false;
				cbAAQuality.Enabled = false;
			}
			else
			{
				chkAntialiasing.Enabled = true;
				chkAntialiasing_CheckedChanged(this, EventArgs.Empty);
			}

			for (uint i = 0; i < Module1.yz((RALLALIX.MultisampleSet*)modes); i++)
			{
				cbAAMode.Items.Add(Module1.GetMultisampleName((_D3DMULTISAMPLE_TYPE)(*(int*)Module1.za((RALLALIX.MultisampleSet*)modes, i))));
			}
			// A change of selection raises cbAAMode_SelectedIndexChanged, which refills the
			// quality list.
			if (cbAAMode.Items.IndexOf(oldText) != -1)
				cbAAMode.Text = oldText;
			else if (cbAAMode.Items.Count > 0)
				cbAAMode.SelectedIndex = 0;
		}

		private unsafe void FillUIAAQuality()
		{
			if (cbAAMode.SelectedIndex == -1)
				return; // 未初始化时执行这句会出问题，先避开

			string oldText = cbAAQuality.Text;
			cbAAQuality.Items.Clear();

			RALLALIX.TGraphicManager.AntialialingMode* mode;
			RALLALIX.TGraphicManager.Adapter* adapter = Module1.zd((RALLALIX.AdapterCollection*)adapters, (uint)cbAdapter.SelectedIndex);
			if (chkFullscreen.Checked)
				mode = Module1.za((RALLALIX.MultisampleSet*)((nint)adapter + 20), (uint)cbAAMode.SelectedIndex);
			else
				mode = Module1.za((RALLALIX.MultisampleSet*)((nint)adapter + 40), (uint)cbAAMode.SelectedIndex);

			// Offset 4 is qualityLevels. A mode with 3 levels lists "1", "2" and "3", each one
			// more than the index SaveConfigFile writes.
			for (uint i = 0; i < *(uint*)((nint)mode + 4); i++)
			{
				cbAAQuality.Items.Add((i + 1).ToString());
			}
			if (cbAAQuality.Items.IndexOf(oldText) != -1)
				cbAAQuality.Text = oldText;
			else if (cbAAQuality.Items.Count > 0)
				cbAAQuality.SelectedIndex = 0;
		}

		protected override void Dispose([MarshalAs(UnmanagedType.U1)] bool disposing)
		{
			if (disposing)
			{
				// The finally makes the base disposal run even if disposing the components throws.
				try
				{
					__disposing();
				}
				finally
				{
					base.Dispose(true);
				}
			}
			else
				base.Dispose(false);
		}
	}

}
