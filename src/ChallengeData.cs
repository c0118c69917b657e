using System;
using UnityEngine;

[CreateAssetMenu(fileName = "ChallengeData", menuName = "Data/ChallengeData")]
public class ChallengeData : ScriptableObject
{
    public ChallengeDataItem[] items;
}

[Serializable]
public class ChallengeDataItem
{
    // A challenge starts the snake at startLevel and is won on reaching goalLevel.
    public int startLevel;
    public int goalLevel;
    public int bonusPrice;
}
