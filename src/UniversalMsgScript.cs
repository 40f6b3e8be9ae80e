/*
 * Drives one reusable message panel that shows one of a fixed set of titled messages, with either
 * an Ok button or Yes and No buttons. Messages arrive through MyEventManager's onShowMessage event
 * or a direct ShowMessage call. ShowMessage fills in the text, picks the buttons and, for
 * confirmations, records a mode string. After a network check, YesButtonPressed acts on that mode,
 * and every button press that completes hides the panel.
 */
using UnityEngine;
using UnityEngine.UI;
using static DORVANEX;

public class UniversalMsgScript : MonoBehaviour
{
    public Button OkButton;
    public Button YesButton;
    public Button NoButton;
    public Text  TitleText;
    public Text  MsgText;

    string MsgMode;

    /// <summary>
    /// The subscription lives in Awake and OnDestroy rather than enable and disable. Hiding the
    /// panel therefore keeps the handler attached, so a later message can reopen it.
    /// </summary>
    void OnDestroy ()
    {
        MyEventManager.onShowMessage -= HandleonShowMessage;
    }

    void Awake ()
    {
        MyEventManager.onShowMessage += HandleonShowMessage; 
    }

    void HandleonShowMessage (string Msg)
    {
        if(!gameObject.activeSelf)
        {
            gameObject.SetActive(true);
        }
        ShowMessage(Msg);
    }

	void Start () 
    {
	
	}
	
	void Update () 
    {
	
	}

    void FixedUpdate ()
    {

    }

    /// <summary>
    /// =================== BUTTON FUNCTIONS =======================
    /// </summary>
    public void YesButtonPressed()
    {
        // The network check runs before any action. If it fails, the panel stays open and is
        // rewritten as the connection error with only Ok, replacing the Yes and No prompt.
        if(MyNetwork.NetworkTest())
        {
            switch(MsgMode)
            {
                case "NO-ADS":    iMyIAB.BuyItem(1);            break;
                case "RESTORE":                                 break;
                case "STORE":     MyEventManager.TriggerShowStore();    break;
                default: MyTools.Log("Something wrong with code! Check for any bugs!"); break;
            }
            this.gameObject.SetActive(false);
        }
        else
        {
            ShowMessage("CONNECTION ERROR!");
        }
    }

    public void NoButtonPressed()
    {
        this.gameObject.SetActive(false);
    }

    public void OkButtonPressed()
    {
        this.gameObject.SetActive(false);
    }

    /// <summary>
    /// ================= USEFULL FUNCTIONS ========================
    /// </summary>
    public void ShowMessage (string TitleMsg)
    {
        MyTools.Log("Universal Message - Showing a Message! " + TitleMsg);
        // Matches the exact title string. Each case sets the title, colour, body text and button
        // layout, and only the two Yes/No cases set MsgMode, which YesButtonPressed reads.
        switch (TitleMsg)
        {            
            case "CONNECTION ERROR!":
                TitleText.text = TitleMsg;
                TitleText.color = Color.red;
                MsgText.text = "Not connected to\nnetwork!  Please make\nsure you are connected\nto WIFI or 3G to enable\nGAME CENTER and\nFACE BOOK!";
                ButtonConfig(1);
                break;

            case "STORE ERROR!":
                TitleText.text = TitleMsg;
                TitleText.color = Color.red;
                MsgText.text = "Cannot find any\nStore that supports \nbilling. Please install \nGoogle PlayStore to\ncontinue with purchase!";
                ButtonConfig(1);
                break;

            case "PURCHASE NO-ADS!":
                TitleText.text = TitleMsg;
                TitleText.color = Color.yellow;
                MsgText.text = "Do you really want\nto buy the No-Ads\nVersion of the game\nfor continuous fun\nand no interruptions?";
                ButtonConfig(2);
                // One-button messages leave MsgMode unchanged but hide Yes, so MsgMode only
                // matters while a Yes/No prompt is shown.
                MsgMode = "NO-ADS";
                break;

            case "CHECK AND RESTORE!":
                TitleText.text = TitleMsg;
                TitleText.color = Color.yellow;
                MsgText.text = "Do you want to\ncheck if there are\nany previous purchases\nmade from this\ngame?";
                ButtonConfig(2);
                MsgMode = "RESTORE";
                break;

           case "PURCHASE RESTORED!":
                TitleText.text = TitleMsg;
                TitleText.color = Color.yellow;
                MsgText.text = "Previous purchase\nsuccessfully restored.\nThank you!";
                ButtonConfig(1);
                break;

            case "NO PURCHASE FOUND!":
                TitleText.text = TitleMsg;
                TitleText.color = Color.yellow;
                MsgText.text = "There are no records\nof any previous\npurchase found.";
                ButtonConfig(1);
                break;

            default:            
                MyTools.Log("Please check your message! Not available!");
                break;
        }
        this.gameObject.SetActive(true);
    }

    void ButtonConfig (int config)
    {
        // 1 shows only Ok and 2 shows Yes and No. Any other value falls back to Ok only.
        switch(config)
        {
            case 1: OkButton.gameObject.SetActive(true); YesButton.gameObject.SetActive(false); NoButton.gameObject.SetActive(false); break;
            case 2: OkButton.gameObject.SetActive(false); YesButton.gameObject.SetActive(true); NoButton.gameObject.SetActive(true); break;
            default: OkButton.gameObject.SetActive(true); YesButton.gameObject.SetActive(false); NoButton.gameObject.SetActive(false); break;
        }
    }
}
