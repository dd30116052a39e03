namespace dnstester
{
    /// <summary>
    /// What one queued DNS check needs: the names to test, their count, both DNS servers and
    /// the index of the name that this check asks for.
    /// </summary>
    public class DNSCheckArgs
    {
        public string[] URLNames;
        public int URLNamescount;
        public string DNSAddress1;
        public string DNSAddress2;
        public int index;

        public DNSCheckArgs(string[] URLNames, int URLNamescount, string DNSAddress1, string DNSAddress2, int index)
        {
            this.DNSAddress1 = DNSAddress1;
            this.DNSAddress2 = DNSAddress2;
            this.URLNames = URLNames;
            this.URLNamescount = URLNamescount;
            this.index = index;
        }
    }
}
