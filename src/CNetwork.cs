/*
 * Reports connectivity by opening a blocking HTTP read from a public site; any exception yields
 * false.
 */
using System.Net;
using UnityEngine;

public class CNetwork
{
    public static bool HasInternet()
    {
        try
        {
            using (var client = new WebClient())
            using (var stream = client.OpenRead("http://www.google.com"))
            {
                return true;
            }
        }
        catch
        {
            return false;
        }
    }
}
