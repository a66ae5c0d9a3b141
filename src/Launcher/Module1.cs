/*
 * Starts the launcher form and names antialiasing modes for its lists.
 */
using System;
using System.Windows.Forms;

namespace Launcher
{
	internal partial class Module1
	{
		/// <summary>
		/// Windows Forms needs a single-threaded apartment on the UI thread.
		/// </summary>
		[STAThread]
		internal static int Main(string[] args)
		{
			Application.EnableVisualStyles();
			Application.SetCompatibleTextRenderingDefault(false);
			Application.Run(new Launcher.Main());
			return 0;
		}

		/// <summary>
		/// These names are compared with list text, so they must match what FillUIAAMode adds. Any
		/// other value, such as the 0 a missing MultisampleType reads as, gives "", which no list
		/// holds, so SelectText changes nothing.
		/// </summary>
		internal static string GetMultisampleName(_D3DMULTISAMPLE_TYPE mode)
		{
			string name;
			switch (mode)
			{
				case _D3DMULTISAMPLE_TYPE.D3DMULTISAMPLE_2_SAMPLES:
					name = "2 Samples";
					break;
				case _D3DMULTISAMPLE_TYPE.D3DMULTISAMPLE_3_SAMPLES:
					name = "3 Samples";
					break;
				case _D3DMULTISAMPLE_TYPE.D3DMULTISAMPLE_4_SAMPLES:
					name = "4 Samples";
					break;
				case _D3DMULTISAMPLE_TYPE.D3DMULTISAMPLE_5_SAMPLES:
					name = "5 Samples";
					break;
				case _D3DMULTISAMPLE_TYPE.D3DMULTISAMPLE_6_SAMPLES:
					name = "6 Samples";
					break;
				case _D3DMULTISAMPLE_TYPE.D3DMULTISAMPLE_7_SAMPLES:
					name = "7 Samples";
					break;
				case _D3DMULTISAMPLE_TYPE.D3DMULTISAMPLE_8_SAMPLES:
					name = "8 Samples";
					break;
				default:
					name = "";
					break;
			}
			return name;
		}
	}
}
