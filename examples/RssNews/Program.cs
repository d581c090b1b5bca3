using System;
using AlroVex.Common;

/// <summary>
/// RssNews URL [CACHEFILE]: shows the feed's items, or with a cache file only the items that the
/// previous check did not see
/// </summary>
static class Program
{
    [STAThread]
    static void Main(string[] args)
    {
        RssNewsReader reader = new RssNewsReader();
        if (args.Length > 1)
            reader.CheckNewRss(args[0], args[1], null);
        else
            reader.ShowRss(args[0], null, null);
    }
}
