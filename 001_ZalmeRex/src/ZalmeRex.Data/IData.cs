/*
 * Joins the network, database and preference contracts, and adds an authentication-failure event
 * that callers register for and raise.
 */
using System;

namespace ZalmeRex.Data
{
    public interface IData : ZalmeRex.Network.INetwork, DB.IZalmeRexDB, SharedPreferences.IZalmeRexPref
    {
        event EventHandler<string> AuthenticationFailed;

        void RegisterAuthenticationFailedEvent(EventHandler<string> authenticationFailed);

        void OnAuthenticationFailed(string message);
    }
}
