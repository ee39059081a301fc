/*
 * Holds the loaded list of ARShowInfo entries and two MD5 strings for the data set files. The two
 * lookups scan the list in order and return the first entry whose SourceFileName or
 * TargetImageName matches, or null when none does.
 */
using System;
using System.Collections.Generic;
using WelteVik.Core.Event;
using WelteVik.Core.Resource;
using WelteVik.UIModule.ARShow;
using UnityEngine;

namespace WelteVik.Core.Data
{
    public class GameDataManager : ManagerSingleton<GameDataManager>
    {
        public string DataSetXMLFileMD5 { get; set; }

        public string DataSetDATFileMD5 { get; set; }

        public List<ARShowInfo> AllARShowInfos { get; set; }

        /// <summary>
        /// AllARShowInfos must be assigned before any lookup. Matching uses string.Equals, which is
        /// ordinal and case-sensitive, and each entry's name must be non-null.
        /// </summary>
        public ARShowInfo GetARShowInfoBySourceFileName(string sourceFileName)
        {
            ARShowInfo info = null;
            for (int i = 0; i < AllARShowInfos.Count; i++)
            {
                ARShowInfo tempInfo = AllARShowInfos[i];
                if (tempInfo.SourceFileName.Equals(sourceFileName))
                {
                    info = tempInfo;
                    break;
                }
            }
            return info;
        }

        public ARShowInfo GetARShowInfoByTargetImageName(string targetImageName)
        {
            ARShowInfo info = null;
            for (int i = 0; i < AllARShowInfos.Count; i++)
            {
                ARShowInfo tempInfo = AllARShowInfos[i];
                if (tempInfo.TargetImageName.Equals(targetImageName))
                {
                    info = tempInfo;
                    break;
                }
            }
            return info;
        }
    }
}
