/*
 * Runs the settings and status window for a native emulator library reached through the
 * NativeMethods sl9821_* calls. At Window_Loaded it reads an XML settings file into the controls
 * and the library, and in Window_Closing it writes both back. Disk, CD-ROM, sound, MIDI, keyboard,
 * joystick, serial and DIP-switch controls pass each change straight to the library, and control
 * Tag properties hold last-good numbers or item codes. WindowEvent handles numbered library events
 * that may arrive off the UI thread, and its update helpers re-dispatch to the UI thread unless
 * the window is closing. Power-on pushes the stored settings, starts a worker that polls the
 * measured clock while the shared bPower flag stays set, and locks the controls that must not
 * change while running.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Collections;
using System.Globalization;
using System.Reflection;
using System.Xml;
using System.IO;
using System.IO.Ports;
using System.Text;
using System.Windows;
using System.Windows.Input;
using System.Windows.Media;
using System.Windows.Controls;
using Microsoft.Win32;
using System.Runtime.InteropServices;

namespace SL9821
{
	/// <summary>
	/// MainWindow.xaml の相互作用ロジック
	/// </summary>

    public partial class MainWindow : Window, IDisposable
    {
		/// <summary>
		/// Relative name, so XmlDocument.Load and Save resolve it against the process's current
		/// directory; it is read in Window_Loaded and written in Window_Closing.
		/// </summary>
		static string settingFile = "settings.xml";

		/// <summary>
		/// Labels indexed by the media type that the library reports in bits 8 and up of a floppy
		/// status event; updateFdd1Type and updateFdd2Type treat any index outside 0..8 as no disk.
		/// </summary>
		static string[] fddtype = new string[]{ 
			"Unformatted", "1.23MByte", "720Kbyte(2DD)", "640Kbyte", "1.44MByte",
			"1.2MByte(2HC)", "1.44MByte", "1.0MByte(N88)", "320Kbyte"
		};

		/// <summary>
		/// Bounds enforced by setCpuClock. loadXmlSetting first clamps only to 1..maxCpuClock, so a
		/// stored 3 survives loading and is raised to 5 when Window_Loaded calls setCpuClock.
		/// </summary>
		static int minCpuClock = 5;
		static int maxCpuClock = 500;

		/// <summary>
		/// Saved top-left of this window; -1000 in either coordinate means none was stored, and the
		/// window then keeps its starting position.
		/// </summary>
		private Point posUI;
		/// <summary>
		/// Rectangle handed to the library with sl9821_setWindowRect; it is refreshed from the
		/// library on a type 1 event, so the later save records the last size and position the
		/// library reported.
		/// </summary>
		private NativeMethods.RECT rectWindow;

		int clock;			// CPUクロック周波数(MHz) 5-500
		int cputype = 0;	// CPUタイプ
		ArrayList customExtList;	// カスタムファイルエクステンション

		bool customCdId = false;	// カスタムCD-ROM ID
		/// <summary>
		/// Built as title(ext)|ext| pairs and placed ahead of the built-in dialog filters; it
		/// starts null, which string concatenation treats as empty.
		/// </summary>
		string customFdExt;	// カスタムFDファイルフィルタ
		string customCdExt;	// カスタムCDファイルフィルタ

		double extMem;		// 拡張メモリ(16MB未満)
		double extMemEx;	// 拡張メモリ(16MB以上)

		string vendorID = "NEC";				// CD-ROM ベンダーID
		string productID = "CD-ROM DRIVE 5";	// CD-ROM プロダクトID

		// クロック表示ワーカースレッド
		BackgroundWorker bgw;

		/// <summary>
		/// Set in Window_Closing; the LostFocus handlers then stop mounting media, and the
		/// cross-thread update helpers drop their work.
		/// </summary>
		bool bClosing;			// 終了処理中？
		/// <summary>
		/// Also the loop condition of bgw_DoWork, so clearing it ends the clock display loop.
		/// </summary>
		bool bPower;			// PowerON状態？

		bool bShowConfigValue;	// コンフィグ画面表示？

		/// <summary>
		/// Held in a field so the delegate passed to sl9821_init stays reachable and is not
		/// collected while the library can still call it.
		/// </summary>
		CallBack cb;			// スレッド間通信のコールバック関数


		/// <summary>
		/// 指定範囲内に値を収める
		/// </summary>
		/// <param name="min">最小値</param>
		/// <param name="max">最大値</param>
		/// <param name="value">値</param>
		/// <returns>minからmaxの範囲内に制限された値</returns>

		private int limitValue(int min, int max, int value) {
			// Swapping lets callers pass the bounds in either order. With an empty list,
			// limitValue(0, -1, 5) becomes the range -1..0 and returns 0.
			if (min > max) {
				int tmp=min;
				min=max;
				max=tmp;
			}
			if (value<min)
				return min;
			if (value>max)
				return max;
			return value;
		}

		/// <summary>
		/// XMLファイルから設定を読み込む
		/// </summary>
		/// <param name="settingFile">設定XMLファイル名</param>
		public void loadXmlSetting(string settingFile) {
			// Defaults are set first. A missing file, a missing element or an exception partway
			// through leaves them in place, and the clamping and control updates after the try
			// block run in every case.
			XmlDocument doc = new XmlDocument();
			XmlElement ele,ele2,ele3;
			XmlNode node;
			int i,j,sr=1,dsp=0;
			byte b;
			bool mount = false, autoResize = false, fit400 = false, nv;
			string s=null;
			IntPtr ptr;
			uint deviceid=0;
			clock = 10;
			cputype = 0;
			dsp = 1;
			sr = 0;
			// -1000 marks the position and the window rectangle as absent; after the try block the
			// window moves only when both coordinates are above it.
			posUI.X = -1000;
			posUI.Y = -1000;
			rectWindow.left = -1000;
			rectWindow.top  = -1000;
			rectWindow.right = 0;
			rectWindow.bottom = 0;
			// Levels are 0..100 slider values; they reach the library as 0..1 fractions when a
			// slider moves or the machine powers on.
			sBeepLevel.Value =  50;
			sSsgLevel.Value  =  50;
			sFmLevel.Value   =  50;
			sPcmLevel.Value  =  50;
			sRtmLevel.Value  =  50;
			sMidiLevel.Value = 100;
			// Starting values for the two memory slider ranges (1..14 and 15..511) that
			// updateMemorySetting switches between.
			extMem = 1;
			extMemEx = 15;

			customCdId = false;

			try {
				// XML設定ファイル読み込み
				doc.Load(settingFile);
				ele = doc.DocumentElement;

				node = ele.SelectSingleNode("position");
				// Each section is read only when its node is an XmlElement, so a missing node
				// skips that section and keeps the defaults.
				if ((node != null) && (node.GetType().Equals(typeof(XmlElement)))){
					XmlElement eleTop = (XmlElement)node;

					node = eleTop.SelectSingleNode("ui");
					if ((node != null) && (node.GetType().Equals(typeof(XmlElement)))){
						ele2 = (XmlElement)node;
						posUI.X = XmlParser.getAttributeInt(ele2, "x",-1000);
						posUI.Y = XmlParser.getAttributeInt(ele2, "y",-1000);
					}
					node = eleTop.SelectSingleNode("window");
					if ((node != null) && (node.GetType().Equals(typeof(XmlElement)))){
						ele2 = (XmlElement)node;
						rectWindow.left   = XmlParser.getAttributeInt(ele2, "x", -1000);
						rectWindow.top    = XmlParser.getAttributeInt(ele2, "y", -1000);
						// The file stores width and height, and the rectangle keeps right and
						// bottom. A missing width gives right = left - 1000, and saveXmlSetting
						// turns the rectangle back into a width by subtracting.
						rectWindow.right  = rectWindow.left + XmlParser.getAttributeInt(ele2, "width",  -1000);
						rectWindow.bottom = rectWindow.top  + XmlParser.getAttributeInt(ele2, "height", -1000);
					}
					// Assigning the property also shows or hides the configuration tab and resizes
					// its grid row.
					bShowConfig = XmlParser.getAttributeBool(eleTop, "showconfig");
				}
				node = ele.SelectSingleNode("system");
				if ((node != null) && (node.GetType().Equals(typeof(XmlElement)))){
					ele2 = (XmlElement)node;
					clock  = XmlParser.getAttributeInt(ele2, "clock", 10);
					useExpMem.IsChecked = XmlParser.getAttributeBool(ele2, "useOver16");
					extMem = XmlParser.getAttributeInt(ele2, "extmemory",1);
					// Both memory attributes are read as integers and kept as doubles for the
					// slider.
					extMemEx = XmlParser.getAttributeInt(ele2, "extmemoryex",1);
					// The older boolean attributes choose a CPU type (1 or 2), and that value
					// becomes the default for cpuType, so an explicit cpuType wins; for example,
					// useP5=yes with no cpuType yields 2.
					if (XmlParser.getAttributeBool(ele2, "usefpu"))
						cputype = 1;
					if (XmlParser.getAttributeBool(ele2, "useP5"))
						cputype = 2;
					cputype = XmlParser.getAttributeInt(ele2, "cpuType", cputype);
				}
				node = ele.SelectSingleNode("display");
				if ((node != null) && (node.GetType().Equals(typeof(XmlElement)))){
					ele2 = (XmlElement)node;
					dsp = XmlParser.getAttributeInt(ele2, "scaling", 1);
					fit400 = XmlParser.getAttributeBool(ele2, "fit400");
					autoResize = XmlParser.getAttributeBool(ele2, "autoResize");
				}
				node = ele.SelectSingleNode("drive");
				if ((node != null) && (node.GetType().Equals(typeof(XmlElement)))){
					ele2 = (XmlElement)node;
					// Both history lists are rebuilt from the file. The selected entry is the last
					// one marked mount, and Window_Loaded mounts its text later.
					hddPath1.Items.Clear();
					hddPath2.Items.Clear();
					i=0;
					// i counts only element nodes, so it matches the item's index in the combo
					// box.
					foreach (XmlNode node2 in ele2.SelectNodes("hdd")){
						if (node2.GetType().Equals(typeof(XmlElement))){
							mount = XmlParser.getAttributeBool((XmlElement)node2, "mount");
							hddPath1.Items.Add(node2.InnerText);
							if (mount)
								hddPath1.SelectedIndex = i;
							i++;
						}
					}
					i = 0;
					foreach (XmlNode node2 in ele2.SelectNodes("hdd2")){
						if (node2.GetType().Equals(typeof(XmlElement))){
							mount = XmlParser.getAttributeBool((XmlElement)node2, "mount");
							hddPath2.Items.Add(node2.InnerText);
							if (mount)
								hddPath2.SelectedIndex = i;
							i++;
						}
					}
					node = ele2.SelectSingleNode("fdd1");
					if ((node != null) && (node.GetType().Equals(typeof(XmlElement)))){
						ele3 = (XmlElement)node;
						mount = XmlParser.getAttributeBool(ele3, "mount");
						// Exactly one of the two radio buttons ends up checked. The image is
						// mounted only in file mode and only if the library accepts it; the path
						// then becomes the icon tooltip.
						radioFdd1Drive.IsChecked = XmlParser.getAttributeBool(ele3, "assigndevice");
						radioFdd1File.IsChecked = !(radioFdd1Drive.IsChecked==true);
						fdd1File.Text = ele3.InnerText;
						if (mount) {
							if ((radioFdd1File.IsChecked==true) && NativeMethods.sl9821_setFdd(0, 1, fdd1File.Text)) {
								cFdd1.ToolTip = fdd1File.Text;
							}
						}
						// The drive index is applied after the mode. In drive mode a changed index
						// raises selFdd1Drive_SelectionChanged, which mounts that drive.
						selFdd1Drive.SelectedIndex = XmlParser.getAttributeInt(ele3, "driveindex",0);
					}
					node = ele2.SelectSingleNode("fdd2");
					if ((node != null) && (node.GetType().Equals(typeof(XmlElement)))){
						ele3 = (XmlElement)node;
						mount = XmlParser.getAttributeBool(ele3, "mount");
						radioFdd2Drive.IsChecked = XmlParser.getAttributeBool(ele3, "assigndevice");
						radioFdd2File.IsChecked = !(radioFdd2Drive.IsChecked==true);
						fdd2File.Text = ele3.InnerText;
						if (mount) {
							if ((radioFdd2File.IsChecked==true) && NativeMethods.sl9821_setFdd(1, 1, fdd2File.Text))
								cFdd2.ToolTip = fdd2File.Text;
						}
						selFdd2Drive.SelectedIndex = XmlParser.getAttributeInt(ele3, "driveindex",0);
					}
					node = ele2.SelectSingleNode("cdrom");
					if ((node != null) && (node.GetType().Equals(typeof(XmlElement)))){
						ele3 = (XmlElement)node;
						mount = XmlParser.getAttributeBool(ele3, "mount");
						s = XmlParser.getAttribute(ele3, "vendor");
						// A non-empty vendor or product sets customCdId, so saveXmlSetting writes
						// both IDs back. Without it the built-in IDs are used and never saved.
						if ((s!=null)&&(s!="")) {
							customCdId = true;
							vendorID = s;
						}
						s = XmlParser.getAttribute(ele3, "product");
						if ((s!=null)&&(s!="")) {
							customCdId = true;
							productID = s;
						}
						radioCdRomDrive.IsChecked = XmlParser.getAttributeBool(ele3, "assigndevice");
						radioCdRomFile.IsChecked = !(radioCdRomDrive.IsChecked==true);
						cdRomFile.Text = ele3.InnerText;
						if (mount) {
							// A CD image is mounted only in file mode and only when the library
							// accepts the path.
							if ((radioCdRomFile.IsChecked==true) && NativeMethods.sl9821_setCdRom(1, cdRomFile.Text))
								cCdRom.ToolTip = cdRomFile.Text;
						}
						// Selecting the drive after the mode lets selCdRomDrive_SelectionChanged
						// mount it when drive mode is on and the item has a Tag.
						selCdRomDrive.SelectedIndex = XmlParser.getAttributeInt(ele3, "driveindex",0);
					}
					// Each custom extension adds one filter pair; title Raw with extension *.raw
					// appends Raw(*.raw)|*.raw|. The node itself is kept so saveXmlSetting can
					// write it back.
					foreach (XmlNode node2 in ele2.SelectNodes("fdext")) {
						if (node2.GetType().Equals(typeof(XmlElement))){
							if (customExtList==null)
								customExtList = new ArrayList();
							customExtList.Add(node2);
							ele3=(XmlElement)node2;
							customFdExt += XmlParser.getAttribute(ele3, "title");
							s	  = XmlParser.getAttribute(ele3, "extension");
							customFdExt += "("+s+")|"+s+"|";
						}
					}
					foreach (XmlNode node2 in ele2.SelectNodes("cdext")) {
						if (node2.GetType().Equals(typeof(XmlElement))){
							if (customExtList==null)
								customExtList = new ArrayList();
							customExtList.Add(node2);
							ele3=(XmlElement)node2;
							customCdExt += XmlParser.getAttribute(ele3, "title");
							s	  = XmlParser.getAttribute(ele3, "extension");
							customCdExt += "("+s+")|"+s+"|";
						}
					}
				}
				node = ele.SelectSingleNode("sound");
				if ((node != null) && (node.GetType().Equals(typeof(XmlElement)))){
					ele2 = (XmlElement)node;
					// sr is an index into the sampling-rate list and is applied after the try
					// block.
					sr = XmlParser.getAttributeInt(ele2, "samplingrate", 0);
					sBuffering.Value  = XmlParser.getAttributeInt(ele2, "buffering",30);
					sBeepLevel.Value  = XmlParser.getAttributeInt(ele2, "beep", 50);
					sSsgLevel.Value   = XmlParser.getAttributeInt(ele2, "ssg", 50);
					sFmLevel.Value    = XmlParser.getAttributeInt(ele2, "fm", 50);
					sPcmLevel.Value   = XmlParser.getAttributeInt(ele2, "pcm", 50);
					sRtmLevel.Value   = XmlParser.getAttributeInt(ele2, "rhythm", 50);
				}
				node = ele.SelectSingleNode("midi");
				if ((node != null) && (node.GetType().Equals(typeof(XmlElement)))){
					ele2 = (XmlElement)node;
					// The stored MIDI device ID is resolved to a list position after the try
					// block.
					deviceid = XmlParser.getAttributeUInt(ele2, "deviceid", 0);
					midiPort.SelectedIndex = XmlParser.getAttributeInt(ele2, "port",8);
					midiInt.SelectedIndex  = XmlParser.getAttributeInt(ele2, "int",2);
					useMidi.IsChecked = XmlParser.getAttributeBool(ele2, "use");
					sMidiLevel.Value = XmlParser.getAttributeInt(ele2, "volume", 100);
				}
				node = ele.SelectSingleNode("keyboard");
				if ((node != null) && (node.GetType().Equals(typeof(XmlElement)))){
					// Each assign entry overwrites one host key under one modifier combination
					// (0..3); a missing emu attribute sends 255.
					foreach (XmlNode node2 in ((XmlElement)node).SelectNodes("assign")) {
						if (node2.GetType().Equals(typeof(XmlElement))) {
							i = XmlParser.getAttributeInt((XmlElement)node2, "host", 0);
							j = XmlParser.getAttributeInt((XmlElement)node2, "combo", 0);
							b = XmlParser.getAttributeByte((XmlElement)node2, "emu", 255);
							NativeMethods.sl9821_setKeyAssign( i, j, b );
						}
					}
				}
				node = ele.SelectSingleNode("mouse");
				if ((node != null) && (node.GetType().Equals(typeof(XmlElement)))){
					ele2 = (XmlElement)node;
					// Mode 2, and any value not listed, leaves both radio buttons as the XAML set
					// them; saveXmlSetting writes that state back as 2.
					switch (XmlParser.getAttributeInt(ele2, "mode", 0)) {
						case 2:
							break;
						case 0:
							mousemode1.IsChecked = true;
							break;
						case 1:
							mousemode2.IsChecked = true;
							break;
					}
				}
				node = ele.SelectSingleNode("joystick");
				if ((node != null) && (node.GetType().Equals(typeof(XmlElement)))){
					ele2 = (XmlElement)node;
					useJoystick.IsChecked = XmlParser.getAttributeBool(ele2, "use");
					// Joystick buttons share the key-assign table with host keys at an offset of
					// 256 (button 3 is code 259) and always use combination 0.
					foreach (XmlNode node2 in ((XmlElement)node).SelectNodes("assign")) {
						if (node2.GetType().Equals(typeof(XmlElement))) {
							i = XmlParser.getAttributeInt((XmlElement)node2, "button", 0);
							b = XmlParser.getAttributeByte((XmlElement)node2, "emu", 255);
							NativeMethods.sl9821_setKeyAssign( i | 256, 0, b );
						}
					}
				}
				node = ele.SelectSingleNode("serial");
				if ((node != null) && (node.GetType().Equals(typeof(XmlElement)))){
					ele2 = (XmlElement)node;
					switch (XmlParser.getAttributeInt(ele2, "mode", 0)) {
					case 0:
						rbComMode1.IsChecked = true;
						break;
					case 1:
						rbComMode2.IsChecked = true;
						break;
					case 2:
						rbComMode3.IsChecked = true;
						break;
					}
					// The stored name is matched against the port names the constructor added; a
					// port that is no longer present leaves no selection.
					selCom.SelectedItem = XmlParser.getAttribute(ele2, "port");
					cbUseFixBaud.IsChecked = XmlParser.getAttributeBool(ele2, "fixbaudrate");
					// Baud rate items are ComboBoxItems, so the stored string is compared with
					// each item's Content text.
					foreach (ComboBoxItem cBI in cbBaudrate.Items)
					{
						if (cBI.Content.ToString().Equals(XmlParser.getAttribute(ele2, "baudrate")))
						{
							cbBaudrate.SelectedItem = cBI;
							break;
						}
					}
				}
				node = ele.SelectSingleNode("nonvolatile");
				if ((node != null) && (node.GetType().Equals(typeof(XmlElement)))) {
					ele2 = (XmlElement)node;
					node = ele2.SelectSingleNode("eeprom");
					// Only a 64-character value is used: 16 words of four hex digits each, parsed
					// into a 32-byte unmanaged buffer. An unparsable group becomes 0 and does not
					// reject the whole block.
					if ((node != null) && (node.GetType().Equals(typeof(XmlElement))) && (node.InnerText.Length==64)) {
						s = node.InnerText;
						ptr = Marshal.AllocHGlobal( 16*2 );
						for (i=0; i<16; i++) {
							try {
								// Convert.ToInt16 with base 16 accepts the full 0000..ffff range
								// and reads ffff as -1, which matches the x4 formatting used when
								// saving.
								Marshal.WriteInt16(ptr+i*2, Convert.ToInt16(s.Substring(i*4, 4), 16));
							}
							catch {
								Marshal.WriteInt16(ptr+i*2, 0);
							}
						}
						// The 8-byte tvram block is read only when the library accepted the EEPROM
						// words and bit 4 (value 16) of word 2 is set, the same test
						// saveXmlSetting uses before writing it.
						nv = NativeMethods.sl9821_setNVMem(1, ptr);
						if (nv && ((Marshal.ReadInt16(ptr+2*2) & 16)!=0)) {
							node = ele2.SelectSingleNode("tvram");
							if ((node != null) && (node.GetType().Equals(typeof(XmlElement))) && (node.InnerText.Length==16)) {
								s = node.InnerText;
								for (i=0; i<8; i++) {
									try {
										// The buffer is reused: its first 8 bytes are overwritten
										// with the 16 hex characters, parsed two at a time.
										Marshal.WriteByte(ptr+i, Convert.ToByte(s.Substring(i*2, 2), 16));
									}
									catch {
										Marshal.WriteByte(ptr+i, 0);
									}
								}
								NativeMethods.sl9821_setNVMem(0, ptr);
							}
						}
						Marshal.FreeHGlobal(ptr);
					}
				}
			}
			catch (FileNotFoundException) {
				// A missing settings file leaves every default in place without any message.
				;
			}
			catch (Exception ex) {
				// Any other failure is printed to the console, and the sections after the failing
				// one are skipped.
				Console.Write(ex.Message);
			}
			if ((posUI.X>-1000) && (posUI.Y>-1000)) {
				Left = posUI.X;
				Top = posUI.Y;
			}
			// The rectangle is passed on even when it still holds the -1000 defaults.
			NativeMethods.sl9821_setWindowRect(rectWindow);
			clock = limitValue(1, maxCpuClock, clock);
			dsp = limitValue(0, dispScale.Items.Count - 1, dsp);

			dispFit400.IsChecked = fit400;
			// The library takes the opposite flag, so a checked fit400 sends false.
			NativeMethods.sl9821_setFit400line(!fit400);

			autoFit.IsChecked = autoResize;
			NativeMethods.sl9821_setAutoFit(autoResize);

			// cputype may hold any integer from the file, so it is clamped to the combo's item
			// range.
			cpuType.SelectedIndex = limitValue(0, cpuType.Items.Count - 1, cputype);

			dispScale.SelectedIndex = dsp;
			samplingRate.SelectedIndex = sr;
			// List index 0 is the MIDI mapper and device n sits at index n+1, so a -1 from
			// sl9821_selectMidibyId selects the mapper. The Tag keeps the device ID only when a
			// real device was found.
			listMidiout.SelectedIndex = NativeMethods.sl9821_selectMidibyId(deviceid) + 1;
			if (listMidiout.SelectedIndex > 0) {
				listMidiout.Tag = deviceid;
			}
		}

		/// <summary>
		/// XMLファイルに設定を書き出す
		/// </summary>
		/// <param name="settingFile">設定XMLファイル名</param>
		public void saveXmlSetting(string settingFile) {
			// Builds every section fresh from the controls and the library state. Any exception
			// while building or saving prints its message, and because doc.Save comes last, no
			// partial document is written.
			int i, j;
			byte b;
			XmlDocument doc = new XmlDocument();
			try {
				XmlDeclaration dec = doc.CreateXmlDeclaration("1.0", "UTF-8", null);
				doc.AppendChild(dec);
				XmlElement eleTop = doc.CreateElement("settings");
				doc.AppendChild(eleTop);
				XmlElement ele, ele2;

				ele = doc.CreateElement("position");
				ele2 = doc.CreateElement("ui");
				// Left and Top are truncated to whole pixels.
				ele2.SetAttribute("x", ((int)Left).ToString());
				ele2.SetAttribute("y", ((int)Top).ToString());
				ele.AppendChild(ele2);
				ele2 = doc.CreateElement("window");
				ele2.SetAttribute("x", rectWindow.left.ToString());
				ele2.SetAttribute("y", rectWindow.top.ToString());
				// Stored as a size rather than a corner; loadXmlSetting adds it back to x and y.
				ele2.SetAttribute("width", (rectWindow.right-rectWindow.left).ToString());
				ele2.SetAttribute("height", (rectWindow.bottom-rectWindow.top).ToString());
				ele.AppendChild(ele2);
				ele.SetAttribute("showconfig", bShowConfig ? "yes" : "no");
				eleTop.AppendChild(ele);

				ele = doc.CreateElement("system");
				// The clock is taken from the text box, which cpuClock_TextChanged keeps numeric.
				ele.SetAttribute("clock", cpuClock.Text);
				ele.SetAttribute("useOver16", (useExpMem.IsChecked==true) ? "yes" : "no");
				// Both memory values are written; Window_Closing first copies the slider into
				// whichever one matches its current range.
				ele.SetAttribute("extmemory", extMem.ToString());
				ele.SetAttribute("extmemoryex", extMemEx.ToString());
				ele.SetAttribute("cpuType", cpuType.SelectedIndex.ToString());
				eleTop.AppendChild(ele);

				ele = doc.CreateElement("display");
				ele.SetAttribute("scaling", dispScale.SelectedIndex.ToString());
				ele.SetAttribute("fit400", (dispFit400.IsChecked==true) ? "yes" : "no");
				ele.SetAttribute("autoResize", (autoFit.IsChecked==true) ? "yes" : "no");
				eleTop.AppendChild(ele);

				ele = doc.CreateElement("drive");
				// Every history entry is written, and the one equal to the combo's text gets
				// mount=yes, which loadXmlSetting uses to reselect it.
				foreach (string str in hddPath1.Items) {
					ele2 = doc.CreateElement("hdd");
					if (hddPath1.Text.Equals(str))
						ele2.SetAttribute("mount", "yes");
					ele2.InnerText = str;
					ele.AppendChild(ele2);
				}
				foreach (string str in hddPath2.Items) {
					ele2 = doc.CreateElement("hdd2");
					if (hddPath2.Text.Equals(str))
						ele2.SetAttribute("mount", "yes");
					ele2.InnerText = str;
					ele.AppendChild(ele2);
				}
				ele2 = doc.CreateElement("fdd1");
				// A drive counts as mounted when its icon is visible, which follows the last media
				// status the library reported through WindowEvent.
				ele2.SetAttribute("mount",		(Fdd1.Visibility == Visibility.Visible) ? "yes" : "no");
				ele2.SetAttribute("assigndevice",	(radioFdd1Drive.IsChecked == true) ? "yes" : "no");
				ele2.SetAttribute("driveindex",		selFdd1Drive.SelectedIndex.ToString());
				ele2.InnerText = fdd1File.Text;
				ele.AppendChild(ele2);
				ele2 = doc.CreateElement("fdd2");
				ele2.SetAttribute("mount",		(Fdd2.Visibility == Visibility.Visible) ? "yes" : "no");
				ele2.SetAttribute("assigndevice",	(radioFdd2Drive.IsChecked == true) ? "yes" : "no");
				ele2.SetAttribute("driveindex",		selFdd2Drive.SelectedIndex.ToString());
				ele2.InnerText = fdd2File.Text;
				ele.AppendChild(ele2);
				ele2 = doc.CreateElement("cdrom");
				if (customCdId) {
					ele2.SetAttribute("vendor", vendorID);
					ele2.SetAttribute("product", productID);
				}
				ele2.SetAttribute("mount",		(CdRom.Visibility == Visibility.Visible) ? "yes" : "no");
				ele2.SetAttribute("assigndevice",	(radioCdRomDrive.IsChecked == true) ? "yes" : "no");
				ele2.SetAttribute("driveindex",		selCdRomDrive.SelectedIndex.ToString());
				ele2.InnerText = cdRomFile.Text;
				ele.AppendChild(ele2);
				// Custom filters are copied back from the elements read at load, keeping their
				// element names fdext or cdext.
				if (customExtList!=null) {
					foreach (object o in customExtList){
						if (o.GetType().Equals(typeof(XmlElement))){
							ele2 = doc.CreateElement(((XmlElement)o).Name);
							ele2.SetAttribute("title",	((XmlElement)o).GetAttribute("title"));
							ele2.SetAttribute("extension",	((XmlElement)o).GetAttribute("extension"));
							ele.AppendChild(ele2);
						}
					}
				}
				eleTop.AppendChild(ele);

				ele = doc.CreateElement("sound");
				ele.SetAttribute("samplingrate",	samplingRate.SelectedIndex.ToString());
				ele.SetAttribute("buffering",	    ((int)sBuffering.Value).ToString());
				ele.SetAttribute("beep",	        ((int)sBeepLevel.Value).ToString());
				ele.SetAttribute("ssg",	            ((int)sSsgLevel.Value).ToString());
				ele.SetAttribute("fm",	            ((int)sFmLevel.Value).ToString());
				ele.SetAttribute("pcm",             ((int)sPcmLevel.Value).ToString());
				ele.SetAttribute("rhythm",	        ((int)sRtmLevel.Value).ToString());
				eleTop.AppendChild(ele);

				ele = doc.CreateElement("midi");
				ele.SetAttribute("use",	            ((useMidi.IsChecked == true) ? "yes" : "no"));
				// Tag holds the MIDI device ID set at load or by listmidiout_SelectionChanged.
				ele.SetAttribute("deviceid",        listMidiout.Tag.ToString());
				ele.SetAttribute("port",            midiPort.SelectedIndex.ToString());
				ele.SetAttribute("int",             midiInt.SelectedIndex.ToString());
				ele.SetAttribute("volume",          ((int)sMidiLevel.Value).ToString());
				eleTop.AppendChild(ele);

				ele = doc.CreateElement("keyboard");
				// Only entries that differ from the library defaults are written, for host codes
				// 0..254 under each of the four modifier combinations; loadXmlSetting reapplies
				// them over the defaults.
				for (j=0; j<4; j++) {
					for (i=0; i<255; i++) {
						b = NativeMethods.sl9821_getKeyAssign(i, j);
						if (b != NativeMethods.sl9821_getDefaultKeyAssign(i, j)) {
							ele2 = doc.CreateElement("assign");
							ele2.SetAttribute("host", i.ToString());
							ele2.SetAttribute("combo", j.ToString());
							ele2.SetAttribute("emu", b.ToString());
							ele.AppendChild(ele2);
						}
					}
				}
				eleTop.AppendChild(ele);

				ele = doc.CreateElement("mouse");
				// Neither radio button checked is written as 2.
				ele.SetAttribute("mode", mousemode1.IsChecked==true ? "0" : mousemode2.IsChecked==true ? "1" : "2");
				eleTop.AppendChild(ele);

				ele = doc.CreateElement("joystick");
				ele.SetAttribute("use", (useJoystick.IsChecked == true) ? "yes" : "no");
				// The 32 joystick buttons use key-assign codes 256..287.
				for (i=0; i<32; i++) {
					b = NativeMethods.sl9821_getKeyAssign(i | 256, 0);
					if (b != NativeMethods.sl9821_getDefaultKeyAssign(i | 256, 0)) {
						ele2 = doc.CreateElement("assign");
						ele2.SetAttribute("button", i.ToString());
						ele2.SetAttribute("emu", b.ToString());
						ele.AppendChild(ele2);
					}
				}
				eleTop.AppendChild(ele);

				ele = doc.CreateElement("serial");
				ele.SetAttribute("mode", rbComMode1.IsChecked == true ? "0" : rbComMode2.IsChecked == true ? "1" : "2");
				// The port attribute is left out when nothing is selected.
				if (selCom.SelectedItem != null && selCom.SelectedItem.ToString() != null)
					ele.SetAttribute("port", selCom.SelectedItem.ToString());
				ele.SetAttribute("fixbaudrate", (cbUseFixBaud.IsChecked == true) ? "yes" : "no");
				ele.SetAttribute("baudrate", ((ComboBoxItem)cbBaudrate.SelectedItem).Content.ToString());

				eleTop.AppendChild(ele);

				ele = doc.CreateElement("nonvolatile");
				{
					string s="";
					IntPtr ptr;
					short[] s16 = new short[16];
					// The 16 EEPROM words are copied out of library memory and written as 64
					// lowercase hex digits; a word of -1 becomes ffff.
					ptr = NativeMethods.sl9821_getNVMem(1);
					Marshal.Copy(ptr, s16, 0, 0x10);
					s=s16[0].ToString("x4");
					for (j=1; j<16;  j++) {
						s += s16[j].ToString("x4");
					}
					ele2 = doc.CreateElement("eeprom");
					ele2.InnerText = s;
					ele.AppendChild(ele2);
					// The tvram bytes are saved only when bit 4 of word 2 is set, the same test
					// loadXmlSetting applies before restoring them.
					if ((s16[2] & 16)!=0) {
						ptr = NativeMethods.sl9821_getNVMem(0);
						byte[] s8 = new byte[8];
						Marshal.Copy(ptr, s8, 0, 8);
						s = s8[0].ToString("x2");
						for (j=1; j<8;  j++) {
							s += s8[j].ToString("x2");
						}
						ele2 = doc.CreateElement("tvram");
						ele2.InnerText = s;
						ele.AppendChild(ele2);
					}
				}
				eleTop.AppendChild(ele);

				doc.Save(settingFile);
			}
			catch (Exception ex) {
				Console.Write(ex.Message);
			}
			doc = null;
		}

		/// <summary>
		/// Returns the folder part of a path, used as a dialog's start folder, or an empty string
		/// for null, empty or malformed input.
		/// </summary>
		private string getDirectory(string file) {
			if ((file==null)||file.Equals(""))
				return "";
			try {
				return Path.GetDirectoryName(file);
			}
			catch (Exception) {
				return "";
			}
		}

		/// <summary>
		/// Shows a file dialog that also accepts names of files not yet present, with the custom
		/// filters first. If opening in the given folder throws, it retries once from an empty
		/// start folder. Returns null on cancel.
		/// </summary>
		private string fddFileSelect(string dir) {
			OpenFileDialog dlg = new OpenFileDialog();
			dlg.InitialDirectory = dir;
			dlg.CheckFileExists=false;
			dlg.Filter = customFdExt+"FD image files(*.slf;*.bin)|*.slf;*.bin|All files (*.*)|*.*";
			try {
				if (dlg.ShowDialog()==true)
					return dlg.FileName;
			}
			catch (Exception){
				dlg.InitialDirectory="";
				if (dlg.ShowDialog()==true)
					return dlg.FileName;
			}
			return null;
		}

		/// <summary>
		/// Mounts an FD image in drive index 0 or 1. A typed path that does not exist is created as
		/// an empty file after the user confirms, and Cancel returns null without touching the
		/// drive. Returns the path when sl9821_setFdd accepts it, else null; null or empty paths go
		/// straight to the library.
		/// </summary>
		private string fddFileOpen(int index, string file) {
			if ((file!=null)&&!file.Equals("")) {
				if (!File.Exists(file)) {
					MessageBoxResult rbr = MessageBox.Show(this, Properties.Resources.strNortifyNewFddMsg, Properties.Resources.strNortifyNewFdd, MessageBoxButton.OKCancel);
					if (rbr==MessageBoxResult.Cancel)
						return null;
					FileStream fs = File.Create(file);
					fs.Close();
				}
			}
			if (NativeMethods.sl9821_setFdd(index, 1, file))
				return file;
			return null;
		}

		/// <summary>
		/// Enter mounts the typed path. The result, null on failure, becomes the tooltip, and focus
		/// then moves to the select button.
		/// </summary>
		private void fdd1File_KeyUp(object sender, KeyEventArgs e) {
			if (e.Key!=Key.Return)
				return;
			if (radioFdd1File.IsChecked!=true)
				return;
			string s = fddFileOpen(0,fdd1File.Text);
			cFdd1.ToolTip = s;
			if (s!=null)
				fdd1File.Text = s;
			fdd1Select.Focus();
		}

		/// <summary>
		/// Leaving the path box also mounts it, except while closing, when the reset button took
		/// focus, or in drive mode.
		/// </summary>
		private void fdd1File_LostFocus(object sender, RoutedEventArgs e) {
			if (!bClosing) {
				if (btnReset.IsFocused)
					return;
				if (radioFdd1File.IsChecked!=true)
					return;
				string s = fddFileOpen(0,fdd1File.Text);
				cFdd1.ToolTip = s;
				if (s!=null)
					fdd1File.Text = s;
			}
		}

		/// <summary>
		/// A chosen file is mounted only in file mode; a failed mount empties the path box.
		/// </summary>
		private void fdd1Select_Click(object sender, RoutedEventArgs e) {
			string s = fddFileSelect(getDirectory(fdd1File.Text));
			if (s!=null) {
				if (radioFdd1File.IsChecked==true) {
					s = fddFileOpen(0,s);
					cFdd1.ToolTip = s;
					fdd1File.Text = (s==null) ? "" : s;
				}
			}
		}

		/// <summary>
		/// In drive mode only the tooltip is cleared, and the library keeps the drive.
		/// </summary>
		private void fdd1Eject_Click(object sender, RoutedEventArgs e) {
			if (radioFdd1File.IsChecked==true)
				NativeMethods.sl9821_setFdd(0, 1, null);
			cFdd1.ToolTip = null;
		}

		/// <summary>
		/// Builds a raw device path by adding the index to the drive-letter byte: index 1 turns
		/// \\.\a: into \\.\b:, and the tooltip shows the text from position 4 on, b:.
		/// </summary>
		private void fdd1MountDrive(int index) {// ドライブをマウントした時の処理
			byte[] b = Encoding.UTF8.GetBytes(@"\\.\a:");
			b[4] += (byte)index;
			string s = Encoding.UTF8.GetString(b);
			cFdd1.ToolTip = null;
			if (NativeMethods.sl9821_setFdd(0, 0, s))
				cFdd1.ToolTip = s.Substring(4);
		}

		private void radioFdd1Drive_Checked(object sender, RoutedEventArgs e) {
			fdd1MountDrive(selFdd1Drive.SelectedIndex);
		}

		private void selFdd1Drive_SelectionChanged(object sender, SelectionChangedEventArgs e) {
			if (radioFdd1Drive.IsChecked==true)
				fdd1MountDrive(selFdd1Drive.SelectedIndex);
		}

		private void radioFdd1File_Checked(object sender, RoutedEventArgs e) {// ファイルを選択したい時の処理
			//マウントイメージのドライブをマウントしていたら元のファイルに戻す
			cFdd1.ToolTip = null;
			// fdd1File can still be null if this fires during component initialization, before the
			// text box exists.
			if ((fdd1File!=null) && NativeMethods.sl9821_setFdd(0, 1, fdd1File.Text))
				cFdd1.ToolTip = fdd1File.Text;
		}

		/// <summary>
		/// Mounts the first dropped path in file mode unless it is already the mounted one.
		/// </summary>
		private void cFdd1_Drop(object sender, DragEventArgs e) {// アイコンにファイルがドロップされた時の処理
			string[] droppedFilePaths;
			if (radioFdd1File.IsChecked==true) {
				droppedFilePaths = e.Data.GetData(DataFormats.FileDrop, false) as string[];
				if ((droppedFilePaths!=null) && (droppedFilePaths[0]!=(string)cFdd1.ToolTip)) {
					if (NativeMethods.sl9821_setFdd(0, 1, droppedFilePaths[0])) {
						cFdd1.ToolTip = droppedFilePaths[0];
						fdd1File.Text = droppedFilePaths[0];
					}
				}
			}
		}

		private void cFdd1_DragEnter(object sender, DragEventArgs e) {// ドラッグ中にフォーカスが入った時の処理
			if (radioFdd1File.IsChecked==true)
				e.Effects = DragDropEffects.Copy;
		}

		/// <summary>
		/// Fires over the icon during a drag. When the dragged path equals the mounted one, as with
		/// a drag started from this icon, the image is ejected.
		/// </summary>
		private void cFdd1_DragOver(object sender, DragEventArgs e) {// アイコンの外にドラッグして出た時の処理
			string[] droppedFilePaths;
			if (radioFdd1File.IsChecked==true) {
				droppedFilePaths = e.Data.GetData(DataFormats.FileDrop, false) as string[];
				if ((droppedFilePaths!=null) && (droppedFilePaths[0]==(string)cFdd1.ToolTip)) {
					cFdd1.ToolTip = null;
					NativeMethods.sl9821_setFdd(0, 1, null);
				}
			}
	    }

		/// <summary>
		/// A single click starts a drag of the mounted path as a file drop. The second click of a
		/// double-click returns here, so MouseDoubleClick handles it.
		/// </summary>
		private void cFdd1_MouseDown(object sender, MouseButtonEventArgs e) {
			if (radioFdd1File.IsChecked==true) {
				if (e.ClickCount > 1) return;
				if ((cFdd1.ToolTip!=null)&&(((string)cFdd1.ToolTip).Length>1)) {
					string[] path = new string[1];
					path[0] = (string)cFdd1.ToolTip;
					DataObject dataObject = new DataObject(DataFormats.FileDrop, path);
					DragDrop.DoDragDrop(cFdd1, dataObject, DragDropEffects.Copy | DragDropEffects.Move | DragDropEffects.Link | DragDropEffects.Scroll);
				}
			}
		}

		/// <summary>
		/// Double-click picks and mounts a new file; picking the file already mounted does nothing.
		/// </summary>
		private void cFdd1_MouseDoubleClick(object sender, MouseButtonEventArgs e) {// アイコンをダブルクリックした時の処理
			string s;
			if (radioFdd1File.IsChecked==true) {
				s = fddFileSelect(getDirectory(fdd1File.Text));
				if ((s!=null)&&(s!=(string)cFdd1.ToolTip)) {
					s = fddFileOpen(0,s);
					cFdd1.ToolTip = s;
					fdd1File.Text = (s==null) ? "" : s;
				}
			}
		}

		/// <summary>
		/// The drive 2 handlers match the drive 1 ones and use library index 1.
		/// </summary>
		private void fdd2File_KeyUp(object sender, KeyEventArgs e) {
			if (e.Key!=Key.Return)
				return;
			if (radioFdd2File.IsChecked!=true)
				return;
			string s = fddFileOpen(1, fdd2File.Text);
			cFdd2.ToolTip = s;
			if (s!=null)
				fdd2File.Text = s;
			fdd2Select.Focus();
		}

		private void fdd2File_LostFocus(object sender, RoutedEventArgs e) {
			if (!bClosing) {
				if (btnReset.IsFocused)
					return;
				if (radioFdd2File.IsChecked!=true)
					return;
				string s = fddFileOpen(1, fdd2File.Text);
				cFdd2.ToolTip = s;
				if (s!=null)
					fdd2File.Text = s;
			}
		}

		private void fdd2Select_Click(object sender, RoutedEventArgs e) {
			string s = fddFileSelect(getDirectory(fdd2File.Text));
			if (s!=null) {
				if (radioFdd2File.IsChecked==true) {
					s = fddFileOpen(1, s);
					cFdd2.ToolTip = s;
					fdd2File.Text = (s==null) ? "" : s;
				}
			}
		}

		private void fdd2Eject_Click(object sender, RoutedEventArgs e) {
			if (radioFdd2File.IsChecked==true)
				NativeMethods.sl9821_setFdd(1, 1, null);
			cFdd2.ToolTip = null;
		}

		/// <summary>
		/// Same device-path construction as for drive 1; index 0 gives \\.\a: and tooltip a:.
		/// </summary>
		private void fdd2MountDrive(int index) {// ドライブをマウントした時の処理
			byte[] b = Encoding.UTF8.GetBytes(@"\\.\a:");
			b[4] += (byte)index;
			string s = Encoding.UTF8.GetString(b);
			cFdd2.ToolTip = null;
			if (NativeMethods.sl9821_setFdd(1, 0, s))
				cFdd2.ToolTip = s.Substring(4);
		}

		private void radioFdd2Drive_Checked(object sender, RoutedEventArgs e) {
			fdd2MountDrive(selFdd2Drive.SelectedIndex);
		}

		private void selFdd2Drive_SelectionChanged(object sender, SelectionChangedEventArgs e) {
			if (radioFdd2Drive.IsChecked==true)
				fdd2MountDrive(selFdd2Drive.SelectedIndex);
		}

		private void radioFdd2File_Checked(object sender, RoutedEventArgs e) {// ファイルを選択したい時の処理
			//マウントイメージのドライブをマウントしていたら元のファイルに戻す
			cFdd2.ToolTip = null;
			if ((fdd2File!=null) && NativeMethods.sl9821_setFdd(1, 1, fdd2File.Text))
				cFdd2.ToolTip = fdd2File.Text;
		}

		private void cFdd2_Drop(object sender, DragEventArgs e) {// アイコンにファイルがドロップされた時の処理
			string[] droppedFilePaths;
			if (radioFdd2File.IsChecked==true) {
				droppedFilePaths = e.Data.GetData(DataFormats.FileDrop, false) as string[];
				if ((droppedFilePaths!=null) && (droppedFilePaths[0]!=(string)cFdd2.ToolTip)) {
					if (NativeMethods.sl9821_setFdd(1, 1, droppedFilePaths[0])) {
						cFdd2.ToolTip = droppedFilePaths[0];
						fdd2File.Text = droppedFilePaths[0];
					}
				}
			}
		}

		private void cFdd2_DragEnter(object sender, DragEventArgs e) {// ドラッグ中にフォーカスが入った時の処理
			if (radioFdd2File.IsChecked==true)
				e.Effects = DragDropEffects.Copy;
		}

		private void cFdd2_DragOver(object sender, DragEventArgs e) {// アイコンの外にドラッグして出た時の処理
			string[] droppedFilePaths;
			if (radioFdd2File.IsChecked==true) {
				droppedFilePaths = e.Data.GetData(DataFormats.FileDrop, false) as string[];
				if ((droppedFilePaths!=null) && (droppedFilePaths[0]==(string)cFdd2.ToolTip)) {
					cFdd2.ToolTip = null;
					NativeMethods.sl9821_setFdd(1, 1, null);
				}
			}
	    }

		private void cFdd2_MouseDown(object sender, MouseButtonEventArgs e) {
			if (radioFdd2File.IsChecked==true) {
				if (e.ClickCount > 1) return;
				if ((cFdd2.ToolTip!=null)&&(((string)cFdd2.ToolTip).Length>1)) {
					string[] path = new string[1];
					path[0] = (string)cFdd2.ToolTip;
					DataObject dataObject = new DataObject(DataFormats.FileDrop, path);
					DragDrop.DoDragDrop(cFdd2, dataObject, DragDropEffects.Copy | DragDropEffects.Move | DragDropEffects.Link | DragDropEffects.Scroll);
				}
			}
		}

		private void cFdd2_MouseDoubleClick(object sender, MouseButtonEventArgs e) {// アイコンをダブルクリックした時の処理
			string s;
			if (radioFdd2File.IsChecked==true) {
				s = fddFileSelect(getDirectory(fdd2File.Text));
				if ((s!=null)&&(s!=(string)cFdd2.ToolTip)) {
					s = fddFileOpen(1, s);
					cFdd2.ToolTip = s;
					fdd2File.Text = (s==null) ? "" : s;
				}
			}
		}

		/// <summary>
		/// Same retry pattern as fddFileSelect, but the chosen file must already exist.
		/// </summary>
		private string cdRomFileSelect(string dir) {
			OpenFileDialog dlg = new OpenFileDialog();
			dlg.InitialDirectory = dir;
			dlg.CheckFileExists=true;
			dlg.Filter = customCdExt+"CD-ROM image files(*.iso)|*.iso|All files (*.*)|*.*";
			try {
				if (dlg.ShowDialog()==true)
					return dlg.FileName;
			}
			catch (Exception){
				dlg.InitialDirectory="";
				if (dlg.ShowDialog()==true)
					return dlg.FileName;
			}
			return null;
		}

		/// <summary>
		/// Returns the path when sl9821_setCdRom accepts it in file mode, else null; unlike
		/// floppies, no file is created.
		/// </summary>
		private string cdRomFileOpen(string file) {
			if ((file!=null) && NativeMethods.sl9821_setCdRom(1, file))
				return file;
			return null;
		}

		private void cdRomFile_KeyUp(object sender, KeyEventArgs e) {
			if (e.Key!=Key.Return)
				return;
			if (radioCdRomFile.IsChecked!=true)
				return;
			string s = cdRomFileOpen(cdRomFile.Text);
			cCdRom.ToolTip = s;
			if (s!=null)
				cdRomFile.Text = s;
			cdRomSelect.Focus();
		}

		private void cdRomFile_LostFocus(object sender, RoutedEventArgs e) {
			if (!bClosing) {
				if (radioCdRomFile.IsChecked!=true)
					return;
				string s = cdRomFileOpen(cdRomFile.Text);
				cCdRom.ToolTip = s;
				if (s!=null)
					cdRomFile.Text = s;
			}
		}

		/// <summary>
		/// The path box takes the chosen file even in drive mode, where it is kept for a later
		/// switch to file mode.
		/// </summary>
		private void cdRomSelect_Click(object sender, RoutedEventArgs e) {
			string s = cdRomFileSelect(getDirectory(cdRomFile.Text));
			if (s!=null) {
				if (radioCdRomFile.IsChecked==true) {
					s = cdRomFileOpen(s);
					cCdRom.ToolTip = s;
				}
				cdRomFile.Text = (s==null) ? "" : s;
			}
		}

		/// <summary>
		/// File mode ejects with mode 1 and drive mode with -1.
		/// </summary>
		private void cdRomEject_Click(object sender, RoutedEventArgs e) {
			if (radioCdRomFile.IsChecked==true)
				NativeMethods.sl9821_setCdRom(1, null);
			else
				NativeMethods.sl9821_setCdRom(-1, null);
			cCdRom.ToolTip = null;
		}

		/// <summary>
		/// Index 0 (drive A) is treated as no drive: it ejects and shows No CD-ROM. Other indexes
		/// build a device path, such as \\.\d: for index 3.
		/// </summary>
		private void cdRomMountDrive(int index) {// ドライブをマウントした時の処理
			cCdRom.ToolTip = null;
			if (index>0) {
				byte[] b = Encoding.UTF8.GetBytes(@"\\.\a:");
				b[4] += (byte)index;
				string s = Encoding.UTF8.GetString(b);
				if (NativeMethods.sl9821_setCdRom(0, s))
					cCdRom.ToolTip = s.Substring(4);
			}
			else {
				NativeMethods.sl9821_setCdRom(1, null);
				cdRomSize.Content = "No CD-ROM";
			}
		}

		/// <summary>
		/// The selected item's Tag is the drive index 0..25; no selection or no Tag falls back to
		/// 0, which ejects.
		/// </summary>
		private void radioCdRomDrive_Checked(object sender, RoutedEventArgs e) {
			cCdRom.ToolTip = null;
			if (selCdRomDrive.SelectedItem==null) {
				cdRomMountDrive(0);
				return;
			}
			Object o = ((ComboBoxItem)selCdRomDrive.SelectedItem).Tag;
			cdRomMountDrive( (o!=null)?(int)o : 0);
		}

		/// <summary>
		/// Clearing the selection always ejects; otherwise a drive is mounted only in drive mode.
		/// </summary>
		private void selCdRomDrive_SelectionChanged(object sender, SelectionChangedEventArgs e) {
			if (selCdRomDrive.SelectedItem==null) {
				cCdRom.ToolTip = null;
				cdRomMountDrive(0);
				return;
			}
			Object o = ((ComboBoxItem)selCdRomDrive.SelectedItem).Tag;
			if ((radioCdRomDrive.IsChecked == true)&&(o!=null)) {
				cCdRom.ToolTip = null;
				cdRomMountDrive((int)o);
			}
		}

		private void radioCdRomFile_Checked(object sender, RoutedEventArgs e) {// ファイルを選択したい時の処理
			//マウントイメージのドライブをマウントしていたら元のファイルに戻す
			if (cdRomFile!=null) {
				if (NativeMethods.sl9821_setCdRom(1, cdRomFile.Text))
					cCdRom.ToolTip = cdRomFile.Text;
				else {
					cCdRom.ToolTip = null;
					cdRomSize.Content = "No CD-ROM";
				}
			}
		}

		/// <summary>
		/// Only .iso paths, compared case-insensitively, are accepted. In drive mode the path is
		/// stored and the file radio button is checked, and its Checked handler then mounts the
		/// image.
		/// </summary>
		private void cCdRom_Drop(object sender, DragEventArgs e) {// アイコンにファイルがドロップされた時の処理
			string[] droppedFilePaths = e.Data.GetData(DataFormats.FileDrop,false) as string[];
			if ((droppedFilePaths!=null) && (Path.GetExtension(droppedFilePaths[0]).ToUpper()==".ISO")) {
				if (radioCdRomFile.IsChecked==true) {
					if (droppedFilePaths[0]!=(string)cCdRom.ToolTip) {
						if (NativeMethods.sl9821_setCdRom(1, droppedFilePaths[0])) {
							cCdRom.ToolTip = droppedFilePaths[0];
							cdRomFile.Text = droppedFilePaths[0];
						}
					}
				}
				else {
					cdRomFile.Text = droppedFilePaths[0];
					radioCdRomFile.IsChecked = true;
				}
			}
		}

		/// <summary>
		/// Unlike the floppy icons, this accepts the copy effect in either mode.
		/// </summary>
		private void cCdRom_DragEnter(object sender, DragEventArgs e) {// ドラッグ中にフォーカスが入った時の処理
			e.Effects = DragDropEffects.Copy;
		}

		private void cCdRom_DragOver(object sender, DragEventArgs e) {// アイコンの外にドラッグして出た時の処理
			string[] droppedFilePaths;
			if (radioCdRomFile.IsChecked==true) {
				droppedFilePaths = e.Data.GetData(DataFormats.FileDrop, false) as string[];
				if ((droppedFilePaths!=null) && (droppedFilePaths[0]==(string)cCdRom.ToolTip)) {
					cCdRom.ToolTip = null;
					NativeMethods.sl9821_setCdRom(1, null);
					cdRomSize.Content = "No CD-ROM";
				}
			}
	    }

		private void cCdRom_MouseDown(object sender, MouseButtonEventArgs e) {
			if (radioCdRomFile.IsChecked==true) {
				if (e.ClickCount > 1) return;
				if ((cCdRom.ToolTip!=null)&&(((string)cCdRom.ToolTip).Length>1)) {
					string[] path = new string[1];
					path[0] = (string)cCdRom.ToolTip;
					DataObject dataObject = new DataObject(DataFormats.FileDrop, path);
					DragDrop.DoDragDrop(cCdRom, dataObject, DragDropEffects.Copy | DragDropEffects.Move | DragDropEffects.Link | DragDropEffects.Scroll);
				}
			}
		}

		private void cCdRom_MouseDoubleClick(object sender, MouseButtonEventArgs e) {// アイコンをダブルクリックした時の処理
			string s;
			if (radioCdRomFile.IsChecked==true) {
				s = cdRomFileSelect(getDirectory(cdRomFile.Text));
				if (s!=null) {
					if (radioCdRomFile.IsChecked==true) {
						s = cdRomFileOpen(s);
						cCdRom.ToolTip = s;
						cdRomFile.Text = (s==null) ? "" : s;
					}
					else {
						cdRomFile.Text = s;
						radioCdRomFile.IsChecked = true;
					}
				}
			}
		}

		/// <summary>
		/// Mounts an HDD image for drive 0 or 1 and moves the path to the front of that drive's
		/// history; a new path first drops item 5 when more than five are listed. A failed mount
		/// shows No HDD.
		/// </summary>
		private void updateHddPath(int drive, string path) {
			ComboBox combo = (drive==0) ? hddPath1 : hddPath2;
			Label lab = (drive==0) ? diskSize1 : diskSize2;
			if (NativeMethods.sl9821_setHdd(drive, path)>0) {
				int index = combo.Items.IndexOf(path);
				lab.Content = NativeMethods.sl9821_getHddSize(drive).ToString()+"MBytes";
				if (index<0) {
					if (combo.Items.Count>5)
						combo.Items.RemoveAt(5);
				}
				else
					combo.Items.RemoveAt(index);
				combo.Items.Insert(0, path);
				}
			else
				lab.Content = "No HDD";
		}

		/// <summary>
		/// Mounts or unmounts an HDD image and returns true only for a successful mount. Null or
		/// empty paths unmount. A missing file or a non-positive sl9821_setHdd result fails and,
		/// when showdialog is set, explains why.
		/// </summary>
		private bool hddPathSetFile(int drive, string file, bool showdialog) {
			FileInfo fi;
			string str;
			bool ret=false;
			int i;
			ComboBox combo = (drive==0) ? hddPath1 : hddPath2;
			Label lab = (drive==0) ? diskSize1 : diskSize2;
			if ((file==null)||file.Equals("")) {
				NativeMethods.sl9821_setHdd(drive, null);
				lab.Content = "No HDD";
			}
			else {
				fi = new FileInfo(file);
				if (!fi.Exists) {
					if (showdialog)
						MessageBox.Show(Properties.Resources.strNoHddMsg);
					NativeMethods.sl9821_setHdd(drive, null);
					lab.Content = "No HDD";
				}
				else {
					i = NativeMethods.sl9821_setHdd(drive, file);
					if (i<=0) {
						// エラーメッセージ
						if (showdialog) {
							// -1 and -3 get their own messages; 0 and every other code share the
							// generic one.
							switch (i) {
								case -1:
									str = Properties.Resources.strErrHddShare;
									break;
								case -3:
									str = Properties.Resources.strErrHddFormat;
									break;
								default:
									str = Properties.Resources.strErrHddOther;
									break;
							}
							MessageBox.Show(str);
						}
						lab.Content = "No HDD";
					}
					else  {
						ret = true;
						// The existing copy is removed before the path is reinserted at the top,
						// so each path appears once; the loop stops right after the removal.
						foreach(string str2 in combo.Items) {
							if (str2.Equals(file)) {
								combo.Items.Remove(str2);
								break;
							}
						}
						combo.Items.Insert(0, file);
						combo.SelectedIndex = 0;
						// Keeps at most five entries: with five old paths plus the new one, item
						// 5, the oldest, is dropped.
						if (combo.Items.Count>5)
							combo.Items.RemoveAt(5);
						combo.Text = file;
						lab.Content = NativeMethods.sl9821_getHddSize(drive).ToString()+"MBytes";

					}
				}
			}
			return ret;
		}

		private string hddFileSelect(string dir, bool chkfileexist) {
			OpenFileDialog dlg = new OpenFileDialog();
			dlg.InitialDirectory = dir;
			dlg.Filter = "hdd image files (*.slh)|*.slh|All files (*.*)|*.*";
			dlg.CheckFileExists = chkfileexist;
			try {
				if (dlg.ShowDialog()==true)
					return dlg.FileName;
			}
			catch (Exception){
				dlg.InitialDirectory="";
				if (dlg.ShowDialog()==true)
					return dlg.FileName;
			}
			return null;
		}

		/// <summary>
		/// When the text names a folder, a dialog opens there to pick a file, and cancelling leaves
		/// the text as it is. A failed mount clears the text.
		/// </summary>
		private void hddPath_DropDownClosed(object sender, EventArgs e) {
			ComboBox c = (ComboBox)sender;
			if (!bClosing) {
				if (Directory.Exists(c.Text)) {
					string str = hddFileSelect(c.Text, true);
					if (str==null)
						return;
					c.Text = str;
				}
				if (!hddPathSetFile(c.Equals(hddPath1) ? 0 : 1, c.Text, true))
					c.Text = "";
			}
		}

		/// <summary>
		/// Enter does the same, but the text stays after a failed mount.
		/// </summary>
		private void hddPath_KeyUp(object sender, KeyEventArgs e) {
			ComboBox c = (ComboBox)sender;
			if (e.Key!=Key.Return)
				return;
			if (Directory.Exists(c.Text)) {
				string str = hddFileSelect(c.Text, true);
				if (str==null)
					return;
				c.Text = str;
			}
			hddPathSetFile(c.Equals(hddPath1) ? 0 : 1, c.Text, true);
		}

		private void hddPath_LostFocus(object sender, RoutedEventArgs e) {
			ComboBox c = (ComboBox)sender;
			if (!bClosing) {
				if (Directory.Exists(c.Text)) {
					string str = hddFileSelect(c.Text, true);
					if (str==null)
						return;
					c.Text = str;
				}
				if (!hddPathSetFile(c.Equals(hddPath1) ? 0 : 1, c.Text, true))
					c.Text = "";
			}
		}

		private void hddSelect_Click(object sender, RoutedEventArgs e) {
			ComboBox comb = sender.Equals(hddSelect1) ? hddPath1 : hddPath2;
			string str = hddFileSelect(getDirectory(comb.Text), true);
			if (str!=null) {
				comb.Text=str;
				if (!hddPathSetFile(sender.Equals(hddSelect1) ? 0 : 1, str, true))
					comb.Text = "";
			}
		}

		private void hddEject_Click(object sender, RoutedEventArgs e) {
			ComboBox comb = sender.Equals(hddEject1) ? hddPath1 : hddPath2;
			comb.Text="";
			hddPathSetFile(sender.Equals(hddEject1) ? 0 : 1, null, false);
		}

		private void newHddFile_TextChanged(object sender, TextChangedEventArgs e) {
			createHdd.IsEnabled = (newHddFile.Text!=null)&&(newHddFile.Text!="");
		}

		/// <summary>
		/// The dialog starts in drive 1's folder and accepts a file that does not exist yet.
		/// </summary>
		private void browseNewHdd_Click(object sender, RoutedEventArgs e) {
			string str = hddFileSelect(getDirectory(hddPath1.Text),false);
			if (str!=null)
				newHddFile.Text=str;
			createHdd.IsEnabled = (newHddFile.Text!=null)&&(newHddFile.Text!="");
		}

		/// <summary>
		/// Writes a new HDD image header sized from the MB value in newHddSize, after confirming
		/// before an existing file is replaced.
		/// </summary>
		private void createHdd_Click(object sender, RoutedEventArgs e) {
			if (File.Exists(newHddFile.Text)) {
				MessageBoxResult rbr = MessageBox.Show(this, Properties.Resources.strNortifyHddCreateMsg, Properties.Resources.strNortifyHddCreate, MessageBoxButton.OKCancel);
				if (rbr != MessageBoxResult.OK)
					return;
			}
			try {
				// size counts 64 KiB units (MB x 16). A cylinder holds cyh tracks of 8 x 512
				// bytes, so cy = size x 16 / cyh.
				int size  = Convert.ToInt32(newHddSize.Text) * 16;
				int ss    = 512;
				int spt   = 8;
				// 17 heads up to 8688 units (543 MB) and 136 above that.
				int cyh   = (size>8688) ? 136 : 17;
				int cy    = (size * (65536/(ss*spt)))/cyh;
				// FileMode.Create truncates an existing file, which the user has already
				// confirmed.
				FileStream fs = new FileStream(newHddFile.Text, FileMode.Create);
				DateTime dt = DateTime.Now;
				// Smaller disks are rounded up to 307, 610, 1221 or 1813 cylinders, and size is
				// recomputed. For 20 MB: size 320, cy 5120/17 = 301, rounded to 307, so size =
				// 307x8x17x512/65536 = 326 units.
				if (cy<1813) {
					cy   = (cy<=307) ? 307 : (cy<=610) ? 610 : (cy<=1221) ? 1221 : 1813;
					size = cy * spt * cyh * ss / 65536;
				}
				// Header 32bytes
				fs.Seek(0, SeekOrigin.Begin);
				fs.WriteByte((byte)'H');
				fs.WriteByte((byte)'D');
				fs.WriteByte((byte)'I');
				fs.WriteByte((byte)'M');// ID
				// The fields are little-endian 32-bit values: size at offset 6, sector size at 12,
				// cylinders at 16, sectors per track at 20 and heads at 24; bytes 4-5 and 10-11
				// stay zero.
				fs.WriteByte(0);
				fs.WriteByte(0);
				fs.WriteByte((byte)(size&0xff));
				fs.WriteByte((byte)((size>> 8)&0xff));
				fs.WriteByte((byte)((size>>16)&0xff));
				fs.WriteByte((byte)((size>>24)&0xff));
				fs.WriteByte(0);
				fs.WriteByte(0);
				fs.WriteByte((byte)(ss&0xff));
				fs.WriteByte((byte)((ss>> 8)&0xff));
				fs.WriteByte((byte)((ss>>16)&0xff));
				fs.WriteByte((byte)((ss>>24)&0xff));
				fs.WriteByte((byte)(cy&0xff));
				fs.WriteByte((byte)((cy>> 8)&0xff));
				fs.WriteByte((byte)((cy>>16)&0xff));
				fs.WriteByte((byte)((cy>>24)&0xff));
				fs.WriteByte((byte)(spt&0xff));
				fs.WriteByte((byte)((spt>> 8)&0xff));
				fs.WriteByte((byte)((spt>>16)&0xff));
				fs.WriteByte((byte)((spt>>24)&0xff));
				fs.WriteByte((byte)(cyh&0xff));
				fs.WriteByte((byte)((cyh>> 8)&0xff));
				fs.WriteByte((byte)((cyh>>16)&0xff));
				fs.WriteByte((byte)((cyh>>24)&0xff));
				int d;
				// From offset 28 the creation time is stored as ASCII digits in the form
				// yyyyMMdd-HHmmss-fff plus a space, 20 bytes in all.
				d = dt.Year; fs.WriteByte((byte)(0x30+d/1000));
				d = d % 1000;fs.WriteByte((byte)(0x30+d/100));
				d = d %  100;fs.WriteByte((byte)(0x30+d/10));
				fs.WriteByte((byte)(0x30+d%10));
				fs.WriteByte((byte)(0x30+dt.Month/10));
				fs.WriteByte((byte)(0x30+dt.Month%10));
				fs.WriteByte((byte)(0x30+dt.Day  /10));
				fs.WriteByte((byte)(0x30+dt.Day%10));
				fs.WriteByte((byte)'-');
				fs.WriteByte((byte)(0x30+dt.Hour  /10));
				fs.WriteByte((byte)(0x30+dt.Hour  %10));
				fs.WriteByte((byte)(0x30+dt.Minute/10));
				fs.WriteByte((byte)(0x30+dt.Minute%10));
				fs.WriteByte((byte)(0x30+dt.Second/10));
				fs.WriteByte((byte)(0x30+dt.Second%10));
				fs.WriteByte((byte)'-');
				d = dt.Millisecond;fs.WriteByte((byte)(0x30+d/100));
				d = d % 100; fs.WriteByte((byte)(0x30+d/10));
				fs.WriteByte((byte)(0x30+d%10));
				fs.WriteByte((byte)' ');
				// Writing one byte at offset 511 makes the file 512 bytes long; the bytes skipped
				// in between read as zeros.
				fs.Seek(511, SeekOrigin.Begin);
				fs.WriteByte(0);
				fs.Flush();
				fs.Close();
			}
			catch (Exception ex) {
				string str;
				// Exact type tests: denied access, a bad path argument and a missing folder each
				// get their own message. Everything else, including a non-numeric size
				// (FormatException), gets the generic one.
				Type t = ex.GetType();
				if (t.Equals(typeof(UnauthorizedAccessException)))
					str = Properties.Resources.strErrHddWrite;
				else if (t.Equals(typeof(ArgumentException)))
					str = Properties.Resources.strErrHddInvalid;
				else if (t.Equals(typeof(DirectoryNotFoundException)))
					str = Properties.Resources.strErrHddDir;
				else
					str = Properties.Resources.strErrHddOther;
				MessageBox.Show(str);
			}
		}

		/// <summary>
		/// Tag keeps the last valid integer, and text that stops parsing is replaced with it.
		/// </summary>
		private void newHddSize_TextChanged(object sender, TextChangedEventArgs e) {
			try {
				newHddSize.Tag = Convert.ToInt32(newHddSize.Text);
			}
			catch (Exception) {
				newHddSize.Text = newHddSize.Tag.ToString();
			}
		}

		/// <summary>
		/// Clamps to 20..4096 MB, so 10 becomes 20. The text is rewritten only when the clamped
		/// value differs from the last parsed one.
		/// </summary>
		private void newHddSize_LostFocus(object sender, RoutedEventArgs e) {
			int i = Convert.ToInt32(newHddSize.Text);
			i = (i < 20) ? 20 : (i > 4096) ? 4096 : i;
			if (i!=(int)newHddSize.Tag)
				newHddSize.Text = i.ToString();
		}

        /// <summary>
        /// Module handle of this assembly, set only after the library initializes; while it is
        /// zero, gamepad setup is skipped.
        /// </summary>
        private IntPtr hInstance = IntPtr.Zero;

		/// <summary>
		/// Stays true until the constructor finishes; Window_Closing then skips saving and
		/// sl9821_exit.
		/// </summary>
		bool error;

		public bool isError {
			get { return error; }
		}

		/// <summary>
		/// The setter makes the tab visible before opening its 268-pixel grid row and hides it only
		/// after the row has collapsed to 0.
		/// </summary>
		bool bShowConfig {
			set {
				bShowConfigValue = value;
				if (value)
					tabConfig.Visibility = Visibility.Visible;
				clientGrid.RowDefinitions[1].Height = new GridLength(value ? 268 : 0);
				if (!value)
					tabConfig.Visibility = Visibility.Hidden;
			}
			get {
				return bShowConfigValue;
			}
		}

        /// <summary>
        /// Each setup step records a phase number, so an exception message can show how far setup
        /// got. error stays true unless the library initializes.
        /// </summary>
        public MainWindow()
        {
			int phase = 0;
			error = true;
			try {
				// Japanese cultures use the default resources and every other culture uses the
				// English ones, registered under the key res.
				switch (CultureInfo.CurrentCulture.Name) {
					case "ja":
					case "ja-JP":
						this.Resources.Add("res", new Properties.Resources());
						break;
					default:
						this.Resources.Add("res", new Properties.Resources_en());
						break;
				}

				//初期化（フリーズ防止のためにタナから先に処理しないとだめーん）
				int initerr = NativeMethods.sl9821_getInitError();
				phase = 1;
				//エミュレーター用コールバック関数を作成する
				cb = new CallBack(App.WindowEvent);

				InitializeComponent();

				// sl9821_init receives the callback. On failure the init error code picks the
				// message: 0x100, 0x200 and 0x501 have their own strings, and any other code gets
				// the generic resource one.
				phase = 2;
				//sl9821.dll初期化
				if (!NativeMethods.sl9821_init(cb, 10)) {
					// 初期化失敗
					initerr = NativeMethods.sl9821_getInitError();
					string errMsg;
					if (initerr==0x100) {
						errMsg = Properties.Resources.strErrInitMem;
					}
					else if (initerr==0x200) {
						errMsg = Properties.Resources.strErrInitBios;
					}
					else if (initerr==0x501) {
						errMsg = Properties.Resources.strErrInitSound;
					}
					else {
						errMsg = Properties.Resources.strErrInitResource;
					}
					MessageBox.Show(errMsg, Properties.Resources.strErrInit, MessageBoxButton.OK, MessageBoxImage.Error);
				}
				else {//初期化成功
					// The first module's HINSTANCE is later passed to power-on and to gamepad
					// init.
					Module[] modArray = System.Reflection.Assembly.GetExecutingAssembly().GetModules(false);
					hInstance = Marshal.GetHINSTANCE(modArray[0]);

					phase = 3;
					//クロック表示スレッドを準備
					bgw = new BackgroundWorker();
					// The worker body runs each time power is switched on.
					bgw.DoWork += new DoWorkEventHandler(bgw_DoWork);

					//開始直後はウインドウを閉じていいよと言っておく
					bClosing = false;

					phase = 4;
					//アセンブリ情報を表示
					AssemblyTitleAttribute assemblyTitle = (AssemblyTitleAttribute)Attribute.GetCustomAttribute(System.Reflection.Assembly.GetExecutingAssembly(), typeof(AssemblyTitleAttribute));
					AssemblyFileVersionAttribute assemblyVersion = (AssemblyFileVersionAttribute)Attribute.GetCustomAttribute(System.Reflection.Assembly.GetExecutingAssembly(), typeof(AssemblyFileVersionAttribute));
					AssemblyCopyrightAttribute assemblyCopyright = (AssemblyCopyrightAttribute)Attribute.GetCustomAttribute(System.Reflection.Assembly.GetExecutingAssembly(), typeof(AssemblyCopyrightAttribute));
					if (assemblyTitle != null) {
						textTitle.Text = assemblyTitle.Title;
						this.Title = assemblyTitle.Title;
					}
					if (assemblyVersion != null) {
						textVersion.Text = "Version " + assemblyVersion.Version;
					}
					if (assemblyCopyright != null) {
						copyright.Text = assemblyCopyright.Copyright;
					}

					// List COM ports available
					foreach (string s in SerialPort.GetPortNames())
					{
						selCom.Items.Add(s);
					}

					// error is cleared before gamepad and MIDI listing. If one of those throws,
					// the phase 4 dialog still appears, but closing will save and exit normally.
					error = false;
					resetGamepadinfo();
					// MIDI設定
					listMidiDevices();
				}
			}
			catch (Exception ex) {
				// The message combines the phase, the DLL search directory from GetDllDirectory
				// and the full exception text.
				StringBuilder sb = new StringBuilder(500);
				NativeMethods.GetDllDirectory(500, sb);
				string str = Properties.Resources.strErrApp + "\nPhase = "+Convert.ToString(phase)+"\n"+sb+"\n"+ex.ToString();
				MessageBox.Show(str, Properties.Resources.strErrInit, MessageBoxButton.OK, MessageBoxImage.Error);
			}
		}

		/// <summary>
		/// Only the managed worker is disposed; the finalizer path does nothing.
		/// </summary>
		protected virtual void Dispose(bool disposing) {
			if (disposing) {
				bgw.Dispose();
			}
			
		}

		public void Dispose() {
			Dispose(true);
			GC.SuppressFinalize(this);
		}

		~MainWindow() {
			Dispose(false); //下位メソッドの呼び出し
		}

		/// <summary>
		/// Fills the drive and pad lists before loading, so saved indexes can select into them. It
		/// then applies NV memory, the memory range, the sampling rate and the clock, and mounts
		/// the selected HDD paths without dialogs, clearing any that fail.
		/// </summary>
		private void Window_Loaded(object sender, RoutedEventArgs e) {
			//初期ファイルロード終了後の処理
			int i;
			selCdRomDrive.Items.Clear();
			for (i=0; i<26; i++) {
				ComboBoxItem cbi = new ComboBoxItem();
				// 0x41 is 'A', so the 26 CD entries are A..Z with Tag 0..25.
				cbi.Content = "  " + ((char)(0x41+i)).ToString();
				cbi.Tag     = i;
				selCdRomDrive.Items.Add(cbi);
			}
			selFdd1Drive.Items.Clear();
			for (i=0; i<2; i++) {
				ComboBoxItem cbi = new ComboBoxItem();
				cbi.Content = "  " + ((char)(0x41+i)).ToString();
				cbi.Tag     = i;
				selFdd1Drive.Items.Add(cbi);
			}
			selFdd2Drive.Items.Clear();
			for (i=0; i<2; i++) {
				ComboBoxItem cbi = new ComboBoxItem();
				cbi.Content = "  " + ((char)(0x41+i)).ToString();
				cbi.Tag     = i;
				selFdd2Drive.Items.Add(cbi);
			}
			for (i=0; i<32; i++) {
				ListBoxItem lbi = new ListBoxItem();
				lbi.Content = "Button " + (i+1).ToString();
				lbi.Tag     = i;
				lbPadButton.Items.Add(lbi);
			}
			// The pad event list copies the emulator key list and shares its Tag codes, so both
			// can be matched against key-assign values.
			foreach (ListBoxItem key in lbEmuKey.Items) {
				ListBoxItem lbi = new ListBoxItem();
				lbi.Content = key.Content;
				lbi.Tag     = key.Tag;
				lbPadEvent.Items.Add(lbi);
			}
			if (selCdRomDrive.Items.Count>0)
				selCdRomDrive.SelectedIndex = 0;
			loadXmlSetting(settingFile);
			// syncDipSw runs after loading because loadXmlSetting may have replaced the EEPROM
			// words it reads.
			syncDipSw();
			updateMemorySetting();
			updateSamplingRate();
			setCpuClock(clock);
			if ((hddPath1.Text!=null)&&(hddPath1.Text!="")&&!hddPathSetFile(0, hddPath1.Text, false))
				hddPath1.Text = "";
			if ((hddPath2.Text!=null)&&(hddPath2.Text!="")&&!hddPathSetFile(1, hddPath2.Text, false))
				hddPath2.Text = "";
		}

		private void Window_Closing(object sender, CancelEventArgs e) {	// ウインドウを閉じるボタンが押された時の処理
			//まずはPowerOFF
			if (bPower) {
				// Power is switched off first, with -1 as the CPU type.
				bPower = false;
				NativeMethods.sl9821_poweron(hInstance, bPower, -1);
			}
			// Set before anything else, so the focus-loss handlers and the cross-thread UI updates
			// stand down during shutdown.
			bClosing = true;
			// The slider range tells which value it currently shows: 1-14 is the base memory,
			// 15-511 the over-16 MB value.
			if (memorySize.Value<15)
				extMem = memorySize.Value;
			else
				extMemEx = memorySize.Value;

			// Saving reads key assignments and NV memory from the library, so it must come before
			// sl9821_exit. The 500 ms sleep gives the library time to finish before the window
			// goes away.
			if (!error) {
				//ウインドウは閉じていいので設定を記録しておく
				saveXmlSetting(settingFile);
				//エミュレータ終了
				NativeMethods.sl9821_exit();
				//エミュの終了を待つ
				System.Threading.Thread.Sleep(500);
			}
		}

		/// <summary>
		/// Each update helper below checks Dispatcher.CheckAccess. From another thread it calls
		/// itself again synchronously on the UI thread, and it drops the call while closing.
		/// </summary>
		delegate void updateLockImageVisibilityInvoke(int status);
		private void updateLockImageVisibility(int status) {
			if (this.Dispatcher.CheckAccess() ) {
				// Bit 0 is the kana LED and bit 1 the caps LED, so 3 shows both.
				ledKana.Visibility = ((status & 1) != 0) ? Visibility.Visible : Visibility.Hidden;
				ledCaps.Visibility = ((status & 2) != 0) ? Visibility.Visible : Visibility.Hidden;
			}
			else {
				if (!bClosing) {
                    this.Dispatcher.Invoke(new updateLockImageVisibilityInvoke(updateLockImageVisibility), status);
				}
			}
		}

		delegate void updateImageVisibilityInvoke(Image led, Visibility visible);
		private void updateImageVisibility(Image img, Visibility visible) {
			if (this.Dispatcher.CheckAccess() ) {
				img.Visibility = visible;
			}
			else {
				if (!bClosing) {
                    this.Dispatcher.Invoke(new updateImageVisibilityInvoke(updateImageVisibility), img, visible);
				}
			}
		}

		delegate void updateFddTypeInvoke(int type);
		private void updateFdd1Type(int type) {
			if (this.Dispatcher.CheckAccess() ) {
				// A status event with param 0x0201 carries type 2, shown as 720Kbyte(2DD). Type 9
				// or more, or -1, hides the drive icon and shows No FD.
				if ((type<0) || (fddtype.Length<=type)) {
					updateImageVisibility(Fdd1, Visibility.Hidden);
					fdd1type.Content = "No FD";
				}
				else {
					updateImageVisibility(Fdd1, Visibility.Visible);
					fdd1type.Content = fddtype[type];
				}
			}
			else {
				if (!bClosing) {
                    this.Dispatcher.Invoke(new updateFddTypeInvoke(updateFdd1Type), type);
				}
			}
		}

		private void updateFdd2Type(int type) {
			if (this.Dispatcher.CheckAccess() ) {
				if ((type<0) || (fddtype.Length<=type)) {
					updateImageVisibility(Fdd2, Visibility.Hidden);
					fdd2type.Content = "No FD";
				}
				else {
					updateImageVisibility(Fdd2, Visibility.Visible);
					fdd2type.Content = fddtype[type];
				}
			}
			else {
				if (!bClosing)
                    this.Dispatcher.Invoke(new updateFddTypeInvoke(updateFdd2Type), type);
			}
		}

		delegate void updateCdRomSizeInvoke(int size);
		private void updateCdRomSize(int size) {
			if (this.Dispatcher.CheckAccess() ) {
				// A negative size hides the icon. Otherwise file mode shows the size in KByte with
				// the culture's group separators, such as 655,360KByte, and drive mode shows a
				// fixed label.
				if (size<0) {
					updateImageVisibility(CdRom, Visibility.Hidden);
					cdRomSize.Content = "No CD-ROM";
				}
				else {
					updateImageVisibility(CdRom, Visibility.Visible);
					if (radioCdRomFile.IsChecked==true )
						cdRomSize.Content = String.Format("{0:N0}KByte", size);
					else
						cdRomSize.Content = "CD-ROM drive";
				}
			}
			else {
				if (!bClosing)
					this.Dispatcher.Invoke(new updateCdRomSizeInvoke(updateCdRomSize), size);
			}
		}

		delegate void updatePadButtonSelectionInvoke(int param);
		private void updatePadButtonSelection(int param) {
			if (this.Dispatcher.CheckAccess()) {
				foreach (ListBoxItem lbi in lbPadButton.Items) {
					// Selects the item whose Tag equals the button number, only if it is not
					// already selected, and scrolls it into view.
					if ((Convert.ToByte(lbi.Tag)==param)&&!lbi.Equals(lbPadButton.SelectedItem)){
						lbPadButton.SelectedItem = lbi;
						lbPadButton.ScrollIntoView(lbi);
						break;
					}
				}
			}
			else {
				if (!bClosing) {
					this.Dispatcher.Invoke(new updatePadButtonSelectionInvoke(updatePadButtonSelection), param);
				}
			}
		}

		delegate void updateTerminalInvoke(int param);
		private void updateTerminal(int param) {
			if (this.Dispatcher.CheckAccess()) {
				// Appends each value as two uppercase hex digits and a space, so 10 becomes 0A.
				terminal.Text += String.Format("{0:X2} ", param);
			}
			else {
				if (!bClosing)
					this.Dispatcher.Invoke(new updateTerminalInvoke(updateTerminal), param);
			}
		}

		/// <summary>
		/// Handles a library event by type on whatever thread calls it, leaving thread marshaling
		/// to the UI helpers. Exceptions are swallowed, and the result is always true.
		/// </summary>
		public bool WindowEvent(int type, int param) {
			/******************************
			 type 1… 終了
			 type 2… FD1 STATUS/ACCESS
			 type 3… FD2 STATUS/ACCESS
			 type 6… CD-ROM STATUS/ACCESS
			 type 7… HDD ACCESS
			 type 8… フォーカス獲得要求／キーボード LOCK LED
			 type 9… ジョイボタン操作
			 type 10… シリアルターミナル出力
			 type 100… キーボード設定画面の表示要求
			 Return値：true

			 param の下位4ビットが各動作の種類
			 0…メディアなし
			 1…Status(param 8～15の8ビットにドライブ状態)
			 2…LED点灯
			 3…LED消灯
			 4…アクセスLED点灯
			**************************/
			try {
				switch (type) {
				case 1://終了要求きた
					// Type 1 records the window rectangle for saving, clears bPower so the clock
					// loop ends, and resets the controls for power off.
					rectWindow = NativeMethods.sl9821_getWindowRect();
					bPower = false;
					procPower();
					break;
				case 2://FD1アクセス
					// The low four bits pick the action. For status (1), the bits from 8 up are
					// the media type, so 0x0301 means type 3.
					switch (param & 0xf) {
						case 0:
							updateFdd1Type(-1);
							break;
						case 1:
							updateFdd1Type(param >> 8);
							break;
						case 2:
							updateImageVisibility(ledFdd1, Visibility.Visible);
							break;
						case 3:
							updateImageVisibility(ledFdd1, Visibility.Hidden);
							break;
						case 4:
							updateImageVisibility(ledFdd1, Visibility.Visible);
							break;
					}
					break;
				case 3://FD2アクセス
					switch (param & 0xf) {
						case 0:
							updateFdd2Type(-1);
							break;
						case 1:
							updateFdd2Type(param >> 8);
							break;
						case 2:
							updateImageVisibility(ledFdd2, Visibility.Visible);
							break;
						case 3:
							updateImageVisibility(ledFdd2, Visibility.Hidden);
							break;
						case 4:
							updateImageVisibility(ledFdd2, Visibility.Visible);
							break;
					}
					break;
				case 6://CDROMアクセス
					switch (param & 0xf) {
						case 0:
							updateCdRomSize(-1);
							break;
						case 1:
							updateCdRomSize(param >> 8);
							break;
						case 2:
							updateImageVisibility(ledCdRom, Visibility.Visible);
							break;
						case 3:
							updateImageVisibility(ledCdRom, Visibility.Hidden);
							break;
					}
					break;
				case 7://HDDアクセス
					// HDD events compare the whole param, not only its low four bits.
					switch (param) {
						case 2:
							updateImageVisibility(ledHdd, Visibility.Visible);
							break;
						case 3:
							updateImageVisibility(ledHdd, Visibility.Hidden);
							break;
						case 4:
							updateImageVisibility(ledHdd, Visibility.Visible);
							break;
					}
					break;
				case 8://フォーカス獲得要求＆キーボードLOCK
					// A negative param asks for the window to be restored and brought forward.
					// Otherwise bits 0 and 1 are the kana and caps states, also kept as booleans
					// in the LED Tags.
					if (param<0) {
						if (this.WindowState == System.Windows.WindowState.Minimized)
							this.WindowState = System.Windows.WindowState.Normal;
						Show();
						Activate();
					}
					else {
						updateLockImageVisibility( param );
						ledCaps.Tag = !((param & 2)==0);
						ledKana.Tag = !((param & 1)==0);
					}
					break;
				case 9: // JoyStick
					// Only events with bit 0x80 set move the selection, to button param & 0x1f, so
					// 0x85 selects index 5 (Button 6).
					if ((param & 0x80) != 0) {
						updatePadButtonSelection( param & 0x1f );
					}
					break;
				case 10: // Serial Terminal
					updateTerminal( param );
					break;
				// Opens the configuration panel on the keyboard tab and then shows a message.
				case 100:
					if (this.WindowState == System.Windows.WindowState.Minimized)
						this.WindowState = System.Windows.WindowState.Normal;
					Show();
					Activate();
					if (!bShowConfig) {
						bShowConfig = !bShowConfig;
					}
					tabConfig.SelectedItem = configKeyboard;
					MessageBox.Show(Properties.Resources.strErrNoMenu);
					break;
				// Types 4 and 5 are accepted and ignored.
				case 4:
					break;
				case 5:
					break;
				}
			}
			catch (Exception) {
			}
			return true;
		}

		delegate void updateStatClockInvoke(string text);
		private void updateStatClock(string text) {
			if (this.Dispatcher.CheckAccess()) {
				statClock.Content = text;
			}
			else {
                this.Dispatcher.Invoke(new updateStatClockInvoke(updateStatClock), text);
			}
		}

		/// <summary>
		/// 動作中の統計クロックを定期的に表示する
		/// </summary>
		private void bgw_DoWork(object sender, DoWorkEventArgs e) {
			// Reads the library's measured clock every 100 ms while powered and shows it with
			// three decimals. Once bPower is cleared, the loop ends and the label resets to 0MHz.
			while (bPower) {
				updateStatClock(String.Format("{0:F3}MHz", NativeMethods.sl9821_getStatisticalClock()));
				System.Threading.Thread.Sleep(100);
			}
			updateStatClock("0MHz");
		}

		/*****************
			 セットアップ/ステータス関係
		****************/

		private void procPower() {
			// b is true when the machine is now off. Hardware-configuring controls are enabled
			// only then, and all LEDs are hidden with their lock Tags cleared.
			bool b=!bPower;
			memorySize.IsEnabled = b;
			hddPath1.IsEnabled = b;
			hddSelect1.IsEnabled = b;
			hddEject1.IsEnabled = b;
			hddPath2.IsEnabled = b;
			hddSelect2.IsEnabled = b;
			hddEject2.IsEnabled = b;
			samplingRate.IsEnabled = b;
			sBuffering.IsEnabled = b;
			useExpMem.IsEnabled = b;
			cpuType.IsEnabled = b;
			useMidi.IsEnabled = b;
			midiPort.IsEnabled = b;
			midiInt.IsEnabled = b;
			if (b) {
				ledCaps.Visibility = Visibility.Hidden;
				ledCaps.Tag = null;
				ledKana.Visibility = Visibility.Hidden;
				ledKana.Tag = null;
				ledFdd1.Visibility = Visibility.Hidden;
				ledFdd2.Visibility = Visibility.Hidden;
				ledCdRom.Visibility = Visibility.Hidden;
				ledHdd.Visibility = Visibility.Hidden;
			}
			ledPower.Visibility = (b) ? Visibility.Hidden : Visibility.Visible;
		}

		private void btnPower_Click(object sender, RoutedEventArgs e) {// PowerOnOffボタン押したとき
			// Power off needs confirmation. Power on sends the clock, memory size, CD-ROM IDs and
			// volumes before sl9821_poweron.
			if (bPower) {
				// PowerOFF
				MessageBoxResult rbr = MessageBox.Show(this, Properties.Resources.strNotifyExitMsg, Properties.Resources.strNotifyExit, MessageBoxButton.OKCancel);
				if (rbr != MessageBoxResult.OK)
					return;
				bPower = !bPower;
			}
			else {
				// PowerON
				bPower = !bPower;
				NativeMethods.sl9821_setCpuClock(clock);
				NativeMethods.sl9821_setExtMemory((int)memorySize.Value);
				NativeMethods.sl9821_setCdRomDevID(Encoding.UTF8.GetBytes(vendorID), Encoding.UTF8.GetBytes(productID));
				// Slider levels 0..100 become 0..1 fractions; the sixth level is fixed at 0.5.
				NativeMethods.sl9821_setSoundVolume((float)(sBeepLevel.Value/100.0), (float)(sFmLevel.Value/100.0), (float)(sSsgLevel.Value/100.0), (float)(sPcmLevel.Value/100.0), (float)(sRtmLevel.Value/100.0), 0.5f);

				// bPower is already true here, so the worker's loop starts running rather than
				// exiting at once.
				bgw.RunWorkerAsync();
			}
			// cputype follows the CPU type combo and is sent on both power on and power off.
			NativeMethods.sl9821_poweron(hInstance, bPower, cputype);
			procPower();
		}

		private void btnReset_Click(object sender, RoutedEventArgs e) {// RESETボタン押したとき
			btnConfig.Focus();
			// All status LEDs and lock Tags are cleared before the library reset.
			updateImageVisibility(ledCaps, Visibility.Hidden);
			ledCaps.Tag = null;
			updateImageVisibility(ledKana, Visibility.Hidden);
			ledKana.Tag = null;
			updateImageVisibility(ledFdd1, Visibility.Hidden);
			updateImageVisibility(ledFdd2, Visibility.Hidden);
			updateImageVisibility(ledCdRom, Visibility.Hidden);
			updateImageVisibility(ledHdd, Visibility.Hidden);
			NativeMethods.sl9821_reset();
		}

		private void btnConfig_Click(object sender, RoutedEventArgs e) {
			bShowConfig = !bShowConfig;
			this.Focus();
		}

/******
		CPUクロック
	*******/

		private void cpuClock_TextChanged(object sender, TextChangedEventArgs e) {
			// Tag keeps the last integer the box held, and non-numeric text is replaced with it.
			try {
				cpuClock.Tag = Convert.ToInt32(cpuClock.Text);
			}
			catch (Exception) {
				cpuClock.Text = cpuClock.Tag.ToString();
			}
		}

		private void cpuClock_KeyUp(object sender, KeyEventArgs e) {
			if (e.Key == System.Windows.Input.Key.Return) {
				clock = Convert.ToInt32(cpuClock.Text);
				setCpuClock(clock);
			}
		}

		private void cpuClock_LostFocus(object sender, RoutedEventArgs e) {
			if (!bClosing) {
				clock = Convert.ToInt32(cpuClock.Text);
				setCpuClock(clock);
			}
		}

		/// <summary>
		/// Clamps to 5..500 and stores the result in the field as well as the parameter. The text
		/// is rewritten only if it differs from the last parsed value, and the library is told only
		/// while powered; 501 from the up button becomes 500.
		/// </summary>
		private void setCpuClock(int clock) {
			this.clock = clock = (clock < minCpuClock) ? minCpuClock : (clock > maxCpuClock) ? maxCpuClock : clock;
			if (clock!=(int)cpuClock.Tag)
				cpuClock.Text = clock.ToString();
			if (bPower)
				NativeMethods.sl9821_setCpuClock(clock);
		}

		private void btnClockDown_Click(object sender, RoutedEventArgs e) {
			setCpuClock(Convert.ToInt32(cpuClock.Text)-1);
		}

		private void btnClockUp_Click(object sender, RoutedEventArgs e) {
			setCpuClock(Convert.ToInt32(cpuClock.Text)+1);
		}



		/************
				メモリサイズ
		*********/

		private void memorySize_ValueChanged(object sender, RoutedPropertyChangedEventArgs<double> e) {
			extMemorySize.Content = String.Format("{0}MByte", (int)memorySize.Value);
		}

		/// <summary>
		/// Switches the single slider between two ranges: 1..14 MB in steps of 1 using extMem, or
		/// 15..511 MB in steps of 16 using extMemEx.
		/// </summary>
		private void updateMemorySetting() {
			if (useExpMem.IsChecked == true) {
				label1_4.Content = "15MB";
				label1_5.Content = "511MB";
				memorySize.Minimum = 15;
				memorySize.Maximum = 511;
				memorySize.SmallChange = 16;
				memorySize.LargeChange = 64;
				memorySize.TickFrequency = 16;
				memorySize.Value = extMemEx;
			}
			else {
				label1_4.Content = "1MB";
				label1_5.Content = "14MB";
				memorySize.Minimum = 1;
				memorySize.Maximum = 14;
				memorySize.SmallChange = 1;
				memorySize.LargeChange = 4;
				memorySize.TickFrequency = 1;
				memorySize.Value = extMem;
			}
		}

		/// <summary>
		/// Before switching, the value of the range being left is kept: a value below 16 goes to
		/// extMem.
		/// </summary>
		private void useExpMem_Checked(object sender, RoutedEventArgs e) {
			if (memorySize.Value<16)
				extMem = memorySize.Value;
			updateMemorySetting();
		}

		/// <summary>
		/// Likewise, a value of 15 or more goes to extMemEx before the range changes back.
		/// </summary>
		private void useExpMem_Unchecked(object sender, RoutedEventArgs e) {
			if (memorySize.Value>=15)
				extMemEx = memorySize.Value;
			updateMemorySetting();
		}

		private void cpuType_SelectionChanged(object sender, SelectionChangedEventArgs e) {
			cputype = cpuType.SelectedIndex;
		}
		
		private void dispScale_SelectionChanged(object sender, SelectionChangedEventArgs e) {
			NativeMethods.sl9821_setWindowSize(dispScale.SelectedIndex);
		}
		
		/// <summary>
		/// Remembers the selection when the list opens, so closing it on the same entry still
		/// re-sends the size, which SelectionChanged alone would not do.
		/// </summary>
		private void dispScale_DropDownOpened(object sender, EventArgs e) {
			dispScale.Tag = dispScale.SelectedIndex;
		}

		private void dispScale_DropDownClosed(object sender, EventArgs e) {
			if ((int)dispScale.Tag == dispScale.SelectedIndex) {
				NativeMethods.sl9821_setWindowSize(dispScale.SelectedIndex);
			}
		}

		/// <summary>
		/// Sends the inverse of the box's state, matching loadXmlSetting.
		/// </summary>
		private void dispFit400_Checked(object sender, RoutedEventArgs e) {
			NativeMethods.sl9821_setFit400line(!(dispFit400.IsChecked==true));
		}

		private void autoFit_Checked(object sender, RoutedEventArgs e) {
			NativeMethods.sl9821_setAutoFit(autoFit.IsChecked == true);
		}

		
		/// <summary>
		/// The selected item's content is the rate number itself, applied together with the
		/// buffering length in ms.
		/// </summary>
		private void updateSamplingRate() {
			if (samplingRate.SelectedItem != null) {
				int i = System.Convert.ToInt32(((ComboBoxItem) samplingRate.SelectedItem).Content);
				NativeMethods.sl9821_changeSamplingRate(i, (int)sBuffering.Value);
			}
		}
		
		private void samplingRate_SelectionChanged(object sender, SelectionChangedEventArgs e) {
			updateSamplingRate();
		}

		private void sBuffering_ValueChanged(object sender, RoutedPropertyChangedEventArgs<double> e) {
			lBuffering.Content = string.Format("{0} ms", (int)sBuffering.Value);
			updateSamplingRate();
		}

		private void sBuffering_DragCompleted(object sender, System.Windows.Controls.Primitives.DragCompletedEventArgs e) {
			// d is the value rounded to the nearest 10; 34.6 gives floor(3.51) x 10 = 30. When the
			// slider is off that grid, the label and audio settings are refreshed from its current
			// value.
			double d = Math.Floor((sBuffering.Value+0.5)/10)*10;
			if (d!=sBuffering.Value) {
				lBuffering.Content = string.Format("{0} ms", (int)sBuffering.Value);
				updateSamplingRate();
			}
		}

		/// <summary>
		/// Rounds the slider to an integer for its text box, setting Tag before Text so
		/// volumeTextChanged has a valid fallback. It then resends all five levels, each truncated
		/// and divided by 100.
		/// </summary>
		private void volumeSliderValueChanged(Slider s, TextBox tb) {
			int i = (int)(s.Value+0.5);
			tb.Tag = i;
			tb.Text = i.ToString();
			NativeMethods.sl9821_setSoundVolume((int)sBeepLevel.Value/100f, (int)sFmLevel.Value/100f, (int)sSsgLevel.Value/100f, (int)sPcmLevel.Value/100f, (int)sRtmLevel.Value/100f, 0.5f);
		}

		private void sBeelLevel_ValueChanged(object sender, RoutedPropertyChangedEventArgs<double> e) {
			volumeSliderValueChanged(sBeepLevel,  tBeepLevel);
		}

		private void sSsgLevel_ValueChanged(object sender, RoutedPropertyChangedEventArgs<double> e) {
			volumeSliderValueChanged(sSsgLevel,  tSsgLevel);
		}

		private void sFmLevel_ValueChanged(object sender, RoutedPropertyChangedEventArgs<double> e) {
			volumeSliderValueChanged(sFmLevel,  tFmLevel);
		}

		private void sPcmLevel_ValueChanged(object sender, RoutedPropertyChangedEventArgs<double> e) {
			volumeSliderValueChanged(sPcmLevel,  tPcmLevel);
		}

		private void sRtmLevel_ValueChanged(object sender, RoutedPropertyChangedEventArgs<double> e) {
			volumeSliderValueChanged(sRtmLevel,  tRtmLevel);
		}

		private void sBeepLevel_DragCompleted(object sender, System.Windows.Controls.Primitives.DragCompletedEventArgs e) {
			// Snaps the released slider to the nearest integer; the assignment raises
			// ValueChanged, which resends the volumes.
			double d = Math.Floor(sBeepLevel.Value+0.5);
			if (d!=sBeepLevel.Value)
				sBeepLevel.Value = d;
		}

		private void sSsgLevel_DragCompleted(object sender, System.Windows.Controls.Primitives.DragCompletedEventArgs e) {
			double d = Math.Floor(sSsgLevel.Value+0.5);
			if (d!=sSsgLevel.Value)
				sSsgLevel.Value = d;
		}

		private void sFmLevel_DragCompleted(object sender, System.Windows.Controls.Primitives.DragCompletedEventArgs e) {
			double d = Math.Floor(sFmLevel.Value+0.5);
			if (d!=sFmLevel.Value)
				sFmLevel.Value = d;
		}

		private void sPcmLevel_DragCompleted(object sender, System.Windows.Controls.Primitives.DragCompletedEventArgs e) {
			double d = Math.Floor(sPcmLevel.Value+0.5);
			if (d!=sPcmLevel.Value)
				sPcmLevel.Value = d;
		}

		private void sRtmLevel_DragCompleted(object sender, System.Windows.Controls.Primitives.DragCompletedEventArgs e) {
			double d = Math.Floor(sRtmLevel.Value+0.5);
			if (d!=sRtmLevel.Value)
				sRtmLevel.Value = d;
		}

		/// <summary>
		/// Same last-good pattern as the clock box: the Tag holds the last parsed level, and
		/// unparsable text reverts to it.
		/// </summary>
		private void volumeTextChanged(TextBox tb) {
			try {
				tb.Tag = Convert.ToInt32(tb.Text);
			}
			catch (Exception) {
				tb.Text = tb.Tag.ToString();
			}
		}

		/// <summary>
		/// Clamps the typed level to 0..100 (150 becomes 100), moves the slider and resends all
		/// volumes; it does nothing while closing.
		/// </summary>
		private void volumeUpdateText(TextBox tb, Slider s) {
			int i = Convert.ToInt32(tb.Text);
			if (!bClosing) {
				i = (i<0) ? 0 : (i>100) ? 100 : i;
				s.Value = i;
				tb.Tag = i;
				tb.Text = i.ToString();
				NativeMethods.sl9821_setSoundVolume((float)(sBeepLevel.Value/100.0), (float)(sFmLevel.Value/100.0), (float)(sSsgLevel.Value/100.0), (float)(sPcmLevel.Value/100.0), (float)(sRtmLevel.Value/100.0), 0.5f);
			}
		}

		private void tBeepLevel_TextChanged(object sender, TextChangedEventArgs e) {
			volumeTextChanged(tBeepLevel);
		}

		private void tSsgLevel_TextChanged(object sender, TextChangedEventArgs e) {
			volumeTextChanged(tSsgLevel);
		}

		private void tFmLevel_TextChanged(object sender, TextChangedEventArgs e) {
			volumeTextChanged(tFmLevel);
		}

		private void tPcmLevel_TextChanged(object sender, TextChangedEventArgs e) {
			volumeTextChanged(tPcmLevel);
		}

		private void tRtmLevel_TextChanged(object sender, TextChangedEventArgs e) {
			volumeTextChanged(tRtmLevel);
		}

		private void tBeepLevel_LostFocus(object sender, RoutedEventArgs e) {
			volumeUpdateText(tBeepLevel, sBeepLevel);
		}

		private void tSsgLevel_LostFocus(object sender, RoutedEventArgs e) {
			volumeUpdateText(tSsgLevel, sSsgLevel);
		}

		private void tFmLevel_LostFocus(object sender, RoutedEventArgs e) {
			volumeUpdateText(tFmLevel, sFmLevel);
		}

		private void tPcmLevel_LostFocus(object sender, RoutedEventArgs e) {
			volumeUpdateText(tPcmLevel, sPcmLevel);
		}

		private void tRtmLevel_LostFocus(object sender, RoutedEventArgs e) {
			volumeUpdateText(tRtmLevel, sRtmLevel);
		}

		private void tBeepLevel_KeyUp(object sender, KeyEventArgs e) {
			if (e.Key==Key.Return)
				volumeUpdateText(tBeepLevel, sBeepLevel);
		}

		private void tSsgLevel_KeyUp(object sender, KeyEventArgs e) {
			if (e.Key==Key.Return)
				volumeUpdateText(tSsgLevel, sSsgLevel);
		}

		private void tFmLevel_KeyUp(object sender, KeyEventArgs e) {
			if (e.Key==Key.Return)
				volumeUpdateText(tFmLevel, sFmLevel);
		}

		private void tPcmLevel_KeyUp(object sender, KeyEventArgs e) {
			if (e.Key==Key.Return)
				volumeUpdateText(tPcmLevel, sPcmLevel);
		}

		private void tRtmLevel_KeyUp(object sender, KeyEventArgs e) {
			if (e.Key==Key.Return)
				volumeUpdateText(tRtmLevel, sRtmLevel);
		}

		/*********************
		   MIDI Out
		*********************/
		private void listMidiDevices() {
			// Index 0 is the mapper. Names are fetched until the library returns null or empty, so
			// device n lands at list index n+1.
			int i = 0;
			string s = NativeMethods.sl9821_getMidiName(i++);
			listMidiout.Items.Add("MIDI mapper");
			listMidiout.SelectedIndex = 0;
			while ((s!=null) && !s.Equals("")) {
				listMidiout.Items.Add(s);
				s = NativeMethods.sl9821_getMidiName(i++);
			}
		}

		/// <summary>
		/// Enabling MIDI passes the selected port and interrupt indexes; disabling passes -1 as the
		/// port.
		/// </summary>
		private void useMidi_Checked(object sender, RoutedEventArgs e) {
			NativeMethods.sl9821_setMidiPort(midiPort.SelectedIndex, midiInt.SelectedIndex);
		}

		private void useMidi_Unchecked(object sender, RoutedEventArgs e) {
			NativeMethods.sl9821_setMidiPort(-1, midiInt.SelectedIndex);
		}

		/// <summary>
		/// Tag becomes the ID the library returns for the chosen device; index 0 asks for device
		/// -1.
		/// </summary>
		private void listmidiout_SelectionChanged(object sender, SelectionChangedEventArgs e) {
			listMidiout.Tag = NativeMethods.sl9821_selectMidibyIndex(listMidiout.SelectedIndex - 1);
		}

		/// <summary>
		/// Same clamp as volumeUpdateText, but the integer level goes to sl9821_setMidiVolume.
		/// </summary>
		private void VolumeUpdateMidi() {
			int i = Convert.ToInt32(tMidiLevel.Text);
			if (!bClosing) {
				i = (i<0) ? 0 : (i>100) ? 100 : i;
				sMidiLevel.Value = i;
				tMidiLevel.Tag = i;
				tMidiLevel.Text = i.ToString();
				NativeMethods.sl9821_setMidiVolume(i);
			}
		}

		/// <summary>
		/// Slider moves send the rounded level straight to the library.
		/// </summary>
		private void sMidiLevel_ValueChanged(object sender, RoutedPropertyChangedEventArgs<double> e) {
			int i = (int)(sMidiLevel.Value + 0.5);
			tMidiLevel.Tag = i;
			tMidiLevel.Text = i.ToString();
			NativeMethods.sl9821_setMidiVolume(i);
		}

		private void sMidiLevel_DragCompleted(object sender, System.Windows.Controls.Primitives.DragCompletedEventArgs e) {
			double d = Math.Floor(sMidiLevel.Value+0.5);
			if (d!=sMidiLevel.Value)
				sMidiLevel.Value = d;
		}

		private void tMidiLevel_TextChanged(object sender, TextChangedEventArgs e) {
			volumeTextChanged(tMidiLevel);
		}

		private void tMidiLevel_LostFocus(object sender, RoutedEventArgs e) {
			VolumeUpdateMidi();
		}

		private void tMidiLevel_KeyUp(object sender, KeyEventArgs e) {
			if (e.Key==Key.Return)
				VolumeUpdateMidi();
		}

		/*********************
				  KeyAssign
		*********************/

		private void updateSelectedEmuKey() {
			// Key-assign mask: bit 0 from cbMenu and bit 1 from cbCombo, giving the four
			// combinations 0..3 that saveXmlSetting walks; both checked gives 3.
			ListBoxItem lbi1 = (ListBoxItem)lbHostKey.SelectedItem;
			int code, mask;
			mask = ((cbMenu.IsChecked==true) ? 1 : 0)
				 | ((cbCombo.IsChecked==true) ? 2 : 0);
			code = Convert.ToInt32(lbi1.Tag);
			byte b = NativeMethods.sl9821_getKeyAssign(code, mask);
			// The selection is cleared before the search, so a code with no listed emulator key
			// leaves nothing selected.
			lbEmuKey.SelectedItem = null;
			foreach (ListBoxItem lbi in lbEmuKey.Items) {
				if ((lbi.Tag!=null)&&(Convert.ToByte(lbi.Tag)==b)) {
					lbEmuKey.SelectedItem = lbi;
					lbEmuKey.ScrollIntoView(lbi);
					lAssign.Content = lbi1.Content + "_ → " + lbi.Content;
					break;
				}
			}
		}

		private void lbHostKey_SelectionChanged(object sender, SelectionChangedEventArgs e) {
			updateSelectedEmuKey();
		}

		private void cbMenu_Checked(object sender, RoutedEventArgs e) {
			if (lbHostKey.SelectedItem!=null)
				updateSelectedEmuKey();
		}

		private void cbCombo_Checked(object sender, RoutedEventArgs e) {
			if (lbHostKey.SelectedItem!=null)
				updateSelectedEmuKey();
		}

		/// <summary>
		/// Writes an assignment only when the selected emulator item has focus, as after a click.
		/// Selections made by updateSelectedEmuKey or the reset button do not write back.
		/// </summary>
		private void lbEmuKey_SelectionChanged(object sender, SelectionChangedEventArgs e) {
			ListBoxItem lbi1 = (ListBoxItem)lbHostKey.SelectedItem;
			ListBoxItem lbi2 = (ListBoxItem)lbEmuKey.SelectedItem;
			int code, mask;
			mask = ((cbMenu.IsChecked==true) ? 1 : 0)
				 | ((cbCombo.IsChecked==true) ? 2 : 0);
			if ((lbi1==null)||(lbi2==null)||(lbi2.IsFocused==false)) {
				lAssign.Content = "";
				return;
			}
			code = Convert.ToInt32(lbi1.Tag);
			lAssign.Content = lbi1.Content + "_ → " + lbi2.Content;
			NativeMethods.sl9821_setKeyAssign(code, mask, Convert.ToByte(lbi2.Tag));
		}

		/// <summary>
		/// Restores the library default for the selected host key and modifier mask, then shows it
		/// in the list.
		/// </summary>
		private void btnKeyReset_Click(object sender, RoutedEventArgs e) {
			ListBoxItem lbi1 = (ListBoxItem)lbHostKey.SelectedItem;
			int code, mask;
			mask = ((cbMenu.IsChecked==true) ? 1 : 0)
				 | ((cbCombo.IsChecked==true) ? 2 : 0);
			if (lbi1==null) {
				lAssign.Content = "";
				return;
			}
			code = Convert.ToInt32(lbi1.Tag);
			byte d = NativeMethods.sl9821_getDefaultKeyAssign(code, mask);
			NativeMethods.sl9821_setKeyAssign(code, mask, d);
			lbEmuKey.SelectedItem = null;
			foreach (ListBoxItem lbi in lbEmuKey.Items) {
				if ((lbi.Tag!=null)&&(Convert.ToByte(lbi.Tag)==d)) {
					lbEmuKey.SelectedItem = lbi;
					lbEmuKey.ScrollIntoView(lbi);
					lAssign.Content = lbi1.Content + "_ → " + lbi.Content;
					break;
				}
			}
		}


		/*********************
		   マウスの動作モード
		*********************/

		private void mousemode1_Checked(object sender, RoutedEventArgs e) {
			NativeMethods.sl9821_setMouseMode(0);
		}

		private void mousemode2_Checked(object sender, RoutedEventArgs e) {
			NativeMethods.sl9821_setMouseMode(1);
		}

		private void useJoystick_Checked(object sender, RoutedEventArgs e) {
			NativeMethods.sl9821_useJoystick(1);
		}

		private void useJoystick_Unchecked(object sender, RoutedEventArgs e) {
			NativeMethods.sl9821_useJoystick(0);
		}

		/// <summary>
		/// Needs the module handle from a successful init. Lists up to 8 gamepads, stops at the
		/// first empty name and selects the first.
		/// </summary>
		private void resetGamepadinfo() {
			if (hInstance != IntPtr.Zero) {
				listgamepad.Items.Clear();

				if (NativeMethods.sl9821_initGamepad(hInstance)) {
					for (int i=0; i<8; i++) {
						string devName = NativeMethods.sl9821_getGamepadName(i);
						if ((devName == null) || devName.Equals(""))
							break;
						listgamepad.Items.Add( devName );
					}
					if (listgamepad.Items.Count > 0)
						listgamepad.SelectedIndex = 0;
				}
			}
		}

		private void listgamepad_SelectionChanged(object sender, SelectionChangedEventArgs e) {
			NativeMethods.sl9821_selectGamepad(listgamepad.SelectedIndex);
		}

		/// <summary>
		/// Shows which emulator key this button (code + 256) is assigned to.
		/// </summary>
		private void lbPadButton_SelectionChanged(object sender, SelectionChangedEventArgs e) {
			ListBoxItem lbi1 = (ListBoxItem)lbPadButton.SelectedItem;
			int code  = Convert.ToByte(lbi1.Tag);
			byte b    = NativeMethods.sl9821_getKeyAssign(code|256, 0);
			lbPadEvent.SelectedItem = null;
			foreach (ListBoxItem lbi in lbPadEvent.Items) {
				if ((lbi.Tag!=null)&&(Convert.ToByte(lbi.Tag)==b)) {
					lbPadEvent.SelectedItem = lbi;
					lbPadEvent.ScrollIntoView(lbi);
					break;
				}
			}
		}

		/// <summary>
		/// Like lbEmuKey_SelectionChanged, writes only when the chosen event item is focused.
		/// </summary>
		private void lbPadEvent_SelectionChanged(object sender, SelectionChangedEventArgs e) {
			ListBoxItem lbi1 = (ListBoxItem)lbPadButton.SelectedItem;
			ListBoxItem lbi2 = (ListBoxItem)lbPadEvent.SelectedItem;
			if ((lbi1==null)||(lbi2==null)||(lbi2.IsFocused==false)) {
				lAssign.Content = "";
				return;
			}
			int code  = Convert.ToByte(lbi1.Tag);
			NativeMethods.sl9821_setKeyAssign(code|256, 0, Convert.ToByte(lbi2.Tag));
		}


		/*************************
				DIP-SW設定
		*************************/

		private void syncDipSw() {
			// Reads the 16 EEPROM words. The low byte of words 1..3 drives the three 8-bit switch
			// banks, where a set bit shows that switch at the bottom.
			IntPtr ptr = NativeMethods.sl9821_getNVMem(1);
			short[] s16 = new short[16];
			Marshal.Copy(ptr, s16, 0, 0x10);
			dipsw1_1.VerticalContentAlignment = ((s16[1] & (1<<0))==0) ? VerticalAlignment.Top : VerticalAlignment.Bottom;
			dipsw1_2.VerticalContentAlignment = ((s16[1] & (1<<1))==0) ? VerticalAlignment.Top : VerticalAlignment.Bottom;
			dipsw1_3.VerticalContentAlignment = ((s16[1] & (1<<2))==0) ? VerticalAlignment.Top : VerticalAlignment.Bottom;
			dipsw1_4.VerticalContentAlignment = ((s16[1] & (1<<3))==0) ? VerticalAlignment.Top : VerticalAlignment.Bottom;
			dipsw1_5.VerticalContentAlignment = ((s16[1] & (1<<4))==0) ? VerticalAlignment.Top : VerticalAlignment.Bottom;
			dipsw1_6.VerticalContentAlignment = ((s16[1] & (1<<5))==0) ? VerticalAlignment.Top : VerticalAlignment.Bottom;
			dipsw1_7.VerticalContentAlignment = ((s16[1] & (1<<6))==0) ? VerticalAlignment.Top : VerticalAlignment.Bottom;
			dipsw1_8.VerticalContentAlignment = ((s16[1] & (1<<7))==0) ? VerticalAlignment.Top : VerticalAlignment.Bottom;

			dipsw2_1.VerticalContentAlignment = ((s16[2] & (1<<0))==0) ? VerticalAlignment.Top : VerticalAlignment.Bottom;
			dipsw2_2.VerticalContentAlignment = ((s16[2] & (1<<1))==0) ? VerticalAlignment.Top : VerticalAlignment.Bottom;
			dipsw2_3.VerticalContentAlignment = ((s16[2] & (1<<2))==0) ? VerticalAlignment.Top : VerticalAlignment.Bottom;
			dipsw2_4.VerticalContentAlignment = ((s16[2] & (1<<3))==0) ? VerticalAlignment.Top : VerticalAlignment.Bottom;
			dipsw2_5.VerticalContentAlignment = ((s16[2] & (1<<4))==0) ? VerticalAlignment.Top : VerticalAlignment.Bottom;
			dipsw2_6.VerticalContentAlignment = ((s16[2] & (1<<5))==0) ? VerticalAlignment.Top : VerticalAlignment.Bottom;
			dipsw2_7.VerticalContentAlignment = ((s16[2] & (1<<6))==0) ? VerticalAlignment.Top : VerticalAlignment.Bottom;
			dipsw2_8.VerticalContentAlignment = ((s16[2] & (1<<7))==0) ? VerticalAlignment.Top : VerticalAlignment.Bottom;

			dipsw3_1.VerticalContentAlignment = ((s16[3] & (1<<0))==0) ? VerticalAlignment.Top : VerticalAlignment.Bottom;
			dipsw3_2.VerticalContentAlignment = ((s16[3] & (1<<1))==0) ? VerticalAlignment.Top : VerticalAlignment.Bottom;
			dipsw3_3.VerticalContentAlignment = ((s16[3] & (1<<2))==0) ? VerticalAlignment.Top : VerticalAlignment.Bottom;
			dipsw3_4.VerticalContentAlignment = ((s16[3] & (1<<3))==0) ? VerticalAlignment.Top : VerticalAlignment.Bottom;
			dipsw3_5.VerticalContentAlignment = ((s16[3] & (1<<4))==0) ? VerticalAlignment.Top : VerticalAlignment.Bottom;
			dipsw3_6.VerticalContentAlignment = ((s16[3] & (1<<5))==0) ? VerticalAlignment.Top : VerticalAlignment.Bottom;
			dipsw3_7.VerticalContentAlignment = ((s16[3] & (1<<6))==0) ? VerticalAlignment.Top : VerticalAlignment.Bottom;
			dipsw3_8.VerticalContentAlignment = ((s16[3] & (1<<7))==0) ? VerticalAlignment.Top : VerticalAlignment.Bottom;

			// The two- and three-position labels are highlighted from single bits. These tests
			// mirror the bits each switch handler writes through updateDipSw.
			SWChange2((s16[2] & (1<<2))!=0 ? SW2_3_0 : SW2_3_1, SW2_3_0, SW2_3_1);
			SWChange2((s16[2] & (1<<3))!=0 ? SW2_4_0 : SW2_4_1, SW2_4_0, SW2_4_1);
			SWChange2((s16[2] & (1<<4))!=0 ? SW2_5_0 : SW2_5_1, SW2_5_0, SW2_5_1);
			SWChange2((s16[2] & (1<<5))!=0 ? SW2_6_0 : SW2_6_1, SW2_6_0, SW2_6_1);
			SWChange2((s16[2] & (1<<7))!=0 ? SW2_8_0 : SW2_8_1, SW2_8_0, SW2_8_1);
			// If word 9 bit 3 is set, position 0 is shown. Otherwise word 4 bit 3 picks position 1
			// (clear) or 2 (set).
			if ((s16[9] & (1<<3)) != 0) {
				SWChange3(SW4_0_0, SW4_0_0, SW4_0_1, SW4_0_2);
			}
			else {
				SWChange3((s16[4] & (1<<3))==0 ? SW4_0_1 : SW4_0_2, SW4_0_0, SW4_0_1, SW4_0_2);
			}
			SWChange2((s16[9] & (1<<5))!=0 ? SW4_1_0 : SW4_1_1, SW4_1_0, SW4_1_1);
			SWChange2((s16[5] & (1<<2))==0 ? SW4_2_0 : SW4_2_1, SW4_2_0, SW4_2_1);
			// The low two bits of word 6 pick the position: 0 gives position 0, 1 gives position
			// 1, anything else position 2.
			if ((s16[6] & 3) == 0) {
				SWChange3(SW4_3_0, SW4_3_0, SW4_3_1, SW4_3_2);
			}
			else if ((s16[6] & 3) == 1) {
				SWChange3(SW4_3_1, SW4_3_0, SW4_3_1, SW4_3_2);
			}
			else {
				SWChange3(SW4_3_2, SW4_3_0, SW4_3_1, SW4_3_2);
			}
		}

		/// <summary>
		/// Highlights the clicked label and moves the matching bank switch to the bottom when the
		/// first label was clicked, as syncDipSw shows a set bit.
		/// </summary>
		private void SWChange(object sender, Label l1, Label l2, Label ds) {
			SWChange2(sender, l1, l2);
			ds.VerticalContentAlignment = sender.Equals(l1) ? VerticalAlignment.Bottom : VerticalAlignment.Top;
		}

		/// <summary>
		/// The clicked label turns white on black, and the other labels of the group return to
		/// black on transparent.
		/// </summary>
		private void SWChange2(object sender, Label l1, Label l2) {
			Label ds = (Label)sender;
			ds.Background = Brushes.Black;
			ds.Foreground = Brushes.White;
			if (!sender.Equals(l1)) {
				l1.Background = Brushes.Transparent;
				l1.Foreground = Brushes.Black;
			}
			if (!sender.Equals(l2)) {
				l2.Background = Brushes.Transparent;
				l2.Foreground = Brushes.Black;
			}
		}

		private void SWChange3(object sender, Label l1, Label l2, Label l3) {
			Label ds = (Label)sender;
			ds.Background = Brushes.Black;
			ds.Foreground = Brushes.White;
			if (!sender.Equals(l1)) {
				l1.Background = Brushes.Transparent;
				l1.Foreground = Brushes.Black;
			}
			if (!sender.Equals(l2)) {
				l2.Background = Brushes.Transparent;
				l2.Foreground = Brushes.Black;
			}
			if (!sender.Equals(l3)) {
				l3.Background = Brushes.Transparent;
				l3.Foreground = Brushes.Black;
			}
		}

		/// <summary>
		/// Each switch bit has a pair in its word: both copies are cleared, then setting puts pos
		/// in the low byte and clearing puts it in the high byte. For pos 0x04, 0x0404 is cleared
		/// and 0x0004 or 0x0400 is added.
		/// </summary>
		private void updateDipSw(int no, short pos, bool set) {
			int i;
			IntPtr ptrSrc = NativeMethods.sl9821_getNVMem(1);
			IntPtr ptrDst = Marshal.AllocHGlobal(32);
			short[] s16 = new short[16];
			Marshal.Copy(ptrSrc, s16, 0, 0x10);

			ushort u16 = (ushort)(s16[no] & ~(pos*0x0101));
			s16[no] = (short)(u16 | (ushort)(set ? pos : pos<<8));
			// Word 15 is the wrapping 16-bit sum of words 0..14, recomputed after every change
			// before the block goes back.
			s16[15] = s16[0];
			for (i=1; i<15; i++)
				s16[15] += s16[i];

			Marshal.Copy(s16, 0, ptrDst, 16);
			NativeMethods.sl9821_setNVMem(1, ptrDst);
			Marshal.FreeHGlobal(ptrDst);
		}
		/// <summary>
		/// Same as above for two bits, applied in order, so both may target one word, as the SW4_3
		/// handlers do with word 6.
		/// </summary>
		private void updateDipSw(int no1, short pos1, bool set1, int no2, short pos2, bool set2) {
			int i;
			IntPtr ptrSrc = NativeMethods.sl9821_getNVMem(1);
			IntPtr ptrDst = Marshal.AllocHGlobal(32);
			short[] s16 = new short[16];
			Marshal.Copy(ptrSrc, s16, 0, 0x10);

			ushort u16 = (ushort)(s16[no1] & ~(pos1*0x0101));
			s16[no1] = (short)(u16 | (ushort)(set1 ? pos1 : pos1<<8));
			u16 = (ushort)(s16[no2] & ~(pos2*0x0101));
			s16[no2] = (short)(u16 | (ushort)(set2 ? pos2 : pos2<<8));
			s16[15] = s16[0];
			for (i=1; i<15; i++)
				s16[15] += s16[i];

			Marshal.Copy(s16, 0, ptrDst, 16);
			NativeMethods.sl9821_setNVMem(1, ptrDst);
			Marshal.FreeHGlobal(ptrDst);
		}

		/// <summary>
		/// The mouse and touch handlers of each switch do the same thing. Pressing label _0 sets
		/// bit 0x04 of word 2, and label _1 clears it.
		/// </summary>
		private void SW2_3_MouseDown(object sender, MouseButtonEventArgs e) {
			SWChange(sender, SW2_3_0, SW2_3_1, dipsw2_3);
			updateDipSw(2, 0x04, sender.Equals(SW2_3_0));
		}

		private void SW2_3_TouchDown(object sender, TouchEventArgs e) {
			SWChange(sender, SW2_3_0, SW2_3_1, dipsw2_3);
			updateDipSw(2, 0x04, sender.Equals(SW2_3_0));
		}

		private void SW2_4_MouseDown(object sender, MouseButtonEventArgs e) {
			SWChange(sender, SW2_4_0, SW2_4_1, dipsw2_4);
			updateDipSw(2, 0x08, sender.Equals(SW2_4_0));
		}

		private void SW2_4_TouchDown(object sender, TouchEventArgs e) {
			SWChange(sender, SW2_4_0, SW2_4_1, dipsw2_4);
			updateDipSw(2, 0x08, sender.Equals(SW2_4_0));
		}

		private void SW2_5_MouseDown(object sender, MouseButtonEventArgs e) {
			SWChange(sender, SW2_5_0, SW2_5_1, dipsw2_5);
			updateDipSw(2, 0x10, sender.Equals(SW2_5_0));
		}

		private void SW2_5_TouchDown(object sender, TouchEventArgs e) {
			SWChange(sender, SW2_5_0, SW2_5_1, dipsw2_5);
			updateDipSw(2, 0x10, sender.Equals(SW2_5_0));
		}

		private void SW2_6_MouseDown(object sender, MouseButtonEventArgs e) {
			SWChange(sender, SW2_6_0, SW2_6_1, dipsw2_6);
			updateDipSw(2, 0x20, sender.Equals(SW2_6_0));
		}

		private void SW2_6_TouchDown(object sender, TouchEventArgs e) {
			SWChange(sender, SW2_6_0, SW2_6_1, dipsw2_6);
			updateDipSw(2, 0x20, sender.Equals(SW2_6_0));
		}

		private void SW2_8_MouseDown(object sender, MouseButtonEventArgs e) {
			SWChange(sender, SW2_8_0, SW2_8_1, dipsw2_8);
			updateDipSw(2, 0x80, sender.Equals(SW2_8_0));
		}

		private void SW2_8_TouchDown(object sender, TouchEventArgs e) {
			SWChange(sender, SW2_8_0, SW2_8_1, dipsw2_8);
			updateDipSw(2, 0x80, sender.Equals(SW2_8_0));
		}

		private void SW4_0_MouseDown(object sender, MouseButtonEventArgs e) {
			SWChange3(sender, SW4_0_0, SW4_0_1, SW4_0_2);
			// Position 0 sets word 9 bit 0x08 and clears word 4's; position 2 does the reverse,
			// and position 1 clears both, matching syncDipSw's test.
			updateDipSw(4, 0x08, sender.Equals(SW4_0_2), 9, 0x08, sender.Equals(SW4_0_0));
		}

		private void SW4_0_TouchDown(object sender, TouchEventArgs e) {
			SWChange3(sender, SW4_0_0, SW4_0_1, SW4_0_2);
			updateDipSw(4, 0x08, sender.Equals(SW4_0_2), 9, 0x08, sender.Equals(SW4_0_0));
		}

		private void SW4_1_MouseDown(object sender, MouseButtonEventArgs e) {
			SWChange2(sender, SW4_1_0, SW4_1_1);
			// Position 0 sets word 9 bit 0x20 and position 1 sets word 4 bit 0x01, each clearing
			// the other.
			updateDipSw(4, 0x01, sender.Equals(SW4_1_1), 9, 0x20, sender.Equals(SW4_1_0));
		}

		private void SW4_1_TouchDown(object sender, TouchEventArgs e) {
			SWChange2(sender, SW4_1_0, SW4_1_1);
			updateDipSw(4, 0x01, sender.Equals(SW4_1_1), 9, 0x20, sender.Equals(SW4_1_0));
		}

		private void SW4_2_MouseDown(object sender, MouseButtonEventArgs e) {
			SWChange2(sender, SW4_2_0, SW4_2_1);
			// Position 1 sets word 5 bit 0x04, and position 0 clears it.
			updateDipSw(5, 0x04, sender.Equals(SW4_2_1));
		}

		private void SW4_2_TouchDown(object sender, TouchEventArgs e) {
			SWChange2(sender, SW4_2_0, SW4_2_1);
			updateDipSw(5, 0x04, sender.Equals(SW4_2_1));
		}

		private void SW4_3_MouseDown(object sender, MouseButtonEventArgs e) {
			SWChange3(sender, SW4_3_0, SW4_3_1, SW4_3_2);
			// Position 1 sets bit 0x01 and position 2 sets bit 0x02 of word 6, and position 0
			// clears both; syncDipSw reads them back as 0, 1 and 2.
			updateDipSw(6, 0x01, sender.Equals(SW4_3_1), 6, 0x02, sender.Equals(SW4_3_2));
		}

		private void SW4_3_TouchDown(object sender, TouchEventArgs e) {
			SWChange3(sender, SW4_3_0, SW4_3_1, SW4_3_2);
			updateDipSw(6, 0x01, sender.Equals(SW4_3_1), 6, 0x02, sender.Equals(SW4_3_2));
		}

		/*********************
		   コム1のためのてすと
		*********************/
		private void rbComMode1_Checked(object sender, RoutedEventArgs e) {
			// Mode 1 passes null as the port, mode 2 connects the selected host port, and mode 3
			// switches to the terminal, whose output arrives as type 10 events.
			NativeMethods.sl9821_setComport(null);
		}

		private void rbComMode2_Checked(object sender, RoutedEventArgs e) {
			if (selCom.SelectedItem!=null)
				NativeMethods.sl9821_setComport(selCom.SelectedItem.ToString());
		}

		private void selCom_SelectionChanged(object sender, SelectionChangedEventArgs e) {
			if ((rbComMode2.IsChecked == true) && (selCom.SelectedItem!=null)) {
				NativeMethods.sl9821_setComport(selCom.SelectedItem.ToString());
			}
		}

		private void rbComMode3_Checked(object sender, RoutedEventArgs e)
		{
			NativeMethods.sl9821_setComTerminal();
		}

		private void cbUseFixBaud_Checked(object sender, RoutedEventArgs e)
		{
			// The fixed baud rate is sent only in host-port mode; -1 is passed when the fixed-rate
			// box is unchecked.
			if ((rbComMode2.IsChecked == true) && (selCom.SelectedItem != null)) {
				NativeMethods.sl9821_setHostBaudrate((cbUseFixBaud.IsChecked == true) ? Convert.ToInt32(((ComboBoxItem)cbBaudrate.SelectedItem).Content) : -1);
			}
		}

		private void cbBaudrate_SelectionChanged(object sender, SelectionChangedEventArgs e)
		{
			if ((rbComMode2.IsChecked == true) && (selCom.SelectedItem != null)) {
				NativeMethods.sl9821_setHostBaudrate((cbUseFixBaud.IsChecked == true) ? Convert.ToInt32(((ComboBoxItem)cbBaudrate.SelectedItem).Content) : -1);
			}
		}
    }
}
