/*
 * Holds three MonoBehaviours for multiplayer: MyGameCenter is empty, MyGCMultiplayer only raises
 * its Initialized flag and logs, and MyGPMultiplayer runs real-time rooms through the Google Play
 * Games plugin. MyGPMultiplayer passes itself as the RealTimeMultiplayerListener to every room
 * call, so the plugin reports room progress, peers and messages back to its callback methods. It
 * keeps at most one received invitation and a game state that is reset to Setup in Start and when
 * a room is left. Its Init fires OnMyGPMultiplayerInit only when the local user is already
 * authenticated.
 */
using UnityEngine;
using System;

using GooglePlayGames.BasicApi;
using GooglePlayGames.BasicApi.Multiplayer;
using UnityEngine.SocialPlatforms;
using GooglePlayGames;

public class MyGameCenter : MonoBehaviour
{

}

public class MyGCMultiplayer : MonoBehaviour
{
    public static bool Initialized = false;

    void Awake()
    {
        Initialized = true;
    }

    void Start()
    {
        MyTools.Log("MyGCMultiplayer Initialized!");
    }

    void Update()
    {

    }
}

public class MyGPMultiplayer : MonoBehaviour, RealTimeMultiplayerListener
{
    // Constants
    private const int minPlayers = 2;
    /// <summary>
    /// Together with minPlayers, sets the room size of 2 to 4 players that both create calls pass
    /// to the plugin.
    /// </summary>
    private const int maxPlayers = 4;
    public static bool Initialized = false;
    /// <summary>
    /// The static Initialized only means Awake ran; this flag becomes true when Init finds the user
    /// authenticated. Release clears it, so the next Init checks sign-in again.
    /// </summary>
    public bool isInitialized;

    #region Game States
    public enum MPGameState
    {
        Setup,
        Playing,
        Done,
        SetupFailed,
        Aborted
    }
    #endregion

    public delegate void MyGPMultiplayerInitialized(); 
    public static event MyGPMultiplayerInitialized OnMyGPMultiplayerInit;

    #region Holders
    /// <summary>
    /// Only one invitation is held, and a newer one from OnInvitationReceived replaces it.
    /// </summary>
    private Invitation myInvitation;
    private bool autoAcceptInvites;
    public Invitation MyInvitation
    {
        get { return myInvitation; }
    }

    public bool AutoAccept
    {
        get { return autoAcceptInvites; }
    }
    #endregion

    #region Game Holders
    private MPGameState myMPGameState; //Multiplayer game state
    #endregion

    #region Unity Methods
    void OnDestroy()
    {

    }

    void Awake()
    {
        Initialized = true;
    }

    void Start()
    {
        //First setup variables
        isInitialized = false;

        myInvitation = null;
        autoAcceptInvites = false;
        #region Game Start Variables Here
        this.myMPGameState = MPGameState.Setup; //Set gamestate
        #endregion

        MyTools.Log("MyGPMultiplayer Initialized!");
    }
    #endregion

    #region Invitation Methods
    /// <summary>
    /// Only stores the invitation and the auto-accept hint; nothing is accepted here. A caller must
    /// read MyInvitation and pass its id to AcceptInvitation, or call DeclineInvitation.
    /// </summary>
    public void OnInvitationReceived(Invitation inv, bool shouldAutoAccept)
    {
        MyTools.Log("Invitation Received from : " + inv.Inviter.DisplayName);
        this.myInvitation = inv;
        this.autoAcceptInvites = shouldAutoAccept;
    }

    public void DeclineInvitation()
    {
        if (myInvitation != null)
        {
            PlayGamesPlatform.Instance.RealTime.DeclineInvitation(myInvitation.InvitationId);
        }
        // Runs even when no invitation is held, so the stored invitation and auto-accept flag are
        // always cleared.
        ClearInvite();
    }

    public void ClearInvite()
    {
        myInvitation = null;
        autoAcceptInvites = false;
    }
    #endregion

    #region Re-Initializing Methods
    public void Release()
    {
        isInitialized = false; //Reset!
    }

    /// <summary>
    /// If the local user is signed in, the init event fires right away. If not, the Play Games login
    /// runs instead, and this event does not fire from here.
    /// </summary>
    public void Init()
    {
        if (Social.localUser.authenticated) //Check if the GPlay user is logged in
        {
            //Client ready, no need to re initialize
            isInitialized = true;
            if (OnMyGPMultiplayerInit != null)
            {
                OnMyGPMultiplayerInit(); //fires event
            }
        }
        else //Re login to GPlay
        {
            DORVANEX.iMyGooglePlay.Init();
        }
    }
    #endregion

    #region Start a New Session
    public void CreateQuickGame()
    {
        PlayGamesPlatform.Instance.RealTime.CreateQuickGame(
            minPlayers, maxPlayers,
            /* exclusive bitmask */0, this);
    }

    public void CreateWithInvitationScreen()
    {
        PlayGamesPlatform.Instance.RealTime.CreateWithInvitationScreen(
            minPlayers, maxPlayers,
            /* exclusive bitmask */0, this);
    }

    public void AcceptFromInbox()
    {
        // This object is the listener here too, so a room accepted from the inbox reports through
        // the same callbacks.
        PlayGamesPlatform.Instance.RealTime.AcceptFromInbox(this);
    }

    public void AcceptInvitation(string invitationId)
    {
        PlayGamesPlatform.Instance.RealTime.AcceptInvitation(invitationId, this);
    }
    #endregion

    public void OnRoomSetupProgress(float progress)
    {
        MyTools.Log("OnRoomSetupProgress Delegate : " + progress);
    }

    public void OnRoomConnected(bool Status)
    {
        MyTools.Log("OnRoomConnected Delegate : " + Status);
    }

    public void OnPeersConnected(string[] peers)
    {
        MyTools.Log("OnPeersConnected Delegate : " + peers);
    }

    public void OnPeersDisconnected(string[] peers)
    {
        MyTools.Log("OnPeersDisconnected Delegate : " + peers);
    }

    public void OnLeftRoom()
    {
        MyTools.Log("OnLeftRoom Delegate : ");
        // Goes back to Setup so that a later room starts in the setup state.
        this.myMPGameState = MPGameState.Setup;
    }

    public void OnRealTimeMessageReceived(bool isReliable, string senderId, byte[] data)
    {
        MyTools.Log("OnRealTimeMessageReceived Delegate : Msg From : " + senderId);

        // No case has a body, and SetupFailed and Aborted have no case, so the received data is
        // not read in any state.
        switch (myMPGameState)
        {
            case MPGameState.Setup:

                break;

            case MPGameState.Playing:

                break;

            case MPGameState.Done:

                break;
        }
    }
}
