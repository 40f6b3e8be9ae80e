/*
 * Implements AppStateClient with LoadState and UpdateState that both throw
 * NotImplementedException. The exception carries the message passed to the constructor, so every
 * call reports why app state is unavailable.
 */
namespace GooglePlayGames.Native
{
    using GooglePlayGames.BasicApi;
    using GooglePlayGames.OurUtils;
    using System;

    internal class UnsupportedAppStateClient : AppStateClient
    {
        private readonly string mMessage;

        internal UnsupportedAppStateClient(string message)
        {
            this.mMessage = Misc.CheckNotNull<string>(message);
        }

        public void LoadState(int slot, OnStateLoadedListener listener)
        {
            throw new NotImplementedException(this.mMessage);
        }

        public void UpdateState(int slot, byte[] data, OnStateLoadedListener listener)
        {
            throw new NotImplementedException(this.mMessage);
        }
    }
}
