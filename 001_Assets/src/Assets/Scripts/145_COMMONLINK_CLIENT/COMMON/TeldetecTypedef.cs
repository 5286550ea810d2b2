using System;

using Teldetec.COMMON;
using PROTOCOL;

using COMMON = Teldetec.COMMON;

namespace Teldetec.COMMON
{
	public struct stRESERVED_SLOT
	{
		public Int64		ItemUniq; // 장착을 위한 아이템의 uid가 틀려짐으로 uid위치를 유지해줌
		public eITEM_POSTYPE PosType;
		/// <summary>
		/// Slot is Int16, so slot numbers must lie within -32768 to 32767.
		/// </summary>
		public Int16		Slot;
	}
    
    /// <summary>
    /// Backed by byte, so values stay within 0 to 255; inserting before MAX is the only change that
    /// keeps existing values.
    /// </summary>
    public enum e_AUTHPLATFORM_TYPE : byte
    {

        AUTH_PLATFORMTYPE_NONE = 0,
        AUTH_PLATFORMTYPE_TELDETEC,
        AUTH_PLATFORMTYPE_FACEBOOK,    // 페이스북
        AUTH_PLATFORMTYPE_NEXONPLAY,   // 넥슨플레이
        AUTH_PLATFORMTYPE_BAND,        // 밴드
        AUTH_PLATFORMTYPE_KAKAO,       // 카카오
        AUTH_PLATFORMTYPE_GOOGLEPLAY,  // 구글플레이
        AUTH_PLATFORMTYPE_CHUKONG,     // 츄콩
        AUTH_PLATFORMTYPE_LINE,        // 라인
        AUTH_PLATFORMTYPE_GUEST,       // 게스트
		AUTH_PLATFORMTYPE_NPA,

		// 추가서버는 여기다
        AUTH_PLATFORMTYPE_MAX,
    }
}
