using UnityEngine;
using UnityEngine.EventSystems;

/// <summary>
/// Shows the hover object only while the pointer is over this UI element. This needs an EventSystem
/// in the scene.
/// </summary>
public class ButtonHighlighter : MonoBehaviour, IPointerEnterHandler, IPointerExitHandler
{
    public GameObject hover;
    // Start is called before the first frame update
    void Start()
    {
        
    }

    // Update is called once per frame
    void Update()
    {
        
    }
    
    public void OnPointerEnter(PointerEventData pointerEventData)
    {
        hover.SetActive(true);
    }

    public void OnPointerExit(PointerEventData pointerEventData)
    {
        hover.SetActive(false);
    }
}
