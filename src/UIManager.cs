/*
 * Runs the game's timed on-screen messages and the pause overlay, and registers itself as the
 * shared UI manager in Start. Each Show method first cancels any message still showing, then
 * activates one canvas group and starts a coroutine that waits, fades the group out over two
 * seconds and deactivates it. Key messages also reveal a matching key icon that stays on screen.
 * Escape flips the shared pause flag together with cursor lock and the overlay.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class UIManager : MonoBehaviour
{
    [SerializeField] private CanvasGroup missingKeyUI;
    [SerializeField] private CanvasGroup startUI;
    [SerializeField] private CanvasGroup endUI;

    [SerializeField] private CanvasGroup orangeKeyUI;
    [SerializeField] private CanvasGroup orangeDoorUI;
    
    [SerializeField] private CanvasGroup blueKeyUI;
    [SerializeField] private CanvasGroup blueDoorUI;
    
    [SerializeField] private CanvasGroup purpleKeyUI;
    [SerializeField] private CanvasGroup purpleDoorUI;

    [SerializeField] private RawImage orangeKey;
    [SerializeField] private RawImage blueKey;
    [SerializeField] private RawImage purpleKey;
    
    [SerializeField] private CanvasGroup pauseCanvas;
    
    
    
    /// <summary>
    /// This is the message whose fade coroutine is running, or null when none is. Because
    /// CheckAnimation stops all coroutines, only one message is shown at a time.
    /// </summary>
    private CanvasGroup animatedGroup;
    
    private void Awake()
    {
        
    }
    
    // Start is called before the first frame update
    void Start()
    {
        Main._instance.myUiManger = this;
        ShowStartUI();
        // The cursor starts locked for mouse look and is freed only while paused.
        Cursor.lockState = CursorLockMode.Locked;
    }

    // Update is called once per frame
    void Update()
    {
        if (Input.GetKeyDown(KeyCode.Escape))
        {
            TooglePause();
        }
    }

    public void TooglePause()
    {
        // The flag is flipped first, and the branch then applies the new state. Pausing frees the
        // cursor and shows the overlay as clickable; unpausing relocks the cursor and hides the
        // overlay.
        Main._instance.pause = !Main._instance.pause;
        if (Main._instance.pause)
        {
            Cursor.lockState = CursorLockMode.None;
            pauseCanvas.interactable = true;
            pauseCanvas.alpha = 1;
        }
        else
        {
            Cursor.lockState = CursorLockMode.Locked;
            pauseCanvas.interactable = false;
            pauseCanvas.alpha = 0;
        }
    }

    public void ShowStartUI()
    {
        CheckAnimation();
        startUI.gameObject.SetActive(true);
        // The start message stays fully visible for 7 seconds, and other messages stay for 3,
        // before the two-second fade.
        StartCoroutine(FadeOutImage(7, startUI));
    }

    public void ShowEndUI()
    {
        CheckAnimation();
        endUI.gameObject.SetActive(true); 
        StartCoroutine(FadeOutImage(3, endUI));
    }
    

    public void ShowMissingKeyUI()
    {
        CheckAnimation();
        missingKeyUI.gameObject.SetActive(true);
        StartCoroutine(FadeOutImage(3, missingKeyUI));
    }

    public void ShowDoorUI(int doorIndex)
    {
        // Indices 1, 2 and 3 select orange, blue and purple. Any other index shows nothing, and
        // ShowKeyUI follows the same rule.
        if (doorIndex == 1)
        {
            CheckAnimation();
            orangeDoorUI.gameObject.SetActive(true);
            StartCoroutine(FadeOutImage(3, orangeDoorUI));
        }
        if (doorIndex == 2)
        {
            CheckAnimation();
            blueDoorUI.gameObject.SetActive(true);
            StartCoroutine(FadeOutImage(3, blueDoorUI));
        }
        if (doorIndex == 3)
        {
            CheckAnimation();
            purpleDoorUI.gameObject.SetActive(true);
            StartCoroutine(FadeOutImage(3, purpleDoorUI));
        }
    }

    public void ShowKeyUI(int keyIndex)
    {
        if (keyIndex == 1)
        {
            CheckAnimation();
            orangeKeyUI.gameObject.SetActive(true);
            StartCoroutine(FadeOutImage(3, orangeKeyUI));
            // The key icon is not handed to the fade coroutine, so it remains visible after its
            // message disappears.
            orangeKey.gameObject.SetActive(true);
        }
        if (keyIndex == 2)
        {
            CheckAnimation();
            blueKeyUI.gameObject.SetActive(true);
            StartCoroutine(FadeOutImage(3, blueKeyUI));
            blueKey.gameObject.SetActive(true);
        }
        if (keyIndex == 3)
        {
            CheckAnimation();
            purpleKeyUI.gameObject.SetActive(true);
            StartCoroutine(FadeOutImage(3, purpleKeyUI));
            purpleKey.gameObject.SetActive(true);
        }
    }
    

    IEnumerator FadeOutImage(float time, CanvasGroup image)
    {
        // Recording the group lets CheckAnimation reset it if a newer message interrupts this one.
        animatedGroup = image;
        yield return new WaitForSeconds(time);

        float remainingTime = 2f;
        
        while (remainingTime > 0)
        {
            // Alpha falls linearly from 1 to 0, so a remaining time of 1.5 gives 0.75. Each step
            // subtracts the fixed timestep and waits one fixed update, which makes 100 steps at a
            // 0.02 s step.
            image.alpha = remainingTime / 2;
            remainingTime -= Time.fixedDeltaTime;
            yield return new WaitForFixedUpdate();
        }
        

        image.gameObject.SetActive(false);
        // Alpha is restored after hiding so the group is fully visible the next time it is shown.
        image.alpha = 1;
        animatedGroup = null;
    }

    public void CheckAnimation()
    {
        if (!animatedGroup)
        {
            return;
        }

        // Stopping every coroutine on this component ends the running fade. The interrupted group
        // is then put back to full alpha and hidden at once, instead of being left half-faded.
        StopAllCoroutines();
        animatedGroup.alpha = 1;
        animatedGroup.gameObject.SetActive(false);
    }
}
