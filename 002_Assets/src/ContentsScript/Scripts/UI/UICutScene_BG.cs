/*
 * Declares a form that adds nothing of its own to UIForm.
 */
using MelreLix;
using foundation;
using PROTOCOL;
using Teldetec.COMMON;
using PROTOCOL.GAME;
using ProtoBuf;
using UnityEngine;
using U = MelreLix.StringUtility;

public class UICutScene_BG : UIForm
{
}
