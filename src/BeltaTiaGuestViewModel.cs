/*
 * Guest screen whose back button shows the More view and then deletes this Guest view.
 */
using UnityEngine;
using com.sytelor;

public class BeltaTiaGuestViewModel : MonoBehaviour 
{
    [SerializeField]
    private GameObject _Back;

	void Start () 
    {
        UIEventListener.Get(_Back).onClick += OnBack;
	}

    void OnBack(GameObject g)
    {
        ViewManager.ShowView(ViewName.MoreView,Vector3.zero);
        ViewManager.DeleView(ViewName.GuestView);
    }
}
