/*
 * Prints an RTF file with WordPad after asking the user to pick a printer, with no visible form of
 * its own. On load the form hides and PrintRTF shows a print dialog. If the user accepts, the
 * chosen printer becomes the system default, a background thread runs WordPad and waits for it to
 * finish, and PrintRTF spins until that thread sets a shared flag. PrintRTF then restores the
 * previous default printer, and the application exits whether the dialog was accepted or
 * cancelled.
 */
using System;
using System.Drawing;
using System.Windows.Forms;
using System.ComponentModel;
using System.Drawing.Printing;
using System.Runtime.InteropServices;

namespace WindowsFormsApplication1
{
	public class Form1 : System.Windows.Forms.Form
	{
		/// <summary>
		/// Written by the print thread and polled by PrintRTF; volatile makes each pass of the wait
		/// loop re-read it instead of using a cached value.
		/// </summary>
		volatile bool threadPrint_Success = false;
		/// <summary>
		/// 必須的設計器變數。
		/// </summary>
		private System.ComponentModel.IContainer components = null;

		public Form1()
		{

			InitializeComponent();

		}

		private void Form1_Load(object sender, System.EventArgs e)
		{
			this.Hide();
            PrintRTF();
		}

		//此线程打印rtf文件，打印窗口处于一个模态窗口中，等待异步退出
		private void print()
		{
			// The path is built from the process working directory, not the executable's folder.
			string fileName = System.IO.Directory.GetCurrentDirectory() + "\\\\SylaLio Contact Software License Terms cn.rtf";

			System.Diagnostics.Process proc = new System.Diagnostics.Process();
			proc.StartInfo.FileName = "WordPad.exe";
			proc.StartInfo.Verb = "Open";
			// "/p" makes WordPad print the file to the default printer and close.
			proc.StartInfo.Arguments = "/p \"" + fileName + "\"";

			proc.StartInfo.ErrorDialog = true;

			try
			{
				proc.Start();
				// Blocks this worker thread until WordPad has printed and closed, so the flag is
				// only raised afterwards.
				proc.WaitForExit();
                threadPrint_Success = true;
            }
			catch
			{
                // The flag is also set when starting WordPad fails, so the wait loop in PrintRTF
                // still ends.
                threadPrint_Success = true;
                return;
			}
		}

		//此函式使用打印窗口作为打印参数设置
		private void PrintRTF()
		{
			PrintDialog printDlg = new PrintDialog();

			System.Drawing.Printing.PrintDocument _document = new System.Drawing.Printing.PrintDocument();
			printDlg.AllowPrintToFile = false;
			printDlg.AllowCurrentPage = false;
			printDlg.AllowSelection = false;
			printDlg.AllowSomePages = false;
			// Margins are in hundredths of an inch: 5*25 = 125 gives 1.25 inches left and right,
			// and 4*25 = 100 gives one inch top and bottom.
			_document.PrinterSettings.DefaultPageSettings.Margins.Left = 5*25;
			_document.PrinterSettings.DefaultPageSettings.Margins.Top  = 4*25;
			_document.PrinterSettings.DefaultPageSettings.Margins.Right  = 5*25;
			_document.PrinterSettings.DefaultPageSettings.Margins.Bottom = 4*25;
			// PaperSize takes hundredths of an inch: A4 is 8.27 x 11.69 inches.
			_document.DefaultPageSettings.PaperSize= new PaperSize("A4",827,1169);
			
			printDlg.Document=_document;

			
			DialogResult result = printDlg.ShowDialog();
			if(result == DialogResult.OK)
			{
				// WordPad prints to the system default printer, so the chosen printer must become
				// the default before print() starts; the old default is set back once WordPad is done.
				string defaultPrinter = new PrinterSettings().PrinterName;
				Externs.SetDefaultPrinter(printDlg.PrinterSettings.PrinterName);
				System.Threading.Thread m_printThread = new System.Threading.Thread( new System.Threading.ThreadStart( print ) ) ;
				// A background thread does not keep the process alive once Application.Exit runs.
				m_printThread.IsBackground = true;
				m_printThread.Start( );
				do
				{
				}while(!threadPrint_Success);
				Externs.SetDefaultPrinter(defaultPrinter);
                Application.Exit();
			}
            else
            {
                Application.Exit();
            }

		}

		/// <summary>
		/// 清除任何正在使用中的資源。
		/// </summary>
		protected override void Dispose( bool disposing )
		{
			if( disposing && components != null )
			{
				components.Dispose();
			}
			base.Dispose( disposing );
		}

		#region Windows Form 設計工具產生的程式碼
		/// <summary>
		/// 此為設計工具支援所必須的方法 - 請勿使用程式碼編輯器修改
		/// 這個方法的內容。
		/// </summary>
		private void InitializeComponent()
		{
            this.SuspendLayout();
            // 
            // Form1
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 12F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.ClientSize = new System.Drawing.Size(284, 261);
            this.Name = "Form1";
            this.Text = "Form1";
            this.Load += new System.EventHandler(this.Form1_Load);
            this.ResumeLayout(false);

		}
		#endregion
	}

	#region 与非托管dll的接口
	internal class Externs
	{
		[DllImport("winspool.drv")]
		public static extern bool SetDefaultPrinter(string printerName);
	}
	#endregion
}
