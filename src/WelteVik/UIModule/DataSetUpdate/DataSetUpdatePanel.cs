/*
 * Brings the local AR data set up to date before entering the AR scene. Start requests location
 * and then fetches the metadata JSON; its entries and the expected .xml and .dat hashes are stored
 * in GameDataManager. The .xml file is downloaded when it is missing or its MD5 differs, then the
 * .dat file is checked the same way, and then the AR scene is entered. A network or parse failure
 * shows a warning whose retry restarts the chain from the metadata request.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using WelteVik.Core.Panel;
using WelteVik.Core.Location; 
using WelteVik.Core.Data;
using DG.Tweening;
using System.IO;
using LitJson;
using WelteVik.Core.Const;
using WelteVik.Core.Scene;
using WelteVik.Core.PopupMessage;
using WelteVik.Core.NetworkState;
using WelteVik.UIModule.ARShow;
using WelteVik.UIModule.DownlaodProgress;

namespace WelteVik.UIModule.DataSetUpdate
{
    public class DataSetUpdatePanel : ChildMenuPanelBase
    { 
        public DataSetUpdatePanel()
        {
        }

        private void Awake()
        {
            base.Awake();
        }

        private void Start()
        {
            // The location request is only started; the metadata fetch begins in the same frame
            // without waiting for it.
            MonoSingleton<LocationManager>.Instance.RequestLocationInfo();
              
            GetMetaDataFromServer();
        }

        private void CheckDataSetXMLExists()
        {
            var dataSetXMLFileName = PathConst.MacaoDataSetFileName + ".xml";
            // Both data set files sit directly in persistentDataPath, for example
            // persistentDataPath/ plus MacaoDataSetFileName plus .xml.
            var localDataSetFileFullName = GetLocalDataSetFolder() + dataSetXMLFileName;

            if (File.Exists(localDataSetFileFullName))
            {
                // The hash text must match the metadata value exactly, since string Equals is an
                // ordinal, case-sensitive comparison.
                var md5 = HashUtils.GetFileMD5(localDataSetFileFullName);
                if (md5.Equals(ManagerSingleton<GameDataManager>.Instance.DataSetXMLFileMD5))
                {
                    // The .dat check starts only once the .xml is current, so the two files are
                    // always handled in this order.
                    CheckDataSetDatExists();
                }
                else
                {
                    StartCoroutine(DownloadDataSetXMLFromServer(dataSetXMLFileName));
                }
            }
            else
            {
                StartCoroutine(DownloadDataSetXMLFromServer(dataSetXMLFileName));
            }
        }

        private void CheckDataSetDatExists()
        {
            var dataSetFileName = PathConst.MacaoDataSetFileName + ".dat";
            var localDataSetFileFullName = GetLocalDataSetFolder() + dataSetFileName;

            if (File.Exists(localDataSetFileFullName))
            {
                var md5 = HashUtils.GetFileMD5(localDataSetFileFullName);
                if (md5.Equals(ManagerSingleton<GameDataManager>.Instance.DataSetDATFileMD5))
                {
                    EnterARScene();
                }
                else
                {
                    StartCoroutine(DownloadDataSetDatFromServer(dataSetFileName));
                }
            }
            else
            {
                StartCoroutine(DownloadDataSetDatFromServer(dataSetFileName));
            }
        }

        private string GetLocalDataSetFolder()
        {
            return Application.persistentDataPath + "/";
        }

        private System.Collections.IEnumerator DownloadDataSetXMLFromServer(string xmlFileName)
        {
            var url = "http://ar-assets.example/ARContent/" +
                        PathConst.DataSetFileFolderName +
                        "/" +
                        xmlFileName;

            WWW www = new WWW(url);
            yield return www;
            // A failed request goes to the retry warning, which restarts from the metadata fetch
            // rather than from this file.
            if (www.isDone && string.IsNullOrEmpty(www.error))
            {
                byte[] xmlFileBytes = www.bytes;
                
                string destinationPath = GetLocalDataSetFolder() + xmlFileName;
                // WriteAllBytes replaces any existing file with the downloaded bytes.
                File.WriteAllBytes(destinationPath, xmlFileBytes);

                yield return new WaitForEndOfFrame();

                // The written file is not hashed again; the chain moves straight on to the .dat
                // check.
                CheckDataSetDatExists();
            }
            else
            {
                OnGetMetaDataFailed();
            }
        }

        private System.Collections.IEnumerator DownloadDataSetDatFromServer(string datFileName)
        {
            var url = "http://ar-assets.example/ARContent/" +
                      PathConst.DataSetFileFolderName +
                      "/" +
                      datFileName;

            WWW www = new WWW(url);
            yield return www;
            if (www.isDone && string.IsNullOrEmpty(www.error))
            {
                byte[] datFileBytes = www.bytes;

                string destinationPath = GetLocalDataSetFolder() + datFileName;
                File.WriteAllBytes(destinationPath, datFileBytes);

                yield return new WaitForEndOfFrame();

                // As with the .xml, the written .dat is not re-hashed before the scene change.
                EnterARScene();
            }
            else
            {
                OnGetMetaDataFailed();
            }
        }

        public void GetMetaDataFromServer()
        {
            // Without a connection no request is made and the retry warning appears at once.
            if (MonoSingleton<NetworkStateManager>.Instance.HasNetworkConnect())
            {
                StartCoroutine(GetAllMetaDataFromServer());
            }
            else
            {
                OnGetMetaDataFailed();
            }
        }

        private System.Collections.IEnumerator GetAllMetaDataFromServer()
        {
            var url = "http://ar-assets.example/ARContent/AssetBundles/" +
                    PathConst.AllMetaDataTxtFolderName +
                    "/" +
                    PathConst.AllMetaDataTxtFileName;

            WWW www = new WWW(url);
            yield return www;

            if (www.isDone && string.IsNullOrEmpty(www.error))
            {
                string json = www.text;
                ARShowInfoList arShowInfoList;
                try
                {
                    // Only a JsonException is handled here; request errors are handled by the else
                    // branch below.
                    arShowInfoList = JsonMapper.ToObject<ARShowInfoList>(json);
                }
                catch (JsonException)
                {
                    OnGetMetaDataFailed();
                    yield break;
                }
                // These must be stored before CheckDataSetXMLExists, which compares the local file
                // hashes against them.
                ManagerSingleton<GameDataManager>.Instance.AllARShowInfos = arShowInfoList.ARShowInfos;
                ManagerSingleton<GameDataManager>.Instance.DataSetXMLFileMD5 = arShowInfoList.DataSetXMLFileMD5;
                ManagerSingleton<GameDataManager>.Instance.DataSetDATFileMD5 = arShowInfoList.DataSetDATFileMD5;          
                CheckDataSetXMLExists();
            }
            else
            {
                OnGetMetaDataFailed();
            }
        }

        private void OnGetMetaDataFailed()
        {
            Singleton<PopupMessageManager>.Instance.ShowWarning("网络连接异常", "与服务器连接异常, 请检查您的网络后重试", "重试", OnWarningCallBack);
        }

        private void OnWarningCallBack()
        {
            var seq = DOTween.Sequence();
            // After 0.5 seconds the retry calls GetMetaDataFromServer, which repeats the network
            // check and the full metadata request.
            seq.InsertCallback(0.5f, GetMetaDataFromServer);
        }

        private void EnterARScene()
        {
            MonoSingleton<AppSceneManager>.Instance.EnterScene(SceneType.ARScene);
        }
    }
}
