// Stand-in for the game's login service: the session keys that Authenticate (0x3000) must present.
using System;
using System.Collections.Generic;

namespace GameServer
{
    public class SessionStore
    {
        private readonly Dictionary<string, string> mAccounts = new Dictionary<string, string>();

        // A new session key for a login that was made (the web login-token endpoint calls this).
        public string Issue(string account)
        {
            string key = Guid.NewGuid().ToString("N");
            lock (mAccounts)
            {
                mAccounts[key] = account;
            }
            return key;
        }

        // Gift codes the web endpoint accepted, until the game server gives them (FreshGift): character name, gift type.
        public readonly List<string[]> Gifts = new List<string[]>();

        // The account a session key was issued to, or null.
        public string Account(string key)
        {
            lock (mAccounts)
            {
                string account;
                return key != null && mAccounts.TryGetValue(key, out account) ? account : null;
            }
        }
    }
}
