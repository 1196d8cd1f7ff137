/*
 * Rebuilds the level list each time the menu is enabled. It records this panel as current, clears
 * the old items, then creates one item per level and passes each item its zero-based index.
 */
using UnityEngine;
using UnityEngine.UI;

public class LevelSelectMenu : MonoBehaviour
{
    public GameObject ItemPrefab;
    public GameObject Content;
    void OnEnable()
    {
        GlobalVariables.LastPanelEnabled = GlobalVariables.CurrentPanelEnabled;
        GlobalVariables.CurrentPanelEnabled = this.gameObject;
        foreach (Transform child in Content.transform)
        {
            Destroy(child.gameObject);
        }
        for (int i = 0; i < GlobalVariables.LevelMaxCount; i++)
        {
            GameObject newItem = (GameObject)Instantiate(ItemPrefab);
            newItem.transform.SetParent(Content.transform);
            // SetParent keeps world scale by default, so local scale is reset to one to fit the
            // content layout.
            newItem.GetComponent<RectTransform>().localScale = Vector3.one;
            newItem.SendMessage("SetNumber", i);
        }
    }
}
