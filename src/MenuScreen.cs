/*
 * Menu screen with its own camera: DoMenu switches to it and hides the bank view, and the return
 * button switches back to the base game camera. Start registers this GameObject as a listener on
 * each button. ButtonPressed dispatches by comparing the pressed button with the fields, then
 * refreshes the base game's credit meter after every press.
 */
using UnityEngine;

public class MenuScreen : MonoBehaviour
{
    public CALRERAGameCenter gameCenter;
    
    public ButtonScript returnToGame;
    public ButtonScript helpPaysButton;

	public ButtonScript calreraWebsiteButton;

    public ReelControlFSM baseGameControlFSM;
    public ReelControlFSM bonusGameControlFSM;

    public HelpPaysMenu helpPaysMenu;
	
	public ButtonScript fantasyModeButton;
	
	
	public TextMesh statsText;
	
	SoundMgr soundMgr;
	
	public Banking	bank;

    public MenuScreen()
    {
    }

    /// <summary>
    /// Returns the first MenuScreen found in the scene, or null if there is none.
    /// </summary>
    public static MenuScreen FindMgr()
    {
        MenuScreen mgr = FindObjectOfType(typeof(MenuScreen)) as MenuScreen;

        return mgr;
    }
	
	/// <summary>
	/// Empties and hides statsText when it is assigned. The Banking found here replaces any bank
	/// set in the inspector.
	/// </summary>
	void Awake()
	{
		if (statsText)
		{
			statsText.text = string.Empty;
			statsText.GetComponent<Renderer>().enabled = false;
		}

		this.soundMgr = FindObjectOfType(typeof(SoundMgr)) as SoundMgr;
		this.bank = FindObjectOfType<Banking>();
	}

    private bool iapMenuActive = false;
    /// <summary>
    /// Buttons are matched by reference. The website button does nothing while iapMenuActive is
    /// true. Any press, matched or not, ends with UpdateCreditMeter, so baseGameControlFSM must be
    /// assigned.
    /// </summary>
    void ButtonPressed(ButtonScript bs)
    {
        if (bs == this.returnToGame)
        {
            this.SwitchCameras(false);
        }
        else if (bs == this.helpPaysButton)
        {
            this.GotoHelpPays();
        }
		else if (bs == this.fantasyModeButton)
		{
			bank.FantasyMode = fantasyModeButton.ButtonState;
			Debug.LogWarning("fantasyMode = " + bank.FantasyMode);
		}
		else if ((bs == this.calreraWebsiteButton) && (false == this.iapMenuActive))
        {
            Application.OpenURL("http://www.slotstudio.example");
		}

        // update the credit meter
        this.baseGameControlFSM.UpdateCreditMeter();
    }

    // goes to the help and pays page
    void GotoHelpPays()
    {
        this.helpPaysMenu.DoMenu();
    }

    /// <summary>
    /// Enables exactly one of this object's camera and the base game camera. The bank view is shown
    /// only while the game camera is active.
    /// </summary>
    void SwitchCameras(bool activateOurs)
    {
        if (activateOurs)
        {
            base.gameObject.GetComponent<Camera>().enabled = true;
            if (this.baseGameControlFSM && this.baseGameControlFSM.baseCam)
            {
                this.baseGameControlFSM.baseCam.enabled = false;
            }

            if (this.bank != null)
            {
                this.bank.Show(false);
            }
        }
        else
        {
            base.gameObject.GetComponent<Camera>().enabled = false;
            if (this.baseGameControlFSM && this.baseGameControlFSM.baseCam)
            {
                this.baseGameControlFSM.baseCam.enabled = true;
            }

            if (this.bank != null)
            {
                this.bank.Show(true);
            }
        }
    }

    // set ourselves as active and move the buttons to where we perceive them
    public void DoMenu()
    {
        this.SwitchCameras(true);
    }

    /// <summary>
    /// returnToGame and helpPaysButton are required. The website and fantasy-mode buttons are
    /// optional and are registered only when assigned.
    /// </summary>
    void Start()
    {
        this.returnToGame.AddListener(base.gameObject);
        this.helpPaysButton.AddListener(base.gameObject);

		if (this.calreraWebsiteButton)
		{
			this.calreraWebsiteButton.AddListener(base.gameObject);
		}
		
		if (this.fantasyModeButton)
		{
			this.fantasyModeButton.AddListener(base.gameObject);
		}
    }
}
