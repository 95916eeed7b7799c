/*
 * Links a toggle to the volume of the object tagged Music through a "volume" PlayerPrefs value,
 * where 0 means muted and 1 means full. Start defaults it to 0 when missing; MuteToggle writes it
 * from the toggle, and UpdateMusicVolume applies it and syncs the toggle.
 */
using UnityEngine;
using UnityEngine.UI;

public class Mute : MonoBehaviour
{

    public Toggle muteToggle;

    public void Start()
    {


        if (!PlayerPrefs.HasKey("volume"))
        {
            PlayerPrefs.SetFloat("volume", 0);
        }
        UpdateMusicVolume();

    }
    public void MuteToggle()
    {
        if (muteToggle.isOn)
        {
            PlayerPrefs.SetFloat("volume", 0);
        }
        else
        {
            PlayerPrefs.SetFloat("volume", 1);
        }

        UpdateMusicVolume();

    }

       private void UpdateMusicVolume ()
    {
        GameObject.FindGameObjectWithTag("Music").GetComponent<AudioSource>().volume = PlayerPrefs.GetFloat("volume");
        if (PlayerPrefs.GetFloat("volume") == 0)
        {
            muteToggle.isOn = true;
        }
        else
        {
            muteToggle.isOn = false;
        }
       }
}
