/*
 * Plain data holder pairing a location name with a data set file name string.
 */
using UnityEngine;

namespace WelteVik.Core.DataSetInfo
{
    public class LocationDataSetInfo
    {
        /// <summary>
        /// 地点名称
        /// </summary>
        public string Location { get; set; }

        /// <summary>
        /// 该地点内的DataSet所属文件名集合
        /// </summary>
        public string DataSetFileName { get; set; }
    }
}
