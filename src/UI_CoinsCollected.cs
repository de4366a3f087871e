using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// The coin counter on the race UI. IngameManager calls UpdateResult after each coin.
/// </summary>
public class UI_CoinsCollected : MonoBehaviour
{
    public void UpdateResult()
    {
        GetComponent<Text>().text = IngameManager.Instance.CoinsCollected.ToString();
    }
}
