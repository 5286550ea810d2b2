/*
 * Declares two interfaces: one checks the cache entry for a resource path, and one reports
 * network, free memory and free space figures.
 */
namespace NPatch
{
	public interface IUpdateCustomCacheInfo
	{
		// target파일이 있는지를 확인 후, cache 에러처리.
		bool CheckCustomCacheInfo(string resourcePath);
	}

	public interface IHWChecker
	{
		bool IsWifiConnection { get; }
		bool IsConnectedInternet { get; }
		uint FreeMemoryAsMegaByte { get; }
		uint FreeSpaceAsMegaByte { get; }
	};
}
