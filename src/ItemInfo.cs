using UnityEngine;

/// <summary>
/// Base of the list items of the product catalogue (series and products).
/// </summary>
public class ItemInfo : MonoBehaviour
{
}
