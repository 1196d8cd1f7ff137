/*
 * At Start, shows the current quality level's name on the button, then clones the item template
 * once for each name in QualitySettings.names under the drop-down. Each clone is given this menu
 * and its level index, so the template must carry a QualitySettingsDropDownItemPrefab whose m_text
 * is set.
 */
using UnityEngine;
using UnityEngine.UI;

public class SettingsMenu : MonoBehaviour
{
    public GameObject QualitySettingsButton;
    public GameObject QualitySettingsDropDown;
    public GameObject QualitySettingsDropDownItemPrefab;
    public int qualityLevel;
    void Start()
    {
        qualityLevel = QualitySettings.GetQualityLevel();
        QualitySettingsButton.GetComponentInChildren<Text>().text = QualitySettings.names[qualityLevel];
        // One item per quality level; the item's click sets the level and closes the list.
        for (int i = 0; i < QualitySettings.names.Length; i++)
        {
            GameObject newItem = (GameObject)Instantiate(QualitySettingsDropDownItemPrefab);
            newItem.transform.SetParent(QualitySettingsDropDown.transform);
            QualitySettingsDropDownItemPrefab item = newItem.GetComponent<QualitySettingsDropDownItemPrefab>();
            item.m_SettingsMenu = this;
            // Item i stands for level i; with four names, the items cover levels 0 to 3.
            item.m_QualityLevel = i;
            item.m_text.text = QualitySettings.names[i];
        }
    }
}
