/*
 * Holds the three UI Text fields that make up one results row.
 */
using UnityEngine;
using UnityEngine.UI;

public class ResultsContentElement : MonoBehaviour
{
    public Text CarName;
    public Text CarResult;
    public Text Award;
}
