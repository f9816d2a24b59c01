using UnityEngine;

/// <summary>
/// Marks the category group of a company resource view; LastView is the group of the view opened last.
/// </summary>
public class Control_Cate : MonoBehaviour
{
    public static Control_Cate LastView;
}
