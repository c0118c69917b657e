using UnityEngine;

public class PlayerDataExample : PlayerDataBase
{
    public int coin;
}
