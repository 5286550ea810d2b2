// The form put under the device's web view (terms, policies, store pages): opened just before
// TsPlatform.Operator.OpenURL shows the page, it covers the game screen while the page is up.
public class UI_WebView : UIForm
{
}
