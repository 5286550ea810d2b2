/*
 * MonoBehaviour with a name constant and empty Start, OnDestroy and button handlers.
 */
using UnityEngine;

public class UIPlayMenu : MonoBehaviour
{
    public const string NAME = "UIPlayMenu";

	void Start ()
	{

	}

    private void OnDestroy()
    {
    }

    void BtnClick_Before(GameObject obj)
    {
    }
}
