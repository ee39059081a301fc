/*
 * Asks a web map service to locate the device by IP and parses the JSON reply with LitJson into
 * the LocationInfo classes below. When the reply's status is 0, it keeps the province and city in
 * private fields. RequestLocationInfo only starts the coroutine, so the fields stay null until a
 * successful reply arrives.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

namespace WelteVik.Core.Location
{
    public class LocationManager : MonoSingleton<LocationManager>
    {
        private string url =
            "http://api.map.baidu.com/location/ip?ak=YOUR_BAIDU_AK&coor=bd09ll";
        
        private string province;
        private string city;

        // Use this for initialization
        void Start()
        {

        }

        /// <summary>
        /// 请求获取当前城市信息
        /// </summary>
        public void RequestLocationInfo()
        {
            StartCoroutine(RequestLocation());
        }

        //根据IP获取城市
        IEnumerator RequestLocation()
        {
            WWW www = new WWW(url);
            yield return www;

            // On a request error nothing changes, so earlier province and city values are kept.
            if (string.IsNullOrEmpty(www.error))
            {
                string result = www.text;
                
                
                // LitJson maps JSON keys onto public fields by name, so these classes' field names
                // must match the reply's keys.
                LocationInfo locationInfo = LitJson.JsonMapper.ToObject<LocationInfo>(result);

                // A non-zero status is the service's error answer, which has no content.
                if (locationInfo.status == 0)
                {
                    province = locationInfo.content.address_detail.province;
                    city = locationInfo.content.address_detail.city;
                }
            }
        }

    }

    public class LocationInfo
    {
        public string address;
        public Content content;
        public int status;
    }

    public class Content
    {
        public string address;
        public Address_Detail address_detail;
        public Point point;
    }

    public class Address_Detail
    {
        public string city;
        public int city_code;
        public string district;
        public string province;
        public string street;
        public string street_number;
    }

    public class Point
    {
        public string x;
        public string y;
    }
}
