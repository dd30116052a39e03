using System.Windows.Forms;
using System.Net.Sockets;

namespace dnstester
{
    /// <summary>
    /// There is no constructor, so the strings start null and the ints start zero until set.
    /// </summary>
    public class yours
    {
        public string IPResponse;
        public string DeltaTime;
        public string URLNameStart;
        public string DomainName;
        public int TransactionDNS;
        public int i;
        public int URLNamescount;

    }
}
