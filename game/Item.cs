using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Item icon slot (prefab UI/Item/Item and the reward rows): the item's icon and its count.
/// </summary>
public class Item : MonoBehaviour
{
    public Image imgIcon;
    public Text textNum;
    /// <summary>Icons indexed by the numeric item id.</summary>
    public Sprite[] spIcons;

    /// <summary>
    /// A count of -1 shows the icon only.
    /// </summary>
    public void SetInit(ItemIdEnum id, int count)
    {
        if ((int)id < spIcons.Length)
        {
            imgIcon.sprite = spIcons[(int)id];
        }
        textNum.gameObject.SetActive(count >= 0);
        textNum.text = count.ToString();
    }
}
