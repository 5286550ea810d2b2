namespace DraraVo.Common
{
    /// <summary>What the ad service tells a native ad: its contents once loaded, or why it failed.</summary>
    public interface INativeAdEventCallbackListener
    {
        void AdLoadSuccess(string title, string iconImgURL, int iconHeight, int iconWidth, string summary_description, string detail_description,
            string screenshotsImgURL, int screenShotsHeight, int screenShotsWidth, string rating, string action);
        void AdLoadFailed(int errorCode, string errorMessage);
    }
}
