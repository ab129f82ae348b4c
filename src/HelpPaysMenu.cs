/*
 * Drives one help or pays screen in a chain of screens, each with a Camera on its own GameObject.
 * DoMenu turns this camera on and the main menu's camera off, and the return button reverses that.
 * The next button turns this camera off and calls DoMenu on nextHelpMenu, which hands control to
 * that screen. While this camera is on, Update counts finished touches and, past twenty, writes
 * the device identifier into deviceID.
 */
using UnityEngine;

public class HelpPaysMenu : MonoBehaviour
{
    public ButtonScript returnToMainMenu;
    public MenuScreen mainMenu;
    public ReelControlFSM baseGameControlFSM;
    public ButtonScript nextHelpButton;
    public HelpPaysMenu nextHelpMenu;
    public TextMesh deviceID;

    /// <summary>
    /// Counts ended touches while this screen's camera is on; it is reset only when the screen is
    /// shown.
    /// </summary>
    private int taps;

    // Use this for initialization
    void Start()
    {
        returnToMainMenu.AddListener(gameObject);
        if (nextHelpButton)
        {
            nextHelpButton.AddListener(gameObject);
        }
    }

    void ButtonPressed(ButtonScript bs)
    {
        if (bs == returnToMainMenu)
        {
            SwitchCameras(false);
        }
        else if (bs == nextHelpButton && nextHelpMenu)
        {
            SwitchMenu();
        }
    }

    void SwitchMenu()
    {
        Camera cam = gameObject.GetComponent<Camera>();
        cam.enabled = false;
        nextHelpMenu.DoMenu();
    }


    void SwitchCameras(bool activateOurs)
    {
        if (activateOurs)
        {
            taps = 0;
            Camera cam = gameObject.GetComponent<Camera>();
            cam.enabled = true;

            Camera mm_cam = mainMenu.gameObject.GetComponent<Camera>();
            mm_cam.enabled = false;
        }
        else
        {
            Camera mm_cam = mainMenu.gameObject.GetComponent<Camera>();
            mm_cam.enabled = true;

            Camera cam = gameObject.GetComponent<Camera>();
            cam.enabled = false;
        }

        if (deviceID != null)
        {
            deviceID.text = "";
        }
    }


    public void DoMenu()
    {
        SwitchCameras(true);
    }

    void Update()
    {
        Camera cam = gameObject.GetComponent<Camera>();
        if (cam.enabled)
        {
            if (Input.touchCount > 0 && Input.touches[0].phase == TouchPhase.Ended)
            {
                taps++;
                // The 21st ended touch is the first to show the identifier, and each later tap
                // sets it again.
                if (taps > 20 && (deviceID != null))
                {
                    deviceID.text = SystemInfo.deviceUniqueIdentifier;
                }
            }
        }
    }
}
