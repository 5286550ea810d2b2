/*
 * Holds one result code for a login-attempt notice; both the initializer and OnAcquire set it to
 * -1.
 */
using System;

namespace PROTOCOL.GAME
{
	public class GS_OTHER_USER_LOGIN_ATTEMPT_NFY : global::Core.Memory.IPoolable
	{
		public int result = -1;

		public GS_OTHER_USER_LOGIN_ATTEMPT_NFY()
		{
		}

		public void OnAcquire()
		{
			this.result = -1;
		}

		public void OnRelease()
		{
		}
	}
}
