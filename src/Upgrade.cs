using TMPro;
using UnityEngine;

/// <summary>
/// A level pickup on the board; a snake passing through it gains Level levels (OnUpgradeHitBySnake).
/// </summary>
public class Upgrade : MonoBehaviour
{
	public TextMeshProUGUI levelText;

	private int level = 1;

	public int Level
	{
		get { return level; }
		set
		{
			level = value;
			levelText.text = "+" + value;
		}
	}
}
