/*
 * Application-wide constants: two server base addresses, the blur size limit, an off-screen gap
 * for popups and an empty marker.
 */
using UnityEngine;

namespace WelteVik.Core.Const
{
    public class AppConst
    {
        //ab包文件存放链接
        public const string ServerAssetBundleURL = "http://ar-assets.example/ARGuide/AssetBundles/"; //在unity5.5以上版本需使用http或https

        //服务器链接
        public const string ServerRootURL = "http://ar-assets.example/ARGuide/";

        //一个UGUI模糊效果可设置的最大值
        public const float MaxUGUIBlurSize = 4;

        //用于放置弹窗在画幅外的距离
        public const int FullScreenAddOnGapSize = 100;

        /// <summary>
        /// A static field rather than a const, so it can be reassigned at run time.
        /// </summary>
        public static string EmptyValue = "Empty";
    }
}
