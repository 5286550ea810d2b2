/*
 * Carries an action-power notice: a result code, an ACTIONPOWER value, a money result with the
 * needed and resulting amounts, and a user sub-data type and value; OnAcquire returns each field
 * to its initial value.
 */
using System;

namespace PROTOCOL.GAME
{
	public class GS_ACTIONPOW_ADDACTIONPOW_NFY : global::Core.Memory.IPoolable
	{
		public int i32Result = -1;

		public global::Teldetec.COMMON.ACTIONPOWER _ActionPower = new global::Teldetec.COMMON.ACTIONPOWER();

		public int i32Result_Money = -1;

		public long i64Money_Need;

		public long i64Money_After;

		public int i32Result_UserSubData = -1;

		public short i16UserSubDataType;

		public long i64UserSubDataValue;

		public GS_ACTIONPOW_ADDACTIONPOW_NFY()
		{
		}

		public void OnAcquire()
		{
			this.i32Result = -1;
			// The nested ACTIONPOWER object is created once with the instance and reset through
			// its own OnAcquire, so the same object is reused.
			this._ActionPower.OnAcquire();
			this.i64Money_Need = 0L;
			this.i64Money_After = 0L;
			this.i16UserSubDataType = 0;
			this.i64UserSubDataValue = 0L;
			this.i32Result_Money = -1;
			this.i32Result_UserSubData = -1;
		}

		public void OnRelease()
		{
		}
	}
}
