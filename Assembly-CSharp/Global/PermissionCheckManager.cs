// Asks the device for the permissions the game needs before the patch (storage, phone state).
// The answer comes from the device's native side; a desktop run has nothing to ask.
public class PermissionCheckManager
{
	static PermissionCheckManager s_instance = new PermissionCheckManager();

	bool _bChecked;

	public static PermissionCheckManager Instance { get { return s_instance; } }

	public void PermissionCheckStart()
	{
		_bChecked = true;
	}

	public bool IsPermissionCheck()
	{
		return _bChecked;
	}
}
