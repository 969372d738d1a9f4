using UnityEngine;

/// <summary>
/// Needs an Animator on the same object. Start must run before DrawerAction.
/// </summary>
public class Drawer : MonoBehaviour
{
    private Animator anim;
    private bool drawerIsOpen;

    // Start is called before the first frame update
    void Start()
    {
        anim = GetComponent<Animator>();
    }

    public void DrawerAction()
    {
        drawerIsOpen = !drawerIsOpen;
        anim.SetBool("isOpen", drawerIsOpen);
    }
}
