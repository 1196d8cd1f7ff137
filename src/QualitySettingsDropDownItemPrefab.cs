/*
 * Drop-down entry that, when clicked, applies its quality level and copies its label onto the
 * settings button. It then stores the level in the settings menu and closes the drop-down.
 */
using UnityEngine;
using UnityEngine.UI;

public class QualitySettingsDropDownItemPrefab : MonoBehaviour
{
    public SettingsMenu m_SettingsMenu;
    public int m_QualityLevel;
    public Text m_text;
    public void mOnClick()
    {
        // The true argument also applies expensive changes such as anti-aliasing.
        QualitySettings.SetQualityLevel(m_QualityLevel, true);
        m_SettingsMenu.QualitySettingsButton.GetComponentInChildren<Text>().text = m_text.text;
        m_SettingsMenu.qualityLevel = m_QualityLevel;
        m_SettingsMenu.QualitySettingsDropDown.SetActive(false);
    }
}
