// Plain stand-in for the game's puzzle board, which isn't in the first commit.
using UnityEngine;
using System.Collections.Generic;

/// <summary>
/// The board of the current stage (WorldManager's set and stage number): size, colours, plates and
/// boss from the stage data. It has no special blocks, goal blocks or enemies, and does not place
/// the items of startCreateBlocks; a plate breaks when the block on it is released.
/// Geometry: block (x, y) is a child of this object at localPosition (x * 100, y * 100, 0), and
/// blocks[y, x] is found by eyeCamera.WorldToScreenPoint of its position. With this object at the
/// origin and a camera whose WorldToScreenPoint is identity, a press (mouse button 0 down) at
/// (x * 100, y * 100) and a release at a side neighbour's point swap the two blocks; a point
/// counts for the nearest block within 50 of it.
/// A swap that lines up three or more of a colour is judged at once: the judge timing methods are
/// sent and the lines are released and refilled with random colours; then, one step a frame as
/// the tweens would take, new lines are released while they form, and the frame after the last
/// step the combo finish methods are sent. Input waits for the chain. Any other swap is put back. After hintTime seconds
/// without a touch, hintBlockA and hintBlockB are the first swap that lines up three, and hintMark
/// sits on hintBlockA.
/// </summary>
public class BlockManager : MonoBehaviour
{
	public enum Type
	{
		SameColorRelease,
		Slow,
		Bomb,
		CrossRelease,
	}

	public enum BlockType
	{
		Master,
		RainbowMaster,
		Bomb,
		BombMixed,
		CrossMixed,
		CrossRelease,
		LineX,
		LineY,
	}

	public class BlockAttribute
	{
		public bool autoRelease;
		public bool sameCheckFlag;
		public bool releasePossible;
		public bool clearBlockFlag;
		public bool enemyFlag;

		public BlockAttribute(bool sameCheckFlag, bool releasePossible)
		{
			this.sameCheckFlag = sameCheckFlag;
			this.releasePossible = releasePossible;
		}
	}

	//ブロック間隔
	private const float cellSize = 100;

	//ステージ開始時に置くアイテム
	public static List<Type> startCreateBlocks = new List<Type>();

	public Dictionary<BlockType, BlockAttribute> blockAttributeList = new Dictionary<BlockType, BlockAttribute>()
	{
		{ BlockType.Master, new BlockAttribute(true, true) },
		{ BlockType.RainbowMaster, new BlockAttribute(false, true) },
		{ BlockType.Bomb, new BlockAttribute(false, true) },
		{ BlockType.BombMixed, new BlockAttribute(false, true) },
		{ BlockType.CrossMixed, new BlockAttribute(false, true) },
		{ BlockType.CrossRelease, new BlockAttribute(false, true) },
		{ BlockType.LineX, new BlockAttribute(false, true) },
		{ BlockType.LineY, new BlockAttribute(false, true) },
	};

	public Camera eyeCamera;
	public int blockTotalX;
	public int blockTotalY;
	[System.NonSerialized]
	public Block[,] blocks;

	//色ごとのスプライト名
	public string[] spriteNamesValue = { "block_1_1", "block_2_1", "block_3_1", "block_4_1", "block_5_1", "block_6_1", "block_7_1" };
	//このステージの色
	public List<string> spriteNames = new List<string>();
	//色ごとのパーティクルマテリアル
	public Material[] particleMaterials;
	public string onSpriteNameBomb = "block_16_1";
	public string onSpriteNameCrossRelease = "block_14_1";
	public string onSpriteNameLineXRelease = "block_12_1";
	public string onSpriteNameLineYRelease = "block_13_1";
	public string spriteNameSameColorRelease = "block_19_1";

	public LineReleaseEffect lineXReleaseEffect;
	public LineReleaseEffect lineYReleaseEffect;
	public NineReleaseEffect nineReleaseEffect;
	public RainbowBlockEffect rainbowBlockEffect;
	public DamageEffect damageEffect;

	public bool stopFlag;
	public bool bossFlag;
	public int clearBlockATotal;
	public int clearBlockBTotal;
	public int clearBlockCTotal;
	public int plateTotal;
	public int enemyTotal;
	//種類ごとの生成数
	public int[] typeCreateCounts;
	//色ごとの消去数
	public int[] colorReleaseCounts;
	//最後に消えた数
	public int releaseTotal;
	public int comboCount;

	public List<CallMethod> judgeTimingCallMethodList = new List<CallMethod>();
	public List<CallMethod> comboFinishCallMethodList = new List<CallMethod>();
	public List<System.Action> blockReleaseFuncs = new List<System.Action>();

	//ヒントが出るまでの時間
	public float hintTime = 5;
	public Block hintBlockA;
	public Block hintBlockB;
	public UISprite hintMark;
	private float hintTimer;

	private Block pressBlock;
	//連鎖中
	private bool chainFlag;

	public void Init()
	{
		int stageIndex = WorldManager.GetStageNumber() - 1;
		blockTotalX = int.Parse(WorldManager.GetStageData(stageIndex, StageData.DataOffset.BlockTotalX));
		blockTotalY = int.Parse(WorldManager.GetStageData(stageIndex, StageData.DataOffset.BlockTotalY));
		int colorTotal = int.Parse(WorldManager.GetStageData(stageIndex, StageData.DataOffset.ColorTotal));
		spriteNames.Clear();
		for(int ii = 0; ii < colorTotal; ++ii)
		{
			spriteNames.Add(spriteNamesValue[ii]);
		}
		plateTotal = int.Parse(WorldManager.GetStageData(stageIndex, StageData.DataOffset.Plate));
		bossFlag = WorldManager.GetStageData(stageIndex, StageData.DataOffset.Boss) == "1";
		clearBlockATotal = clearBlockBTotal = clearBlockCTotal = enemyTotal = 0;
		typeCreateCounts = new int[System.Enum.GetValues(typeof(BlockType)).Length];
		colorReleaseCounts = new int[spriteNamesValue.Length];
		if(particleMaterials == null || particleMaterials.Length < spriteNamesValue.Length)
		{
			particleMaterials = new Material[spriteNamesValue.Length];
			for(int ii = 0; ii < particleMaterials.Length; ++ii)
			{
				particleMaterials[ii] = new Material();
				particleMaterials[ii].name = spriteNamesValue[ii];
			}
		}
		releaseTotal = comboCount = 0;
		pressBlock = null;
		chainFlag = false;

		// Init runs again on the same board (GameManager calls it from OnEnable and Start).
		if(blocks != null)
		{
			foreach(Block block in blocks)
			{
				Destroy(block.gameObject);
			}
		}
		blocks = new Block[blockTotalY, blockTotalX];
		for(int y = 0; y < blockTotalY; ++y)
		{
			for(int x = 0; x < blockTotalX; ++x)
			{
				blocks[y, x] = CreateBlock(x, y);
			}
		}
		for(int ii = 0; ii < plateTotal;)
		{
			Block block = blocks[Random.Range(0, blockTotalY), Random.Range(0, blockTotalX)];
			if(block.plateLife == 0)
			{
				block.plateLife = 1;
				block.plateSprite.gameObject.SetActive(true);
				++ii;
			}
		}
		ClearHint();
	}

	void Update ()
	{
		if(blocks == null || stopFlag)
		{
			pressBlock = null;
			return;
		}
		if(chainFlag)
		{
			Chain();
			return;
		}
		UpdateHint();

		if(Input.GetMouseButtonDown(0))
		{
			pressBlock = FindBlock(Input.mousePosition);
			ClearHint();
		}
		if(Input.GetMouseButtonUp(0) && pressBlock != null)
		{
			Block target = FindBlock(Input.mousePosition);
			if(target != null && System.Math.Abs(target.x - pressBlock.x) + System.Math.Abs(target.y - pressBlock.y) == 1)
			{
				Swap(pressBlock, target);
			}
			pressBlock = null;
			ClearHint();
		}
	}

	//残り手数5
	public void SetMoves5Left()
	{
		Debug.Log("BlockManager: 5 moves left");
	}

	//一つ消す
	public void ReleaseBlock(Block block)
	{
		ClearHint();
		block.releaseFlag = true;
		Release();
		chainFlag = true;
	}

	private Block CreateBlock(int x, int y)
	{
		GameObject obj = new GameObject("Block" + x + "_" + y);
		obj.transform.parent = transform;
		obj.transform.localPosition = new Vector3(x * cellSize, y * cellSize, 0);
		Block block = obj.AddComponent<Block>();
		block.blockManager = this;
		block.x = x;
		block.y = y;
		block.sprite = obj.AddComponent<UISprite>();

		GameObject plate = new GameObject("Plate");
		plate.transform.parent = obj.transform;
		block.plateSprite = plate.AddComponent<UISprite>();
		block.plateSprite.spriteName = "plate";
		block.plateSprite.depth = -1;
		plate.SetActive(false);

		GameObject particle = new GameObject("BonusParticle");
		particle.transform.parent = obj.transform;
		block.bonusParticle = particle.AddComponent<ParticleSystem>();
		particle.AddComponent<Renderer>();

		// The first colours are drawn so that the board starts with no line of three.
		int color;
		do
		{
			color = Random.Range(0, spriteNames.Count);
		}
		while((x >= 2 && blocks[y, x - 1].blockColor == color && blocks[y, x - 2].blockColor == color) ||
			(y >= 2 && blocks[y - 1, x].blockColor == color && blocks[y - 2, x].blockColor == color));
		SetBlock(block, color, BlockType.Master);
		return block;
	}

	private void SetBlock(Block block, int color, BlockType type)
	{
		block.blockColor = color;
		block.type = type;
		block.releaseFlag = false;
		block.sprite.spriteName = spriteNames[color];
	}

	//ポイントに一番近いブロック
	private Block FindBlock(Vector3 point)
	{
		Block target = null;
		float minDist = cellSize / 2;
		for(int y = 0; y < blockTotalY; ++y)
		{
			for(int x = 0; x < blockTotalX; ++x)
			{
				float dist = Vector2.Distance(eyeCamera.WorldToScreenPoint(blocks[y, x].transform.position), point);
				if(dist <= minDist)
				{
					minDist = dist;
					target = blocks[y, x];
				}
			}
		}
		return target;
	}

	private void Exchange(Block a, Block b)
	{
		int color = a.blockColor;
		BlockType type = a.type;
		SetBlock(a, b.blockColor, b.type);
		SetBlock(b, color, type);
	}

	private void Swap(Block a, Block b)
	{
		Exchange(a, b);
		if(!CheckLines(true))
		{
			Exchange(a, b);
			return;
		}

		//判定タイミング
		for(int ii = 0; ii < judgeTimingCallMethodList.Count; ++ii)
		{
			judgeTimingCallMethodList[ii].Send();
		}
		Release();
		chainFlag = true;
	}

	//連鎖を一段進める。消すものがなければ連鎖終了
	private void Chain()
	{
		CheckLines(true);
		foreach(Block block in blocks)
		{
			if(block.releaseFlag)
			{
				Release();
				return;
			}
		}
		chainFlag = false;
		ComboFinish();
	}

	//3つ以上並んだ色を探す。markならreleaseFlagを立てる
	private bool CheckLines(bool mark)
	{
		bool found = false;
		for(int y = 0; y < blockTotalY; ++y)
		{
			for(int x = 0; x < blockTotalX; ++x)
			{
				if(x + 2 < blockTotalX && SameColor(blocks[y, x], blocks[y, x + 1]) && SameColor(blocks[y, x], blocks[y, x + 2]))
				{
					found = true;
					if(mark)
					{
						blocks[y, x].releaseFlag = blocks[y, x + 1].releaseFlag = blocks[y, x + 2].releaseFlag = true;
					}
				}
				if(y + 2 < blockTotalY && SameColor(blocks[y, x], blocks[y + 1, x]) && SameColor(blocks[y, x], blocks[y + 2, x]))
				{
					found = true;
					if(mark)
					{
						blocks[y, x].releaseFlag = blocks[y + 1, x].releaseFlag = blocks[y + 2, x].releaseFlag = true;
					}
				}
			}
		}
		return found;
	}

	private bool SameColor(Block a, Block b)
	{
		return blockAttributeList[a.type].sameCheckFlag && blockAttributeList[b.type].sameCheckFlag && a.blockColor == b.blockColor;
	}

	//releaseFlagの立ったブロックを消して埋める
	private void Release()
	{
		releaseTotal = 0;
		foreach(Block block in blocks)
		{
			if(block.releaseFlag)
			{
				++releaseTotal;
				++colorReleaseCounts[block.blockColor];
				if(block.plateLife > 0 && --block.plateLife == 0)
				{
					block.plateSprite.gameObject.SetActive(false);
					--plateTotal;
				}
				SetBlock(block, Random.Range(0, spriteNames.Count), BlockType.Master);
			}
		}
		++comboCount;
		for(int ii = 0; ii < blockReleaseFuncs.Count; ++ii)
		{
			blockReleaseFuncs[ii]();
		}
	}

	private void ComboFinish()
	{
		for(int ii = 0; ii < comboFinishCallMethodList.Count; ++ii)
		{
			comboFinishCallMethodList[ii].Send();
		}
		releaseTotal = 0;
		comboCount = 0;
	}

	private void UpdateHint()
	{
		hintTimer += Time.deltaTime;
		if(hintBlockA != null || hintTimer < hintTime)
		{
			return;
		}
		// The hint is the first swap, from the bottom left, that lines up three.
		for(int y = 0; y < blockTotalY && hintBlockA == null; ++y)
		{
			for(int x = 0; x < blockTotalX && hintBlockA == null; ++x)
			{
				if(x + 1 < blockTotalX && CheckSwap(blocks[y, x], blocks[y, x + 1]))
				{
					hintBlockB = blocks[y, x + 1];
				}
				else if(y + 1 < blockTotalY && CheckSwap(blocks[y, x], blocks[y + 1, x]))
				{
					hintBlockB = blocks[y + 1, x];
				}
				if(hintBlockB != null)
				{
					hintBlockA = blocks[y, x];
					hintMark.transform.position = hintBlockA.transform.position;
					hintMark.gameObject.SetActive(true);
				}
			}
		}
	}

	private bool CheckSwap(Block a, Block b)
	{
		Exchange(a, b);
		bool found = CheckLines(false);
		Exchange(a, b);
		return found;
	}

	private void ClearHint()
	{
		hintTimer = 0;
		hintBlockA = null;
		hintBlockB = null;
		hintMark.gameObject.SetActive(false);
	}
}
