using WelteVik.Core.PopupMessage;
using UnityEngine;

namespace WelteVik.Core.NetworkState
{
    public class NetworkStateManager : MonoSingleton<NetworkStateManager>
    {
        private NetworkReachability currentState;
        
        private void Start()
        {
            currentState = Application.internetReachability;
        }

        /// <summary>
        /// 是否在wifi 环境
        /// </summary>
        /// <returns><c>true</c> if this instance is in wifi; otherwise, <c>false</c>.</returns>
        public bool IsInWifi()
        {
            // Local area network reachability counts as wifi; mobile data returns false.
            return Application.internetReachability == NetworkReachability.ReachableViaLocalAreaNetwork;
        }

        /// <summary>
        /// 获取网络连接状态
        /// </summary>
        /// <returns><c>true</c> if this instance has network connect; otherwise, <c>false</c>.</returns>
        public bool HasNetworkConnect()
        {
            // Any state other than NotReachable counts, so this reports that a route exists, not
            // that a server answers.
            return !(Application.internetReachability == NetworkReachability.NotReachable);
        }
    }

}
