/*
 * Names of folders and files used to build asset bundle, metadata and data set paths. All are
 * static fields rather than consts, so they can be changed at run time.
 */
using UnityEngine;

namespace WelteVik.Core.Const
{
    /// <summary>
    /// 重要文件路径相关常量
    /// </summary>
    public class PathConst
    {
        //Editor下，AssetBundle打包时的来源文件夹名
        public static string BundleResourcesFolderName = "BundleResources";

        //Editor下，AssetBundle打包后，存放AB包源文件的文件夹名
        public static string PackedAssetBundlesFolderName = "PackedAssetBundles";

        //Editor下，AssetBundle文件对照表所在文件夹名
        public static string AssetBundleCheckListFolderName = "AssetBundleCheckList";

        //Editor下，AssetBundle文件对照表名
        public static string AssetBundleCheckListFileName = "AssetBundle文件名对照表.txt";

        //AndroidAssetBundles文件夹名
        public static string AndroidAssetBundlesFolderName = "AndroidAssetBundles";

        //IOSAssetBundles文件夹名
        public static string IOSAssetBundlesFolderName = "IOSAssetBundles";

        public static string AllMetaDataTxtFileName = "AllMetaDatas.txt";

        public static string AllMetaDataTxtFolderName = "AllMetaDatas";

        /// <summary>
        /// LocalDataSetManager loads persistentDataPath plus "/" plus this name plus ".xml" as its
        /// data set.
        /// </summary>
        public static string MacaoDataSetFileName = "MelviZoARDataBase";

        public static string DataSetFileFolderName = "DataSets";

        public static string VuforiaCloudMetaDatasFolderName = "VuforiaCloudMetaDatas";
    }
}
