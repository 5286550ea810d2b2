/*
 * Applies a loaded asset to a GameObject's components after a TsLoader finishes, picking a handler
 * by the request's PostProcessType. DoPostProcess fills a static handler table on its first call,
 * checks that the loader holds an object, then indexes the table by objectType and runs that
 * handler's Process. The handlers wire NGUI sprites, sounds, fonts, textures and materials, or
 * restore renderer materials and meshes, and most of them read Request.extraString as a name to
 * match. Handler instances live for the whole program, so any state a handler keeps, such as
 * RESTORE_MATERIAL's list, carries over from one call to the next.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
internal static class TsLoadPostProcess
{
    /// <summary>
    /// Handler table indexed by the integer value of TsLoadRequest.PostProcessType; slots that get
    /// no entry stay null.
    /// </summary>
    private static IProcess[] _processor;

    private static bool _bInitialize;

    static TsLoadPostProcess()
    {
        // Eleven slots match PostProcessType.COUNT, so every value from NONE (0) to OTHER_RESOURCE
        // (10) is a valid index.
        _processor = new IProcess[11];
        _bInitialize = false;
    }

    public static bool DoPostProcess(TsLoaderBehaviour owner, TsLoader loader)
    {
        return DoPostProcess(owner.gameObject, loader);
    }

    public static bool DoPostProcess(GameObject gameObject, TsLoader loader)
    {
        bool result;

        try
        {
            int hr;

            // Lazy setup on the first call; later calls reuse the same handler instances.
            if (!_bInitialize)
                __initailze();

            // The enum value doubles as the table index, e.g. NGUI_FONT is 3 and selects the
            // NGUI_FONT handler.
            hr = (int)loader.Request.objectType;

            if (!__verify(gameObject, loader))
            {
                Debug.Log("후처리 verify가 실패했습니다");
                result = false;
            }
            else
            {
                bool result_p;

                // Only the seven types registered in __initailze have a handler; any other type
                // reaches a null slot here, throws, and ends in the catch below with false.
                result_p = _processor[hr].Process(gameObject, loader);

                if (!result_p)
                    Debug.Log("후처리 프로세스가 실패했습니다");

                result = result_p;
            }
        }
        catch (Exception e)
        {
            Debug.LogError(e);
            result = false;
        }

        return result;
    }

    private static void __initailze()
    {
        _processor[(int)TsLoadRequest.PostProcessType.NGUI_SPRITE] = new NGUI_SPRITE();
        _processor[(int)TsLoadRequest.PostProcessType.NGUI_AUDIO] = new NGUI_AUDIO();
        _processor[(int)TsLoadRequest.PostProcessType.NGUI_FONT] = new NGUI_FONT();
        _processor[(int)TsLoadRequest.PostProcessType.NGUI_TEXTURE] = new NGUI_TEXTURE();
        _processor[(int)TsLoadRequest.PostProcessType.NGUI_MATERIAL] = new NGUI_MATERIAL();
        _processor[(int)TsLoadRequest.PostProcessType.MATERIAL] = new RESTORE_MATERIAL();
        _processor[(int)TsLoadRequest.PostProcessType.MESH] = new RESTORE_MESHDATA();
        _bInitialize = true;
    }

    /// <summary>
    /// Passes only when the loader's LoadObject holds an object, which every handler below reads
    /// except RESTORE_MESHDATA, which reads the bundle instead.
    /// </summary>
    private static bool __verify(GameObject owner, TsLoader loader)
    {
        bool result;

        if (loader.LoadObject.Obj == null)
        {
            Debug.LogError(string.Format("{0} - 오브젝트가 없다.", owner.transform.parent.name));
            result = false;
        }
        else
        {
            result = true;
        }

        return result;
    }

    /// <summary>
    /// Gives the atlas prefab's UIAtlas to the owner's UISprite components, or to its
    /// UISlicedSprite components when it has no UISprite, and optionally sets the sprite name.
    /// </summary>
    private class NGUI_SPRITE : IProcess
    {
        public bool Process(GameObject owner, TsLoader loader)
        {
            TsLoadRequest data = loader.Request;
            GameObject atlas_gameobject = loader.LoadObject.Obj as GameObject;

            if (atlas_gameobject == null)
            {
                Debug.LogError("loader.LoadObject.Obj 에 atlasprefab이 null이에요");
                return false;
            }

            if (owner.GetComponent<UISprite>())
            {
                UISprite[] tmp_uisprite = owner.GetComponents<UISprite>();

                for (int i = 0; i < tmp_uisprite.Length; i++)
                {
                    // Only sprites without an atlas receive the loaded one; an atlas that is
                    // already set is kept.
                    if (tmp_uisprite[i].atlas == null)
                    {
                        tmp_uisprite[i].atlas = atlas_gameobject.GetComponent<UIAtlas>();
                        // Rebinds the atlas material to the shader that Shader.Find returns under
                        // the same name.
                        tmp_uisprite[i].atlas.spriteMaterial.shader = Shader.Find(tmp_uisprite[i].atlas.spriteMaterial.shader.name);
                    }

                    // extraString, when given, names the sprite to show and is applied even to
                    // sprites whose atlas was already set.
                    if (data.extraString != null)
                        tmp_uisprite[i].spriteName = data.extraString;
                }
            }
            else if (owner.GetComponent<UISlicedSprite>())
            {
                UISlicedSprite[] tmp_uislicedsprite = owner.GetComponents<UISlicedSprite>();

                for (int i = 0; i < tmp_uislicedsprite.Length; i++)
                {
                    if (tmp_uislicedsprite[i].atlas == null)
                    {
                        tmp_uislicedsprite[i].atlas = atlas_gameobject.GetComponent<UIAtlas>();
                        tmp_uislicedsprite[i].atlas.spriteMaterial.shader = Shader.Find(tmp_uislicedsprite[i].atlas.spriteMaterial.shader.name);
                    }

                    if (data.extraString != null)
                        tmp_uislicedsprite[i].spriteName = data.extraString;
                }
            }

            return true;
        }
    }

    /// <summary>
    /// Gives the loaded AudioClip to each UIPlaySound on the owner whose trigger, as text, equals
    /// extraString exactly, e.g. extraString "OnClick" matches a trigger of OnClick; sounds that
    /// don't match are left alone.
    /// </summary>
    private class NGUI_AUDIO : IProcess
    {
        public bool Process(GameObject owner, TsLoader loader)
        {
            TsLoadRequest data = loader.Request;
            UIPlaySound[] uiplaysounds = owner.GetComponents<UIPlaySound>();
            AudioClip ac = loader.LoadObject.Obj as AudioClip;

            for (int i = 0; i < uiplaysounds.Length; ++i)
            {
                if (uiplaysounds[i].trigger.ToString() == data.extraString)
                {
                    uiplaysounds[i].audioClip = ac;
                }
            }

            return true;
        }
    }

    /// <summary>
    /// Sets the owner's UILabel font from the UIFont on the loaded prefab, failing with a log at
    /// whichever of label, prefab or font is missing first.
    /// </summary>
    private class NGUI_FONT : IProcess
    {
        public bool Process(GameObject owner, TsLoader loader)
        {
            UILabel label = owner.GetComponent<UILabel>();
            if (label == null)
            {
                Debug.LogError("owner 에 UILabel이 없네요");
                return false;
            }

            GameObject uifontprefab = loader.LoadObject.Obj as GameObject;
            if (uifontprefab == null)
            {
                Debug.LogError("loader.LoadObject.Obj 에 uifontprefab이 없네요");
                return false;
            }

            UIFont uifont = uifontprefab.GetComponent<UIFont>();
            if (uifont == null)
            {
                Debug.LogError("uifontprefab 에 uifont가 없네요");
                return false;
            }

            label.bitmapFont = uifont;

            return true;
        }
    }

    /// <summary>
    /// Puts the loaded Texture on every UITexture of the owner, first asking the manager to unload
    /// the texture each one showed before.
    /// </summary>
    private class NGUI_TEXTURE : IProcess
    {
        public bool Process(GameObject owner, TsLoader loader)
        {
            UITexture[] uiTextures = owner.GetComponents<UITexture>();

            for (int i = 0; i < uiTextures.Length; ++i)
            {
                if (uiTextures[i].mainTexture != null)
                {
                    // The unload key is the old texture's lowercase name plus .png, e.g. a texture
                    // named Icon_Big gives icon_big.png.
                    var path = string.Format("{0}.png", uiTextures[i].mainTexture.name.ToLower());
                    TsLoaderManager.Instance.Unload(path);
                }
                uiTextures[i].mainTexture = loader.LoadObject.Obj as Texture;
            }

            return true;
        }
    }

    /// <summary>
    /// Sets the loaded Material on the owner's UITextures, except those whose current texture the
    /// manager still tracks under its lowercase name.
    /// </summary>
    private class NGUI_MATERIAL : IProcess
    {
        public bool Process(GameObject owner, TsLoader loader)
        {
            UITexture[] uiTextures = owner.GetComponents<UITexture>();

            for (int i = 0; i < uiTextures.Length; ++i)
            {

                var texture = uiTextures[i].mainTexture;
                if (texture != null)
                {
                    var loadData = TsLoaderManager.Instance.FindLoadObject(texture.name.ToLower());

                    if (loadData != null)
                        continue;
                }

                uiTextures[i].material = loader.LoadObject.Obj as Material;
            }



            return true;
        }
    }

    /// <summary>
    /// Restores materials on the owner's MeshRenderer, adding one if missing; several requests can
    /// be gathered into one material array.
    /// </summary>
    private class RESTORE_MATERIAL : IProcess
    {
        /// <summary>
        /// Shared across calls because the handler instance is static: materials from requests with
        /// an empty extraString wait here until a request with extraString set flushes them.
        /// Example: requests with extraString "", "" and "last" put mat1 and mat2 here, then mat3
        /// is added and the renderer gets [mat1, mat2, mat3].
        /// </summary>
        public List<Material> listMat = new List<Material>();

        public bool Process(GameObject owner, TsLoader loader)
        {
            MeshRenderer mr = owner.GetComponent<MeshRenderer>();

            if (mr == null)
            {
                mr = owner.AddComponent<MeshRenderer>();
            }

            Material mat = loader.LoadObject.Obj as Material;
            // The shader is rebound before the checks below, so this happens even when the method
            // then returns false.
            mat.shader = Shader.Find(mat.shader.name);

            // A renderer with no material slots, such as one just added above, stops here with
            // false and nothing assigned.
            if (mr.sharedMaterials.Length == 0)
            {
                return false;
            }

            if (string.IsNullOrEmpty(loader.Request.extraString))
            {
                listMat.Add(mat);
            }
            else if (listMat.Count != 0)
            {
                listMat.Add(mat);
                mr.materials = listMat.ToArray();

                listMat.Clear();
            }
            else
            {
                // extraString is set but nothing was gathered, so this single material becomes the
                // renderer's material.
                mr.material = mat;
            }

            return true;
        }
    }

    /// <summary>
    /// Picks a mesh by name from the loaded asset bundle and puts it on the owner's MeshFilter,
    /// adding one if missing.
    /// </summary>
    private class RESTORE_MESHDATA : IProcess
    {
        public bool Process(GameObject owner, TsLoader loader)
        {
            // Needs the bundle still held on LoadObject; among the strategies in TsLoader only
            // Load_FromMemorySync leaves that field set.
            var objArray = loader.LoadObject.assetbundle.LoadAllAssets(typeof(Mesh));

            MeshFilter mf = owner.GetComponent<MeshFilter>();

            if (mf == null)
            {
                mf = owner.AddComponent<MeshFilter>();
            }

            // Every mesh named exactly like extraString is assigned in turn, so the last match
            // wins; no match leaves the filter unchanged and still returns true.
            for (int i = 0; i < objArray.Length; i++)
            {
                if (objArray[i].name == loader.Request.extraString)
                {
                    Debug.Log("들어왔따!!!!!!!!!!!!!!!");
                    mf.mesh = objArray[i] as Mesh;
                }


            }

            return true;
        }
    }

    /// <summary>
    /// Contract for handlers: returning false reports a failed post-process, which DoPostProcess
    /// logs and passes on.
    /// </summary>
    public interface IProcess
    {
        bool Process(GameObject owner, TsLoader loader);
    }
}
