using System.Windows.Forms;
using System.Net.Sockets;

namespace dnstester
{
    public class mine
    {
        public string[] URLNames;
        public int URLNamescount;
        public string DNSAddress1;
        public string DNSAddress2;
        public int index;

        /// <summary>
        /// The array reference is stored as given, not copied, so later changes by the caller show
        /// here; URLNamescount is never checked against URLNames.Length.
        /// </summary>
        public mine(string[] URLNames, int URLNamescount, string DNSAddress1, string DNSAddress2, int index)
        {
            this.DNSAddress1 = DNSAddress1;
            this.DNSAddress2 = DNSAddress2;
            this.URLNames = URLNames;
            this.URLNamescount = URLNamescount;
            this.index = index;
        }
    }
}
