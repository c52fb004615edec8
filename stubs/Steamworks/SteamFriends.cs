// Stand-in for Steamworks.SteamFriends: the persona name is the local user's name.
using System;

namespace Steamworks
{
    public static class SteamFriends
    {
        public static string GetPersonaName()
        {
            return Environment.UserName;
        }
    }
}
