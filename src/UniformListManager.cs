/*
 * Holds the uniform materials and per-gender color types, and answers lookups about them. On Start
 * it sorts every uniform index into one of ten color buckets per gender, which
 * GetMyUniformColorArray reads. CheckOverlapColor compares color types directly, and
 * ChangeEnemyUniformTournament uses it to pick a replacement uniform in tournament mode.
 * GetSelectuniformOrder builds the selection order once from the insert data.
 */
using System;
using UnityEngine;
using System.Collections.Generic;

/// <summary>
/// ユニフォームリスト管理
/// </summary>
public class UniformListManager : SingletonCustom<UniformListManager>
{
	/// <summary>
	/// 髪の毛なしのユニフォームが裏向きになるインデックスリスト
	/// </summary>
	private List<int> noneHairList = new List<int> { 40, 41, 42, 43, 44, 45, 46, 47, 48, 49, 50 };

	public List<Material> materialsList;		//マテリアルリスト
	public List<Material> materialsGirlList;		//マテリアルリスト(女子)
	public List<int> modelList;					//モデルリスト０：男子　１：女子
	public List<Material> hairMaterialsList;	//ヘアマテリアルリスト
	public List<int> colorTypeList;				//色タイプリスト
	public List<int> colorTypeFemaleList;				//色タイプリスト

    public Mesh girlFaceMesh;
    public Material girlFaceMaterial;

	/// <summary>
	/// 順序の挿入データ
	/// </summary>
	public struct OrderInsertData {
		/// <summary>
		/// An entry says: right after uniform orderNo in the selection order, place the insertNo
		/// numbers in their listed order.
		/// </summary>
		public OrderInsertData( int _orderNo, int[] _insertNo ) {
			orderNo			= _orderNo;
			insertNo		= _insertNo;
		}
		public int orderNo;
		public int[] insertNo;
	}
	int[] selectUniformOrder = null;
	/// <summary>
	/// 順序挿入データ
	/// </summary>
	private List<OrderInsertData>	selectUniformOrderInsertData = new List<OrderInsertData>(){
		new OrderInsertData( 37 , new int[] { 51 , 52 , 53 , 40 , 41 , 42 , 43 , 50 } ),
	};
	/// <summary>
	/// Working list of numbers not yet placed, consumed from the front while the order is built.
	/// </summary>
	List<int> selectUniformOrderTemp = new List<int>();

	/// <summary>
	/// Each color array holds one list per gender, index 0 and 1, with the uniform numbers of that
	/// color; filled in Start.
	/// </summary>
	public List<int>[] whiteColorNo = { new List<int> (), new List<int> ()};//白系
	public List<int>[] blackColorNo = { new List<int> (), new List<int> ()};//黒系
	public List<int>[] redColorNo = { new List<int> (), new List<int> ()};//赤系
	public List<int>[] blueColorNo = { new List<int> (), new List<int> ()};//青系
	public List<int>[] greenColorNo = { new List<int> (), new List<int> ()};//緑系
	public List<int>[] yellowColorNo = { new List<int> (), new List<int> ()};//黄色系
	public List<int>[] pinkColorNo = { new List<int> (), new List<int> ()};//桃系
	public List<int>[] orangeColorNo = { new List<int> (), new List<int> ()};//オレンジ系
	public List<int>[] grayColorNo = { new List<int> (), new List<int> ()};//グレー系
	public List<int>[] purpleColorNo = { new List<int> (), new List<int> ()};//紫系

	void Start ()
	{
		// Covers every material index for both genders; GetColorTypeNo replaces an index past its
		// color list with 0, so such uniforms take uniform 0's color type.
		for (int i = 0; i < GetNum (); i++) {
			for (int j = 0; j < 2; j ++) {
				switch (GetColorTypeNo (i, j) ) {
				case 0:
					whiteColorNo [j].Add (i);
					break;
				case 1:
					blackColorNo [j].Add (i);
					break;
				case 2:
					redColorNo [j].Add (i);
					break;
				case 3:
					blueColorNo [j].Add (i);
					break;
				case 4:
					greenColorNo [j].Add (i);
					break;
				case 5:
					yellowColorNo [j].Add (i);
					break;
				case 6:
					pinkColorNo [j].Add (i);
					break;
				case 7:
					orangeColorNo [j].Add (i);
					break;
				case 8:
					grayColorNo [j].Add (i);
					break;
				case 9:
					purpleColorNo [j].Add (i);
					break;
				// Color types outside 0 to 9 are filed as white.
				default:
					whiteColorNo [j].Add (i);
					break;
				}
			}
		}
	}

	/// <summary>
	/// ユニフォームマテリアル設定
	/// </summary>
	public Material GetMaterial(int _no,bool _isGirl = false)
	{
		// Indices at or above the count are logged and replaced with 0; the girl list is indexed
		// with the same bound, so it needs as many entries as materialsList.
		if (_no >= GetNum())
		{
			Debug.LogError("ユニフォーム番号が存在しません！ --> " + _no);
			_no = 0;
		}

		if(_isGirl)
		{
			return materialsGirlList[_no];
		}
		return materialsList[_no];
	}
	/// <summary>
	/// ユニフォームヘアマテリアル設定
	/// </summary>
	public Material GetHairMaterial(int _no)
	{
		// Same fallback to entry 0 for hair numbers past the list.
		if (_no >= hairMaterialsList.Count)
		{
			Debug.LogError("髪マテリアル番号が存在しません！ --> " + _no);
			_no = 0;
		}
		return hairMaterialsList[_no];
	}
	/// <summary>
	/// 色タイプ設定
	/// </summary>
	public int GetColorTypeNo(int _uniformNo , int _genderNo)
	{
		// Gender 0 reads colorTypeList; any other value reads colorTypeFemaleList.
		if (_genderNo == 0)
		{
			if (_uniformNo >= colorTypeList.Count) {
				Debug.LogError ("ユニフォーム番号が存在しません！ --> " + _uniformNo);
				_uniformNo = 0;
			}
			return colorTypeList [_uniformNo];
		}
		else
		{
			if (_uniformNo >= colorTypeFemaleList.Count) {
				Debug.LogError ("ユニフォーム番号が存在しません！ --> " + _uniformNo);
				_uniformNo = 0;
			}
			return colorTypeFemaleList [_uniformNo];
		}
	}

	/// <summary>
	/// ユニフォームリスト最大数
	/// </summary>
	public int GetNum()
	{
		// Start, GetMaterial and the random pick in ChangeEnemyUniformTournament are all bounded
		// by this count.
		return materialsList.Count;
	}
	/// <summary>
	/// ユニフォーム色被りチェック
	/// <returns>true:被っている false:被っていない</returns>
	/// </summary>
	/// <param name="_uniformNo1">番号１</param>
	/// <param name="_uniformNo2">番号２ </param>
	/// <param name="_genderNo1">性別番号１ </param>
	/// <param name="_genderNo2">性別番号２ </param>
	public bool CheckOverlapColor (int _uniformNo1 , int _uniformNo2,int _genderNo1 , int _genderNo2)
	{
		// True when both uniforms, each read with its own gender, have the same color type number;
		// two uniforms of type 3 overlap even if their genders differ.
		return GetColorTypeNo (_uniformNo1, _genderNo1) == GetColorTypeNo (_uniformNo2,_genderNo2);
	}

	/// <summary>
	/// 髪がないかを調べる
	/// </summary>
	/// <returns><c>true</c> 髪がない。 <c>false</c> 髪はある。</returns>
	/// <param name="_no">ユニフォーム番号</param>
	public bool CheckNoneHair(int _no)
	{
		return noneHairList.Contains(_no);
	}

	/// <summary>
	/// ユニフォームの色かぶり 相手のユニフォーム変更
	/// </summary>
	public void ChangeEnemyUniformTournament()
	{
		// Does nothing outside tournament mode, or when the 1P and 2P uniforms already differ in
		// color.
		if(!GameSaveData.CheckSelectMainGameMode( GameSaveData.MainGameMode.TOURNAMENT ) )
		{
			return;
		}

		//ユニフォーム色かぶり
		if (!SingletonCustom<UniformListManager>.Instance.CheckOverlapColor(
			SchoolData.GetCommonUniformNo( SchoolData.MY_PLAYER_COMMON_PARAM.MY_PLAYER_1P_ID ,GameSaveData.MainGameMode.NONE	)	,
			SchoolData.GetCommonUniformNo( SchoolData.MY_PLAYER_COMMON_PARAM.MY_PLAYER_2P_ID ,GameSaveData.MainGameMode.NONE )		,
			SchoolData.GetCommonGenderNo( SchoolData.MY_PLAYER_COMMON_PARAM.MY_PLAYER_1P_ID ,GameSaveData.MainGameMode.NONE	)	,
			SchoolData.GetCommonGenderNo( SchoolData.MY_PLAYER_COMMON_PARAM.MY_PLAYER_2P_ID ,GameSaveData.MainGameMode.NONE)
		)){
			return;
		}

		// The loop draws from 0 to count minus one and ends only when a number qualifies. The
		// number must differ in color from the 1P uniform, with the candidate read using the 2P
		// gender. It must also not be the 1P uniform and must appear in none of the three unlock
		// tables. The winner is saved under the 1P id with the BATTLE_OPPONENT data type.
		int changeUniformNo;

		//ユニーク番号を探す
		do
		{
			changeUniformNo = UnityEngine.Random.Range(0, SingletonCustom<UniformListManager>.Instance.GetNum());
		} while (SingletonCustom<UniformListManager>.Instance.CheckOverlapColor(
		SchoolData.GetCommonUniformNo(SchoolData.MY_PLAYER_COMMON_PARAM.MY_PLAYER_1P_ID, GameSaveData.MainGameMode.NONE),
		changeUniformNo,
		SchoolData.GetCommonGenderNo(SchoolData.MY_PLAYER_COMMON_PARAM.MY_PLAYER_1P_ID	, GameSaveData.MainGameMode.NONE),
		SchoolData.GetCommonGenderNo(SchoolData.MY_PLAYER_COMMON_PARAM.MY_PLAYER_2P_ID, GameSaveData.MainGameMode.NONE)
		) 
		|| changeUniformNo == SchoolData.GetCommonUniformNo(SchoolData.MY_PLAYER_COMMON_PARAM.MY_PLAYER_1P_ID, GameSaveData.MainGameMode.NONE)
		|| GameDataParams.UNIFORM_UNLOCK_DESC.ContainsKey(changeUniformNo)
		|| GameDataParams.UNIFORM_1VS1_UNLOCK_DESC.ContainsKey(changeUniformNo)
		|| GameDataParams.UNIFORM_TOURNAMENT_UNLOCK_DESC.ContainsKey(changeUniformNo)
		);


		//色被りしないユニフォームNoに設定
		SchoolData.SetUniformNo(SchoolData.MY_PLAYER_COMMON_PARAM.MY_PLAYER_1P_ID, changeUniformNo, SchoolData.DataType.BATTLE_OPPONENT, true);

		UnityEngine.Debug.Log("ユニフォームの色かぶり 相手のユニフォーム変更");
	}

	/// <summary>
	/// 指定された番号と同じ色のユニフォームへの番号を配列で返す
	/// </summary>
	/// <returns>同じ色のユニフォーム</returns>
	/// <param name="_no">ユニフォーム番号</param>
	public int[] GetMyUniformColorArray( int _no,int _genderNo )
	{
		// Goes through the color types in order and returns the first bucket for this gender that
		// contains the number; a number in no bucket gets the white bucket, and ToArray builds a
		// new array each time.
		int uniformColorNo = _no;

		for (int i = 0; i <= (int)UniformColorType.Purple; i++)
		{
			switch (i)
			{
			case (int)UniformColorType.White:
				if (whiteColorNo [_genderNo].Contains (uniformColorNo))
				{
					return DeepCopyHelper.DeepCopy (whiteColorNo[_genderNo]).ToArray ();
				}
				break;
			case (int)UniformColorType.Black:
				if (blackColorNo [_genderNo].Contains (uniformColorNo))
				{
					return DeepCopyHelper.DeepCopy (blackColorNo[_genderNo]).ToArray ();
				}
				break;
			case (int)UniformColorType.Red:
				if (redColorNo [_genderNo].Contains (uniformColorNo))
				{
					return  DeepCopyHelper.DeepCopy (redColorNo[_genderNo]).ToArray ();
				}
				break;
			case (int)UniformColorType.Blue:
				if (blueColorNo [_genderNo].Contains (uniformColorNo))
				{
					return DeepCopyHelper.DeepCopy (blueColorNo[_genderNo]).ToArray ();
				}
				break;
			case (int)UniformColorType.Green:
				if (greenColorNo [_genderNo].Contains (uniformColorNo))
				{
					return DeepCopyHelper.DeepCopy (greenColorNo[_genderNo]).ToArray ();
				}
				break;
			case (int)UniformColorType.Yellow:
				if (yellowColorNo [_genderNo].Contains (uniformColorNo))
				{
					return DeepCopyHelper.DeepCopy (yellowColorNo[_genderNo]).ToArray ();
				}
				break;
			case (int)UniformColorType.Pink:
				if (pinkColorNo [_genderNo].Contains (uniformColorNo))
				{
					return DeepCopyHelper.DeepCopy (pinkColorNo[_genderNo]).ToArray ();
				}
				break;
			case (int)UniformColorType.Orange:
				if (orangeColorNo [_genderNo].Contains (uniformColorNo))
				{
					return DeepCopyHelper.DeepCopy (orangeColorNo[_genderNo]).ToArray ();
				}
				break;
			case (int)UniformColorType.Gray:
				if (grayColorNo [_genderNo].Contains (uniformColorNo))
				{
					return DeepCopyHelper.DeepCopy(grayColorNo[_genderNo]).ToArray();
				}
				break;
			case (int)UniformColorType.Purple:
				if (purpleColorNo [_genderNo].Contains (uniformColorNo))
				{
					return DeepCopyHelper.DeepCopy (purpleColorNo[_genderNo]).ToArray ();
				}
				break;
			default:
				if (whiteColorNo [_genderNo].Contains (uniformColorNo))
				{
					return DeepCopyHelper.DeepCopy (whiteColorNo[_genderNo]).ToArray ();
				}
				break;
			}
		}
		return DeepCopyHelper.DeepCopy (whiteColorNo[_genderNo]).ToArray ();
	}

	/// <summary>
	/// ユニフォーム順序リストを返す
	/// </summary>
	public int[] GetSelectuniformOrder()
	{
		// Built on the first call and cached; later calls return the same array instance.
		if( selectUniformOrder == null || selectUniformOrder.Length == 0 )
		{
			selectUniformOrder = new int[materialsList.Count];
			for (int i = 0; i < materialsList.Count; i++)
			{
				selectUniformOrderTemp.Add(i);
			}
			int orderInsertIndex = -1;

			// Each slot takes the lowest unplaced number; when that number has insert data, the
			// following slots get its insert numbers, which are removed from the working list.
			// With 54 uniforms the result is 0 to 37, then 51, 52, 53, 40, 41, 42, 43, 50, then
			// 38, 39 and 44 to 49.
			for( int i = 0; i < selectUniformOrder.Length ; i++ ) {
				selectUniformOrder[i] = selectUniformOrderTemp[0];
				selectUniformOrderTemp.RemoveAt(0);
				orderInsertIndex = CheckOrderInsertData( selectUniformOrder[i] );
				if( orderInsertIndex >= 0 ) {
					for( int j = 0; j < selectUniformOrderInsertData[orderInsertIndex].insertNo.Length ; j ++ ) {
						// Advancing i here makes the outer loop resume after the inserted run.
						i++;
						selectUniformOrder[i] = selectUniformOrderInsertData[orderInsertIndex].insertNo[j];
						selectUniformOrderTemp.Remove( selectUniformOrderInsertData[orderInsertIndex].insertNo[j] );
					}
				}
			}
		}
		return selectUniformOrder;
	}

    public Mesh GetGirlFaceMesh()
    {
        return girlFaceMesh;
    }
    public Material GetGirlFaceMaterial()
    {
        return girlFaceMaterial;
    }

	/// <summary>
	/// Linear search for insert data keyed on the given number; returns its index or -1.
	/// </summary>
	private int CheckOrderInsertData( int _orderNo ) {
		for( int i = 0; i < selectUniformOrderInsertData.Count ; i ++ ) {
			if( selectUniformOrderInsertData[i].orderNo == _orderNo ) {
				return i;
			}
		}
		return -1;
	}
}
