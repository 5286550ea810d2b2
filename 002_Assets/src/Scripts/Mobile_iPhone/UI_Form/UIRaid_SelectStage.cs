/*
 * Declares an empty raid UI form with no members of its own.
 */
using UnityEngine;
using foundation;
using Teldetec.COMMON;
using Teldetec.Framework.Stage;

public class UIRaid_SelectStage : UIForm
{
}
