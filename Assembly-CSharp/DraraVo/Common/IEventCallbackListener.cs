namespace DraraVo.Common
{
    /// <summary>What the ad service tells a banner, interstitial or popup ad.</summary>
    public interface IEventCallbackListener
    {
        void AdLoadSuccess();
        void AdLoadFailed(int errorCode, string errorMessage);
        void AdClose();
    }
}
