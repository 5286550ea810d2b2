/*
 * Picks a graphics tier from the screen width and applies per-tier settings and camera layout.
 * SettingQuality or ChangeGraphicQuality sets the current tier, which indexes the LOD,
 * blend-weight and layer-mask tables that QualitySetting fills before QualitySettingsProgress and
 * CameraLayerMaskSetting apply them. SceneQuality disables the other tier's camera object,
 * letterboxes the main camera to 16:9 and shrinks its far clip until EndLoading restores it.
 * Shadow and wind objects are found by path and cached until ClearEnvironment, and
 * LoadColorCurveData fills one parsed curve set per eColorCurves slot.
 */
using UnityEngine;
using System;
using System.IO;
using System.Text;

public class QualityManager : foundation.NrTSingleton<QualityManager>
{
    const int LOW_WIDTH_RESOLUTION = 1280;
    const int MEDIUM_WIDTH_RESOLUTION = 1920;

    const float SCREEN_RATIO_X = 16.0f;
    const float SCREEN_RATIO_Y = 9.0f;

    const string CAMERA_LOW = "Battle/LOW_QUALITY_CAMERA";
    const string CAMERA_HIGH = "Battle/HIGH_QUALITY_CAMERA";

    public enum eQuality
    {
        LOW = 0,
        MEDIUM,
        HIGH,
        MAX
    }

    public enum eShadow
    {
        LOBBY = 0,
        TEAM_EDIT,
        HERO_MANAGEMENT,
		GUILD_CAMP,
        BATTLE,
        SCENE,
        MAX
    }

    public enum eWind
    {
        LOBBY = 0,
        TEAM_EDIT,
		GUILD_CAMP,
        BATTLE,
        SCENE,
        MAX
    }
    eQuality _curQuality = eQuality.LOW;
    public eQuality curQuality
    {
        get { return _curQuality; }
    }
	bool _bIsSkillProduction = true;
	public bool IsSkillProduction
	{
		set { _bIsSkillProduction = value; }
		get { return _bIsSkillProduction; }
	}

    /// <summary>
    /// Per-tier tables indexed by (int)eQuality, so only LOW, MEDIUM and HIGH (0 to 2) are valid
    /// and MAX is out of range. Blend weights default to 1, 2 and 4, which cast to Unity's one-,
    /// two- and four-bone skinning; LOD levels and layer masks stay 0 until set.
    /// </summary>
    int[] _iLodLevel = new int[3];
    int[] _iBlendWeight = new int[3]{1,2,4};
    int[] _iLayerMask = new int[3];

    bool m_bSetAllCamera = false;

    //카메라
    public GameObject _HighQualityCamObj = null;
    public GameObject _LowQualityCamObj = null;
    
    private Camera _mainCamera = null;
    private float _fOriFarClip = 0.0f;

    private string[] _shadowName = null;
    private string[] _windName = null;

    /// <summary>
    /// Caches indexed by eShadow and eWind; a null slot triggers a fresh GameObject.Find on the
    /// next lookup.
    /// </summary>
    private GameObject[] _goShadow = new GameObject[(int)eShadow.MAX];
    private GameObject[] _goWind = new GameObject[(int)eWind.MAX];

    /// <summary>
    /// Starts true and is turned off for good by SetCameraScissor once the screen counts as 16:9,
    /// after which both scissor methods return at once.
    /// </summary>
    private bool _bIsCameraScissor = true;

    public enum eColorCurves
    {
        eNone = -1,
        eCharView = 0,
        eTeamEdit_Day,
        eTeamEdit_Night,
        eItem_Upgrade,
        ePub,
        eBarrack_Inner,
		eGuild_Camp,
        eMax
    }

    /// <summary>
    /// One slot per eColorCurves value from eCharView to eGuild_Camp; eNone (-1) is not a valid
    /// index here.
    /// </summary>
    CurvesData.ExportData[] _colorCurveExportData = new CurvesData.ExportData[(int)eColorCurves.eMax];

    private QualityManager()
    {
    }

	public bool Initialize()
	{
		_InitEnvironment();
		return true;
	}

    public eQuality GetQuality()
    {
        return _curQuality;
    }

    public bool IsPostShader()
    {
        if (_curQuality == eQuality.MEDIUM || _curQuality == eQuality.HIGH)
            return true;
        return false;
    }

    /// <summary>
    /// On Android screens wider than 1280 pixels, rescales to width 1280 and keeps the aspect
    /// ratio. For example, 2560x1440 gives wScale 2.0 and a 1280x720 fullscreen resolution.
    /// </summary>
    public void SetResolution()
    {
        if (TsPlatform.IsAndroid)
        {
            if (Screen.width > LOW_WIDTH_RESOLUTION)
            {
                int width = Screen.width;
                int height = Screen.height;

                float wScale = width / (float)LOW_WIDTH_RESOLUTION;
                width = LOW_WIDTH_RESOLUTION;
                height = (int)(height / wScale);
                Screen.SetResolution(width, height, true);
            }
        }
    }

    /// <summary>
    /// On Android, a width up to 1280 gives LOW, up to 1920 gives MEDIUM and anything wider gives
    /// HIGH, so 1920x1080 is MEDIUM. The editor and every other platform get HIGH.
    /// </summary>
    public void SettingQuality()
    {
        if (TsPlatform.IsEditor)
        {
            _curQuality = eQuality.HIGH;
        }
        else if (TsPlatform.IsAndroid)
        {
            if (Screen.width <= LOW_WIDTH_RESOLUTION)
            {
                _curQuality = eQuality.LOW;
            }
            else if (Screen.width <= MEDIUM_WIDTH_RESOLUTION)
            {
                _curQuality = eQuality.MEDIUM;
            }
            else
            {
                _curQuality = eQuality.HIGH;
            }
        }
        else // Non android
        {
            _curQuality = eQuality.HIGH;
        }
    }

    public void SetFrameRate()
    {
        if (TsPlatform.IsAndroid)
        {
            if (Screen.width <= LOW_WIDTH_RESOLUTION)
            {
                Application.targetFrameRate = 28;
            }
            else
            {
                Application.targetFrameRate = 30;
            }
        }
        else
        {
            Application.targetFrameRate = 30;
        }
		Application.backgroundLoadingPriority = ThreadPriority.Low;
	}

    /// <summary>
    /// Trims a camera's current viewport to a centered 16:9 area, and scale is the fraction cut
    /// from each edge. For 1920x1440, width 120 and height 160 give scale 20/160 = 0.125. The rect
    /// height is then multiplied by 0.75 and shifted up by 0.125, leaving a 1920x1080 band. A
    /// 2560x1080 screen trims 0.125 from the left and right the same way. (Screen.width * scale) /
    /// Screen.width is simply scale.
    /// </summary>
    public void CameraScissor(Camera camera)
    {
        if (camera == null)
            return;
        if (_bIsCameraScissor == false)
            return;
        float width = Screen.width / SCREEN_RATIO_X;
        float height = Screen.height / SCREEN_RATIO_Y;
        if (width > height)
        {
            float scale = (width - height) * 0.5f;
            scale = scale / width;
            if (camera != null)
            {
                camera.rect = new Rect((Screen.width * scale) / Screen.width + camera.rect.x * (1.0f - 2 * scale), camera.rect.y, camera.rect.width * (1.0f - 2 * scale), camera.rect.height);
            }
        }
        else
        {
            if (width < height)
            {
                float scale = (height - width) * 0.5f;
                scale = scale / height;
                camera.rect = new Rect(camera.rect.x, (Screen.height * scale) / Screen.height + camera.rect.y * (1.0f - 2 * scale), camera.rect.width, camera.rect.height * (1.0f - 2 * scale));
            }
        }
    }

    /// <summary>
    /// 이 함수는 씬이 모두 로드된 이후에 실행 시켜줘야 한다.
    /// </summary>
    public void SetCameraScissor(bool allCamera)
    {
        if (_bIsCameraScissor == false)
            return;
        if (allCamera)
            m_bSetAllCamera = true;
        // Counts the screen as 16:9 when its height equals the truncated 16:9 height for its
        // width. So 1920 gives 1080, and 1366 gives 768.375, which truncates to 768.
        double remainder = Screen.width / SCREEN_RATIO_X * 9;
        double remainder2 = System.Math.Truncate(remainder);
        if (Screen.height == remainder2)
        {
            // Disables scissoring for the rest of the run and hides both band cameras.
            _bIsCameraScissor = false;

            // 멀티스크린 버튼 비활성화
            GameObject bTutorial = GameObject.Find("CameraTop");
            if (bTutorial != null)
            {
                bTutorial.gameObject.SetActive(false);
            }
            bTutorial = GameObject.Find("CameraBottom");
            if (bTutorial != null)
            {
                bTutorial.gameObject.SetActive(false);
            }

            return;
        }

        float width = Screen.width / SCREEN_RATIO_X;
        float height = Screen.height / SCREEN_RATIO_Y;
        // Only screens taller than 16:9 are handled here; wider screens pass unchanged, whereas
        // CameraScissor trims both ways.
        if (width < height)
        {
            float scale = (height - width) * 0.5f;
            scale = scale / height;
            
            Camera cameraTop = null;
            Camera cameraBottom = null;
            // With allCamera, every active camera except the two band cameras is trimmed in place.
            // CameraTop then gets the viewport strip from y 0 to scale and CameraBottom the strip
            // from 1 - scale to 1, each with an orthographic size equal to that fraction.
            if (allCamera)
            {
                Camera[] cameras = Camera.allCameras;
                int count = cameras.Length;
                for (int i = 0; i < count; ++i)
                {
                    Camera camera = cameras[i];
                    if (camera.name.Equals("CameraTop"))
                    {
                        cameraTop = camera;
                    }
                    else if (camera.name.Equals("CameraBottom"))
                    {
                        cameraBottom = camera;
                    }
                    else
                    {
                        camera.rect = new Rect(camera.rect.x, (Screen.height * scale) / (float)Screen.height + camera.rect.y * (1.0f - 2 * scale), camera.rect.width, camera.rect.height * (1.0f - 2 * scale));
                    }
                }

                if (cameraTop != null)
                {
                    cameraTop.rect = new Rect(0, 0, 1, (Screen.height * scale) / Screen.height);
                    cameraTop.orthographicSize = (Screen.height * scale) / Screen.height;
                }

                if (cameraBottom != null)
                {
                    cameraBottom.rect = new Rect(0, (Screen.height - (Screen.height * scale)) / Screen.height, 1, (Screen.height * scale) / Screen.height);
                    cameraBottom.orthographicSize = (Screen.height * scale) / Screen.height;
                }
            }
            else
            {
                CameraScissor(Camera.main);
            }
        }

    }

    public bool IsSetAllCamera()
    {
        return m_bSetAllCamera;
    }

    /// <summary>
    /// 1280 >
    /// </summary>
    /// <param name="_eQuality"></param>
    public void ChangeGraphicQuality(QualityManager.eQuality _eQuality)
    {
        // Only switches the tier and repeats the Android resize from SetResolution; the per-tier
        // LOD and blend weights take effect when QualitySettingsProgress next runs.
        _curQuality = _eQuality;

        if (TsPlatform.IsAndroid)
        {
            if (Screen.width > LOW_WIDTH_RESOLUTION)
            {
                int width = Screen.width;
                int height = Screen.height;

                float wScale = width / (float)LOW_WIDTH_RESOLUTION;
                width = LOW_WIDTH_RESOLUTION;
                height = (int)(height / wScale);
                Screen.SetResolution(width, height, true);
            }
        }
    }

    /// <summary>
    /// Scene Level 기반
    /// </summary>
    public void SceneQuality()
    {
        if (_HighQualityCamObj == null)
        {
            _HighQualityCamObj = GameObject.Find(CAMERA_HIGH);
        }

        if (_LowQualityCamObj == null)
        {
            _LowQualityCamObj = GameObject.Find(CAMERA_LOW);
        }

        // Turns off the other tier's camera object: LOW disables the high-quality camera, while
        // MEDIUM and HIGH disable the low-quality one. GameObject.Find returns only active
        // objects, so an already disabled camera is skipped.
        string cameraName = (_curQuality == eQuality.LOW) ? CAMERA_HIGH : CAMERA_LOW;
        GameObject cameraObj = GameObject.Find(cameraName);
        if (cameraObj != null)
            cameraObj.SetActive(false);

        SetCameraScissor(false);
        Camera camera = Camera.main;
        if (camera)
        {
            _mainCamera = camera;
            // Saves the far clip and drops it to 1, so almost nothing is drawn until EndLoading
            // puts the saved value back.
            _fOriFarClip = _mainCamera.farClipPlane;
            _mainCamera.farClipPlane = 1f;
        }
    }

    /// <summary>
    /// 로딩 끝났을 때 해줄 것들
    /// </summary>
    public void EndLoading()
    {
        if (_mainCamera)
        {
            // Values under 2 become 2, and anything still under 3 is then replaced by 100. So a
            // saved 1 or 2.5 ends at 100, while 500 stays 500.
            if (_fOriFarClip < 2.0f)
                _fOriFarClip = 2.0f;
            _mainCamera.farClipPlane = _fOriFarClip;

            if (_mainCamera.farClipPlane < 3.0f)
            {
                _mainCamera.farClipPlane = 100.0f;
            }
            // Clearing the camera makes a repeat call do nothing until SceneQuality runs again.
            _mainCamera = null;
        }
    }

    /// <summary>
    /// set null
    /// </summary>
    public void InitializeSceneCamera()
    {
        _HighQualityCamObj = null;
        _LowQualityCamObj = null;
    }

    /// <summary>
    /// Quality Settings
    /// </summary>
    public void QualitySettingsProgress()
    {
        // LOD Level 설정
        Shader.globalMaximumLOD = _iLodLevel[(int)_curQuality];
        // This line and the LOD line above both index the tables with the current tier, so the Set
        // calls for that tier must come first. The stored int is cast straight to BlendWeights.
        QualitySettings.blendWeights = (BlendWeights)_iBlendWeight[(int)_curQuality];
    }

    public void CameraLayerMaskSetting()
    {
        // ANDs the main camera's culling mask with the tier mask, so layers can only be removed.
        // With the default mask 0 nothing remains visible, and repeated calls never bring a layer
        // back.
        Camera.main.cullingMask = Camera.main.cullingMask & _iLayerMask[(int)_curQuality];
    }

    public void SetLODLevel(eQuality eType, int iLOD)
    {
        _iLodLevel[(int)eType] = iLOD;
    }

    public void SetBlendWeight(eQuality eType, int iBlendWeight)
    {
        _iBlendWeight[(int)eType] = iBlendWeight;
    }

    public void SetLayerMask(eQuality eType, int iLayerMask)
    {
        _iLayerMask[(int)eType] = iLayerMask;
    }

    private void _InitEnvironment()
    {
        // These path tables run parallel to eShadow and eWind, so an added enum value needs a path
        // at the same position. Wind has no HERO_MANAGEMENT entry, hence five paths against six.
        _shadowName = new string[(int)eShadow.MAX] { "@map/shadow", "@map_edit/shadow", "@map_char/shadow", "@map_guild_camp/shadow", "@map_battle/shadow", "@map_scene/shadow" };
        _windName = new string[(int)eWind.MAX] { "@map/wind", "@map_edit/wind", "@map_guild_camp/wind", "@map_battle/wind", "@map_scene/wind"};
    }

    /// <summary>
    /// Returns the cached object for the slot, or searches by path and caches the result. A miss
    /// stores null, so later calls search again.
    /// </summary>
    private GameObject _FindEnvironmentShadow(eShadow eType)
    {
        GameObject go = _goShadow[(int)eType];
        if (go == null)
        {
            go = GameObject.Find(_shadowName[(int)eType]);
            _goShadow[(int)eType] = go;
        }
        return go;
    }

    public void RefreshEnvironmentShadow(eShadow eType)
    {
        GameObject shadowObj = _FindEnvironmentShadow(eType);
        if (shadowObj != null)
        {
            shadowObj.SendMessage("Refresh", SendMessageOptions.RequireReceiver);
        }
    }

    public void ShowEnvironmentShadow(eShadow eType, bool show)
    {
        GameObject shadowObj = _FindEnvironmentShadow(eType);
        if (shadowObj != null)
        {
            // 씬을 로딩한 이후에 Shadow의 상태가 변하지 않았다면 처리하지 않는다.
            if (shadowObj.activeSelf != show)
            {
                shadowObj.SetActive(show);
            }
        }
    }

    public void ShowEnvironmentWind(eWind eType, bool show)
    {
        GameObject windObj = _goWind[(int)eType];
        if (windObj == null)
        {
            windObj = GameObject.Find(_windName[(int)eType]);
            _goWind[(int)eType] = windObj;
        }
        
        if (windObj != null)
        {
            // 씬을 로딩한 이후에 Wind의 상태가 변하지 않았다면 처리하지 않는다.
            if (windObj.activeSelf != show)
            {
                windObj.SetActive(show);
            }
        }
    }

    /// <summary>
    /// Drops every cached shadow and wind reference, so the next lookup searches the current scene
    /// instead of reusing an earlier result.
    /// </summary>
    public void ClearEnvironment()
    {
        for (int i = 0; i < _goShadow.Length; ++i)
        {
            _goShadow[i] = null;
        }

        for (int i = 0; i < _goWind.Length; ++i)
        {
            _goWind[i] = null;
        }
    }

    /// <summary>
    /// Loads each .post file under rootPath into its slot in turn. A file that cannot be opened
    /// throws out of _LoadColorCurveFile, so the files after it are not loaded.
    /// </summary>
    public void LoadColorCurveData(string rootPath)
    {
        // Day & Night
        string filePath = string.Format("{0}/ndt/post/bg_night_village_character.post", rootPath);
        _LoadColorCurveFile(filePath, eColorCurves.eTeamEdit_Day);
        // 캐릭터 뷰
        filePath = string.Format("{0}/ndt/post/bg_charactar_view.post", rootPath);
        _LoadColorCurveFile(filePath, eColorCurves.eCharView);
        
        filePath = string.Format("{0}/ndt/post/bg_night_village_character_02.post", rootPath);
        _LoadColorCurveFile(filePath, eColorCurves.eTeamEdit_Night);

        filePath = string.Format("{0}/ndt/post/item_upgrade.post", rootPath);
        _LoadColorCurveFile(filePath, eColorCurves.eItem_Upgrade);

        filePath = string.Format("{0}/ndt/post/barrack_inner.post", rootPath);
        _LoadColorCurveFile(filePath, eColorCurves.eBarrack_Inner);
		
		filePath = string.Format("{0}/ndt/post/guild_camp_color.post", rootPath);
        _LoadColorCurveFile(filePath, eColorCurves.eGuild_Camp);

        filePath = string.Format("{0}/ndt/post/hero_employment_01.post", rootPath);
        _LoadColorCurveFile(filePath, eColorCurves.ePub);
    }

    private void _LoadColorCurveFile(string fileName, eColorCurves eType)
    {
        string data = string.Empty;
        // Reads the whole file as UTF-16 little-endian text (Encoding.Unicode) and replaces the
        // slot. Text that is not valid JSON still fills the slot, with default values.
        using (StreamReader reader = new StreamReader(fileName, Encoding.Unicode))
        {
            data = reader.ReadToEnd();
            reader.Close();
            _colorCurveExportData[(int)eType] = new CurvesData.ExportData(data);
        }
    }

    /// <summary>
    /// index 기반 CurvesData.ExportData 반환
    /// </summary>
    /// <param name="eType"></param>
    /// <returns></returns>
    public CurvesData.ExportData GetColorCurve(eColorCurves eType)
    {
        if (_colorCurveExportData[(int)eType] != null)
        {
            return _colorCurveExportData[(int)eType];
        }
        return null;
    }

}
