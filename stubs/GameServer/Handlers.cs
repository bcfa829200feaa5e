// A plain stand-in for the game's server: the handlers, one static method per request method (found by name), and the ping.
using System;

namespace GameServer
{
    public static partial class Handlers
    {
        public const string PingMessage = "DarkLordPing";

        static string Ping(Request r)
        {
            return Reply.Join(PingMessage, r.Account.ProductNo);
        }
    }
}
