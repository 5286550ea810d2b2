/*
 * Builds a request with default settings, creates or reuses its loader, and runs a synchronous
 * load.
 */
namespace ABLoaderTest
{
    internal class Test
    {
        void Load()
        {
            TsLoadRequest requestData = new TsLoadRequest();

            TsLoader loader = TsLoader.Create(requestData);

            loader.Load();
        }

        void LoadAsync()
        {
        }

        void Loaded(TsLoadObject loadedData)
        {
        }
    }
}
