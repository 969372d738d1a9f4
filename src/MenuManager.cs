/*
 * Handles the menu's settings and scene loading. The volume slider drives an audio mixer's master
 * volume, three toggles pick fixed quality levels 1, 3 or 5, and every quality choice is saved to
 * player preferences under a single key.
 */
using UnityEngine;
using UnityEngine.Audio;
using UnityEngine.UI;
using UnityEngine.SceneManagement;

public class MenuManager : MonoBehaviour
{
    public AudioMixer audioMixer;

    private float currentVolume;

    public Slider volumeSlider;
    

    Resolution[] resolutions;

    public Toggle low;
    public Toggle medium;
    public Toggle high;

    // Start is called before the first frame update
    void Start()
    {
        if (volumeSlider)
        {
            // The listener ignores the value it is passed, because SetVolume reads the slider
            // itself. The listener is only added when a slider is assigned.
            volumeSlider.onValueChanged.AddListener(delegate { SetVolume();});
            
            
        }
    }

    public void ClickLow()
    {
        // Setting the toggles without notification keeps exactly one of them on without firing
        // their change events.
        low.SetIsOnWithoutNotify(true);
        medium.SetIsOnWithoutNotify(false);
        high.SetIsOnWithoutNotify(false);
        
        QualitySettings.SetQualityLevel(1);
        PlayerPrefs.SetInt("QualitySettingPreference", 1);
    }
    
    public void ClickMedium()
    {
        low.SetIsOnWithoutNotify(false);
        medium.SetIsOnWithoutNotify(true);
        high.SetIsOnWithoutNotify(false);
        QualitySettings.SetQualityLevel(3);
        PlayerPrefs.SetInt("QualitySettingPreference", 3);
    }
    
    public void ClickHigh()
    {
        low.SetIsOnWithoutNotify(false);
        medium.SetIsOnWithoutNotify(false);
        high.SetIsOnWithoutNotify(true);
        QualitySettings.SetQualityLevel(5);
        PlayerPrefs.SetInt("QualitySettingPreference", 5);
    }


    public void SetVolume()
    {
        // This converts the linear slider value to decibels. A value of 1 gives 0 dB, 0.5 gives
        // about -6 dB and 0.1 gives -20 dB, while Log10 of 0 is negative infinity.
        float volume = Mathf.Log10(volumeSlider.value) * 20;
        audioMixer.SetFloat("MasterVolume", volume);
    }


    public void StartScene(string sceneName)
    {
        SceneManager.LoadScene(sceneName);
    }

    public void SetQuality(int qualityIndex)
    {
        if (qualityIndex != 6) // if the user is not using any custom settings
        {
            QualitySettings.SetQualityLevel(qualityIndex);
            
        }
        // The index is saved even when it is 6 and no level was applied.
        PlayerPrefs.SetInt("QualitySettingPreference", qualityIndex);
    }
}
