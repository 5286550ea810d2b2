/*
 * Loads a cutscene description from an XML file into a CutSceneInfo: ReadCutScneData reads the
 * file text through ValtaNix.NDataReader, then walks the elements and hands Camera, Actor and
 * Observer elements to nested readers that fill cameras, actors, observers and events. All readers
 * share one forward-only XmlReader, so each one starts on the node its caller stopped at and
 * leaves the cursor where the caller resumes; this is why the curve readers must run in document
 * order. Each method catches its own exceptions, logs them with Debug.LogError and returns false.
 * Of the nested results, only ReadKeyFrame's is checked. After all elements are read, the cameras
 * are sorted by SortCameraTimeLine.
 */
using UnityEngine;
using System.IO;
using System.Xml;

/// <summary>
/// 시네마틱카메라의 데이터를 읽는 클래스
/// </summary>
public partial class TsControlUSData_Load 
{
	public TsControlUSData_Load() { }
	
	/// <summary>
	/// Backing field for the lazily created shared instance; it is public, so any code can replace
	/// or clear it and the next Instance get will create a new one.
	/// </summary>
	public static TsControlUSData_Load _instance = null;
	
	public static TsControlUSData_Load Instance
	{
		get
        {
			// The first get creates the instance; later gets return the same object until
			// _instance is set back to null.
			if (_instance != null)
			{
				return _instance;
			}
			
			_instance = new TsControlUSData_Load();
			return _instance;
		}
	}
	
	/// <summary>
    /// 시네마틱카메라 데이터 XML을 읽어서 정보를 가진다.
    /// </summary>
	public bool ReadCutScneData(string filePath, CutSceneInfo cutsceneinfo)
	{
		string text = string.Empty;
		ValtaNix.NDataReader ndr = new ValtaNix.NDataReader();
		// The flag is set on the reader before GetFileString is called for filePath.
		ndr.UseFileNameEncryption = true;
		text = ndr.GetFileString(filePath);
		// An empty result is treated as a failed load and returns before cutsceneinfo is touched.
		if (text == string.Empty)
        {
			return false;
		}
		
		// The text is parsed in memory, and this single reader object is passed down to every
		// nested Read method.
		XmlReader reader = XmlReader.Create( new StringReader( text ));
		if( reader == null )
		{
			return false;
		}
		
		try
        {
			while( reader.Read() )
			{
				// Only elements with content are dispatched here; a self-closing Camera or Actor
				// element is skipped.
				if( reader.NodeType == XmlNodeType.Element && !reader.IsEmptyElement )
				{
					// The element name is matched against the simple names of the Camera and Actor
					// types, while the other names are string literals.
					if( reader.Name == typeof(Camera).Name )
					{
				        // The nested readers advance this same reader through the element's
				        // children, so the outer loop resumes after the subtree they consumed.
				        ReadCamera(reader, ref cutsceneinfo);
			        }
					else 
                    if( reader.Name == typeof(Actor).Name )
					{
						ReadActor(reader, ref cutsceneinfo);
					}
					else if (reader.Name.CompareTo("Observer") == 0)
                    {
						ReadObserver(reader, ref cutsceneinfo);
					}
					else if( reader.Name == "USequenceData" )
					{
						string dur = reader.GetAttribute( "Duration" );
						
						// Parsing uses the invariant culture, so "12.5" reads as 12.5 under any
						// system locale; a missing Duration attribute makes float.Parse throw, and
						// the catch below returns false.
						cutsceneinfo.Duration = float.Parse( dur, System.Globalization.CultureInfo.InvariantCulture );
					}
				}
			}

            // Sorting runs once, after every Camera element has been added to the list.
            cutsceneinfo.SortCameraTimeLine();
		}
		catch(System.Exception e)
		{
			Debug.LogError( e.Message + " " + e.StackTrace );
			// Any entries added before the failure remain in cutsceneinfo even though false is
			// returned.
			return false;
		}
		
		return true;
	}
	
	/// <summary>
    /// 시네마틱카메라 데이터 XML 에 Actor 인포를 읽는다.
    /// </summary>
	public bool ReadActor(XmlReader reader, ref CutSceneInfo info)
	{
		// Called while the reader is on the Actor start element, so the attributes below belong to
		// that element; any missing attribute throws, and the actor is not added.
		string text = string.Empty;
		bool go = true;

        try
        {
            CutScene_Actor actor = new CutScene_Actor();

            actor.ActorName = reader.GetAttribute("Name");

            text = reader.GetAttribute( "pos_x" );
            actor.StartPosition.x = float.Parse(text, System.Globalization.CultureInfo.InvariantCulture);
            text = reader.GetAttribute("pos_y" );
            actor.StartPosition.y = float.Parse(text, System.Globalization.CultureInfo.InvariantCulture);
            text = reader.GetAttribute("pos_z" );
            actor.StartPosition.z = float.Parse(text, System.Globalization.CultureInfo.InvariantCulture);
            text = reader.GetAttribute("rot_x" );
            actor.StartRotation.x = float.Parse(text, System.Globalization.CultureInfo.InvariantCulture);
            text = reader.GetAttribute("rot_y" );
            actor.StartRotation.y = float.Parse(text, System.Globalization.CultureInfo.InvariantCulture);
            text = reader.GetAttribute("rot_z" );
            actor.StartRotation.z = float.Parse(text, System.Globalization.CultureInfo.InvariantCulture);
            text = reader.GetAttribute("rot_w" );
            actor.StartRotation.w = float.Parse(text, System.Globalization.CultureInfo.InvariantCulture);

			// On the first pass the reader is still on the Actor element, which is not named
			// Animation, so the loop just advances; the first end tag it meets ends the actor, and
			// one more node is read past it.
			while( go )
			{
				if( reader.NodeType == XmlNodeType.Element && !reader.IsEmptyElement )
				{
					if( reader.Name.CompareTo("Animation") == 0 )
					{
                        ReadAnimation(reader, ref actor);
					}
				}
				else if( reader.NodeType == XmlNodeType.EndElement )
				{
					reader.Read();
					break;
				}
				
				go = reader.Read();
			}
			
			// The actor is added only after its whole subtree has been parsed without an
			// exception.
			info.Actors.Add(actor);
        }
		catch( System.Exception e )
		{
			Debug.LogError(e.Message + " " + e.StackTrace);
			return false;
		}
		
		return true;
	}
	
	/// <summary>
    /// 시네마틱카메라 데이터 XML 에 CameraInfo 인포를 읽는다.
    /// </summary>
	public bool ReadCamera(XmlReader reader, ref CutSceneInfo info)
	{
		bool go = true;
		
		try
        {
			CutScene_Camera camera = new CutScene_Camera();

            // A missing Name attribute leaves CameraName null; FOV, however, is required, because
            // float.Parse throws on null.
            camera.CameraName = reader.GetAttribute("Name");

			string text = string.Empty;
			text = reader.GetAttribute("FOV");
			camera.FieldOfView = float.Parse(text, System.Globalization.CultureInfo.InvariantCulture);
			
			while( go )
			{
				if( reader.NodeType == XmlNodeType.Element && !reader.IsEmptyElement )
				{
					if( reader.Name.CompareTo("localPosition") == 0 )
					{
				        ReadLocalPosition(reader, ref camera);
                    }
					else if( reader.Name.CompareTo("localRotation") == 0 )
					{
						ReadLocalRotation(reader, ref camera);
					}
					else if( reader.Name.CompareTo("fieldOfView") == 0 )
					{
						ReadFieldOfView(reader, ref camera);
					}
					else if( reader.Name.CompareTo("Event") == 0 )
					{
						// Event data goes into the cutscene-wide info rather than into this
						// camera.
						ReadEvent(reader, ref info);
					}
					
				}
				else if( reader.NodeType == XmlNodeType.EndElement )
				{
					reader.Read();
					break;
				}

				go = reader.Read();
			}
			
			info.Cameras.Add(camera);
		}
		catch(System.Exception e)
		{
			Debug.LogError(e.Message + " " + e.StackTrace);
			return false;
		}
		
		return true;
	}

    ///<summary>
    /// 시네마틱카메라 데이터 XML 에 ObserverInfo 인포를 읽는다.
    ///</summary>
    public bool ReadObserver(XmlReader reader, ref CutSceneInfo info)
    {
        bool go = true;

        try
        {
            while (go)
            {
                // Unlike the Camera and Actor loops, self-closing elements are accepted here, so
                // <ObserverCamera .../> elements are read.
                if (reader.NodeType == XmlNodeType.Element)
                {
                    if (reader.Name == "ObserverCamera")
                    {
                        ReadObserverCamera(reader, ref info);
                    }
                }
                else if (reader.NodeType == XmlNodeType.EndElement)
                {
                    reader.Read();
                    break;
                }

                go = reader.Read();
            }
        }
        catch (System.Exception e)
        {
            Debug.LogError(e.Message + " " + e.StackTrace);
            return false;
        }

        return true;
    }

    /// <summary>
    /// 시네마틱카메라 데이터 XML 에 Animation 인포를 읽는다.
    /// </summary>
    public bool ReadAnimation(XmlReader reader, ref CutScene_Actor actor)
    {
        try
        {
            // The first Read moves off the Animation start element; every AnimationInfo element,
            // empty or not, is parsed.
            while (reader.Read())
            {
                if (reader.NodeType == XmlNodeType.Element)
                {
                    if (reader.Name.CompareTo("AnimationInfo") == 0)
                    {
                        ReadAnimationInfo(reader, ref actor);
                    }
                }
                else if( reader.NodeType == XmlNodeType.EndElement )
                {
                    // The loop stops on the first end tag and leaves the reader on it; ReadActor's
                    // next Read moves past it.
                    break;
                }
            }

        }
        catch (System.Exception e)
        {
            Debug.LogError(e.Message + " " + e.StackTrace);
            return false;
        }

        return true;
    }

    public bool ReadAnimationInfo(XmlReader reader, ref CutScene_Actor actor)
    {
        string text = string.Empty;

        try
        {
            CutScene_Actor.AnimationInfo info = new CutScene_Actor.AnimationInfo();

            text = reader.GetAttribute("wrapmode");
            info.Mode = ConvertWrapMode(text);

            text = reader.GetAttribute("AnimationName");
            info.AnimationName = text;
            // The animation type is looked up by name from the global ActorManager instance, so
            // that manager must exist when cutscene data is loaded.
            info.AniType = ActorManager.Instance.GetCharAniTypeByString(info.AnimationName);
            
            text = reader.GetAttribute("duration");
            info.Duration = float.Parse(text, System.Globalization.CultureInfo.InvariantCulture);

            text = reader.GetAttribute("StartTime");
            info.StartTime = float.Parse(text, System.Globalization.CultureInfo.InvariantCulture);

            text = reader.GetAttribute("CrossFade");

            // The comparison is exact and case-sensitive: "true" enables cross-fade and "True"
            // does not; a missing attribute leaves text null, so CompareTo throws and this
            // animation entry is dropped.
            if (text.CompareTo("true") == 0)
            {
                info.CrossFade = true;
            }
            else
            {
                info.CrossFade = false;
            }

            actor.AniInfoList.Add(info);
        }
        catch (System.Exception e)
        {
            Debug.LogError(e.Message + " " + e.StackTrace);
            return false;
        }

        return true;
    }

    public bool ReadLocalPosition(XmlReader reader, ref CutScene_Camera camera)
	{
		string text = string.Empty; 
		bool go = true;
		
		try
		{
			// On entry the reader is on the localPosition element; the first pass reads it, and
			// later passes advance until an end tag is found.
			while( go )
			{
				if( reader.NodeType == XmlNodeType.Element && !reader.IsEmptyElement
				   && reader.Name.CompareTo("localPosition") == 0 )
				{
					// The sixteen attributes m00 to m33 fill the camera's MatWorld matrix row by
					// row; every one is required.
					text = reader.GetAttribute("m00"); camera.MatWorld.m00 = float.Parse(text, System.Globalization.CultureInfo.InvariantCulture);
					text = reader.GetAttribute("m01"); camera.MatWorld.m01 = float.Parse(text, System.Globalization.CultureInfo.InvariantCulture);
					text = reader.GetAttribute("m02"); camera.MatWorld.m02 = float.Parse(text, System.Globalization.CultureInfo.InvariantCulture);
					text = reader.GetAttribute("m03"); camera.MatWorld.m03 = float.Parse(text, System.Globalization.CultureInfo.InvariantCulture);

					text = reader.GetAttribute("m10"); camera.MatWorld.m10 = float.Parse(text, System.Globalization.CultureInfo.InvariantCulture);
					text = reader.GetAttribute("m11"); camera.MatWorld.m11 = float.Parse(text, System.Globalization.CultureInfo.InvariantCulture);
					text = reader.GetAttribute("m12"); camera.MatWorld.m12 = float.Parse(text, System.Globalization.CultureInfo.InvariantCulture);
					text = reader.GetAttribute("m13"); camera.MatWorld.m13 = float.Parse(text, System.Globalization.CultureInfo.InvariantCulture);

					text = reader.GetAttribute("m20"); camera.MatWorld.m20 = float.Parse(text, System.Globalization.CultureInfo.InvariantCulture);
					text = reader.GetAttribute("m21"); camera.MatWorld.m21 = float.Parse(text, System.Globalization.CultureInfo.InvariantCulture);
					text = reader.GetAttribute("m22"); camera.MatWorld.m22 = float.Parse(text, System.Globalization.CultureInfo.InvariantCulture);
					text = reader.GetAttribute("m23"); camera.MatWorld.m23 = float.Parse(text, System.Globalization.CultureInfo.InvariantCulture);

					text = reader.GetAttribute("m30"); camera.MatWorld.m30 = float.Parse(text, System.Globalization.CultureInfo.InvariantCulture);
					text = reader.GetAttribute("m31"); camera.MatWorld.m31 = float.Parse(text, System.Globalization.CultureInfo.InvariantCulture);
					text = reader.GetAttribute("m32"); camera.MatWorld.m32 = float.Parse(text, System.Globalization.CultureInfo.InvariantCulture);
					text = reader.GetAttribute("m33"); camera.MatWorld.m33 = float.Parse(text, System.Globalization.CultureInfo.InvariantCulture);
					
					// The three calls take the next three USInternalCurve elements in document
					// order, so the first curve in the file goes to index 0, the second to index 1
					// and the third to index 2.
					ReadIntermalCurve(reader, ref camera._curvePosition[0]);
					ReadIntermalCurve(reader, ref camera._curvePosition[1]);
					ReadIntermalCurve(reader, ref camera._curvePosition[2]);
					
					int keyCnt = camera._curvePosition[0].length;
					
					// The fire time comes only from the first key of the first position curve; the
					// rotation and field-of-view readers measure their spans from their own first
					// keys.
					camera._fFireTime = camera._curvePosition[0][0].time;
					
					// Example: position keys at 2.0 and 7.5 give a fire time of 2.0 and a span of
					// 5.5, which replaces _fDuration only if it is larger. An empty curve makes
					// the index throw, which is caught below.
					if( camera._fDuration < camera._curvePosition[0][keyCnt - 1].time - camera._fFireTime )
					{
						camera._fDuration = camera._curvePosition[0][keyCnt - 1].time - camera._fFireTime;
					}
				}
				
				if( reader.NodeType == XmlNodeType.EndElement )
				{
					break;
				}
				
				go = reader.Read();
			}
		}
		catch(System.Exception e)
		{
			Debug.LogError(e.Message + " " + e.StackTrace);
			return false;
		}
		
		return true;
	}

	public bool ReadLocalRotation(XmlReader reader, ref CutScene_Camera camera)
	{
		string text = string.Empty;
		bool go = true;
		
		try
		{
			while( go )
			{
				if( reader.NodeType == XmlNodeType.Element && !reader.IsEmptyElement
				   && reader.Name.CompareTo("localRotation") == 0 )
				{
					// The parent rotation is read as a quaternion from the attributes Parent_x,
					// Parent_y, Parent_z and Parent_w.
					text = reader.GetAttribute("Parent_x"); camera.ParentRotation.x = float.Parse(text, System.Globalization.CultureInfo.InvariantCulture);
					text = reader.GetAttribute("Parent_y"); camera.ParentRotation.y = float.Parse(text, System.Globalization.CultureInfo.InvariantCulture);
					text = reader.GetAttribute("Parent_z"); camera.ParentRotation.z = float.Parse(text, System.Globalization.CultureInfo.InvariantCulture);
					text = reader.GetAttribute("Parent_w"); camera.ParentRotation.w = float.Parse(text, System.Globalization.CultureInfo.InvariantCulture);
					
					// An all-zero quaternion is not a usable rotation, so it is replaced with the
					// identity (0, 0, 0, 1).
					if( camera.ParentRotation.x == 0.0f &&
					   camera.ParentRotation.y == 0.0f &&
					   camera.ParentRotation.z == 0.0f &&
					   camera.ParentRotation.w == 0.0f )
					{
						camera.ParentRotation.w = 1.0f;
					}

					// The four rotation curves are read in document order into x, y, z and w.
					ReadIntermalCurve(reader, ref camera._curveRotation[0]);
					ReadIntermalCurve(reader, ref camera._curveRotation[1]);
					ReadIntermalCurve(reader, ref camera._curveRotation[2]);
					ReadIntermalCurve(reader, ref camera._curveRotation[3]);
					
					int keyCnt = camera._curveRotation[0].length;
					float duration;

					// Example: keys at 1.0 and 4.0 give 3.0. _fDuration therefore ends up as the
					// largest span across the position, rotation and field-of-view curves.
					duration = camera._curveRotation[0][keyCnt - 1].time - camera._curveRotation[0][0].time;

					if( camera._fDuration < duration )
					{
						camera._fDuration = duration;
					}
				}
				
				if( reader.NodeType == XmlNodeType.EndElement )
				{
					break;
				}

				reader.Read();
			}
		}
		catch(System.Exception e)
		{
			Debug.LogError(e.Message + " " + e.StackTrace);
			return false;
		}
		
		return true;
	}

	public bool ReadFieldOfView(XmlReader reader, ref CutScene_Camera camera)
	{		
		bool go = true;
		
		try
		{
			while( go )
			{
				if( reader.NodeType == XmlNodeType.Element && !reader.IsEmptyElement
				   && reader.Name.CompareTo("fieldOfView") == 0 )
				{
					// A single curve holds the field of view over time; the fixed starting value
					// comes from the Camera element's FOV attribute.
					ReadIntermalCurve(reader, ref camera._curveFieldOfView);
					
					int keyCnt = camera._curveFieldOfView.length;
					
					float duration;
					
					duration = camera._curveFieldOfView[keyCnt - 1].time - camera._curveFieldOfView[0].time;
					
					if( camera._fDuration < duration )
					{
						camera._fDuration = duration;
					}
				}
				
				if( reader.NodeType == XmlNodeType.EndElement )
				{
					break;
				}

				reader.Read();
			}
		}
		catch(System.Exception e)
		{
			Debug.LogError(e.Message + " " + e.StackTrace);
			return false;
		}
		
		return true;
	}

	/// <summary>
	/// Advances from the current node until a USInternalCurve element is found. anicurve is
	/// replaced with a new AnimationCurve there, so any earlier keys are discarded. If the document
	/// ends first, anicurve is left unchanged.
	/// </summary>
	public bool ReadIntermalCurve(XmlReader reader, ref AnimationCurve anicurve)
	{

		try
		{
			while(reader.Read())
			{
				if( reader.NodeType == XmlNodeType.Element && reader.Name.CompareTo("USInternalCurve") == 0 )
				{
					anicurve = new AnimationCurve();
	                ReadAnimationCurve(reader, ref anicurve);
				}
				
				// At the first end tag, the reader is advanced one node so that the next
				// sequential call starts after this curve.
				if( reader.NodeType == XmlNodeType.EndElement )
				{
					reader.Read();
					break;
				}
			}
		}
		catch(System.Exception e)
		{
			Debug.LogError(e.Message + " " + e.StackTrace);
			return false;
		}
		
		return true;
	}
	
	public bool ReadAnimationCurve(XmlReader reader, ref AnimationCurve anicurve)
	{
		try
		{
			while(reader.Read())
			{
				if( reader.NodeType == XmlNodeType.Element )
				{
					if( reader.Name.CompareTo("AnimationCurve") == 0 )
					{
						// Wrap modes are optional; a missing or empty attribute leaves the new
						// curve's default in place.
						string text = reader.GetAttribute( "preWrapMode" );
						
						if( !string.IsNullOrEmpty(text) )
						{
							anicurve.preWrapMode = ConvertWrapMode(text);
						}
						
						text = reader.GetAttribute( "postWrapMode" );
						
						if( !string.IsNullOrEmpty(text) )
						{
							anicurve.postWrapMode = ConvertWrapMode(text);
						}
					}
					else if( reader.Name.CompareTo("Keyframe") == 0 )
					{
						Keyframe keyframe;
						keyframe = new Keyframe();
						
						// A keyframe that fails to parse is logged and skipped, and the remaining
						// keys of the curve still load.
						if( ReadKeyFrame(reader, ref keyframe) )
						{
							anicurve.AddKey(keyframe);
						}
					}
				}
				
				// The first end tag ends the curve; the extra Read leaves the cursor on the
				// following node for ReadIntermalCurve.
				if( reader.NodeType == XmlNodeType.EndElement )
				{
					reader.Read();
					break;
				}
			}
		}
		catch(System.Exception e)
		{
			Debug.LogError(e.Message + " " + e.StackTrace);
			return false;
		}
		
		return true;
	}
	
	/// <summary>
	/// All five attributes are required. Keyframe is a struct passed by ref, so any fields set
	/// before a failure stay on the caller's copy, which ReadAnimationCurve then discards.
	/// </summary>
	public bool ReadKeyFrame(XmlReader reader, ref Keyframe keyframe)
	{
		try
		{
			string text = string.Empty;

			text = reader.GetAttribute("inTangent");
			keyframe.inTangent = float.Parse(text, System.Globalization.CultureInfo.InvariantCulture);

			text = reader.GetAttribute("outTangent");
			keyframe.outTangent = float.Parse(text, System.Globalization.CultureInfo.InvariantCulture);

			text = reader.GetAttribute("tangentMode");
			// The tangent mode is read as an integer without a culture argument, unlike the float
			// fields.
			keyframe.tangentMode = int.Parse(text);

			text = reader.GetAttribute("time");
			keyframe.time = float.Parse(text, System.Globalization.CultureInfo.InvariantCulture);
			
			text = reader.GetAttribute("value");
			keyframe.value = float.Parse(text, System.Globalization.CultureInfo.InvariantCulture);
		}
		catch(System.Exception e)
		{
			Debug.LogError(e.Message + " " + e.StackTrace);
			return false;
		}

		return true;
	}

    /// <summary>
    /// 시네마틱카메라 데이터 XML 에 Event 인포를 읽는다.
    /// </summary>
    public bool ReadEvent(XmlReader reader, ref CutSceneInfo info)
    {
        try
        {
            // The first Read moves off the Event start element; each CameraShake child is added to
            // the cutscene's event list, and the loop stops on the first end tag.
            while (reader.Read())
            {
                if (reader.NodeType == XmlNodeType.Element)
                {
                    if (reader.Name.CompareTo("CameraShake") == 0)
                    {
                        // Events must be a field of CutSceneInfo, because C# allows ref only on
                        // variables and fields.
                        ReadCameraShake(reader, ref info.Events);
                    }
                }
                else if (reader.NodeType == XmlNodeType.EndElement)
                {
                    break;
                }
            }
        }
        catch (System.Exception e)
        {
            Debug.LogError(e.Message + " " + e.StackTrace);
            return false;
        }

        return true;
    }

    /// <summary>
    /// 시네마틱카메라 데이터 XML 에 CameraShake 인포를 읽는다.
    /// </summary>
    public bool ReadCameraShake(XmlReader reader, ref CutScene_Event events)
    {
        try
        {
            CutSceneEvent_CameraShake evt = new CutSceneEvent_CameraShake();

            string text = string.Empty;
            text = reader.GetAttribute("FireTime");
            evt.FireTime = float.Parse(text, System.Globalization.CultureInfo.InvariantCulture);

            text = reader.GetAttribute("Duration");
            float duration = float.Parse(text, System.Globalization.CultureInfo.InvariantCulture);

            text = reader.GetAttribute("Power");

            CameraShake.eShakingPower power = CameraShake.eShakingPower.LOW;
            // Power is matched case-sensitively against the enum member names; a value that names
            // no member falls back to LOW, while a missing attribute throws on CompareTo and no
            // event is added.
            foreach (CameraShake.eShakingPower pow in System.Enum.GetValues(typeof(CameraShake.eShakingPower)))
            {
                if (text.CompareTo(pow.ToString()) == 0)
                {
                    power = pow;
                    break;
                }
            }

            // Only FireTime is set directly; duration and power go through SetData.
            evt.SetData(duration, power);

            events.Events.Add(evt);
        }
        catch (System.Exception e)
        {
            Debug.LogError(e.Message + " " + e.StackTrace);
            return false;
        }

        return true;
    }

    /// <summary>
    /// 시네마틱카메라 데이터 XML 에 ObserverCamera 인포를 읽는다.
    /// </summary>
    public bool ReadObserverCamera(XmlReader reader, ref CutSceneInfo info)
    {
        try
        {
            // FireTime is required; a missing Name leaves CameraName null, because GetAttribute
            // returns null for absent attributes.
            ObserverInfo observerInfo = new ObserverInfo();

            string text = string.Empty;
            text = reader.GetAttribute("FireTime");
            observerInfo.FireTime = float.Parse(text, System.Globalization.CultureInfo.InvariantCulture);
            observerInfo.CameraName = reader.GetAttribute("Name");

            info.Observers.Add(observerInfo);
        }
        catch (System.Exception e)
        {
            Debug.LogError(e.Message + " " + e.StackTrace);
            return false;
        }

        return true;
    }
}
