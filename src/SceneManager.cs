using UnityEngine;
using System.Collections.Generic;

//--------------------------------------------------------------
//
// SceneManager
// [SceneManager.cs]
//	画面(シーンのプレハブ)の切り替えとバックキーのレイヤー管理
//
//--------------------------------------------------------------
public class SceneManager : SingletonCustom<SceneManager>
{
	/// <summary>
	/// 画面の種類
	/// </summary>
	public enum SceneType
	{
		TITLE,
		MATCH_TIME_SELECT,
		SCHOOL_EDIT_SELECT,
		SCHOOL_EDIT,
		UNIFORM_SELECT,
		FORMATION_SELECT,
		TEAM_STATUS,
		ITEM_SELECT,
		POSITION_TYPE_CHECK,
		MAIN_GAME,
		GACHA,
		MINI_GAME,
		EVENT_SELECT,
		ONLINE_BATTLE,
		TOURNAMENT,
		RANDOM_MATCH,
		TUTORIAL,
	}

	/// <summary>
	/// The screen prefab of each SceneType, in the enum's order.
	/// </summary>
	private static readonly string[] SCENE_PREFAB_NAME =
	{
		"Scene_Title",
		"Scene_MatchTimeSelect",
		"Scene_SchoolEditSelect",
		"Scene_SchoolEdit",
		"Scene_UniformSelect",
		"Scene_FormationSelect",
		"Scene_TeamStatus",
		"Scene_ItemSelect",
		"Scene_PositionTypeCheck",
		"Scene_MainGame",
		"Scene_Gacha",
		"Scene_MiniGame",
		"Scene_EventSelect",
		"Scene_Online",
		"Scene_Tournament",
		"Scene_RandomMatch",
		"Scene_Tutorial",
	};

	/// <summary>
	/// レイヤーが閉じられる理由
	/// </summary>
	public enum LayerCloseType
	{
		BACK_KEY,	// バックキー
	}

	public delegate void LayerClose(LayerCloseType _closeType);

	private const float DEFAULT_FADE_TIME = 0.5f;

	[SerializeField, Header("ロード中テキスト")]
	private GameObject loadingText = null;

	private SceneType nowScene = SceneType.TITLE;
	private SceneType prevScene = SceneType.TITLE;
	private readonly Dictionary<SceneType, GameObject> sceneObjs = new Dictionary<SceneType, GameObject>();
	private readonly List<LayerClose> layerCloseCallBacks = new List<LayerClose>();
	private LoadingManager loadingManager = null;

	private void Awake()
	{
		DontDestroyOnLoad(gameObject);
		loadingManager = GetComponent<LoadingManager>();
		loadingText.SetActive(false);
	}

	private void Start()
	{
		// 最初の画面
		NextScene(SceneType.TITLE, LoadingManager.FADE_TYPE.OUT, true, 0f);
	}

	private void Update()
	{
		// The back key runs the top layer's close callback. The layer stays until its owner
		// reports CloseComplete.
		if (Input.GetKeyDown(KeyCode.Escape) && !GetFadeFlg() && layerCloseCallBacks.Count > 0)
		{
			GetNowLayerCloseCallBack()(LayerCloseType.BACK_KEY);
		}
	}

	//***************************************************
	// 画面切り替え
	//***************************************************
	/// <summary>
	/// Fades to the screen: the current one is destroyed, or only hidden when _isDestroyNowScene is
	/// false (a sub-screen returns to it); the next one is created under this object or shown again,
	/// and its Resume is called.
	/// </summary>
	public void NextScene(SceneType _sceneType, LoadingManager.FADE_TYPE _fadeType = LoadingManager.FADE_TYPE.OUT, bool _isDestroyNowScene = true, float _fadeTime = DEFAULT_FADE_TIME)
	{
		if (GetFadeFlg())
		{
			return;
		}
		loadingText.SetActive(true);
		loadingManager.StartFade(_fadeType, _fadeTime, () => ChangeScene(_sceneType, _isDestroyNowScene));
	}

	private void ChangeScene(SceneType _sceneType, bool _isDestroyNowScene)
	{
		if (sceneObjs.TryGetValue(nowScene, out GameObject nowObj) && nowObj != null)
		{
			nowObj.SetActive(false);
			if (_isDestroyNowScene)
			{
				// at once, so that the next screen's managers (SingletonCustom) are the ones found
				DestroyImmediate(nowObj);
				sceneObjs.Remove(nowScene);
			}
		}
		prevScene = nowScene;
		nowScene = _sceneType;
		layerCloseCallBacks.Clear();
		Debug.Log("NextScene : " + _sceneType);

		if (!sceneObjs.TryGetValue(_sceneType, out GameObject nextObj) || nextObj == null)
		{
			Object prefab = Resources.Load(SCENE_PREFAB_NAME[(int)_sceneType]);
			if (prefab == null)
			{
				Debug.LogError("The prefab of " + _sceneType + " (" + SCENE_PREFAB_NAME[(int)_sceneType] + ") is not there");
				return;
			}
			nextObj = Instantiate(prefab, transform) as GameObject;
			sceneObjs[_sceneType] = nextObj;
		}
		else
		{
			nextObj.SetActive(true);
		}

		foreach (StateBaseClass state in nextObj.GetComponents<StateBaseClass>())
		{
			state.Resume();
		}
		loadingText.SetActive(false);
	}

	public SceneType GetNowScene()
	{
		return nowScene;
	}

	public SceneType GetPrevScene()
	{
		return prevScene;
	}

	public bool CheckPrevScene(SceneType _sceneType)
	{
		return prevScene == _sceneType;
	}

	public bool GetFadeFlg()
	{
		return loadingManager.IsFade();
	}

	public void HideLoadingText()
	{
		loadingText.SetActive(false);
	}

	//***************************************************
	// レイヤー(バックキー)
	//***************************************************
	public void AddNowLayerCloseCallBack(LayerClose _callBack)
	{
		layerCloseCallBacks.Add(_callBack);
	}

	/// <summary>
	/// The top layer's close callback, or null when no layer is open.
	/// </summary>
	public LayerClose GetNowLayerCloseCallBack()
	{
		return layerCloseCallBacks.Count > 0 ? layerCloseCallBacks[layerCloseCallBacks.Count - 1] : null;
	}

	/// <summary>
	/// The top layer reports that it has closed.
	/// </summary>
	public void CloseComplete()
	{
		if (layerCloseCallBacks.Count > 0)
		{
			layerCloseCallBacks.RemoveAt(layerCloseCallBacks.Count - 1);
		}
	}
}
