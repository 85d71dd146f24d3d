/*
 * Extends WebClient so each request it creates gets the TimeoutInMs limit, which is 10000 ms
 * unless changed.
 */
using System;
using System.Net;

namespace M3_Uditor
{
    public class WebClientEx : WebClient
    {
        public int TimeoutInMs { get; set; } = 10000;

        protected override WebRequest GetWebRequest(Uri address)
        {
            var result = base.GetWebRequest(address);
            result.Timeout = TimeoutInMs;
            return result;
        }
    }
}
