using System;
using System.IO;
using System.Linq;
using System.Net.Sockets;
using System.Threading;
using System.Windows.Forms;
using Xunit;

namespace dnstester
{
    // Drives the window as a user would, against the stand-ins that stubs/start runs:
    // DNS 1 on 127.0.0.1, DNS 2 on 127.0.0.2, the search stand-in as HTTP proxy on 127.0.0.1:8080.
    // Nothing answers on 127.0.0.3 or on 127.0.0.1:9.
    public class DNSTesterTests
    {
        /// <summary>
        /// xUnit creates a new instance for each test, so every test starts from the build output
        /// folder even after an earlier test switched to a temporary one.
        /// </summary>
        public DNSTesterTests()
        {
            Environment.CurrentDirectory = AppDomain.CurrentDomain.BaseDirectory;
        }

        // The web search writes serverlist in the working folder: keep it away from the shipped one.
        static void UseNewWorkingFolder()
        {
            // A random name under the temp path gives each call its own new, empty folder.
            Environment.CurrentDirectory = Directory.CreateDirectory(Path.Combine(Path.GetTempPath(), Path.GetRandomFileName())).FullName;
        }

        static DNSTester Open(string dns1, string dns2, string proxy, bool staticList, string stressCount = null)
        {
            DNSTester form = new DNSTester();
            form.Show();
            form.Controls["DNSBox1"].Text = dns1;
            form.Controls["DNSBox2"].Text = dns2;
            // The proxy text is built by appending one character at a time rather than set in one
            // assignment.
            foreach (char typed in proxy)
                form.Controls["HTTPProxyBox"].Text += typed;
            ((CheckBox)form.Controls["chckBox_static"]).Checked = staticList;
            ((CheckBox)form.Controls["chckBox_strs"]).Checked = stressCount != null;
            form.Controls["textBox_strs"].Text = stressCount ?? "";
            return form;
        }

        static string Label(Form form)
        {
            return ((StatusStrip)form.Controls["statusStrip1"]).Items["label_idle"].Text;
        }

        static string[] Status(Form form)
        {
            return ((ListBox)form.Controls["StatusBox"]).Items.Cast<string>().ToArray();
        }

        // name -> { DNS 1 answer, DNS 1 time, DNS 2 answer, DNS 2 time }
        static string[] Row(Form form, string name)
        {
            ListViewItem item = ((ListView)form.Controls["ResultView"]).Items.Cast<ListViewItem>().Single(i => i.Text == name);
            // The first subitem is the name itself, so skipping it leaves the four cells in the
            // order listed above, each trimmed.
            return item.SubItems.Cast<ListViewItem.ListViewSubItem>().Skip(1).Select(s => s.Text.Trim()).ToArray();
        }

        static void Pump(Func<bool> until, int seconds)
        {
            DateTime deadline = DateTime.Now.AddSeconds(seconds);
            // Polls every 10 ms while keeping the form's messages flowing; it never fails at the
            // deadline, so callers assert the condition themselves, as RunToIdle does.
            while (!until() && DateTime.Now < deadline)
            {
                Application.DoEvents();
                Thread.Sleep(10);
            }
        }

        static void RunToIdle(Form form, int seconds)
        {
            ((Button)form.Controls["Testbutton"]).PerformClick();
            Pump(() => Label(form) == "Idle", seconds);
            Assert.Equal("Idle", Label(form));
            Assert.True(form.Controls["Testbutton"].Visible);
        }

        static void AssertAnswered(string[] row, string dns1, string dns2)
        {
            Assert.Equal(dns1, row[0]);
            Assert.Equal(dns2, row[2]);
            // double.Parse throws on an empty or non-numeric time, so both servers must have
            // reported a time.
            Assert.True(double.Parse(row[1]) >= 0 && double.Parse(row[3]) >= 0);
        }

        [Fact]
        public void StaticList_FillsEachServersOwnAnswer()
        {
            DNSTester form = Open("127.0.0.1", "127.0.0.2", "127.0.0.1:8080", true);
            RunToIdle(form, 30);
            AssertAnswered(Row(form, "alpha.com"), "127.1.0.1", "127.2.0.1");
            AssertAnswered(Row(form, "charlie.com"), "127.1.0.3", "127.2.0.3");
            AssertAnswered(Row(form, "golf.com"), "CNAME", "CNAME");
            // The test expects neither server to fill an answer or a time for this name.
            Assert.Equal(new[] { "", "", "", "" }, Row(form, "nowhere.com"));
        }

        [Fact]
        public void StressTest_WithCount_CompletesAndFillsRows()
        {
            DNSTester form = Open("127.0.0.1", "127.0.0.2", "127.0.0.1:8080", true, "3");
            RunToIdle(form, 60);
            AssertAnswered(Row(form, "bravo.com"), "127.1.0.2", "127.2.0.2");
        }

        [Fact]
        public void Stop_DuringTestAgainstSilentResolver_BringsBackTestAndIdle()
        {
            DNSTester form = Open("127.0.0.3", "127.0.0.3", "127.0.0.1:8080", true);
            ((Button)form.Controls["Testbutton"]).PerformClick();
            // With a condition that never holds, Pump simply runs the form for the full second,
            // letting the test start before Stop is clicked.
            Pump(() => false, 1);
            Assert.NotEqual("Idle", Label(form));
            ((Button)form.Controls["btn_stop"]).PerformClick();
            Pump(() => false, 1);
            Assert.Equal("Idle", Label(form));
            Assert.True(form.Controls["Testbutton"].Visible);
            Assert.False(form.Controls["btn_stop"].Visible);
        }

        [Fact]
        public void SilentDns2_KeepsDns1AnswersAndShowsSocketError()
        {
            DNSTester form = Open("127.0.0.1", "127.0.0.3", "127.0.0.1:8080", true);
            RunToIdle(form, 60);
            string[] row = Row(form, "alpha.com");
            Assert.Equal("127.1.0.1", row[0]);
            Assert.Equal("", row[2]);
            // The message of either socket error is accepted as the ending of a status line for
            // the silent second server.
            string[] timeouts = { new SocketException((int)SocketError.TimedOut).Message, new SocketException((int)SocketError.WouldBlock).Message };
            Assert.Contains(Status(form), s => timeouts.Any(s.EndsWith));
        }

        [Fact]
        public void WebSearch_ListsStandInNamesOnceAndSavesThem()
        {
            UseNewWorkingFolder();
            DNSTester form = Open("127.0.0.1", "127.0.0.2", "http://127.0.0.1:8080", false);
            RunToIdle(form, 60);
            string[] names = File.ReadAllLines("serverlist");
            // The count reported in the status list must match the number of lines saved to
            // serverlist.
            Assert.Contains(names.Length + " Random URL's found", string.Join("\n", Status(form)));
            Assert.NotEmpty(names);
            // Comparing with Distinct rejects any repeated name while keeping the order.
            Assert.Equal(names.Distinct(), names);
            Assert.DoesNotContain("google.com", names);
            // Every saved name must also have a fully filled row, with no empty answer or time
            // cell.
            foreach (string name in names)
                Assert.DoesNotContain("", Row(form, name));
        }

        [Fact]
        public void WebSearch_UnreachableProxy_SaysHostNotFound()
        {
            UseNewWorkingFolder();
            DNSTester form = Open("127.0.0.1", "127.0.0.2", "127.0.0.1:9", false);
            ((Button)form.Controls["Testbutton"]).PerformClick();
            Func<bool> said = () => Status(form).Any(s => s.EndsWith("Host Google.com not found - are you connected ?"));
            Pump(said, 30);
            // Pump returns quietly at its deadline, so the message check is repeated here as the
            // assertion.
            Assert.True(said());
        }
    }
}
