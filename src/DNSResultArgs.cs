namespace dnstester
{
    /// <summary>
    /// One server's answer for one name, handed to the window to fill that name's row.
    /// </summary>
    public class DNSResultArgs
    {
        public string IPResponse;
        public string DeltaTime;
        public string URLNameStart;
        public string DomainName;
        public int TransactionDNS;
        public int index;
        public int URLNamescount;

    }
}
