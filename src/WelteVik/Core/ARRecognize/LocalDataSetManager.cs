/*
 * Loads a Vuforia data set from an XML file under persistentDataPath, activates it on the
 * ObjectTracker and starts the tracker. It then adds a TurnOffBehaviour and a LocalTargetBehaviour
 * to every active ImageTargetBehaviour in the scene, so locally recognised targets show AR
 * content. Nothing happens when Vuforia is not enabled or the file fails to load.
 */
using WelteVik.Core.Const;
using UnityEngine;
using Vuforia;

namespace WelteVik.Core.ARRecognize
{
    public class LocalDataSetManager : ManagerSingleton<LocalDataSetManager>
    {
        /// <summary>
        /// 从应用包里从已预先下载好的DataSet加载
        /// </summary>
        public void LoadDataSetFromPersistent()
        {
            //先判断Vuforia是否已经初始化
            if (VuforiaRuntimeUtilities.IsVuforiaEnabled())
            {
                //先激活已预先下载好存在于应用包里的DataSet
                string filepath = Application.persistentDataPath + "/" + PathConst.MacaoDataSetFileName + ".xml";
                ObjectTracker objectTracker = TrackerManager.Instance.GetTracker<ObjectTracker>();

                // The path read by Load is persistentDataPath, a slash,
                // PathConst.MacaoDataSetFileName and ".xml"; STORAGE_ABSOLUTE is used because it
                // is a full file-system path.
                DataSet dataset = objectTracker.CreateDataSet();
                DataSet dataset2 = objectTracker.CreateDataSet();
                //根据路径载入DataSet
                if (dataset.Load(filepath, VuforiaUnity.StorageType.STORAGE_ABSOLUTE))
                {
                    //载入成功
                    // The data set is activated before the tracker starts, so its targets are
                    // tracked from the first frame.
                    objectTracker.ActivateDataSet(dataset);
                    objectTracker.Start();

                    //将本地预置数据集里的目标本地数据添加TargetBehaviour组件
                    AddLocalTargetBehaviourToImageTargets();
                }
            }
        }

        /// <summary>
        /// 将本地预置数据集里的目标本地数据添加TargetBehaviour组件
        /// </summary>
        private void AddLocalTargetBehaviourToImageTargets()
        {
            // FindObjectsOfType returns only active objects, and the loop adds a pair of
            // components to each one it finds, not only to targets from this data set.
            ImageTargetBehaviour[] imageTargetBehaviours = GameObject.FindObjectsOfType<ImageTargetBehaviour>();
            for (int i = 0; i < imageTargetBehaviours.Length; i++)
            {
                imageTargetBehaviours[i].gameObject.AddComponent<Vuforia.TurnOffBehaviour>();
                imageTargetBehaviours[i].gameObject.AddComponent<LocalTargetBehaviour>();
            }
        }
    }
}
