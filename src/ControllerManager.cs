/*
 * Turns raw touches from TouchManager into virtual-stick movement and tap input for two players,
 * each with two touch slots. UpdateMethod runs once per frame in fixed passes: shift stored finger
 * numbers for new touches, advance active slots, assign new touches and handle releases, move the
 * stick graphics, shift finger numbers back after releases, and finally show or hide the sticks. A
 * slot whose touch began on its player's "left" side becomes the move finger after a short drag;
 * other slots turn into taps when released. Callers read the result through GetMoveDir,
 * GetMoveLength, IsTap and GetTapTime, and consume taps with ResetTapData. Init loads the stick
 * visibility preference from PlayerPrefs.
 */
using UnityEngine;

/// <summary>
/// コントローラーを管理するクラス
/// </summary>
public class ControllerManager : SingletonCustom<ControllerManager>
{
	/// <summary> スティック動作最大 </summary>
	static readonly float STICK_MOVE_MAX = 85f;
	/// <summary> タッチ動作最大 </summary>
	static readonly float FINGER_MOVE_MAX = 85f;
	/// <summary> タッチフィールド </summary>
	[SerializeField,Header("タッチエリア")] GameObject touchArea;
	/// <summary> スティック </summary>
	[SerializeField,Header("スティック")] StickObj[] stickObj;
	/// <summary> タッチデータ </summary>
	[System.Serializable]
	public struct TouchData
	{
		/// <summary> 指の番号 </summary>
		public int fingerNo;
		/// <summary> 初期位置 </summary>
		public Vector3 startPos;
		/// <summary> 現在位置 </summary>
		public Vector3 nowPos;
		/// <summary>
		/// Position from the previous update; it is copied from nowPos before nowPos is refreshed.
		/// </summary>
		public Vector3 prevPos;
		/// <summary> タッチ時間 </summary>
		public float touchTime;
		/// <summary> タッチ時間保持用 </summary>
		public float touchTimeBk;
		/// <summary> タッチ時間リセット時間 </summary>
		public float touchTimeResetTime;
		/// <summary> タッチフラグ </summary>
		public bool isTouch;
		/// <summary> 左側フラグ </summary>
		public bool isTouchLeft;
		/// <summary> 汎用変数 </summary>
		public Vector3 temp;
		/// <summary> 指の移動方向 </summary>
		public Vector3 GetDir()
		{
			// Maps a screen drag onto the ground plane by moving screen y into z and zeroing y;
			// for example, a drag of (30, 40) gives (0.6, 0, 0.8), and a zero drag gives zero.
			temp = (nowPos - startPos).normalized;
			temp.z = temp.y;
			temp.y = 0;

			return temp;
		}
		/// <summary> 指の移動強さ </summary>
		public float GetLength()
		{
			// For example, a 120-unit drag returns 85.
			return Mathf.Min(FINGER_MOVE_MAX,(nowPos - startPos).magnitude);
		}
	}
	/// <summary> 指のタッチ情報管理用 </summary>
	[System.Serializable]
	public struct ControllerData
	{
        /// <summary> タッチデータ </summary>
        public TouchData[] touchData;
		/// <summary> 移動している指の番号保持 </summary>
		public int isMove;
		/// <summary> タップしている指の番号保持 </summary>
		public int isTap;
         

        /// <summary>
        /// 指の数指定コンストラクタ
        /// </summary>
        /// <param name="_touchCnt">指の数</param>
        public ControllerData(int _touchCnt)
        {
            // isMove and isTap hold a touchData slot index, not a finger number, and -1 means
            // none. New slots start with isTouch false, and the first update resets them.
            touchData = new TouchData[_touchCnt];
            isMove = -1;
            isTap = -1;
        }

		/// <summary> 指の移動方向 </summary>
		public Vector3 GetMoveDir()
		{
			if(IsMove())
			{
				return touchData[isMove].GetDir();
			}
			else
			{
				return Vector3.zero;
			}
		}
		/// <summary> 指の移動強さ </summary>
		public float GetMoveLength()
		{
			if(IsMove())
			{
				// Normalised to 0..1; for example, a 42.5-unit drag gives 0.5.
				return Mathf.Min(1,touchData[isMove].GetLength() / FINGER_MOVE_MAX);
			}
			else
			{
				return 0;
			}
		}
        /// <summary>
        /// タッチリセット
        /// </summary>
        /// <param name="_no">番号</param>
        /// <param name="_bkReset">保持リセットフラグ</param>
        public void ResetTouchData(int _no,bool _bkReset)
        {
            // Frees the slot and clears the move or tap role if this slot held it; touchTimeBk
            // survives unless _bkReset is true.
            touchData[_no].isTouch = false;
            touchData[_no].touchTime = 0;
            if(_bkReset)
            {
                touchData[_no].touchTimeBk = 0;
            }
            touchData[_no].fingerNo = -1;
            if(isMove == _no)
            {
                isMove = -1;
            }
            if(isTap == _no)
            {
                isTap = -1;
            }
        }
        /// <summary> 移動中フラグ取得 </summary>
        public bool IsMove()
        {
            return isMove != -1;
        }
        
        /// <summary> タップ中フラグ取得 </summary>
        public bool IsTap()
        {
            return isTap != -1;
        }
        /// <summary> タップ中のデータのみリセット </summary>
        public void ResetTapData()
        {
            for(int i = 0; i < touchData.Length; i++)
            {
                // Resets the tapped slot and every slot that did not start on the left side,
                // together with their backup times, so a move finger on the left survives.
                if(isTap == i || touchData[i].isTouchLeft == false)
                {
                    ResetTouchData(i,true);
                }
            }
        }
    }
    /// <summary> スティックデータ </summary>
    [System.Serializable]
    public struct StickObj
	{
		/// <summary> スティック背景 </summary>
		public Transform back;
		/// <summary> スティック </summary>
		public Transform stick;
		/// <summary> ボタン </summary>
		public Transform button;
		/// <summary> ボタン上のテキスト </summary>
		public TMPro.TextMeshPro btnText;
    }

	/// <summary> コントローラーのデータ </summary>
	ControllerData[] controllerData = new ControllerData[]{new ControllerData(2),new ControllerData(2)};
	/// <summary> 現在タッチ中の指の数 </summary>
	int nowTouchCnt;
	/// <summary> プレイヤーナンバー </summary>
	int playerNum = 1;
	/// <summary> 汎用変数 </summary>
	int playerNoTemp;
	/// <summary> 汎用変数 </summary>
	Vector3 touchPosTemp;
	/// <summary> プレイヤープレフ保存用キー </summary>
	string PREF_IS_SHOW_VIRTUAL_STICK = "PREF_IS_SHOW_VIRTUAL_STICK";
	/// <summary>
	/// Defaults to true; the setter also writes the value to PlayerPrefs as 1 or 0.
	/// </summary>
	bool isShowVirtualStick = true;
	public bool IsShowVirtualStick
	{
		get { return isShowVirtualStick; }
		set
		{
			PlayerPrefs.SetInt(PREF_IS_SHOW_VIRTUAL_STICK,value ? 1 : 0);
			isShowVirtualStick = value;
		}
	}

	/// <summary> 初期化 </summary>
	public void Init () 
	{
		// A missing key counts as 1, so the stick is shown by default.
		isShowVirtualStick = PlayerPrefs.GetInt(PREF_IS_SHOW_VIRTUAL_STICK,1) == 1;
	}

	/// <summary>
	/// コントローラー処理更新
	/// </summary>
	public void UpdateMethod () 
	{
		// Pass one: for each new touch index i that an active slot already records, every active
		// slot with finger number i or higher is shifted up by one, leaving index i for the new
		// touch.
		for(int i = 0;i < TouchManager.TOUCH_MAX;i++)
		{
			if(SingletonCustom<TouchManager>.Instance.CheckTouchFlg(TouchManager.TOUCH_TYPE.DOWN,i))
			{
				bool _hitFlg = false;

				for(int a0 = 0;a0 < controllerData.Length;a0++)
				{
					for(int a = 0;a < controllerData[a0].touchData.Length;a++)
					{
						if(controllerData[a0].touchData[a].fingerNo == i)
						{
							if(controllerData[a0].touchData[a].isTouch)
							{
								_hitFlg = true;
								break;
							}
						}
					}
				}

                if(_hitFlg)
                {
					for(int a0 = 0;a0 < controllerData.Length;a0++)
					{
						for(int a = 0;a < controllerData[a0].touchData.Length;a++)
						{
							if(controllerData[a0].touchData[a].fingerNo >=  i)
							{
								if(controllerData[a0].touchData[a].isTouch)
								{
									controllerData[a0].touchData[a].fingerNo += 1;
								}
							}
                        }
					}
                }
			}
		}

		// Pass two: an active slot whose finger still reports DOWN, MOVE or UP (or the Space key
		// case) accumulates time and refreshes its positions; otherwise it is dropped. Inactive
		// slots are reset every frame.
		for(int c = 0;c < controllerData.Length;c++)
		{
			for(int i = 0;i < controllerData[c].touchData.Length;i++)
			{
				if(controllerData[c].touchData[i].isTouch == true)
				{
                    if(controllerData[c].touchData[i].fingerNo >= 0
                       && (SingletonCustom<TouchManager>.Instance.CheckTouchFlg(TouchManager.TOUCH_TYPE.DOWN,controllerData[c].touchData[i].fingerNo)
                       ||SingletonCustom<TouchManager>.Instance.CheckTouchFlg(TouchManager.TOUCH_TYPE.MOVE,controllerData[c].touchData[i].fingerNo)
                       ||SingletonCustom<TouchManager>.Instance.CheckTouchFlg(TouchManager.TOUCH_TYPE.UP,controllerData[c].touchData[i].fingerNo))
					 || (controllerData[c].touchData[i].fingerNo == 1 && Input.GetKey(KeyCode.Space) || Input.GetKeyUp(KeyCode.Space))
                    )
                    {
                        controllerData[c].touchData[i].touchTime += Time.deltaTime;
                        controllerData[c].touchData[i].touchTimeBk += Time.deltaTime;
                        controllerData[c].touchData[i].prevPos = controllerData[c].touchData[i].nowPos;
                        controllerData[c].touchData[i].nowPos = GetTouchPos(TouchManager.TOUCH_TYPE.MAX,controllerData[c].touchData[i].fingerNo);

                        //最大距離
                        if(controllerData[c].IsMove() == false && controllerData[c].touchData[i].GetLength() >= 10f)
                        {
                            {
                                if(controllerData[c].touchData[i].isTouchLeft == true)
                                {
                                    controllerData[c].isMove = i;
                                if(isShowVirtualStick)
                                {
                                stickObj[c].stick.SetLocalPosition(0,0,stickObj[c].stick.localPosition.z);
                                    }
                                }
                            }
                        }
                        //最大距離
                        if(controllerData[c].isMove != i && controllerData[c].touchData[i].GetLength() >= 75f && !controllerData[c].touchData[i].isTouchLeft && !(controllerData[c].touchData[i].fingerNo == 1 && Input.GetKey(KeyCode.Space) || Input.GetKeyUp(KeyCode.Space)))
                        {
								
							controllerData[c].touchData[i].isTouch = false;

                        }
                    }
                    else
                    {
                        controllerData[c].touchData[i].isTouch = false;
                    }
                }
                else
                {
                    // touchTimeResetTime is zeroed on release and grows here afterwards, so
                    // touchTimeBk is cleared only once about 0.5 s have passed since release.
                    controllerData[c].ResetTouchData(i,controllerData[c].touchData[i].touchTimeResetTime >= 0.5f);
                    controllerData[c].touchData[i].touchTimeResetTime += Time.deltaTime;
                }
            }
		}

        // Pass three: a new touch inside the touch area goes to the player chosen by CheckPlayerNo
        // and takes that player's first free slot, and is ignored if both are busy. Its start
        // position fixes isTouchLeft.
        for(int i = 0;i < TouchManager.TOUCH_MAX;i++)
        {
            if(SingletonCustom<TouchManager>.Instance.CheckTouchFlg(TouchManager.TOUCH_TYPE.DOWN,i) && CanTouch(i))
            {
				touchPosTemp = GetTouchPos(TouchManager.TOUCH_TYPE.DOWN,i);
                playerNoTemp = CheckPlayerNo(touchPosTemp);
				
                for(int a = 0;a < controllerData[playerNoTemp].touchData.Length;a++)
                {
                    if(controllerData[playerNoTemp].touchData[a].isTouch == false)
                    {
						controllerData[playerNoTemp].touchData[a].isTouch = true;
                        controllerData[playerNoTemp].touchData[a].fingerNo = i;
        
                        controllerData[playerNoTemp].touchData[a].touchTime = 0;
        
                        controllerData[playerNoTemp].touchData[a].touchTimeBk = 0;
                        controllerData[playerNoTemp].touchData[a].nowPos = controllerData[playerNoTemp].touchData[a].prevPos = controllerData[playerNoTemp].touchData[a].startPos = touchPosTemp;
                        controllerData[playerNoTemp].touchData[a].isTouchLeft = CheckLeftArea(playerNoTemp,controllerData[playerNoTemp].touchData[a].startPos);
                        break;
                    }
                }
            }
			else if(SingletonCustom<TouchManager>.Instance.CheckTouchFlg(TouchManager.TOUCH_TYPE.UP,i) || (i == 1 && Input.GetKeyUp(KeyCode.Space)))
			{
				for(int c = 0;c < controllerData.Length;c++)
				{
					for(int j = 0;j < controllerData[c].touchData.Length;j++)
					{
						if(controllerData[c].touchData[j].isTouch)
						{
							if(i == controllerData[c].touchData[j].fingerNo)
							{
                                if(controllerData[c].isMove != j && controllerData[c].touchData[j].isTouchLeft == false)
                                {
                                    controllerData[c].isTap = j;
								}
                                controllerData[c].touchData[j].touchTimeResetTime = 0;
								controllerData[c].touchData[j].isTouch = false;
								controllerData[c].touchData[j].fingerNo = -1;
                                if(controllerData[c].isMove == j)
                                {
                                    controllerData[c].isMove = -1;
                                }
							}
						}
					}
				}
			}
        }

		// The stick offset is direction × strength × STICK_MOVE_MAX; for example, a full drag to
		// the right puts the stick at (85, 0, 0). stickObj needs at least as many entries as
		// controllerData.
		for(int c = 0;c < controllerData.Length;c++)
		{
			if(stickObj[c].back.gameObject.activeSelf == true)
			{						
				Transform _stickTrans = stickObj[c].stick;
				_stickTrans.SetLocalPosition(controllerData[c].GetMoveDir().x * controllerData[c].GetMoveLength() * STICK_MOVE_MAX
					, controllerData[c].GetMoveDir().z * controllerData[c].GetMoveLength() * STICK_MOVE_MAX
                    , 0);
			}
		}

        // Pass four: after a release at index i, finger numbers above i drop by one, undoing the
        // shift pattern of pass one.
        for(int i = 0;i < TouchManager.TOUCH_MAX;i++)
        {
            if(SingletonCustom<TouchManager>.Instance.CheckTouchFlg(TouchManager.TOUCH_TYPE.UP,i))
            {
				for(int c = 0;c < controllerData.Length;c++)
				{
					for(int j = 0;j < controllerData[c].touchData.Length;j++)
					{
						if(controllerData[c].touchData[j].fingerNo > i)
						{
							controllerData[c].touchData[j].fingerNo -= 1;
						}
					}
				}
            }
        }


        // Mini games show only stick 0; other modes show the stick of each index that is a player,
        // and only when the preference allows it.
        if (GameSaveData.CheckSelectMainGameMode(GameSaveData.MainGameMode.MINI_GAME))
        {
            for (int i = 0; i < stickObj.Length; i++)
            {
                stickObj[i].back.gameObject.SetActive(isShowVirtualStick && i == 0);
            }
        }
        else
        {
            for (int i = 0; i < stickObj.Length; i++)
            {
                stickObj[i].back.gameObject.SetActive(isShowVirtualStick && SingletonCustom<MainCharacterManager>.Instance.IsPlayer(i));
            }
        }
    }

    /// <summary>
    /// タッチ位置取得
    /// </summary>
    /// <param name="_type">タッチされた最終的な種類</param>
    /// <param name="_finger">指の番号</param>
    Vector3 GetTouchPos(TouchManager.TOUCH_TYPE _type, int _finger)
    {
        return SingletonCustom<TouchManager>.Instance.GetTouchPos(_type, _finger);
    }

    /// <summary>
    /// タッチ前ポジション取得
    /// </summary>
    /// <param name="_type">タッチされた最終的な種類</param>
    /// <param name="_finger">指の番号</param>
    Vector3 GetTouchPosPrev(TouchManager.TOUCH_TYPE _type, int _finger)
    {
        return SingletonCustom<TouchManager>.Instance.GetTouchPosPrev(_type, _finger);
    }

    /// <summary>
    /// プレイヤーのインデックスチェック
    /// </summary>
    /// <param name="_pos">スクリーン座標</param>
    /// <returns>プレイヤーのインデックス</returns>
    int CheckPlayerNo(Vector3 _pos)
	{
		// Mini games send every touch to 0; otherwise touches with y at or above 667 go to player
		// 1 only when player 1 is a player, and all others go to 0.
		if(GameSaveData.CheckSelectMainGameMode(GameSaveData.MainGameMode.MINI_GAME))
		{
			return 0;
		}
		else
		{
			if(SingletonCustom<MainCharacterManager>.Instance.IsPlayer(1))
			{
				if(_pos.y >= 667)
				{
					return 1;
				}
				else
				{
					return 0;
				}
			}
			else
			{
				return 0;
			}
		}
	}

    /// <summary>
    /// 重複する指を使えなくする保険
    /// </summary>
    void BanTouchOverlapInsurance()
    {
        // When two active slots share a finger number, CheckPlayerNo runs on the position returned
        // for touch index c. If that does not map to controller c the first slot is dropped;
        // otherwise the second slot is.
        for(int c = 0;c < controllerData.Length;c++)
        {
            for(int i = 0;i < controllerData[c].touchData.Length;i++)
            {
                if(controllerData[c].touchData[i].isTouch == false)continue;
                for(int c2 = 0;c2 < controllerData.Length;c2++)
                {
                    for(int i2 = 0;i2 < controllerData[c2].touchData.Length;i2++)
                    {
                        if(controllerData[c2].touchData[i2].isTouch == false)continue;
                        if(c == c2 && i == i2)continue;

                        if(controllerData[c].touchData[i].fingerNo == controllerData[c2].touchData[i2].fingerNo)
                        {
							playerNoTemp = CheckPlayerNo(GetTouchPos(TouchManager.TOUCH_TYPE.MAX,c));
                            if(c != playerNoTemp)
                            {
                                controllerData[c].touchData[i].isTouch = false;
                                break;
                            }
                            else
                            {
                                controllerData[c2].touchData[i2].isTouch = false;
                                continue;
                            }
                        }
                    }
                }
            }
        }
    }

    /// <summary>
    /// 指のデータ取得
    /// </summary>
    /// <param name="_no">指の番号</param>
    public ControllerData GetTouchData(int _no)
    {
        return controllerData[_no];
    }


    /// <summary>
    /// 移動しているかフラグ取得
    /// </summary>
    /// <param name="_no">指の番号</param>
    public bool IsMove(int _no)
	{
		return controllerData[_no].IsMove();
	}

    /// <summary>
    /// タップしているかフラグ取得
    /// </summary>
    /// <param name="_no">指の番号</param>
    public bool IsTap(int _no)
	{
		return controllerData[_no].IsTap();
	}


    /// <summary>
    /// タップデータのリセット
    /// </summary>
    /// <param name="_no">指の番号</param>
    public void ResetTapData(int _no)
	{
		controllerData[_no].ResetTapData();
	}

    /// <summary>
    /// Resets slots 0 and 1, matching the two slots each ControllerData is built with.
    /// </summary>
    public void ResetTouchData(int _no,bool _bkReset)
    {
        controllerData[_no].ResetTouchData(0,_bkReset);
        controllerData[_no].ResetTouchData(1,_bkReset);
    }


    /// <summary>
    /// 移動方向取得
    /// </summary>
    /// <param name="_no">指の番号</param>
    public Vector3 GetMoveDir(int _no)
	{
		return controllerData[_no].GetMoveDir();
	}


    /// <summary>
    /// 移動量
    /// </summary>
    /// <param name="_no">指の番号</param>
    /// <returns>移動量</returns>
    public float GetMoveLength(int _no)
	{
		return controllerData[_no].GetMoveLength();
	}


    /// <summary>
    /// タッチ時間取得(タップ側の移動を含めた最長タッチ時間)
    /// </summary>
    /// <param name="_no">指の番号</param>
    /// <returns>タッチ時間</returns>
    public float GetTapTime(int _no)
	{
		// Returns the touchTime of the first slot that is neither the move slot nor left-side.
		// Since pass two zeroes inactive slots, a released tap's duration is readable only in its
		// release frame.
		for(int i = 0;i < controllerData[_no].touchData.Length;i++)
		{
			if(i != controllerData[_no].isMove && controllerData[_no].touchData[i].isTouchLeft == false)
            {
				return controllerData[_no].touchData[i].touchTime;
			}
		}
		return 0;
	}


    /// <summary>
    /// 同じタッチ位置かチェック
    /// </summary>
    /// <param name="_checkPos">チェックするポジション</param>
    /// <param name="_touchPos">タッチ位置</param>
    /// <returns>近いかどうか</returns>
    bool CheckSameTouchPos(Vector3 _checkPos, Vector3 _touchPos)
	{
		// Positions within 100 units count as the same touch.
		return (CalcManager.Length(_checkPos, _touchPos) <= 100);
	}

    /// <summary>
    /// 左側フラグチェック
    /// </summary>
    /// <param name="_playerNo">どのプレイヤーか(0=上,1=下)</param>
    /// <param name="_pos">ポジション</param>
    public bool CheckLeftArea(int _playerNo,Vector3 _pos)
    {
        // Player 0's left area is x up to half the native width; player 1's is mirrored, x from
        // half upward.
        if(_playerNo == 0)
        {
            if(_pos.x <= SingletonCustom<GlobalCameraManager>.Instance.GetNativeWidth() * 0.5f)
            {
                return true;
            }
            else
            {
                return false;
            }
        }
        else
        {
            if(_pos.x >= SingletonCustom<GlobalCameraManager>.Instance.GetNativeWidth() * 0.5f)
            {
                return true;
            }
            else
            {
                return false;
            }
        }
    }

	/// <summary> タッチ可能かを返す </summary>
	/// <param name="_touchNo">タッチの番号</param>
	bool CanTouch(int _touchNo)
	{
		// With no touch area set, every touch is accepted.
		if(touchArea == null)
		{
			return true;
		}

		if(SingletonCustom<TouchManager>.Instance.CheckHitObject(touchArea,_touchNo))
		{
			return true;
		}

		return false;
	}


    /// <summary>
    /// ボタン上のテキスト変更
    /// </summary>
    /// <param name="_no">ボタンの番号</param>
    public void SetBtnText(int _no,bool _action = true)
    {
        stickObj[_no].btnText.text = _action ? "ACTION" : "SHOOT";
    }

    /// <summary>
    /// Draws each slot's start position in gray and current position in black, radius 30, for both
    /// controllers.
    /// </summary>
    void OnDrawGizmos()
    {
        for(int i = 0;i < controllerData[0].touchData.Length;i++)
        {
            Gizmos.color = ColorPalet.gray;
            Gizmos.DrawWireSphere(controllerData[0].touchData[i].startPos,30);
            Gizmos.color = ColorPalet.black;
            Gizmos.DrawWireSphere(controllerData[0].touchData[i].nowPos,30);
        }

        for(int i = 0;i < controllerData[1].touchData.Length;i++)
        {
            Gizmos.color = ColorPalet.gray;
            Gizmos.DrawWireSphere(controllerData[1].touchData[i].startPos,30);
            Gizmos.color = ColorPalet.black;
            Gizmos.DrawWireSphere(controllerData[1].touchData[i].nowPos,30);
        }
    }
}
