using UnityEngine;

// The touch input of the scene: one object that holds the input handler of the current stage (InputLobby, ...)
// as a child, and whether touches are taken at all.
public class InputTouch : MonoBehaviour
{
    private static InputTouch _instance = null;
    public static InputTouch Instance
    {
        get
        {
            if (_instance == null)
            {
                GameObject go = new GameObject("InputTouch");
                DontDestroyOnLoad(go);
                _instance = go.AddComponent<InputTouch>();
            }
            return _instance;
        }
    }

    private GameObject _goInput = null;
    private bool _bEnable = true;

    public bool IsEnable { get { return _bEnable; } }

    public GameObject CurrentInput { get { return _goInput; } }

    // The first finger on the screen now.
    public Touch singleTouch
    {
        get
        {
            if (Input.touchCount > 0)
                return Input.GetTouch(0);
            return new Touch();
        }
    }

    // Puts the stage's input handler in place of the last one (null: none).
    public void SetInput(GameObject goInput)
    {
        if (_goInput != null && _goInput != goInput)
            Destroy(_goInput);
        _goInput = goInput;
        if (_goInput != null)
            _goInput.SetActive(_bEnable);
    }

    public void SetEnable(bool bEnable)
    {
        _bEnable = bEnable;
        if (_goInput != null)
            _goInput.SetActive(bEnable);
    }
}
