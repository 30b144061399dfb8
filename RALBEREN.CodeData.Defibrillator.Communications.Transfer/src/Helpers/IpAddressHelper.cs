/*
 * Finds the local host's first IPv4 address and returns it as a string.
 */
using System;
using System.Linq;
using System.Net;
using System.Net.Sockets;

namespace RALBEREN.CodeData.Defibrillator.Communications.Transfer.Helpers
{
    internal static class IpAddressHelper
    {
        public static string GetLocalIPAddress()
        {

            // Returns on the first InterNetwork address from DNS; it throws only if there is none.
            foreach (var ip in Dns.GetHostEntry(Dns.GetHostName()).AddressList
                .Where(x => x.AddressFamily == AddressFamily.InterNetwork))
            {
                return ip.ToString() ;
            }

            throw new Exception("No network adapters with an IPv4 address in the system!");
        }
    }
}
