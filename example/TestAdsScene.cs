/*
 * Builds the TestAds scene in code: a canvas holding a loading panel and a TestAds component,
 * whose named members receive the panel, an info text and a book id, with Restart and Reward
 * buttons bound to its methods.
 */
using UnityEngine;
using static Example.Build;

namespace Example
{
    /// <summary>The TestAds scene: the ads and cloud test screen, its buttons, and a SceneSwaper.</summary>
    public static class TestAdsScene
    {
        public static void Build()
        {
            Transform canvas = Ui("Canvas").transform;
            GameObject loading = Ui("LoadingPanel", canvas);
            Txt("LoadingText", loading.transform, "Loading...");
            TestAds ads = Ui("TestAds", canvas).AddComponent<TestAds>();
            Set(ads, "loadingPanel", loading);
            Set(ads, "charText", Txt("Info", ads.transform));
            Set(ads, "bookId", "test_book");
            Btn("Restart", ads.transform, ads.Restart);
            Btn("Reward", ads.transform, ads.Reward);
            SceneSwaper swaper = Obj("SceneSwaper").AddComponent<SceneSwaper>();
            // The Next button sits on the canvas rather than under TestAds, and its handler
            // belongs to the separate SceneSwaper object.
            Btn("Next", canvas, swaper.NextScene);
        }
    }
}
