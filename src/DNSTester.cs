/*
 * Compares two DNS servers by sending each the same hand-built UDP query for a list of host names,
 * then showing the address each returns and how long it took. Pressing Test sets the shared canrun
 * flag and queues GetWebAddresses on the thread pool. That method builds the name list from a
 * Google search on a random three-letter word, or from the saved serverlist file, adds one row per
 * name, and then has CheckDNS queue one dnscheck per name. Each dnscheck queries DNS 1, then DNS
 * 2, and hands results to the UI thread through Invoke. A shared globalcounter, decremented as
 * each check ends, restores the idle UI at zero, while Stop clears canrun so workers return early.
 */
using System;
using System.Drawing;
using System.ComponentModel;
using System.Windows.Forms;
using System.Net;
using System.Net.Sockets;
using System.IO;
using System.Text;
using System.Text.RegularExpressions;
using System.Threading;
using System.Security.Cryptography;

namespace dnstester
{
    /// <summary>
    /// Holds both the form's controls and all of the test logic; the fields from CleanNames onward
    /// are state shared between the UI thread and the thread-pool workers.
    /// </summary>
    public class DNSTester : System.Windows.Forms.Form
    {
        private System.Windows.Forms.TextBox DNSBox1;
        private System.Windows.Forms.TextBox DNSBox2;
        private System.Windows.Forms.Label label1;
        private System.Windows.Forms.Label label2;
        private System.Windows.Forms.Button Testbutton;
        /// <summary>
        /// Five columns: URL, then address and timing for DNS 1, then address and timing for DNS 2,
        /// so result sub-items 1 to 4 follow that order.
        /// </summary>
        private System.Windows.Forms.ListView ResultView;
        private System.Windows.Forms.ColumnHeader DNS1Timing;
        private System.Windows.Forms.ColumnHeader DNS2Timing;
        private System.Windows.Forms.ColumnHeader WebName;
        private System.Windows.Forms.ListBox StatusBox;
        private System.Windows.Forms.ListViewItem listURL = new ListViewItem();
        private System.Windows.Forms.ListViewItem.ListViewSubItem listDNS1IP = new ListViewItem.ListViewSubItem();
        private System.Windows.Forms.ListViewItem.ListViewSubItem listDNS1time = new ListViewItem.ListViewSubItem();
        private System.Windows.Forms.ListViewItem.ListViewSubItem listDNS2IP = new ListViewItem.ListViewSubItem();
        private System.Windows.Forms.ListViewItem.ListViewSubItem listDNS2time = new ListViewItem.ListViewSubItem();
        private System.Windows.Forms.Label label5;
        private System.Windows.Forms.ColumnHeader DNS1IP;
        private System.Windows.Forms.ColumnHeader DNS2IP;
        private System.Windows.Forms.TextBox HTTPProxyBox;
        private System.Windows.Forms.Label label6;
        /// <summary>
        /// When checked, names are read back from the serverlist file instead of coming from a new
        /// search.
        /// </summary>
        private System.Windows.Forms.CheckBox chckBox_static;
        private System.Windows.Forms.CheckBox chckBox_strs;
        private System.Windows.Forms.TextBox textBox_strs;
        private System.Windows.Forms.Button btn_stop;
        /// <summary>
        /// Names to test, filled by GetWebAddresses; test() allocates 500 slots for each run, and
        /// CleanNamesCount says how many leading slots are valid.
        /// </summary>
        private string[] CleanNames;
        private int CleanNamesCount;
        /// <summary>
        /// Server addresses copied from the two text boxes when a run starts; the text-changed
        /// handlers also keep them current while the user types.
        /// </summary>
        string DNS1, DNS2;
		/// <summary>
		/// Run flag, set by Testbutton_Click and cleared by btn_stop_Click; worker loops test it
		/// and return as soon as it is false, and StatusBoxPrint drops messages while it is false.
		/// </summary>
		bool canrun = false;
		/// <summary>
		/// Checks still outstanding: CheckDNS sets it to the name count, and each dnscheck
		/// decrements it with Interlocked so the check that reaches zero restores the idle UI.
		/// </summary>
		int globalcounter;
	    private StatusStrip statusStrip1;
	    private ToolStripStatusLabel label_idle;
	    /// <summary>
        /// Required designer variable.
        /// </summary>
        private System.ComponentModel.Container components = null;

        public DNSTester()
        {
            //
            // Required for Windows Form Designer support
            //
            InitializeComponent();
        }

        /// <summary>
        /// Clean up any resources being used.
        /// </summary>
        protected override void Dispose( bool disposing )
        {
            if( disposing )
            {
                if (components != null)
                {
                    components.Dispose();
                }
                
            }
            base.Dispose( disposing );

        }

        #region Windows Form Designer generated code
        /// <summary>
        /// Required method for Designer support - do not modify
        /// the contents of this method with the code editor.
        /// </summary>
        /// 
        private void InitializeComponent()
        {
            this.DNSBox1 = new System.Windows.Forms.TextBox();
            this.DNSBox2 = new System.Windows.Forms.TextBox();
            this.Testbutton = new System.Windows.Forms.Button();
            this.ResultView = new System.Windows.Forms.ListView();
            this.WebName = new System.Windows.Forms.ColumnHeader();
            this.DNS1IP = new System.Windows.Forms.ColumnHeader();
            this.DNS1Timing = new System.Windows.Forms.ColumnHeader();
            this.DNS2IP = new System.Windows.Forms.ColumnHeader();
            this.DNS2Timing = new System.Windows.Forms.ColumnHeader();
            this.StatusBox = new System.Windows.Forms.ListBox();
            this.HTTPProxyBox = new System.Windows.Forms.TextBox();
            this.label1 = new System.Windows.Forms.Label();
            this.label2 = new System.Windows.Forms.Label();
            this.label5 = new System.Windows.Forms.Label();
            this.label6 = new System.Windows.Forms.Label();
            this.chckBox_static = new System.Windows.Forms.CheckBox();
            this.chckBox_strs = new System.Windows.Forms.CheckBox();
            this.textBox_strs = new System.Windows.Forms.TextBox();
            this.btn_stop = new System.Windows.Forms.Button();
            this.statusStrip1 = new System.Windows.Forms.StatusStrip();
            this.label_idle = new System.Windows.Forms.ToolStripStatusLabel();
            this.statusStrip1.SuspendLayout();
            this.SuspendLayout();
            // 
            // DNSBox1
            // 
            this.DNSBox1.Location = new System.Drawing.Point(96, 40);
            this.DNSBox1.Name = "DNSBox1";
            this.DNSBox1.Size = new System.Drawing.Size(100, 20);
            this.DNSBox1.TabIndex = 12;
            this.DNSBox1.Text = "4.2.2.1";
            this.DNSBox1.TextChanged += new System.EventHandler(this.DNSBox1_TextChanged);
            // 
            // DNSBox2
            // 
            this.DNSBox2.Location = new System.Drawing.Point(292, 40);
            this.DNSBox2.Name = "DNSBox2";
            this.DNSBox2.Size = new System.Drawing.Size(100, 20);
            this.DNSBox2.TabIndex = 1;
            this.DNSBox2.Text = "152.158.16.48";
            this.DNSBox2.TextChanged += new System.EventHandler(this.DNSBox2_TextChanged);
            // 
            // Testbutton
            // 
            this.Testbutton.BackColor = System.Drawing.SystemColors.ButtonFace;
            this.Testbutton.FlatAppearance.BorderColor = System.Drawing.SystemColors.ButtonFace;
            this.Testbutton.FlatAppearance.MouseDownBackColor = System.Drawing.SystemColors.ButtonHighlight;
            this.Testbutton.FlatAppearance.MouseOverBackColor = System.Drawing.SystemColors.ButtonHighlight;
            this.Testbutton.FlatStyle = System.Windows.Forms.FlatStyle.System;
            this.Testbutton.Location = new System.Drawing.Point(632, 37);
            this.Testbutton.Name = "Testbutton";
            this.Testbutton.Size = new System.Drawing.Size(75, 23);
            this.Testbutton.TabIndex = 4;
            this.Testbutton.Text = "Test";
            this.Testbutton.UseVisualStyleBackColor = false;
            this.Testbutton.Click += new System.EventHandler(this.Testbutton_Click);
            // 
            // ResultView
            // 
            this.ResultView.Columns.AddRange(new System.Windows.Forms.ColumnHeader[] {
            this.WebName,
            this.DNS1IP,
            this.DNS1Timing,
            this.DNS2IP,
            this.DNS2Timing});
            this.ResultView.FullRowSelect = true;
            this.ResultView.GridLines = true;
            this.ResultView.Location = new System.Drawing.Point(56, 80);
            this.ResultView.MultiSelect = false;
            this.ResultView.Name = "ResultView";
            this.ResultView.Size = new System.Drawing.Size(700, 344);
            this.ResultView.TabIndex = 11;
            this.ResultView.UseCompatibleStateImageBehavior = false;
            this.ResultView.View = System.Windows.Forms.View.Details;
            // 
            // WebName
            // 
            this.WebName.Text = "                  URL";
            this.WebName.Width = 160;
            // 
            // DNS1IP
            // 
            this.DNS1IP.Text = "IP Address from DNS 1";
            this.DNS1IP.TextAlign = System.Windows.Forms.HorizontalAlignment.Center;
            this.DNS1IP.Width = 140;
            // 
            // DNS1Timing
            // 
            this.DNS1Timing.Text = "DNS 1 Timing";
            this.DNS1Timing.TextAlign = System.Windows.Forms.HorizontalAlignment.Center;
            this.DNS1Timing.Width = 120;
            // 
            // DNS2IP
            // 
            this.DNS2IP.Text = "IP Address from DNS 2";
            this.DNS2IP.TextAlign = System.Windows.Forms.HorizontalAlignment.Center;
            this.DNS2IP.Width = 140;
            // 
            // DNS2Timing
            // 
            this.DNS2Timing.Text = "DNS 2 Timing";
            this.DNS2Timing.TextAlign = System.Windows.Forms.HorizontalAlignment.Center;
            this.DNS2Timing.Width = 120;
            // 
            // StatusBox
            // 
            this.StatusBox.HorizontalScrollbar = true;
            this.StatusBox.Location = new System.Drawing.Point(80, 456);
            this.StatusBox.Name = "StatusBox";
            this.StatusBox.Size = new System.Drawing.Size(616, 95);
            this.StatusBox.TabIndex = 13;
            // 
            // HTTPProxyBox
            // 
            this.HTTPProxyBox.Location = new System.Drawing.Point(488, 40);
            this.HTTPProxyBox.Name = "HTTPProxyBox";
            this.HTTPProxyBox.Size = new System.Drawing.Size(100, 20);
            this.HTTPProxyBox.TabIndex = 15;
            this.HTTPProxyBox.TextChanged += new System.EventHandler(this.HTTPProxyBox_TextChanged);
            // 
            // label1
            // 
            this.label1.Location = new System.Drawing.Point(96, 16);
            this.label1.Name = "label1";
            this.label1.Size = new System.Drawing.Size(100, 23);
            this.label1.TabIndex = 2;
            this.label1.Text = "DNS 1";
            this.label1.TextAlign = System.Drawing.ContentAlignment.MiddleCenter;
            // 
            // label2
            // 
            this.label2.Location = new System.Drawing.Point(288, 16);
            this.label2.Name = "label2";
            this.label2.Size = new System.Drawing.Size(100, 23);
            this.label2.TabIndex = 3;
            this.label2.Text = "DNS 2";
            this.label2.TextAlign = System.Drawing.ContentAlignment.MiddleCenter;
            // 
            // label5
            // 
            this.label5.Location = new System.Drawing.Point(16, 488);
            this.label5.Name = "label5";
            this.label5.Size = new System.Drawing.Size(56, 24);
            this.label5.TabIndex = 14;
            this.label5.Text = "Status";
            // 
            // label6
            // 
            this.label6.Location = new System.Drawing.Point(488, 16);
            this.label6.Name = "label6";
            this.label6.Size = new System.Drawing.Size(100, 23);
            this.label6.TabIndex = 16;
            this.label6.Text = "HTTP Proxy";
            this.label6.TextAlign = System.Drawing.ContentAlignment.MiddleCenter;
            // 
            // chckBox_static
            // 
            this.chckBox_static.AutoSize = true;
            this.chckBox_static.Location = new System.Drawing.Point(56, 431);
            this.chckBox_static.Name = "chckBox_static";
            this.chckBox_static.Size = new System.Drawing.Size(88, 17);
            this.chckBox_static.TabIndex = 17;
            this.chckBox_static.Text = "Use static list";
            this.chckBox_static.UseVisualStyleBackColor = true;
            // 
            // chckBox_strs
            // 
            this.chckBox_strs.AutoSize = true;
            this.chckBox_strs.Location = new System.Drawing.Point(151, 431);
            this.chckBox_strs.Name = "chckBox_strs";
            this.chckBox_strs.Size = new System.Drawing.Size(79, 17);
            this.chckBox_strs.TabIndex = 18;
            this.chckBox_strs.Text = "Stress Test";
            this.chckBox_strs.UseVisualStyleBackColor = true;
            this.chckBox_strs.CheckedChanged += new System.EventHandler(this.chckBox_strs_CheckedChanged);
            // 
            // textBox_strs
            // 
            this.textBox_strs.Enabled = false;
            this.textBox_strs.Location = new System.Drawing.Point(237, 431);
            this.textBox_strs.Name = "textBox_strs";
            this.textBox_strs.Size = new System.Drawing.Size(100, 20);
            this.textBox_strs.TabIndex = 19;
            // 
            // btn_stop
            // 
            this.btn_stop.Enabled = false;
            this.btn_stop.FlatAppearance.BorderColor = System.Drawing.SystemColors.ButtonFace;
            this.btn_stop.FlatAppearance.MouseDownBackColor = System.Drawing.SystemColors.ButtonHighlight;
            this.btn_stop.FlatAppearance.MouseOverBackColor = System.Drawing.SystemColors.ButtonHighlight;
            this.btn_stop.FlatStyle = System.Windows.Forms.FlatStyle.System;
            this.btn_stop.Location = new System.Drawing.Point(632, 37);
            this.btn_stop.Name = "btn_stop";
            this.btn_stop.Size = new System.Drawing.Size(75, 23);
            this.btn_stop.TabIndex = 20;
            this.btn_stop.Text = "Stop";
            this.btn_stop.UseVisualStyleBackColor = true;
            this.btn_stop.Visible = false;
            this.btn_stop.Click += new System.EventHandler(this.btn_stop_Click);
            // 
            // statusStrip1
            // 
            this.statusStrip1.Items.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.label_idle});
            this.statusStrip1.Location = new System.Drawing.Point(0, 551);
            this.statusStrip1.Name = "statusStrip1";
            this.statusStrip1.Size = new System.Drawing.Size(792, 22);
            this.statusStrip1.TabIndex = 22;
            this.statusStrip1.Text = "statusStrip1";
            // 
            // label_idle
            // 
            this.label_idle.Name = "label_idle";
            this.label_idle.Size = new System.Drawing.Size(26, 17);
            this.label_idle.Text = "Idle";
            this.label_idle.Click += new System.EventHandler(this.toolStripStatusLabel1_Click);
            // 
            // DNSTester
            // 
            this.AutoScaleBaseSize = new System.Drawing.Size(5, 13);
            this.BackColor = System.Drawing.SystemColors.Window;
            this.BackgroundImageLayout = System.Windows.Forms.ImageLayout.None;
            this.ClientSize = new System.Drawing.Size(792, 573);
            this.Controls.Add(this.statusStrip1);
            this.Controls.Add(this.btn_stop);
            this.Controls.Add(this.textBox_strs);
            this.Controls.Add(this.chckBox_strs);
            this.Controls.Add(this.chckBox_static);
            this.Controls.Add(this.HTTPProxyBox);
            this.Controls.Add(this.DNSBox1);
            this.Controls.Add(this.DNSBox2);
            this.Controls.Add(this.StatusBox);
            this.Controls.Add(this.ResultView);
            this.Controls.Add(this.Testbutton);
            this.Controls.Add(this.label1);
            this.Controls.Add(this.label2);
            this.Controls.Add(this.label5);
            this.Controls.Add(this.label6);
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedSingle;
            this.MaximizeBox = false;
            this.Name = "DNSTester";
            this.ShowIcon = false;
            this.Text = "DNS Tester";
            this.Load += new System.EventHandler(this.DNSTester_Load);
            this.statusStrip1.ResumeLayout(false);
            this.statusStrip1.PerformLayout();
            this.ResumeLayout(false);
            this.PerformLayout();

        }
        #endregion

        /// <summary>
        /// The main entry point for the application.
        /// </summary>
        [STAThread]
        static void Main() 
        {
            Application.Run(new DNSTester());
        }
		
		//Start the test based on user input
        private void Testbutton_Click(object sender, System.EventArgs e)
        {
				// A stress run needs a repeat count, and an empty box stops here before any state
				// changes; a non-numeric count is only caught later inside each dnscheck, whose
				// outer catch prints the conversion error.
				if (textBox_strs.Text=="" && chckBox_strs.Checked)
				{
					MessageBox.Show("Please fill in how many times " +
						"you want the stress test to check the DNS",
						"Ooops!",
						MessageBoxButtons.OK, MessageBoxIcon.Stop);
					return;
				}
	    // canrun is set before any worker starts, since workers test it from their first step;
	    // Test and Stop share one screen position, so one is hidden as the other shows.
	    label_idle.Text = "Working... , Please wait until the status becomes idle again.";
				canrun = true;
				Testbutton.Enabled = false;
				Testbutton.Visible = false;
				btn_stop.Enabled = true;
				btn_stop.Visible = true;
				// Added directly on the UI thread, without the timestamp that StatusBoxPrint puts
				// in front, to mark where this run's messages begin.
				StatusBox.Items.Add("--------------------------------------------------------------------------------------------------------TEST-----------------------------------------------------------------------------------------");
        		// Scrolls so the newest line shows and caps the list at 5000 lines by dropping the
        		// oldest, the same rule StatusBoxPrint keeps.
        		StatusBox.TopIndex = StatusBox.Items.Count-1; 
				if ( StatusBox.Items.Count > 5000)
					StatusBox.Items.RemoveAt(0);
        		StatusBox.Update();
        		test();
		}

		
		/// <summary>
		/// Delegates used with Control.Invoke so pool threads can run StatusBoxPrint and
		/// UpdateResultView on the UI thread.
		/// </summary>
		delegate void _StatusBoxPrint( object obj);
		delegate void _UpdateResultView();
        //function to start the tests      		
        private void test()
        {
			
		    try 
		    { 
				// A fresh 500-slot array for every run; both the search path and the static-list
				// reader write into it from index zero.
				CleanNames = new string[500];
				CleanNamesCount = 0;	
          
				DNS1 = DNSBox1.Text;
				DNS2 = DNSBox2.Text;

				// An empty server box throws here; the catch shows the message and calls the Stop
				// handler so the buttons and label return to idle.
				if (DNS1=="") throw new System.Exception("DNS 1 can not be empty");
				if (DNS2=="") throw new System.Exception("DNS 2 can not be empty");
                
				// Old rows must go before new ones are added, because _changeListViewItems matches
				// rows by name among the first URLNamescount items.
				ResultView.Items.Clear();
				ResultView.Update();
        		// Lets the cleared list repaint before the work moves to the thread pool; this
        		// method then returns at once, and results arrive later through Invoke.
        		Application.DoEvents();
				
				//Get test URLs
				ThreadPool.QueueUserWorkItem(new WaitCallback(GetWebAddresses));				
				Application.DoEvents();
		    }

		    catch(Exception ex)
		    {
			    MessageBox.Show(ex.Message, ex.Source + " error",MessageBoxButtons.OK,MessageBoxIcon.Stop);
				btn_stop_Click(btn_stop, EventArgs.Empty);
		    }
        }
	
		//This function gets the hostnames to test
		private void GetWebAddresses(object obj)
		{
			// Runs on a thread-pool thread, so every status message goes through StatusBox.Invoke
			// with this delegate instead of touching the list directly.
			_StatusBoxPrint StatusPrint = new _StatusBoxPrint( StatusBoxPrint );
			
			
		// Two sources of names: a fresh Google search, or the serverlist file that the last
		// successful search wrote.
		if (!chckBox_static.Checked)
		{
			int i;
            int k;			
			
			// Draws 256 random bytes and keeps, in order from index 1, those from 65 to 90, the
			// ASCII codes of A to Z, until three letters are found. With 26 of 256 byte values
			// accepted, 255 bytes give about 26 letters on average, so three are nearly always
			// reached; if fewer turn up, the seed is simply shorter.
			byte[] x = new byte[256];
			string seed="";
			
			RNGCryptoServiceProvider csp = new RNGCryptoServiceProvider();
			csp.GetBytes(x);
	
			for (i=1;i<256;i++)
			{
				//It will chose only uppercase letters 
				// notice capital Z bellow
				if (x[i]> 64 && x[i] < 91)
					seed+=Convert.ToChar(x[i]);

				//the more letters you choose, the more likely 
				//you will receive 100 search results from google
				//for example if you choose a 3 letter word
				//there is a high chance you will get
				//100 returns from google.
				if (seed.Length==3) break;
			}
			
			// Only reports the proxy text; the proxy itself was placed on
			// WebRequest.DefaultWebProxy by HTTPProxyBox_TextChanged, which the request below
			// uses.
			StatusBox.Invoke(StatusPrint, new Object[]{"Web Proxy set to: "+HTTPProxyBox.Text});

			StatusBox.Invoke(StatusPrint, new Object[]{"Getting Google request"});
			Application.DoEvents();
			try
			{
				//send the request for the word	  
				WebRequest wr = WebRequest.Create
					("http://www.google.com/search?num=100&q="+seed+"");
			
				// Blocking call; a network or HTTP failure jumps to the catch below.
				WebResponse response = wr.GetResponse();
				Application.DoEvents();
				Stream stream = response.GetResponseStream();
			
				StatusBox.Invoke(StatusPrint, new Object[]{"Google response received"});
				
				Application.DoEvents();

				// The whole page is read as one ASCII string for the regex; bytes above 127 decode
				// as '?', which the pattern cannot match.
				StreamReader sr = new StreamReader(stream, Encoding.ASCII );
				String NewSourceCode = sr.ReadToEnd();
				//close the connection
				stream.Close();
				response.Close();
				Application.DoEvents();

				string[] URLs= new string[1000];
				Regex ObjRegex = new Regex( "[.]([A-Za-z]*)[.]com" );
				MatchCollection m = ObjRegex.Matches(NewSourceCode);
				Application.DoEvents();
				//strip the leading dot of every match
				for (i=0;i<m.Count;i++)
				{
					URLs[i]=m[i].Value.Remove(0,1);
					Application.DoEvents();
				}
					

				//remove duplicates
				for (i=0;i<m.Count-1;i++)
				{
					// Each name blanks every later copy of itself, and google.com entries are
					// blanked; blank slots are skipped when copying. For 'a.com', 'b.com', 'a.com'
					// the third becomes '' and two names survive.
					if (URLs[i]=="google.com")
					{
						URLs[i]="";
					}
					for (k=i+1;k<m.Count;k++)
					{
				    
						if (URLs[i]==URLs[k])
						{
							URLs[k]="";
						}
						Application.DoEvents();
					}

				}

				//keep the remaining names and save them
				StreamWriter sw1 = new StreamWriter("serverlist");
				// Compacts the surviving names into CleanNames from index zero and writes each to
				// serverlist, one per line, which is what the static-list option reads back on a
				// later run.
				k=0;
				for (i=0;i<m.Count;i++)
				{
					if (URLs[i]!="")
					{
						CleanNames[k]=URLs[i];
						sw1.WriteLine(CleanNames[k]);
						k++;
					}
					Application.DoEvents();
				}
				// The count is set only after every name is in place, since UpdateResultView and
				// CheckDNS read exactly this many slots.
				CleanNamesCount=k;
					
				StatusBox.Invoke(StatusPrint, new Object[]{CleanNamesCount+" Random URL's found"});	
				sw1.Close();
			}
			catch(Exception ex)
			{
				// If the failure comes before the count is set, CleanNamesCount stays at the zero
				// that test() gave it, so no rows are added and CheckDNS ends the run at once.
				StatusBox.Invoke(StatusPrint, new Object[]{"Host Google.com not found - are you connected ?"});
				StatusBox.Invoke(StatusPrint, new Object[]{ex.Message});
			}
			}
			else
			{
				// Reads serverlist from the working directory and skips blank lines; a file with
				// more than 500 names overruns CleanNames, and a missing file throws, and in both
				// cases the count stays zero and an error box is shown.
				StreamReader sr = null;
				try
				{
					StatusBox.Invoke(StatusPrint, new Object[]{"Using preloaded static list"});

					sr = new StreamReader("serverlist");
					int k=0;				
					while(!sr.EndOfStream)
					{
						string line = sr.ReadLine( );
						if (line!="")
						{
							CleanNames[k]=line;
							k++;
						}
					}
					CleanNamesCount=k;
					sr.Close();
				}
				catch(Exception exec)
				{
					if (sr != null) sr.Close();
					MessageBox.Show(exec.Message, exec.Source + " error", MessageBoxButtons.OK,MessageBoxIcon.Stop);
				}


			}
			try
			{
				// Invoke blocks until UpdateResultView has run on the UI thread, so every row
				// exists before the checks queued next can send a result for it.
				ResultView.Invoke(new _UpdateResultView(UpdateResultView));
				CheckDNS(CleanNames,CleanNamesCount, DNS1, DNS2);
			}
			catch(Exception exec)
			{
				MessageBox.Show(exec.Message, exec.Source + " error",MessageBoxButtons.OK,MessageBoxIcon.Stop);
			}
		}
		
		/// <summary>
		/// Adds one row per name with four single-space sub-items, so indices 1 to 4 exist for the
		/// two address columns and two timing columns that _changeListViewItems writes later.
		/// </summary>
		private void UpdateResultView()
		{

			for (int i=0;i<CleanNamesCount;i++)
			{
				ListViewItem one = new ListViewItem(CleanNames[i]);
				one.SubItems.Add(" ");
				one.SubItems.Add(" ");
				one.SubItems.Add(" ");
				one.SubItems.Add(" ");
				ResultView.Items.Add(one);
			}
			if (ResultView.Items.Count > 1)
        		ResultView.EnsureVisible(1);
        	ResultView.Update();
		}
	
		/// <summary>
		/// Runs on the GetWebAddresses worker and sets globalcounter to the number of checks before
		/// queuing any, so no early check can bring it to zero too soon.
		/// </summary>
		private void CheckDNS(string[] URLNames, int URLNamescount, 
            string DNSAddress1, string DNSAddress2)
		{
	    	int i = 0;
			globalcounter=URLNamescount;
			// With no names, no dnscheck would ever decrement the counter, so the Stop handler is
			// run on the UI thread to reset the buttons and label.
			if (URLNamescount==0)
				btn_stop.Invoke(new EventHandler(btn_stop_Click), new object[]{btn_stop, EventArgs.Empty});
		for (i=0;i<URLNamescount;i++)
		{
			//must stop ?
			if (!canrun) return;
			// Each queued item gets its own DNSCheckArgs carrying the shared name array, its
			// count, both server addresses and this name's index.
			DNSCheckArgs check = new DNSCheckArgs(URLNames,URLNamescount,DNSAddress1,DNSAddress2,i);
			
		    //queue the check on the thread pool
              ThreadPool.QueueUserWorkItem(new WaitCallback(dnscheck), check);

		}
		}

	    /// <summary>
	    /// Checks one name against both servers, once in normal mode or times attempts in stress
	    /// mode. Each pass sends a query with ID 'Q1' to DNS 1, reads one datagram or hits the
	    /// five-second timeout, then sends the same query with ID 'Q2' to DNS 2. The t value tracks
	    /// which server is current: 0 for DNS 1, 1 for DNS 2.
	    /// </summary>
	    void dnscheck( object obj )
		{
			int t = 0;
			_StatusBoxPrint StatusPrint = new _StatusBoxPrint( StatusBoxPrint );
			try
			{
				if (chckBox_strs.Checked)
				{
					//tries n times
					int times = Convert.ToInt32(textBox_strs.Text.Trim());
					// Ends early once Stop clears canrun; t is reset for every attempt, so each
					// attempt starts again with DNS 1.
					for (int attempt=0;attempt<times && canrun;attempt++)
					{

					DNSCheckArgs check = (DNSCheckArgs)obj;
					int i = check.index;
					
						int transactionDNS;
						int responsecode;
						int position;
						int namelength;
						string deltaresult="";
						string Result= "";
						string RequestURL="";
						string RequestDomain="";
						byte[] b = new Byte[512];
						Socket server = null;
						byte[] SendBuf;
						long startTicks;
						
						
					t=0;
					while (true)
					{
						try
						{
							b = new Byte[512];
							if (t==1)
							{
								// Splits the name at its first dot: 'example.com' gives the label
								// 'example' and the domain 'com'.
								RequestURL = check.URLNames[i].Substring(0,check.URLNames[i].IndexOf("."));
								RequestDomain= check.URLNames[i].Substring(check.URLNames[i].IndexOf(".")+1,
									check.URLNames[i].Length - check.URLNames[i].IndexOf(".")-1);

								//Domain Name System port
								IPEndPoint dns2EndPoint = new IPEndPoint(IPAddress.Parse(check.DNSAddress2), 53);

								// The query built below is a 12-byte DNS header (ID, flags 0x01
								// 0x00 asking for recursion, one question, no other records), then
								// length-prefixed labels, a zero terminator, type 1 and class 1.
								// For 'example.com' the question is 7 'example' 3 'com' 0 0 1 0 1.
								SendBuf = new byte[256];
								startTicks = DateTime.Now.Ticks;
								
								server = new
									Socket(AddressFamily.InterNetwork,
									SocketType.Dgram, ProtocolType.Udp);
								
										
								// Receive on this socket waits at most 5000 ms; a timeout throws,
								// and the catch below treats it as a lost answer.
								server.SetSocketOption(SocketOptionLevel.Socket,
									SocketOptionName.ReceiveTimeout,5000);
								
								//General send
								string Request = "Q2"+ '\x01' +'\x00'+'\x00'
									+ '\x01'+'\x00'+'\x00'
									+ '\x00'+'\x00'
									+ '\x00'+'\x00'+(char)RequestURL.Length
									+RequestURL+(char)RequestDomain.Length
									+RequestDomain +
									"\x00\x00\x01"+ '\x00'+ '\x01';
								//Add 'Q?' before the request so we know
								//what socket to print the result to.
								SendBuf = Encoding.
									ASCII.GetBytes(Request);
							
								//Send the query.
								server.SendTo(SendBuf, SendBuf.Length, 
									SocketFlags.None, dns2EndPoint);
													
							}
							else
							{
								// In both branches the clock starts before the socket is created,
								// so socket setup is part of the measured time.
								startTicks = DateTime.Now.Ticks;
								
								server = new
									Socket(AddressFamily.InterNetwork,
									SocketType.Dgram, ProtocolType.Udp);
								
								SendBuf = new byte[256];
					
								RequestURL = check.URLNames[i].Substring(0,check.URLNames[i].IndexOf("."));
								RequestDomain= check.URLNames[i].Substring(check.URLNames[i].IndexOf(".")+1,
									check.URLNames[i].Length - check.URLNames[i].IndexOf(".")-1);
									
								
									
								//Domain Name System port
								IPEndPoint dns1EndPoint = new IPEndPoint
									(IPAddress.Parse(check.DNSAddress1), 53);
								
								server.SetSocketOption(SocketOptionLevel.Socket,
									SocketOptionName.ReceiveTimeout,5000);
								//General send
								string Request = "Q1"+ '\x01' +'\x00'+'\x00'
									+ '\x01'+'\x00'+'\x00'
									+ '\x00'+'\x00'
									+ '\x00'+'\x00'+(char)RequestURL.Length
									+RequestURL+(char)RequestDomain.Length
								+RequestDomain + 
								"\x00\x00\x01"+ '\x00'+ '\x01';
								//Add 'Q?' before the request so we know
								//what socket to print the result to.
								SendBuf = Encoding.ASCII.GetBytes(Request);
							
								//Send the query.
								server.SendTo(SendBuf, SendBuf.Length,
									SocketFlags.None, dns1EndPoint);
													
							}
							while (true)
							{	
								//server.Receive revieves the server's ansewr.
								server.Receive(b);
								// A reply is accepted by its ID: first byte equal to the query's
								// 'Q' with second byte '1', or second byte '2'.
								if 
									(
									(b[0]== SendBuf[0] 
									&& b[1]== '1')
									||
									(b[1]== '2' ) )
								{
									// Check for a standard answer without error
									if (b[2] == 129 && b[3] == 128)
									{
										// Only replies whose flag bytes are 129 and 128 get here,
										// which in DNS means a response with recursion desired and
										// available and a zero error code; a reply with an error
										// leaves that server's cells blank. Ticks are 100 ns, so
										// 234567 ticks become 0.0234567 seconds.
										deltaresult = ((DateTime.Now.Ticks - startTicks) / (double)TimeSpan.TicksPerSecond).ToString("0.#######");
										//check if the response was from the first 
										//or the second dns 
										transactionDNS = b[1];

										// ASCII decoding maps one byte to one char, so offsets
										// into b and into Response agree when labels are cut out.
										string Response = Encoding.ASCII.GetString(b);

										
										//the dns header 12 bytes long
										position = 12;
										//host name length
										responsecode = b[position];
										position++;
										//host name 
										RequestURL = Response.
											Substring(position, responsecode);
										
										position += responsecode;
										//domain name length
										namelength = b[position];
										// For 'example.com', position goes from 12 to 13, the
										// 7-byte label is read, position reaches 20, where the
										// domain length 3 sits, and after the domain it is 24.
										position++;
										//domain name 
										RequestDomain = Response.
											Substring(position, namelength);
										position += namelength;

										//record type
										position += 8;
										// The eight bytes skipped are the question's zero
										// terminator, type and class, then the answer's two-byte
										// name and the high byte of its type; this relies on the
										// answer name being a two-byte compressed pointer. In the
										// example position moves from 24 to 32, the low type byte.
										responsecode = b[position];
										//skip the rest of the type, the class,
										//the ttl and the data length
										position = position + 1 + 2 + 4 + 2;
										
										// In the example position is now 41, the first data byte.
										// Type 1 reads four bytes as a dotted IPv4 address, types
										// 5 and 6 report only their names, and any other type
										// leaves Result empty.
										Result = "";
										switch (responsecode)
										{
											case 1 :
												Result = Convert.ToString(b[position]) + "." + 
													Convert.ToString(b[position + 1]) + "." +
													Convert.ToString(b[position + 2]) + "." + 
													Convert.ToString(b[position + 3]);
											break;

											case 5 : 
												Result= "CNAME";
											break;

											case 6 :
												Result = "SOA";
											break;
										}
								
										// Stop may have been pressed while Receive was waiting;
										// returning here skips both the list update and the
										// counter decrement.
										if (!canrun) return;


										// In stress mode only some attempts reach the list:
										// attempt 1, then every twentieth, or every attempt when
										// times is under 20. With times = 100 the row updates at
										// attempts 1, 20, 40, 60 and 80.
										if (((attempt % 20)==0 && attempt != 0 && canrun && chckBox_strs.Checked)	|| (times < 20 || attempt == 1 ))
										{
										changeListViewItems listChanger;
										
										// The echoed labels locate the row, and the ID byte '1' or
										// '2' (49 or 50) picks which pair of columns is written.
										DNSResultArgs arguments = new DNSResultArgs();
										arguments.IPResponse = Result;
										arguments.DeltaTime = deltaresult;
										arguments.TransactionDNS = transactionDNS ;
										arguments.index = i;
										arguments.URLNameStart = RequestURL;
										arguments.DomainName = RequestDomain;
										arguments.URLNamescount= check.URLNamescount;
										
											//some arguments needed for the result getting in the right place

											//stop queue from letting to much request to this delegate
											
											if (ResultView.InvokeRequired)
											{
												// create the delegate to invoke
												listChanger = new changeListViewItems (_changeListViewItems);
												// call the delegate with the correct arguments
												ResultView.Invoke (listChanger, 
													new object[] {arguments});
											}		
											else
											{
												//printout the result
													_changeListViewItems(arguments);
												
											}
										}}
								// Non-matching replies also come here, so each server gets exactly
								// one read before the loop moves on.
								if (!canrun) return;

								}
								// After DNS 1's read the socket is closed and a new one sends the
								// same query to DNS 2; t becomes 1 and the loop reads once more.
								// After DNS 2's read t is already 1, so the loop ends.
								server.Close();
								//only if not a timeout dns query
								if (t==0 && canrun)
								{
									RequestURL = check.URLNames[i].Substring(0,check.URLNames[i].IndexOf("."));
									RequestDomain= check.URLNames[i].Substring(check.URLNames[i].IndexOf(".")+1,
										check.URLNames[i].Length - check.URLNames[i].IndexOf(".")-1);


									//Domain Name System port
									IPEndPoint dns2EndPoint = new IPEndPoint(IPAddress.Parse(check.DNSAddress2), 53);
		

									SendBuf = new byte[256];
					
									startTicks = DateTime.Now.Ticks;
		
									server = new
										Socket(AddressFamily.InterNetwork,
										SocketType.Dgram, ProtocolType.Udp);
									server.SetSocketOption(SocketOptionLevel.Socket,
										SocketOptionName.ReceiveTimeout,5000);
									//General send
									string Request = "Q2"+ '\x01' +'\x00'+'\x00'
										+ '\x01'+'\x00'+'\x00'
										+ '\x00'+'\x00'
										+ '\x00'+'\x00'+(char)RequestURL.Length
										+RequestURL+(char)RequestDomain.Length
									+RequestDomain + 
										"\x00\x00\x01"+ '\x00'+ '\x01';
									//Add 'Q?' before the request so we know
									//what socket to print the result to.
									SendBuf = Encoding.ASCII.GetBytes(Request);
							
									//Send the query.
									server.SendTo(SendBuf, SendBuf.Length, 
										SocketFlags.None, dns2EndPoint);
									t++;
								}
								else if (!canrun) return;
								else break;
								}
						
						if (!canrun) return;

						break;

						}
						catch(Exception ex)
						{
							// A failure, most often a receive timeout, is printed; on DNS 1 it
							// moves t to 1 and the outer loop retries with the DNS 2 branch, so a
							// dead first server still lets the second be measured. A failure on
							// DNS 2 ends this attempt.
							StatusBox.Invoke(StatusPrint, new Object[]{ex.Message});
							if (server != null) server.Close();
							if (t== 0 && canrun)
							{
								t++;
							}
							else
							{
								if (!canrun) return;
								else break;
							}
						}
					}
				}
				} //stress test
			
			
			else
			{
			// Normal mode follows the same steps as one stress attempt, with t starting at its
			// declared 0, and sends every accepted answer straight to the list.
			DNSCheckArgs check = (DNSCheckArgs)obj;
			int i = check.index;
            int transactionDNS;
			int responsecode;
            int position;
			int namelength;
			string deltaresult="";
			string Result= "";
			string RequestURL = "";
			string RequestDomain = "";
			byte[] b = new Byte[512];
			Socket server = null;
			byte[] SendBuf;
			long startTicks;
					
					
					
					while (true)
					{
						// Checked before each pass, so a Stop between the DNS 1 and DNS 2 queries
						// ends the work.
						if (!canrun) return;
						try
						{
							b = new Byte[512];
							if (t==1)
							{
								RequestURL = check.URLNames[i].Substring(0,check.URLNames[i].IndexOf("."));
								RequestDomain= check.URLNames[i].Substring(check.URLNames[i].IndexOf(".")+1,
									check.URLNames[i].Length - check.URLNames[i].IndexOf(".")-1);

								IPEndPoint dns2EndPoint = new IPEndPoint(IPAddress.Parse(check.DNSAddress2), 53);

								SendBuf = new byte[256];
								startTicks = DateTime.Now.Ticks;
								
								server = new
									Socket(AddressFamily.InterNetwork,
									SocketType.Dgram, ProtocolType.Udp);
								
										
								server.SetSocketOption(SocketOptionLevel.Socket,
									SocketOptionName.ReceiveTimeout,5000);
								
								//General send
								string Request = "Q2"+ '\x01' +'\x00'+'\x00'
									+ '\x01'+'\x00'+'\x00'
									+ '\x00'+'\x00'
									+ '\x00'+'\x00'+(char)RequestURL.Length
									+RequestURL+(char)RequestDomain.Length
									+RequestDomain +
									"\x00\x00\x01"+ '\x00'+ '\x01';
                
                
									SendBuf = Encoding.
									ASCII.GetBytes(Request);
							
								//Send the query.
								server.SendTo(SendBuf, SendBuf.Length, 
									SocketFlags.None, dns2EndPoint);
							
													
							}
							else
							{
								startTicks = DateTime.Now.Ticks;
								
								server = new
									Socket(AddressFamily.InterNetwork,
									SocketType.Dgram, ProtocolType.Udp);
								
								server.SetSocketOption(SocketOptionLevel.Socket,
									SocketOptionName.ReceiveTimeout,5000);
								SendBuf = new byte[256];
					
								RequestURL = check.URLNames[i].Substring(0,check.URLNames[i].IndexOf("."));
								RequestDomain= check.URLNames[i].Substring(check.URLNames[i].IndexOf(".")+1,
									check.URLNames[i].Length - check.URLNames[i].IndexOf(".")-1);
								IPEndPoint dns1EndPoint = new IPEndPoint
									(IPAddress.Parse(check.DNSAddress1), 53);

								//General send
								string Request = "Q1"+ '\x01' +'\x00'+'\x00'
									+ '\x01'+'\x00'+'\x00'
									+ '\x00'+'\x00'
									+ '\x00'+'\x00'+(char)RequestURL.Length
									+RequestURL+(char)RequestDomain.Length
									+RequestDomain + 
									"\x00\x00\x01"+ '\x00'+ '\x01';
							
								SendBuf = Encoding.ASCII.GetBytes(Request);
							
								//Send the query.
								server.SendTo(SendBuf, SendBuf.Length,
									SocketFlags.None, dns1EndPoint);
							}

							while (true)
							{						
								server.Receive(b);
								if 
									(
									(b[0]== SendBuf[0] 
									&& b[1]== '1')
									||
									(b[1]== '2' ) )
								{
									if (b[2] == 129 && b[3] == 128)
									{
										deltaresult = ((DateTime.Now.Ticks - startTicks) / (double)TimeSpan.TicksPerSecond).ToString("0.#######");
									
										transactionDNS = b[1];

										string Response = Encoding.ASCII.GetString(b);

										
										
										position = 12;
										
										responsecode = b[position];
										position++;
										RequestURL = Response.
											Substring(position, responsecode);
									
										
										position += responsecode;
										namelength = b[position];
										position++;
										RequestDomain = Response.
											Substring(position, namelength);
										position += namelength;

										
										position += 8;
										responsecode = b[position];
										
										position = position + 1 + 2 + 4 + 2;
										
										Result = "";
										switch (responsecode)
										{
											case 1 :
											Result = Convert.ToString(b[position]) + "." + 
													Convert.ToString(b[position + 1]) + "." +
													Convert.ToString(b[position + 2]) + "." + 
													Convert.ToString(b[position + 3]);
												break;

											case 5 : 
												Result= "CNAME";
												break;

											case 6 :
												Result = "SOA";
												break;
										}
								
										if (!canrun) return;
										
										changeListViewItems listChanger;
										
										DNSResultArgs arguments = new DNSResultArgs();
										arguments.IPResponse = Result;
										arguments.DeltaTime = deltaresult;
										arguments.TransactionDNS = transactionDNS ;
										arguments.index = i;
										arguments.URLNameStart = RequestURL;
										arguments.DomainName = RequestDomain;
										arguments.URLNamescount= check.URLNamescount;
										
											//instantiate delegate

											if (ResultView.InvokeRequired)
											{
												//create delegate
												listChanger = new changeListViewItems (_changeListViewItems);
												// call the delegate with the correct arguments
												ResultView.Invoke (listChanger, new object[] {arguments});
															Application.DoEvents();			}		
											else
											{
												//printout result
													_changeListViewItems(arguments);
												
											}
										}
								}
								// Same hand-off from DNS 1 to DNS 2 as in stress mode.
								server.Close();
								//only if not a timeout dns query
								if (t==0 && canrun)
								{
									RequestURL = check.URLNames[i].Substring(0,check.URLNames[i].IndexOf("."));
									RequestDomain= check.URLNames[i].Substring(check.URLNames[i].IndexOf(".")+1,
										check.URLNames[i].Length - check.URLNames[i].IndexOf(".")-1);


									IPEndPoint dns2EndPoint = new IPEndPoint(IPAddress.Parse(check.DNSAddress2), 53);

									SendBuf = new byte[256];
					
									startTicks = DateTime.Now.Ticks;
		
									server = new
										Socket(AddressFamily.InterNetwork,
										SocketType.Dgram, ProtocolType.Udp);
												server.SetSocketOption(SocketOptionLevel.Socket,
										SocketOptionName.ReceiveTimeout,5000);
									//General send
									string Request = "Q2"+ '\x01' +'\x00'+'\x00'
										+ '\x01'+'\x00'+'\x00'
										+ '\x00'+'\x00'
										+ '\x00'+'\x00'+(char)RequestURL.Length
										+RequestURL+(char)RequestDomain.Length
									+RequestDomain + 
										"\x00\x00\x01"+ '\x00'+ '\x01';
							
									SendBuf = Encoding.ASCII.GetBytes(Request);
							
									//Send the query.
									server.SendTo(SendBuf, SendBuf.Length,
										SocketFlags.None, dns2EndPoint);
									t++;
								}
								else break;
							}
							break;
						}
						catch(Exception ex)
						{
							// Same retry rule: a DNS 1 failure moves on to DNS 2, and a DNS 2
							// failure ends the check.
							StatusBox.Invoke(StatusPrint, new Object[]{ex.Message});
							if (server != null) server.Close();
							if (t==0 && canrun)
							{
								t++;
							}
							else
							{
								if (!canrun) return;
								else break;
							}
						}
					}
			}
						}
			catch(Exception ex)
			{
				// Catches what the per-server handling does not, such as an unparsable stress
				// count; after printing, the check still counts as done unless Stop was pressed.
				StatusBox.Invoke(StatusPrint, new Object[]{ex.Message});
				if (!canrun) return;
			}

		//end if all tests done
		Interlocked.Decrement(ref globalcounter);
			// The check that finds the count at zero restores the Test button, the Stop button and
			// the status label through Invoke, as it runs on a pool thread.
			if (globalcounter == 0)
			{
				Testbutton.Invoke (new changeButtonsstate (_changeButtonsstate));
				btn_stop.Invoke (new changeButtonsstatestop (_changeButtonsstatestop));
				statusStrip1.Invoke (new changelabel_idle (_changelabel_idle), new object[]{"Idle"});
			}
		}

		/// <summary>
		/// Run through statusStrip1.Invoke so the status text is set on the UI thread.
		/// </summary>
		private void _changelabel_idle(object obj)
		{
			label_idle.Text = (string) obj;
		}

		/// <summary>
		/// Signatures for the Invoke calls that dnscheck uses to reach the UI thread.
		/// </summary>
		private delegate void changelabel_idle(object obj);
		private delegate void changeButtonsstate();
		private delegate void changeButtonsstatestop();
		private delegate void changeListViewItems(object obj);
		private void _changeButtonsstate()
		{
			Testbutton.Enabled = true;
	    	Testbutton.Visible = true;
		}
		private void _changeButtonsstatestop()
		{
			btn_stop.Enabled = false;
			btn_stop.Visible = false;
		}
		

		//put the result in it's original spot in the list
		private void _changeListViewItems(object obj)
		{
			// Runs on the UI thread. Rows are matched by comparing each row's text with the name
			// rebuilt from the labels echoed in the reply, so 'example' and 'com' match the row
			// 'example.com'; every row with that text is updated.
			Application.DoEvents();
				if (!canrun) return;
			
			DNSResultArgs args = (DNSResultArgs)obj;
			string delta = args.DeltaTime;
				for (int i=0;i<args.URLNamescount;i++)
				{	
				
				if (ResultView.Items[i].Text
					==
					args.URLNameStart + "." + args.DomainName)
				{
					Application.DoEvents();

					// 49 and 50 are the character codes of '1' and '2', the second byte of the
					// 'Q1' and 'Q2' IDs: 49 fills DNS 1's address and timing, 50 fills DNS 2's.
					// Timings are cut to five characters, so '0.0234567' shows as '0.023'.
					switch (args.TransactionDNS)
					{
						case 49 : 	

						ResultView.Items[i].SubItems[1].Text=
						args.IPResponse;

					
						if (delta.Length >5)
							ResultView.Items[i].SubItems[2].Text =
							delta.Substring(0,5);
						    else 
							ResultView.Items[i].SubItems[2].Text=delta;
						
						// The row is drawn red, forced to repaint, then set back to black, so a
						// freshly written row flashes briefly.
						ResultView.Items[i].ForeColor = Color.Red;					
						Application.DoEvents();
						ResultView.Update();
						Application.DoEvents();
						ResultView.Items[i].ForeColor = Color.Black;
						break; 
						case 50 :
						ResultView.Items[i].SubItems[3].Text=
						   args.IPResponse;

					
						if (delta.Length >5)
							ResultView.Items[i].SubItems[4].Text=
								delta.Substring(0,5);
						    else 
							ResultView.Items[i].SubItems[4].Text=delta;
							
						ResultView.Items[i].ForeColor = Color.Red;						
						Application.DoEvents();
						ResultView.Update();
						Application.DoEvents();
						ResultView.Items[i].ForeColor = Color.Black;
							break;
					}
				}
				}
		}



		private void StatusBox_TextChanged(object sender, System.EventArgs e)
		{
			StatusBox.TopIndex = StatusBox.Items.Count;
			StatusBox.Update();
		}

		/// <summary>
		/// Run on the UI thread; each message is stamped with the local time and dropped once Stop
		/// has cleared canrun. The list keeps at most 5000 lines, removing the oldest when a new
		/// one pushes it over.
		/// </summary>
		private void StatusBoxPrint( object obj )
		{
			if (canrun)
			{
				StatusBox.Items.Add(DateTime.Now + "  " + (string)obj);

				StatusBox.TopIndex = StatusBox.Items.Count-1; 
				if ( StatusBox.Items.Count > 5000)
				StatusBox.Items.RemoveAt(0);
				StatusBox.Update();
			}
		}


		private void DNSAvg1Box_TextChanged(object sender, System.EventArgs e)
		{
		}

		private void DNSAvg2Box_TextChanged(object sender, System.EventArgs e)
		{
		}

		/// <summary>
		/// Keeps DNS1 in step with the box; test() also reads the box again when a run starts.
		/// </summary>
		private void DNSBox1_TextChanged(object sender, System.EventArgs e)
		{
			DNS1 = DNSBox1.Text;
		}

		private void DNSBox2_TextChanged(object sender, System.EventArgs e)
		{
			DNS2 = DNSBox2.Text;
		}

		private void ResultBox_SelectedIndexChanged(object sender, System.EventArgs e)
		{
		}

		/// <summary>
		/// Sets the process-wide default proxy used by the Google request, or falls back to the
		/// system proxy when the box is empty. Each keystroke tries to parse the text, so a partial
		/// address throws UriFormatException and the previous proxy stays.
		/// </summary>
		private void HTTPProxyBox_TextChanged(object sender, System.EventArgs e)
		{
			try
			{
				if (HTTPProxyBox.Text != "")
					WebRequest.DefaultWebProxy = new WebProxy(HTTPProxyBox.Text);
				else
					WebRequest.DefaultWebProxy = WebRequest.GetSystemWebProxy();
			}
			catch(UriFormatException)
			{
				//not a whole address yet: keep the last proxy
			}
		}

		private void DNSTester_Load(object sender, System.EventArgs e)
		{

		}

		/// <summary>
		/// The repeat-count box is editable only while stress mode is on.
		/// </summary>
		private void chckBox_strs_CheckedChanged(object sender, System.EventArgs e)
		{
			if (chckBox_strs.Checked)
			{
				textBox_strs.Enabled = true;
			}
			else
			{
				textBox_strs.Enabled = false;
			}
		}

		/// <summary>
		/// Only clears canrun and resets the UI; queued and running checks see the flag at their
		/// next test and return, and a socket already in Receive still waits out its timeout.
		/// test() calls it directly on bad input, and CheckDNS calls it through Invoke when there
		/// are no names.
		/// </summary>
		private void btn_stop_Click(object sender, System.EventArgs e)
		{
			canrun = false;
			Testbutton.Enabled = true;
			Testbutton.Visible = true;
			btn_stop.Enabled = false;
			btn_stop.Visible = false;
			label_idle.Text = "Idle";
		}

		private void label_idle_Click(object sender, System.EventArgs e)
		{

		}

		private void toolStripStatusLabel1_Click(object sender, System.EventArgs e)
		{

		}
    }
}
