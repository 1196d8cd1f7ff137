/*
 * Main menu panel that fills its button labels from string_values on start. While enabled it
 * pauses the game by setting time scale to zero, and it restores the scale to one when disabled.
 */
using UnityEngine;
using UnityEngine.UI;

public class MainMenu : MonoBehaviour
{
    public Text StartNewGame;
    public Text SelectLevel;
    public Text Garage;
    public Text Settings;
    void Start()
    {
        StartNewGame.text = string_values.StartNewGame;
        SelectLevel.text = string_values.SelectLevel;
        this.Garage.text = string_values.Garage;
        Settings.text = string_values.Settings;
    }

    void OnEnable()
    {
        // Counts every enabled AudioListener, including this one if it is on. With a count of 2 or
        // more, this panel's listener is switched off, otherwise it is switched on.
        var audioListeners = FindObjectsOfType(typeof(AudioListener)) as AudioListener[];
        int count = 0;
        foreach (AudioListener listener in audioListeners)
            if (listener.enabled) count++;
        if (count > 1)
        {
            GetComponent<AudioListener>().enabled = false;
        }
        else
        {
            GetComponent<AudioListener>().enabled = true;
        }
        GlobalVariables.LastPanelEnabled = GlobalVariables.CurrentPanelEnabled;
        GlobalVariables.CurrentPanelEnabled = this.gameObject;
        // A time scale of zero stops time-scaled updates such as physics while the menu is shown.
        Time.timeScale = 0;
    }

    void OnDisable()
    {
        Time.timeScale = 1;
    }
}
