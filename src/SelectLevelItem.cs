/*
 * A single level button. SetNumber labels it from one and picks an icon by whether the level has
 * been reached. Click loads the level only when it is unlocked.
 */
using UnityEngine;
using UnityEngine.UI;

public class SelectLevelItem : MonoBehaviour
{
    public Text Label;
    public int m_Number;
    public RawImage icon;
    private bool locked = false;
    public void SetNumber(int i)
    {
        m_Number = i;
        Label.text = (i+1).ToString();
        // Levels below ReachedLevel are open. With ReachedLevel 3, indices 0 to 2 (labels 1 to 3)
        // load their own icons, and index 3 shows the locked icon.
        if (i < GlobalVariables.globalVariables.ReachedLevel)
        {
            icon.texture = Resources.Load("MapIcons/" + i.ToString()) as Texture;
            locked = false;
        }
        else
        {
            icon.texture = Resources.Load("MapIcons/locked") as Texture;
            locked = true;
        }
    }
    public void Click()
    {
        if (!locked)
        {
            GlobalVariables.globalVariables.mLoadLevel(m_Number);
        }
    }
}
