/*
 * Captures a screen region into a texture, can write it as PNG or JPEG to a per-platform folder
 * for Android's media scanner to index, and shows it in a preview dialog. The callback overload of
 * ScreenShot stores the rect, callbacks, name and format, then a coroutine calls the before
 * callback, plays a white flash, captures at the end of the frame and calls the after callback.
 * The ref overload captures into the caller's texture without the flash. ShowScreenShot turns the
 * last capture into an animated sprite and opens the dialog as a SceneManager layer.
 */
using UnityEngine;
using System.Collections;
using System.IO;

public class ScreenShotManager : SingletonCustom<ScreenShotManager>
{
    public enum IMAGE_FORMAT_TYPE
    {
        PNG,
        JPEG,
    }
    [Header("保存先:Android")]
    public string saveDir_Android = "../../../../DCIM/Camera/";
    [Header("保存先:iOS")]
    public string saveDir_iOS = string.Empty;
    [Header("保存先:Editor")]
    public string saveDir_Editor = "/Users/apple/Desktop";
    /// <summary>
    /// Filled by Initialize from the platform; it stays empty on platforms other than Android, iOS
    /// and the editor.
    /// </summary>
    string saveDir = string.Empty;
    [Header("保存名")]
    public string saveName = "img_";
    [Header("タイムスタンプ")]
    public string timeStampFormat = "yyyy_MM_dd_HH_mm_ss";
    string timeStamp = string.Empty;
    [Header("画像の縦幅")]
    public float ImageHeight = 480f;
    string textureName = string.Empty;

    /// <summary>
    /// Counter written into names for the [count] token and incremented after each use; Initialize
    /// resets it to 0.
    /// </summary>
    int count;
    bool initFlg;
    [Header("スプライト")]
    public SpriteRenderer screenShotSprite;
    [Header("スプライト")]
    public GameObject screenShotSpriteAnchor;
    Texture2D screenShotTex;
    string texturePath;
    string shareStr;
    public GameObject dialogObject;
    public GameObject text_japanease;
    public GameObject text_english;

    /// <summary>
    /// Capture area in screen pixels, passed to ReadPixels; Start sets it to the full screen, the
    /// callback overload of ScreenShot overwrites it, and the ref overload reuses the last one.
    /// </summary>
    Rect textureRect;

    [SerializeField]
    [Header("画像背景")]
    tk2dSlicedController texBack;

    [SerializeField]
    [Header("フラッシュ")]
    tk2dSpriteController flash;

    /// <summary>
    /// Indexed by the IMAGE_FORMAT_TYPE value, so PNG maps to index 0 and JPEG to 1; the order must
    /// match the enum.
    /// </summary>
    string[] IMAGE_FORMAT_LIST = { "PNG", "JPEG" };
    string imageFormat = string.Empty;

    /// <summary>
    /// 撮影前撮影後のコールバック
    /// </summary>
    System.Action<bool> shotBeforeAfter;
    /// <summary>
    /// 閉じる処理のコールバック
    /// </summary>
    System.Action closeDialog;

    void Start()
    {
        textureRect.width = Screen.width;
        textureRect.height = Screen.height;
        // Full-screen placeholder texture. A capture reuses it when the rect size matches, and
        // otherwise replaces it with a new texture of the current rect size.
        screenShotTex = new Texture2D((int)(textureRect.width), (int)(textureRect.height), TextureFormat.RGB24, false);
        Initialize();
    }

    public void Initialize()
    {
        if (initFlg)
        {
            return;
        }
        count = 0;
        timeStamp = System.DateTime.Now.ToString(timeStampFormat);
        // Android resolves the camera folder on external storage through Java, iOS uses the
        // persistent data path, and the editor uses saveDir_Editor.
        if (Application.platform == RuntimePlatform.Android)
        {
            saveDir = GetExternalStorageDir();
        }
        else if (Application.platform == RuntimePlatform.IPhonePlayer)
        {
            saveDir = Application.persistentDataPath;
        }
        else if (Application.isEditor)
        {
            saveDir = saveDir_Editor;
        }
    }

    public void ScreenShot(System.Action<bool> _shotBeforeAfter = null, System.Action _closeDialog = null, int _x = 0, int _y = 0, int _width = -1, int _height = -1, string _textureName = "", IMAGE_FORMAT_TYPE _imageFormatType = IMAGE_FORMAT_TYPE.JPEG)
    {
        textureRect.x = _x;
        textureRect.y = _y;
        // A width or height of zero or less, such as the default -1, means the full screen size.
        if (_width > 0)
        {
            textureRect.width = _width;
        }
        else
        {
            textureRect.width = Screen.width;
        }
        if (_height > 0)
        {
            textureRect.height = _height;
        }
        else
        {
            textureRect.height = Screen.height;
        }
        shotBeforeAfter = _shotBeforeAfter;
        closeDialog = _closeDialog;
        textureName = _textureName;
        imageFormat = IMAGE_FORMAT_LIST[(int)_imageFormatType];
        // The capture reads these fields only after the flash, so a second call before it finishes
        // would replace them.
        StartCoroutine(_ScreenShot());
    }

    public string ScreenShot(ref Texture2D tex, IMAGE_FORMAT_TYPE _imageFormatType = IMAGE_FORMAT_TYPE.JPEG)
    {
        imageFormat = IMAGE_FORMAT_LIST[(int)_imageFormatType];
        texturePath = Path.Combine(saveDir, GetTextureName());
        // A null or wrongly sized texture is replaced and the new one handed back through ref; a
        // 1080 × 1920 rect reuses only a 1080 × 1920 texture.
        if (tex == null || tex.width != (int)(textureRect.width) || tex.height != (int)(textureRect.height))
        {
            tex = new Texture2D((int)(textureRect.width), (int)(textureRect.height), TextureFormat.RGB24, false);
        }
        screenShotTex = tex;
        // Capturing into screenShotTex fills the caller's texture; the file is written only when
        // saveDir exists, and the path is returned before the end-of-frame capture has run.
        StartCoroutine(CaptureScreen_GetTexture(texturePath, Directory.Exists(saveDir), imageFormat));
        return texturePath;
    }

    IEnumerator _ScreenShot()
    {
        if (shotBeforeAfter != null)
        {
            shotBeforeAfter(true);
        }

        yield return StartCoroutine(_FlashAnimation());
        // The flash is hidden before the end-of-frame capture so it does not appear in the image.
        flash.gameObject.SetActive(false);
        texturePath = Path.Combine(saveDir, GetTextureName());
        // Not awaited: this coroutine and the capture both wait for the end of the same frame
        // before the after callback fires.
        StartCoroutine(CaptureScreen_GetTexture(texturePath, Directory.Exists(saveDir), imageFormat));

        yield return new WaitForEndOfFrame();
        if (shotBeforeAfter != null)
            shotBeforeAfter(false);
    }

    public IEnumerator _FlashAnimation()
    {
        // Any running tween on the flash is stopped, then the flash fades from transparent to
        // opaque white over 0.1 s, ignoring time scale.
        iTween.Stop(flash.gameObject);
        flash.gameObject.SetActive(true);
        flash.ColorA = 0f;
        iTween.ColorTo(flash.gameObject, iTween.Hash(
            iTween.PARAM_LIST.IGNORE_TIME_SCLAE, true,
            iTween.PARAM_LIST.COLOR, new Color(1f, 1f, 1f, 1f),
            iTween.PARAM_LIST.TIME, 0.1f));

        while (iTween.Count(flash.gameObject) > 0)
            yield return new WaitForEndOfFrame();
    }

    IEnumerator CaptureScreen(string path, string ImageFormat = "PNG")
    {
        // ReadPixels must run after the frame is rendered, which is why every capture waits for
        // the end of frame.
        yield return new WaitForEndOfFrame();

        Texture2D tex = new Texture2D((int)(textureRect.width), (int)(textureRect.height), TextureFormat.RGB24, false);
        tex.ReadPixels(textureRect, 0, 0);
        tex.Apply();

        byte[] bytes;
        if (ImageFormat == "JPEG")
        {
            bytes = tex.EncodeToJPG();
        }
        else
        {
            bytes = tex.EncodeToPNG();
        }

        // This variant uses a temporary texture, destroyed once encoded, and one frame passes
        // between writing the file and the media scan.
        Destroy(tex);
        File.WriteAllBytes(path, bytes);
        yield return 0;

        bytes = null;
        ScanMedia(path, ImageFormat);
    }

    // save == true　テクスチャを保存する。　save == false　テクスチャを保持するだけ。
    public IEnumerator CaptureScreen_GetTexture(string path, bool save = true, string ImageFormat = "PNG")
    {
        yield return new WaitForEndOfFrame();

        // 画面のキャプチャを取る。
        if (screenShotTex == null || screenShotTex.width != (int)(textureRect.width) || screenShotTex.height != (int)(textureRect.height))
        {
            if (screenShotTex != null)
            {
                Destroy(screenShotTex);
            }
            screenShotTex = new Texture2D((int)(textureRect.width), (int)(textureRect.height), TextureFormat.RGB24, false);
        }
        // Copies the rect from the screen into the texture's origin; Apply uploads the pixels so a
        // sprite made from it shows them.
        screenShotTex.ReadPixels(textureRect, 0, 0);
        screenShotTex.Apply();

        // With save false the texture is kept only for the preview sprite.
        if (save)
        {
            byte[] bytes;
            if (ImageFormat == "JPEG")
            {
                bytes = screenShotTex.EncodeToJPG();
            }
            else
            {
                bytes = screenShotTex.EncodeToPNG();
            }
            File.WriteAllBytes(path, bytes);
            yield return 0;

            bytes = null;
            ScanMedia(path, ImageFormat);
        }
    }

    /// <summary>
    /// 保存用のファイル名を取得する
    /// </summary>
    /// <returns>保存用のファイル名</returns>
    public string GetTextureName()
    {
        // A one-shot textureName set by ScreenShot wins and is cleared; otherwise saveName is the
        // template. [time] becomes a fresh timestamp and [count] the counter, which then
        // increments: "shot_[count]" with count 2 and JPEG gives "shot_2.jpg" and leaves count at
        // 3. The default saveName has neither token, so it yields the same name each time.
        string _textureName = string.Empty;

        if (textureName != string.Empty)
        {
            _textureName = textureName;
            textureName = string.Empty;
            if (_textureName.IndexOf("[time]") >= 0)
            {
                timeStamp = System.DateTime.Now.ToString(timeStampFormat);
                _textureName = _textureName.Replace("[time]", timeStamp);
            }
            if (_textureName.IndexOf("[count]") >= 0)
            {
                _textureName = _textureName.Replace("[count]", count.ToString());
                count++;
            }
        }
        else
        {
            _textureName = saveName;
            if (_textureName.IndexOf("[time]") >= 0)
            {
                timeStamp = System.DateTime.Now.ToString(timeStampFormat);
                _textureName = _textureName.Replace("[time]", timeStamp);
            }
            if (_textureName.IndexOf("[count]") >= 0)
            {
                _textureName = _textureName.Replace("[count]", count.ToString());
                count++;
            }
        }

        // The extension follows the imageFormat field, which both ScreenShot overloads set before
        // calling here.
        if (imageFormat == "JPEG")
            _textureName += ".jpg";
        else
            _textureName += ".png";

        return _textureName;
    }

    /// <summary>
    /// 外部ストレージの格納先を取得する
    /// </summary>
    /// <returns>外部ストレージの格納先</returns>
    public string GetExternalStorageDir()
    {
        // Starts from saveDir_Android but is replaced by the external storage root plus
        // DCIM/Camera/, which is created if missing.
        string ret = saveDir_Android;
        using (AndroidJavaClass cls = new AndroidJavaClass("android.os.Environment"))
        {
            using (AndroidJavaObject dir = cls.CallStatic<AndroidJavaObject>("getExternalStorageDirectory"))
            {
                ret = dir.Call<string>("toString") + "/DCIM/Camera/";
                if (!Directory.Exists(ret))
                {
                    Directory.CreateDirectory(ret);
                }
            }
        }
        return ret;
    }

    public void ScanMedia(string path, string ImageFormat = "PNG")
    {
        using (AndroidJavaClass cls1 = new AndroidJavaClass("com.unity3d.player.UnityPlayer"))
        {
            using (AndroidJavaObject obj1 = cls1.GetStatic<AndroidJavaObject>("currentActivity"))
            {
                using (AndroidJavaObject obj2 = obj1.Call<AndroidJavaObject>("getApplicationContext"))
                {
                    using (AndroidJavaClass cls2 = new AndroidJavaClass("android.media.MediaScannerConnection"))
                    {
                        // MediaScannerConnection.scanFile gets the app context, the file and its
                        // MIME type, with no completion listener, so gallery apps can list the
                        // image.
                        if (ImageFormat == "JPEG")
                            cls2.CallStatic("scanFile", obj2, new string[] { path }, new string[] { "image/jpeg" }, null);
                        else
                            cls2.CallStatic("scanFile", obj2, new string[] { path }, new string[] { "image/png" }, null);
                    }
                }
            }
        }
    }

    /// <summary>
    /// When SceneManager closes this layer, it is handled the same as pressing No.
    /// </summary>
    void LayerEnd(SceneManager.LayerCloseType _closeType)
    {
        ClickScreenShotNoButton();
    }

    void OpenLayer()
    {
        SingletonCustom<SceneManager>.Instance.AddNowLayerCloseCallBack(LayerEnd);
    }

    bool IsActive()
    {
        // True only while this object's LayerEnd is the current layer's close callback; delegate
        // equality compares target and method, so a fresh delegate matches.
        return SingletonCustom<SceneManager>.Instance.GetNowLayerCloseCallBack() == new SceneManager.LayerClose(LayerEnd);
    }

    public void ShowScreenShot(bool _flg)
    {
        if (_flg)
        {
            // The previous preview sprite is destroyed before a new one replaces it.
            if (screenShotSprite.sprite != null)
            {
                Destroy(screenShotSprite.sprite);
            }
            if (screenShotTex == null)
            {
                Debug.Log("tex == null");
            }
            else
            {
                // The sprite covers the whole texture with a centred pivot at 1 pixel per unit.
                screenShotSprite.sprite = Sprite.Create(screenShotTex, new Rect(0, 0, screenShotTex.width, screenShotTex.height), new Vector2(0.5f, 0.5f), 1f);

                float _scale;
                // Scales the sprite so its height equals ImageHeight: a 960-pixel capture with 480
                // gives 0.5.
                _scale = ImageHeight / screenShotSprite.sprite.rect.height;
                screenShotSprite.transform.localScale = new Vector3(_scale, _scale, 1f);

                // The backing panel is the sprite's rendered size plus 20 in each direction.
                texBack.DimensionsX = screenShotSprite.GetComponent<Renderer>().bounds.size.x + 20;
                texBack.DimensionsY = screenShotSprite.GetComponent<Renderer>().bounds.size.y + 20;

            }

            // The sprite height cancels, leaving 1334 / Screen.height; on a 667-pixel-high screen
            // the sprite shrinks from scale 2 to the scale set above after a 1.5 s delay.
            float _scaleFrom = (1334f * (screenShotSprite.sprite.rect.height / Screen.height)) / screenShotSprite.sprite.rect.height;
            iTween.ScaleFrom(screenShotSprite.gameObject, iTween.Hash(
            iTween.PARAM_LIST.IGNORE_TIME_SCLAE, true,
            iTween.PARAM_LIST.IS_LOCAL, true,
            iTween.PARAM_LIST.X, _scaleFrom,
            iTween.PARAM_LIST.Y, _scaleFrom,
            iTween.PARAM_LIST.TIME, 1f,
            iTween.PARAM_LIST.EASE_TYPE, iTween.EaseType.easeOutQuad,
            iTween.PARAM_LIST.DELAY, 1.5f
            ));
            iTween.Stop(screenShotSpriteAnchor);
            // The anchor starts at half the uncaptured screen height, e.g. 0 for a full-screen
            // capture, then moves to local y 147 after the same delay.
            screenShotSpriteAnchor.transform.SetLocalPosition(0f, (Screen.height - textureRect.height) * 0.5f, screenShotSpriteAnchor.transform.localPosition.z);
            iTween.MoveTo(screenShotSpriteAnchor, iTween.Hash(
            iTween.PARAM_LIST.IGNORE_TIME_SCLAE, true,
            iTween.PARAM_LIST.IS_LOCAL, true,
            iTween.PARAM_LIST.Y, 147f,
            iTween.PARAM_LIST.TIME, 1f,
            iTween.PARAM_LIST.EASE_TYPE, iTween.EaseType.easeOutQuad,
            iTween.PARAM_LIST.DELAY, 1.5f
            ));


            dialogObject.SetActive(true);
            // Registering LayerEnd as the close callback makes IsActive true, which the Yes and No
            // buttons require.
            OpenLayer();
        }
        else
        {
            CloseDialog();
        }
    }

    public void ClickScreenShotYesButton()
    {
        // Clicks are ignored unless this dialog is the current layer and the anchor has finished
        // tweening.
        if (!IsActive() || iTween.Count(screenShotSpriteAnchor.gameObject) > 0)
            return;

        if (screenShotSprite.sprite != null)
        {
            Destroy(screenShotSprite.sprite);
        }

        shareStr = Define.SHARE_TEXT + Define.URL_ANDROID_STORE;
        // Shares Define.SHARE_TEXT joined with Define.URL_ANDROID_STORE together with the image at
        // texturePath, the last capture path or one set by SetTexturePath.
        SocialConnector.Share(shareStr, string.Empty, texturePath);
        CloseDialog();
    }

    public void ClickScreenShotNoButton()
    {
        if (!IsActive() || iTween.Count(screenShotSpriteAnchor.gameObject) > 0)
            return;

        if (screenShotSprite.sprite != null)
        {
            Destroy(screenShotSprite.sprite);
        }

        CloseDialog();
    }

    void CloseDialog()
    {
        dialogObject.SetActive(false);
        // SceneManager is told the close is complete before the optional close callback from
        // ScreenShot runs.
        SingletonCustom<SceneManager>.Instance.CloseComplete();
        if (closeDialog != null)
            closeDialog();
    }

    public void SetTexturePath(string _path)
    {
        this.texturePath = _path;
    }

    /// <summary>
    /// ダイアログが開いているかどうか
    /// </summary>
    /// <returns>trueで開いています、falseで閉じています</returns>
    public bool IsDialogFlg()
    {
        return dialogObject.activeSelf;
    }
}
