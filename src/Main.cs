using UnityEngine;

/// <summary>
/// Registers itself as the one instance in Awake. UIManager registers itself as myUiManger in its
/// Start and flips pause.
/// </summary>
public class Main : MonoBehaviour
{
    public static Main _instance;

    public UIManager myUiManger;
    public bool pause;

    private void Awake()
    {
        _instance = this;
    }
}
