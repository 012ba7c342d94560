/*
 * Keeps per-team tables of flat (height-ignored) distances from each character to the ball and to
 * both goals, plus each team's ball-order ranking and restricted area. Init must run after the
 * characters exist; it sizes every array from the character list and fills them once. After that,
 * UpdateMethod refreshes the distances each frame and UpdateRestrictedAreaData sets the areas.
 * GetSpacePos searches a grid for the in-court point farthest from every opponent.
 */
using UnityEngine;

/*
 * 試合全体を見るAI
 * チーム毎に、ボール・ゴールとの距離、ボールに近い順、進入制限エリアを計算して持つ
*/
public class MetaArtificialIntelligence
{
	// 進入制限エリアの種類
	public enum RestrictedAreaType
	{
		NONE,
		THROW_IN,	// 相手のスローイン：投げる選手に近づけない
		ALLY_KEEP,	// 味方がボール保持：保持者に近づきすぎない
	}

	// 進入制限エリア(ボール保持者が中心)
	public class InRestrictedArea
	{
		public RestrictedAreaType type = RestrictedAreaType.NONE;
		public float size;
	}

	/// <summary>
	/// Area radii are taken from CharacterScript's spacing constants.
	/// </summary>
	private float THROW_IN_AREA_SIZE = CharacterScript.PERSONAL_SPACE_IN;
	private float ALLY_KEEP_AREA_SIZE = CharacterScript.COVER_SPACE;

	private float[][] distanceFromBall;			// [チーム][キャラ番号]
	private int[][] distanceFromBallOrder;		// [チーム][順番] = キャラ番号(ボールに近い順)
	private float[][] distanceFromMyGoal;
	private float[][] distanceFromOpponentGoal;
	private float[] distanceFromGoalToBall;		// 自チームゴールからボールまで
	private InRestrictedArea[] restrictedArea;

	/// <summary>
	/// The list is read on every access, so team and character counts always come from it.
	/// </summary>
	private MainCharacterManager.CharacterList[] CharaList { get { return CAC.MCM.CharaList; } }

	//----------------------------------
	// 初期化(キャラクター生成後)
	//----------------------------------
	public void Init()
	{
		int teamNum = CharaList.Length;
		distanceFromBall = new float[teamNum][];
		distanceFromBallOrder = new int[teamNum][];
		distanceFromMyGoal = new float[teamNum][];
		distanceFromOpponentGoal = new float[teamNum][];
		distanceFromGoalToBall = new float[teamNum];
		restrictedArea = new InRestrictedArea[teamNum];
		for (int team = 0; team < teamNum; team++)
		{
			int charaNum = CharaList[team].charas.Length;
			distanceFromBall[team] = new float[charaNum];
			distanceFromBallOrder[team] = new int[charaNum];
			distanceFromMyGoal[team] = new float[charaNum];
			distanceFromOpponentGoal[team] = new float[charaNum];
			restrictedArea[team] = new InRestrictedArea();
		}
		// Filling the tables here means the getters already return values before the first
		// per-frame update.
		UpdateMethod();
	}

	//----------------------------------
	// 距離と順番の更新(毎フレーム)
	//----------------------------------
	public void UpdateMethod()
	{
		Vector3 ballPos = CAC.BM.GetBallPos(true);
		for (int team = 0; team < CharaList.Length; team++)
		{
			distanceFromGoalToBall[team] = FlatLength(CAC.FM.GetMyGoal(team).position, ballPos);
			for (int no = 0; no < CharaList[team].charas.Length; no++)
			{
				Vector3 pos = CharaList[team].charas[no].GetPos();
				distanceFromBall[team][no] = FlatLength(pos, ballPos);
				distanceFromMyGoal[team][no] = FlatLength(pos, CAC.FM.GetMyGoal(team).position);
				distanceFromOpponentGoal[team][no] = FlatLength(pos, CAC.FM.GetOpponentGoal(team).position);
				// ボールに近い順に並べる(挿入ソート)
				int order = no;
				while (order > 0 && distanceFromBall[team][distanceFromBallOrder[team][order - 1]] > distanceFromBall[team][no])
				{
					distanceFromBallOrder[team][order] = distanceFromBallOrder[team][order - 1];
					order--;
				}
				distanceFromBallOrder[team][order] = no;
			}
		}
	}

	//----------------------------------
	// 進入制限エリアの更新
	//----------------------------------
	public void UpdateRestrictedAreaData()
	{
		CharacterScript haveBallChara = CAC.MCM.GetHaveBallChara();
		for (int team = 0; team < restrictedArea.Length; team++)
		{
			// Each team is reset first, so an area from an earlier call does not survive once the
			// ball is loose or the state changes.
			restrictedArea[team].type = RestrictedAreaType.NONE;
			restrictedArea[team].size = 0f;
			if (haveBallChara == null)
			{
				continue;
			}
			// During a throw-in only the team without the ball is kept away. In play, only the
			// holder's own team gets the smaller ALLY_KEEP area.
			if (haveBallChara.TeamNo != team && CAC.MGM.CheckGameState(MainGameManager.GameState.THROW_IN))
			{
				restrictedArea[team].type = RestrictedAreaType.THROW_IN;
				restrictedArea[team].size = THROW_IN_AREA_SIZE;
			}
			else if (haveBallChara.TeamNo == team && CAC.MGM.CheckInPlay())
			{
				restrictedArea[team].type = RestrictedAreaType.ALLY_KEEP;
				restrictedArea[team].size = ALLY_KEEP_AREA_SIZE;
			}
		}
	}

	//----------------------------------
	// 空いている場所を探す
	// _centerPosからチームの向きで x:_xRangeMin～_xRangeMax、前後:_yRangeMin～_yRangeMax の範囲を1ずつ調べ、
	// 相手選手から一番離れたコート内の座標を返す
	//----------------------------------
	public Vector3 GetSpacePos(Vector3 _centerPos, int _xRangeMin, int _xRangeMax, int _yRangeMin, int _yRangeMax, int _teamNo)
	{
		// Two teams are assumed: 0 maps to 1 and any other number maps to 0.
		int opponentTeamNo = _teamNo == 0 ? 1 : 0;
		Vector3 centerLocal = CAC.FM.ConvertLocalPos(_centerPos, _teamNo);
		Vector3 spacePos = _centerPos;
		float maxSpace = -1f;
		// Both ranges are inclusive whole units in the team's local axes; for example, x -2..2 and
		// y 0..3 check 20 points.
		for (int x = _xRangeMin; x <= _xRangeMax; x++)
		{
			for (int y = _yRangeMin; y <= _yRangeMax; y++)
			{
				Vector3 checkPos = CAC.FM.ConvertWorldPos(centerLocal + new Vector3(x, 0f, y), _teamNo);
				if (!CAC.FM.CheckInCourt(checkPos))
				{
					continue;
				}
				// Space is the distance to the nearest opponent, and the point with the largest
				// such distance wins. Ties keep the first point found, and if no point is in
				// court, _centerPos is returned.
				float space = float.MaxValue;
				for (int no = 0; no < CharaList[opponentTeamNo].charas.Length; no++)
				{
					space = Mathf.Min(space, FlatLength(CharaList[opponentTeamNo].charas[no].GetPos(), checkPos));
				}
				if (space > maxSpace)
				{
					maxSpace = space;
					spacePos = checkPos;
				}
			}
		}
		return spacePos;
	}

	//----------------------------------
	// getter
	//----------------------------------
	public int GetDistanceFromBallOrder(int _teamNo, int _order)
	{
		return distanceFromBallOrder[_teamNo][_order];
	}

	// _opponent : 相手チームの同じ番号のキャラ
	public float GetDistanceFromBall(int _teamNo, int _charaNo, bool _opponent = false)
	{
		// With _opponent set, the same character number is read from the other team.
		return distanceFromBall[_opponent ? (_teamNo == 0 ? 1 : 0) : _teamNo][_charaNo];
	}

	public float GetDistanceFromMyGoal(int _teamNo, int _charaNo)
	{
		return distanceFromMyGoal[_teamNo][_charaNo];
	}

	public float GetDistanceFromOpponentGoal(int _teamNo, int _charaNo)
	{
		return distanceFromOpponentGoal[_teamNo][_charaNo];
	}

	public float GetDistanceFromGoalToBall(int _teamNo)
	{
		return distanceFromGoalToBall[_teamNo];
	}

	public InRestrictedArea GetRestrictedArea(int _teamNo)
	{
		return restrictedArea[_teamNo];
	}

	// 高さを無視した距離
	private float FlatLength(Vector3 _pos1, Vector3 _pos2)
	{
		// Copying y makes height irrelevant; Vector3 is a struct, so the caller's positions are
		// untouched.
		_pos1.y = _pos2.y;
		return CalcManager.Length(_pos1, _pos2);
	}
}
