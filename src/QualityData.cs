using UnityEngine;

/// <summary>
/// One quality setting: the engine's quality level and, where forced, the screen's height.
/// </summary>
public class QualityData : QualityDataBase
{
    public override void SetQuality()
    {
        QualitySettings.SetQualityLevel((int)quality);

        // The width follows the screen's aspect, e.g. 1080x1920 forced to 1280 lines gives 720x1280.
        if (forceResolution)
            Screen.SetResolution(resolution * Screen.width / Screen.height, resolution, true);
    }
}
