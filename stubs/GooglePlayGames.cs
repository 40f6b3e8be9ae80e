// Stand-in for the Google Play Games plug-in (sign-in and game server). Sign-in, scores and
// achievements go through the UnityEngine.Social stand-in. No other players exist here, so a
// real-time room reports its setup progress and then that it did not connect.
using System;
using System.Collections.Generic;
using GooglePlayGames.BasicApi.Multiplayer;
using UnityEngine;

namespace GooglePlayGames
{
    public class PlayGamesPlatform
    {
        public static bool DebugLogEnabled;
        public static PlayGamesPlatform Instance { get; } = new PlayGamesPlatform();
        internal static bool Activated;

        static PlayGamesPlatform() { Engine.OnReset += () => Activated = false; }

        /// <summary>
        /// Only sets a flag and returns Instance; the real plug-in also makes itself Social.Active.
        /// </summary>
        public static PlayGamesPlatform Activate()
        {
            Activated = true;
            return Instance;
        }

        public RealTimeClient RealTime { get; } = new RealTimeClient();

        public void IncrementAchievement(string id, int steps, Action<bool> callback)
        {
            double now;
            Social.Progress.TryGetValue(id, out now);
            Social.ReportProgress(id, now + steps, callback);
        }

        public void SignOut() { Social.SignOut(); }
    }

    public class RealTimeClient
    {
        /// <summary>
        /// A room here reports one progress step and fails at once, inside the calling method; the
        /// real client sets up rooms over the network and reports later.
        /// </summary>
        static void Room(int maxPlayers, RealTimeMultiplayerListener listener)
        {
            listener.OnRoomSetupProgress(100f / maxPlayers);
            listener.OnRoomConnected(false);
        }

        public void CreateQuickGame(int minOpponents, int maxOpponents, int variant, RealTimeMultiplayerListener listener) { Room(maxOpponents, listener); }
        public void CreateWithInvitationScreen(int minOpponents, int maxOpponents, int variant, RealTimeMultiplayerListener listener) { Room(maxOpponents, listener); }
        public void AcceptFromInbox(RealTimeMultiplayerListener listener) { listener.OnRoomConnected(false); }
        public void AcceptInvitation(string invitationId, RealTimeMultiplayerListener listener) { listener.OnRoomConnected(false); }
        public void DeclineInvitation(string invitationId) { Debug.Log("Invitation declined: " + invitationId); }
    }
}

namespace GooglePlayGames.BasicApi
{
    public interface OnStateLoadedListener
    {
    }

    public interface AppStateClient
    {
        void LoadState(int slot, OnStateLoadedListener listener);
        void UpdateState(int slot, byte[] data, OnStateLoadedListener listener);
    }
}

namespace GooglePlayGames.BasicApi.SavedGame
{
}

namespace GooglePlayGames.BasicApi.Multiplayer
{
    public class Participant
    {
        public string DisplayName;
    }

    public class Invitation
    {
        public string InvitationId;
        public Participant Inviter;
    }

    public interface RealTimeMultiplayerListener
    {
        void OnRoomSetupProgress(float percent);
        void OnRoomConnected(bool success);
        void OnLeftRoom();
        void OnPeersConnected(string[] participantIds);
        void OnPeersDisconnected(string[] participantIds);
        void OnRealTimeMessageReceived(bool isReliable, string senderId, byte[] data);
    }
}

namespace GooglePlayGames.OurUtils
{
    public static class Misc
    {
        public static T CheckNotNull<T>(T value)
        {
            if (value == null) throw new ArgumentNullException();
            return value;
        }
    }
}
