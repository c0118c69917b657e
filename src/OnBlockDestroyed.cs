/*
 * On each destroyed block, adds one to both the score and the broken-block count and plays a
 * sound. An octa block also spawns an item at its position. The block is then removed from the
 * block holder's list.
 */
using UnityEngine;

public class OnBlockDestroyed : MonoBehaviour
{
    void Awake()
    {
        Messenger.AddListener<Block>("OnBlockDestroyed", Execute);
    }

    void Execute(Block block)
    {
        GameController.Instance.Score += 1;
        GameController.Instance.BreakedBlock += 1;

        GameController.Instance.soundManager.PlaySound("Brick");

        if (block.blockType == Block.BlockType.OctaBlock)
        {
            Item item = Instantiate(GameController.Instance.itemPrefab).GetComponent<Item>();
            item.transform.position = block.transform.position;
        }

        GameController.Instance.blockHolder.blocks.Remove(block);
    }
}
