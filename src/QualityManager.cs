/*
 * Keeps one quality entry per GameQuality and the one applied last. ChangeQuality applies each
 * entry matching a value; GetNextQuality picks the one after it, for cycling.
 */
using UnityEngine;

public class QualityManager : MonoBehaviour
{
    public QualityDataBase[] qualityDatas;

    /// <summary>
    /// Starts as Best without applying it; nothing reaches the engine until ChangeQuality runs.
    /// </summary>
    private GameQuality currentQuality = GameQuality.Best;

    public GameQuality CurrentQuality
    {
        get { return currentQuality; }
    }

    /// <summary>
    /// The quality after the current one in qualityDatas, wrapping to the first.
    /// </summary>
    public GameQuality GetNextQuality()
    {
        for (int i = 0; i < qualityDatas.Length; i++)
        {
            if (qualityDatas[i].quality == currentQuality)
                return qualityDatas[(i + 1) % qualityDatas.Length].quality;
        }

        return qualityDatas[0].quality;
    }

    public void ChangeQuality(GameQuality quality)
    {
        foreach (QualityDataBase qualityData in qualityDatas)
        {
            if (qualityData.quality == quality)
                qualityData.SetQuality();
        }

        // Stored even when no entry matched.
        currentQuality = quality;
    }
}
