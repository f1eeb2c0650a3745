/*
 * Keeps user settings in PlayerPrefs: the constructor loads them, and Save writes them back. When
 * a key is missing, Load uses the same defaults as the field initializers.
 */
using UnityEngine;

namespace dorroVia.renvoVik.main
{
  public class OptionsModel
  {
    public float musicVolume = 1.0f;
    public float sfxVolume = 1.0f;
    public int qualityLevel = 5;
    public int showFps = 0;
    public RateResultEnum ratedResult;
    public AdResultEnum adResult;

    public OptionsModel()
    {
      Load();
    }

    public void Save()
    {
      PlayerPrefs.SetFloat("musicVolume", musicVolume);
      PlayerPrefs.SetFloat("sfxVolume", sfxVolume);
      PlayerPrefs.SetInt("qualityLevel", qualityLevel);
      PlayerPrefs.SetInt("showFps", showFps);
      PlayerPrefs.SetInt("ratedResult", (int)ratedResult);
    }

    public void Load()
    {
      musicVolume = PlayerPrefs.GetFloat("musicVolume", 1.0f);
      sfxVolume = PlayerPrefs.GetFloat("sfxVolume", 1.0f);
      qualityLevel = PlayerPrefs.GetInt("qualityLevel", 5);
      showFps = PlayerPrefs.GetInt("showFps", 0);
      // The rating result is stored as its integer value and reads as 0 when it was never saved.
      ratedResult = (RateResultEnum)PlayerPrefs.GetInt("ratedResult", 0);
    }
  }
}
