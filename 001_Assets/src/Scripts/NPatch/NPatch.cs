using System;
using System.Xml.Schema;
using System.Xml.Serialization;

namespace NPatch
{
	public enum ERRORLEVEL
	{
		SUCCESS,					// 정상작업
		/// <summary>
		/// Explicitly 0, the same value as SUCCESS, so the two cannot be told apart. ERR_INPUTERROR
		/// continues from 1.
		/// </summary>
		ALREADYFINALVERSION = 0,
		ERR_INPUTERROR,				// 입력 데이터 에러
		ERR_LOADSYSTEMINFO,			// system 정보 로드 실패
		ERR_CHECKLOCALINFO,			// 로컬 데이터 정보 체크 중 실패
		ERR_LOADPATCHLIST,			// 패치리스트 로드 에러
		ERR_LOCALFILEMISSING,		// 로컬 파일 없음.
		ERR_LOCALFILEINFO,			// 로컬 파일 로드 에러
		ERR_URLFILE,				// 웹파일 로드 에러
		ERR_PACKLIST,				// info 파일 로드 에러
		ERR_NEEDRETRY,				// 재시도 필요
		ERR_CHECK_CHECKSUM,			// 파일이 깨졌는지 확인 실패함.
		ERR_FILEBROKEN,				// 깨진파일
		ERR_IOEXCEPTION,			// IO Exception
		ERR_NETWORKEXCEPTION,		// Network Error
		ERR_INSTALLFAILED,			// 인스톨 파일 실패
		ERR_FILEVERIFY,				// 파일검증 에러
		ERR_TIMEOUT,				// 타임아웃
		ERR_ETCERROR,				// 기타에러
		FULL_MEMORY,

	}

	public enum PACKTYPE 
	{ 
		RESOURCE=0, 
		LANG, 
		PREPATCH 
	}

	public enum PLATFORMTYPE
	{
		/// <summary>
		/// none (0) is the default. and/ios are 1 and 2 here, but 2 and 3 in ePlayerPlatformType.
		/// </summary>
		none = 0,
		and,
		ios
	}

	public enum TASKTYPE
	{
		NONE,
		CHECKFILE,
		DOWNLOAD,
		INSTALL,
		RETRY,
		REDOWNLOAD
	}

	// NPatch가 반드시 수행해야할 스테이지
	public enum NPATCHSTAGE
	{
		DEFAULT,
		READYTASK,					// 중복실행을 막기 위한 task를 수행한다. 실패시 무조건 에러.
		CHECKTASK,					// 패치진행여부를 확인한다. 네트워크 상태와 패치사항. 인터넷 확인.
		RUNNINGTASK,				// 실제 패치 작업.
		STARTPRETASK,				// 본 패치에 들어가기 전 실행해야할 패치가 있다.
		ENDALLTASK,
		ENDNPATCH,
		CHECKING,
		DOWNLOADING,
		FINISH,
		FINISHED,
		PREPACKEND,
	}
}
