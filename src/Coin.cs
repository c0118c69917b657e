using UnityEngine;

/// <summary>
/// A coin on the board; a snake passing through it collects it (OnCoinHitBySnake).
/// </summary>
public class Coin : MonoBehaviour
{
}
