// Plain stand-in for a block of the game's puzzle board, which isn't in the first commit.
using UnityEngine;

/// <summary>
/// One cell of BlockManager's board: its colour, type and plate. BlockManager creates and moves
/// the blocks; a block itself only starts its own release or type change.
/// </summary>
public class Block : MonoBehaviour
{
	public BlockManager blockManager;
	public int x;
	public int y;
	public BlockManager.BlockType type;
	//色番号
	public int blockColor;
	//消去中
	public bool releaseFlag;
	public UISprite sprite;
	//皿
	public UISprite plateSprite;
	public int plateLife;
	public ParticleSystem bonusParticle;

	//消去開始
	public void ReleaseTweenStart()
	{
		blockManager.ReleaseBlock(this);
	}

	//種類変更開始
	public void TypeChangeTweenStart(BlockManager.BlockType type)
	{
		this.type = type;
		++blockManager.typeCreateCounts[(int)type];
		if(type == BlockManager.BlockType.RainbowMaster)
		{
			sprite.spriteName = blockManager.spriteNameSameColorRelease;
		}
	}
}
