/*
 * Adjusts material and shader settings on rendered objects and switches full-screen effects on the
 * main camera. Most methods collect the Renderers under a GameObject and loop over their
 * materials. They often filter by a substring of the shader name, then write properties such as
 * _RimColor, _RimPower, _IsRim, _LightProbePower or _TintColor. The per-renderer setters go
 * through Renderer.materials, so changes land on that renderer's own material instances.
 * SetShaderSetting, ChangeShader and SetRenderQueue edit sharedMaterials instead, which reaches
 * every object using the same material asset. The camera helpers add DesaturateEffect or
 * ImageEffect components when needed and turn them on or off.
 */
using System;
using UnityEngine;
using UnityEngine.UI;
using Teldetec.Memory;

namespace MelreLix
{
    public class ShaderUtility
    {
        /// <summary>
        /// Preset colours written as 0–255 channels and scaled to Unity's 0–1 range by NewHSV. For
        /// example, FONT_COLOR_GRAY (127, 127, 127, 255) becomes about (0.498, 0.498, 0.498, 1).
        /// </summary>
        public static readonly Color FONT_COLOR_PEACH = NewHSV( 255, 192, 154, 255 );
        public static readonly Color FONT_COLOR_GRAY = NewHSV( 127, 127, 127, 255 );        
        public static readonly Color FONT_COLOR_YELLOW = NewHSV( 251, 196, 050, 255 );
        public static readonly Color FONT_COLOR_ORANGE = NewHSV( 255, 124, 000, 255 );
        public static readonly Color FONT_COLOR_GREEN = NewHSV( 094, 194, 086, 255 );
        public static readonly Color RIM_MAIN_FOCUS = NewHSV( 0, 0, 0, 255 );
        public static readonly Color RIM_COLOR_FOCUS = NewHSV( 255, 255, 255, 255 );
        public static readonly Color RIM_COLOR_ARLET = NewHSV( 141, 17, 000, 255 );
        public static readonly Color RIM_COLOR_ALLY = NewHSV( 000, 95, 161, 255 );
        public static readonly float RIM_POWER_OFF = -5.0f;
        public static readonly float RIM_POWER_HIT = 0.5f;
        public static readonly float RIM_POWER_PVP = 1.3f;
        public static readonly float RIM_POWER_BOSS = 0.8f;
        public static readonly float RIM_POWER_ALLY = 0.7f;
        public static readonly float MAPCAP_POWER = 0.35f;
        public static readonly float MAPCAP_POWER_TEMP = 0.5f;

        public static readonly Color OUTLINE_COLOR_RED = NewHSV( 180, 050, 050,  255 );
        public static readonly Color OUTLINE_COLOR_BLUE = NewHSV(128, 128, 255, 255);
        public static readonly Color OUTLINE_COLOR_GREEN = NewHSV( 111, 234, 10, 255 );
    	/// <summary>
    	/// Treats the arguments as red, green, blue and alpha on a 0–255 scale and divides each by
    	/// 255. For example, (255, 128, 0) gives (1, ~0.502, 0, 1), and the default alpha of 255
    	/// gives full opacity.
    	/// </summary>
    	public static Color NewHSV (float r, float g, float b, float a = 255)
		{
			return new Color (r / 255.0f, g / 255.0f, b / 255.0f, a / 255.0f);
		}

        // Shader Method
        public static void SetShaderPropertyColor(GameObject _Des, string Property, Color _Color)
        {
            // GetComponentsInChildren without includeInactive skips inactive objects, so their
            // materials keep their old values. The same holds for every Renderer-based setter in
            // this class.
            Renderer[] AllRenderer = _Des.GetComponentsInChildren<Renderer>();
            for (int i = 0; i < AllRenderer.Length; i++)
            {
                Renderer tempRenderer = AllRenderer[i];
                // Reading materials gives this renderer its own material instances, so the colour
                // change does not spread to other objects that share the asset.
                for (int j = 0; j < tempRenderer.materials.Length; j++)
                {
                    Material tempMaterial = tempRenderer.materials[j];
                    if (tempMaterial == null || tempMaterial.shader == null)
                        continue;

                    tempMaterial.SetColor(Property, _Color);
                }
            }
        }

        /// <summary>
        /// Unlike the _NoRightProbe variant, this writes rim colour, rim power and the _IsRim flag
        /// to every material regardless of its shader. bEnalbe maps to _IsRim 1 or 0.
        /// </summary>
        public static void SetShaderPropertySelectColor(GameObject _Des, Color color, float fPower, bool bEnalbe = true)
        {
            Renderer[] AllRenderer = _Des.GetComponentsInChildren<Renderer>();
            for (int i = 0; i < AllRenderer.Length; i++)
            {
                Renderer tempRenderer = AllRenderer[i];
                for (int j = 0; j < tempRenderer.materials.Length; j++)
                {
                    Material tempMaterial = tempRenderer.materials[j];
                        tempMaterial.SetColor("_RimColor", color);
                        tempMaterial.SetFloat("_RimPower", fPower);

                        if(bEnalbe)
                            tempMaterial.SetFloat("_IsRim", 1);
                        else
                            tempMaterial.SetFloat("_IsRim", 0);
                }
            }
        }

        /// <summary>
        /// Returns _RimPower from the first matching material in renderer order. It returns 0 when
        /// no active renderer uses the matched shader, which reads the same as a real power of
        /// zero.
        /// </summary>
        public static float GetShaderPropertySelectPower_NoRightProbe(GameObject _Des)
        {
            Renderer[] AllRenderer = _Des.GetComponentsInChildren<Renderer>();
            for (int i = 0; i < AllRenderer.Length; i++)
            {
                Renderer tempRenderer = AllRenderer[i];
                for (int j = 0; j < tempRenderer.materials.Length; j++)
                {
                    Material tempMaterial = tempRenderer.materials[j];
                    if (tempMaterial == null || tempMaterial.shader == null)
                        continue;

                    // Uses Contains rather than Equals, so a longer shader name that includes this
                    // text also matches.
                    if (tempMaterial.shader.name.Contains("NM_Unlit_LightProbes_MatCap_Rim_OutLine(Opaque)"))
                    {
                        return tempMaterial.GetFloat("_RimPower");
                    }
                }
            }
            return 0f;
        }

        public static void SetShaderPropertyLightProbePower(GameObject _Des, float fPower)
        {
            Renderer[] AllRenderer = _Des.GetComponentsInChildren<Renderer>();
            for (int i = 0; i < AllRenderer.Length; i++)
            {
                Renderer tempRenderer = AllRenderer[i];
                for (int j = 0; j < tempRenderer.materials.Length; j++)
                {
                    Material tempMaterial = tempRenderer.materials[j];
                    if (tempMaterial == null || tempMaterial.shader == null)
                        continue;

                    // Materials on either of the two shader families receive _LightProbePower.
                    // Materials on any other shader keep their value.
                    if( tempMaterial.shader.name.Contains("NM_Unlit_LightProbes_MatCap_Rim_OutLine(Opaque)") || tempMaterial.shader.name.Contains("NM_MatCap_ForPC" ) )
                    {
                        tempMaterial.SetFloat("_LightProbePower", fPower);
                    }
                }
            }
        }

        /// <summary>
        /// Filtered counterpart of SetShaderPropertySelectColor: only materials on the matched
        /// shader change, and _IsRim takes the float argument directly, which defaults to 1.
        /// </summary>
        public static void SetShaderPropertySelectColor_NoRightProbe(GameObject _Des, Color color, float fPower, float fIsRim = 1)
        {
            Renderer[] AllRenderer = _Des.GetComponentsInChildren<Renderer>();
            for (int i = 0; i < AllRenderer.Length; i++)
            {
                Renderer tempRenderer = AllRenderer[i];
                for (int j = 0; j < tempRenderer.materials.Length; j++)
                {
                    Material tempMaterial = tempRenderer.materials[j];
                    if (tempMaterial == null || tempMaterial.shader == null)
                        continue;

                    if (tempMaterial.shader.name.Contains("NM_Unlit_LightProbes_MatCap_Rim_OutLine(Opaque)"))
                    {
						tempMaterial.SetFloat( "_IsRim", fIsRim );
                        tempMaterial.SetColor("_RimColor", color);
                        tempMaterial.SetFloat("_RimPower", fPower);
                    }             
                }
            }
        }

        public static void SetShaderPropertyAlpha(GameObject obj, float fAlpha)
        {
            Renderer[] AllRenderer = obj.GetComponentsInChildren<Renderer>();
            for (int i = 0; i < AllRenderer.Length; i++)
            {
                Renderer tempRenderer = AllRenderer[i];
                for (int j = 0; j < tempRenderer.materials.Length; j++)
                {
                    Material tempMaterial = tempRenderer.materials[j];
                    if (tempMaterial == null || tempMaterial.shader == null)
                        continue;

                    // Only the alpha of _TintColor is replaced, and its RGB is read back and kept.
                    // For example, (1, 0.5, 0, 1) with fAlpha 0.3 becomes (1, 0.5, 0, 0.3).
                    Color temp = tempMaterial.GetColor("_TintColor");
                    temp.a = fAlpha;
                    tempMaterial.SetColor("_TintColor", temp);
                }
            }
        }

        public static void SetShaderProperty_InHeroManagement(GameObject obj)
        {           
            Renderer[] AllRenderer = obj.GetComponentsInChildren<Renderer>();
            for (int i = 0; i < AllRenderer.Length; i++)
            {
                Renderer tempRenderer = AllRenderer[i];
                for (int j = 0; j < tempRenderer.materials.Length; j++)
                {
                    Material tempMaterial = tempRenderer.materials[j];
                    if (tempMaterial == null || tempMaterial.shader == null)
                        continue;

                    if (tempMaterial.shader.name.Contains("NM_Unlit_LightProbes_MatCap_Rim_OutLine(Opaque)"))
                    {
                        // Applies a fixed rim colour of (19, 33, 60)/255 and a rim power of 0.2,
                        // only to the matched shader.
                        tempMaterial.SetColor("_RimColor", new Color(19f/ 255f, 33f/ 255f, 60f/ 255f));
                        tempMaterial.SetFloat("_RimPower", 0.2f);
                    }
                }
            }
        }
       
        /// <summary>
        /// Includes inactive objects and expects each T found to sit on an object that also has a
        /// Renderer. It edits sharedMaterials, so the change reaches every object using those
        /// materials.
        /// </summary>
        public static void SetShaderSetting<T>(GameObject goParent) where T : UnityEngine.Component
        {
            T[] list = goParent.GetComponentsInChildren<T>(true);

            foreach (T obj in list)
            {
                Renderer rend = obj.GetComponent<Renderer>();
                for (int i = 0; i < rend.sharedMaterials.Length; i++)
                {
                    Material material = rend.sharedMaterials[i];
                    if (material != null && material.shader != null)
                    {
                        // Reassigns each material's shader to the one Shader.Find returns for the
                        // same name, binding the material to whatever shader is currently loaded
                        // under that name.
                        material.shader = Shader.Find(material.shader.name);
                    }
                }
            }
        }

        public static void SetShaderSettingAtRenderer(string objectName)
        {
            // GameObject.Find only sees active objects. The same name with one trailing space is
            // tried as a fallback.
            GameObject go3DCharacterModel = GameObject.Find(objectName);

            if (go3DCharacterModel == null)
            {
                go3DCharacterModel = GameObject.Find(string.Format("{0} ", objectName));
                if (go3DCharacterModel == null)
                    return;
            }

            SetShaderSetting<Renderer>(go3DCharacterModel);

            // After the shader pass, hides the object named after the model plus "_projector", or
            // failing that "Light Projector", and separately any active object named "projector".
            GameObject projectorSetting = GameObject.Find(string.Format("{0}_projector", objectName));

            if (projectorSetting == null)
                projectorSetting = GameObject.Find("Light Projector");


            if (projectorSetting != null)
            {
                projectorSetting.SetActive(false);
            }

            GameObject projectorObj = GameObject.Find("projector");

            if (projectorObj != null)
            {
                projectorObj.SetActive(false);
            }
        }

        /// <summary>
        /// Compares the whole shader name exactly, unlike the Contains checks above, so findShader
        /// "A" does not match a shader named "A2". The change goes through sharedMaterials and
        /// reaches every user of those materials.
        /// </summary>
        public static void ChangeShader<T>(GameObject goParent, string findShader, string changeShader) where T : UnityEngine.Component
        {
            T[] list = goParent.GetComponentsInChildren<T>(true);

            foreach (T obj in list)
            {
                Renderer renderer = obj.GetComponent<Renderer>();
                for (int i = 0; i < renderer.sharedMaterials.Length; i++)
                {
                    Material material = renderer.sharedMaterials[i];
                    if (material == null || material.shader == null)
                        continue;

                    if (material.shader.name.Equals(findShader))
                    {
                        material.shader = Shader.Find(changeShader);
                    }
                }
            }
        }

        /// <summary>
        /// Writes renderQ to every non-null shared material under goParent, inactive objects
        /// included. Other objects that share those materials are then drawn in the same queue.
        /// </summary>
        public static void SetRenderQueue<T>(GameObject goParent, int renderQ) where T : UnityEngine.Component
        {
            T[] list = goParent.GetComponentsInChildren<T>(true);

            foreach (T obj in list)
            {
                Renderer rend = obj.GetComponent<Renderer>();
                for (int i = 0; i < rend.sharedMaterials.Length; i++)
                {
                    Material material = rend.sharedMaterials[i];
                    if (material != null)
                    {
                        material.renderQueue = renderQ;
                    }
                }
            }
        }

        /// <summary>
        /// Changes only the first SkinnedMeshRenderer found, checking the object itself before its
        /// children. With the default IsActive false, this turns light probes off.
        /// </summary>
        public static void LightProbSetInChild(GameObject go3DCharacterModel, bool IsActive = false)
        {
            SkinnedMeshRenderer skinnedMeshRenderer = go3DCharacterModel.GetComponentInChildren<SkinnedMeshRenderer>();
            if( skinnedMeshRenderer != null)
            {
                skinnedMeshRenderer.useLightProbes = IsActive;
            }
            else
            {
                Debug.LogError("skinnedMeshRenderer == null");
            }
        }
        public static void EnabledGrayScale( bool onOff )
        {
            // Returns quietly when there is no main camera.
            if( Camera.main == null || Camera.main.gameObject == null )
                return;

            DesaturateEffect desaturateEffect = Camera.main.gameObject.GetComponent<DesaturateEffect>() as DesaturateEffect;
            // The effect is added only when switching on, so switching off with no component
            // present changes nothing. A component added here starts with the "Hidden/Desaturate
            // Effect" shader and full desaturation of 1.0.
            if (desaturateEffect == null && onOff )
            {
                desaturateEffect = Camera.main.gameObject.AddComponent<DesaturateEffect>();
                desaturateEffect.shader = Shader.Find( "Hidden/Desaturate Effect" );
                desaturateEffect.desaturateAmount = 1.0f;
            }

            if( desaturateEffect != null)
                desaturateEffect.enabled = onOff;
        }

        public static void EnabledBlur( bool onOff )
        {
            if (Camera.main == null || Camera.main.gameObject == null)
                return;

            ImageEffect imageEffect = Camera.main.gameObject.GetComponent< ImageEffect >() as ImageEffect;

            if (imageEffect == null && onOff )
            {
                imageEffect = Camera.main.gameObject.AddComponent<ImageEffect>();
            }

            // The flag change is followed by SelfReset every time, whether the effect is switched
            // on or off.
            if (imageEffect != null)
            {
                imageEffect.isOn[4] = onOff;// 원하는 Effect인덱스의 값을 변경해 켜고 끈다.
                imageEffect.SelfReset();
            }
        }

        /// <summary>
        /// Always switches effect slot 4 on, adding ImageEffect if the camera lacks it, and returns
        /// the component's blurSize. It returns 0 when the main camera's GameObject is null.
        /// </summary>
        public static float BlurTweenAlpha( bool isTurnOn )
        {
            float returnValue = 0.0f;

            if( Camera.main.gameObject == null ) 
            {
                Debug.LogError("BlurTweenAlpha :: return");
                return returnValue;
            }

            ImageEffect imageEffect = Camera.main.gameObject.GetComponent<ImageEffect>() as ImageEffect;

            if (imageEffect == null)
            {
                imageEffect = Camera.main.gameObject.AddComponent<ImageEffect>();
            }

            if ( imageEffect != null )
            {
                imageEffect.isOn[4] = true;
                returnValue = imageEffect.blurSize;
            }

            return returnValue;
        }
    }
}
