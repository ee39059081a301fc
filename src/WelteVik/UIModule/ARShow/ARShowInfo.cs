/*
 * Plain data classes for AR content. ARShowInfo describes one recognised target and what to show
 * for it. ARShowInfoList is the root shape of the metadata JSON that DataSetUpdatePanel parses
 * with LitJson, carrying the data set file hashes and all entries.
 */
using System.Collections.Generic;
using UnityEngine;

namespace WelteVik.UIModule.ARShow
{
    public class ARShowInfo
    {
        public string TargetImageName { get; set; }
        public string SourceFileName { get; set; }
        public string SceneName { get; set; }
        public string TextIntroduce { get; set; }
        public bool ShowIntroduce { get; set; }
        public bool ShowAudio { get; set; }
        public bool ShowVideo { get; set; }
        public bool Show3DModel { get; set; }
        public bool ShowEffect { get; set; }
        public string AssetBundleName { get; set; }
        public string AndroidAssetBundleFileMD5 { get; set; }
        public string IOSAssetBundleFileMD5 { get; set; }

        /// <summary>
        /// Lists only some properties: TargetImageName, SourceFileName and ShowEffect are left out.
        /// </summary>
        public override string ToString()
        {
            var str = "SceneName:" + SceneName;
            str += ", TextIntroduce:" + TextIntroduce;
            str += ", ShowIntroduce:" + ShowIntroduce;
            str += ", ShowAudio:" + ShowAudio;
            str += ", ShowVideo:" + ShowVideo;
            str += ", Show3DModel:" + Show3DModel;
            str += ", AssetBundleName:" + AssetBundleName;
            str += ", AndroidAssetBundleFileMD5:" + AndroidAssetBundleFileMD5;
            str += ", IOSAssetBundleFileMD5:" + IOSAssetBundleFileMD5;
            return str;
        }
    }

    public class ARShowInfoList
    {
        /// <summary>
        /// LitJson fills these by property name, so renaming a property stops the matching JSON key
        /// from mapping onto it.
        /// </summary>
        public string DataSetXMLFileMD5 { get; set; }
        public string DataSetDATFileMD5 { get; set; }
        public List<ARShowInfo> ARShowInfos { get; set; }
    }
}
