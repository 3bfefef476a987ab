/*
 * Reads the device ID, country and MAC address from static Java getters on
 * com.obveza.unityplugin.UserDataManager and caches each in a field on first success. Each private
 * property asks the plugin only while its cache is null or empty, so a failed or empty answer is
 * retried on the next read. The public static getters turn a missing instance or a null value into
 * an empty string, which the back-button and menu-button prompts compare against "jp".
 */
using System;
using ObveZa.MonoBehaviour.Singleton;
using UnityEngine;

//======================================================================
//　Javaのプラグインを使ってユーザー情報を取得
//======================================================================
namespace ObveZa.Android
{
    //----------------------------------------
    //　クラスを定義
    //----------------------------------------
    public class UserDataManager : DontDestroyAndroidSingleton<UserDataManager>
    {
#region [初期化]
        //----------------------------------------
        //　内部パラメータ
        //----------------------------------------
        // デバイスID
        private string deviceID;

        // 国
        private string country;

        // MACアドレス
        private string macaddress;
#endregion
        
#region [MonoBehaviour]
        //========================================
        // Startメッセージ
        //========================================
        private void Start()
        {
        }
#endregion

#region [UserDataManager]
        //========================================
        // DeviceID
        //========================================
        private string DeviceID
        {
            get
            {
                if (String.IsNullOrEmpty(deviceID))
                {
                    if (GetPlugin() != null)
                    {
                        // Exceptions from CallStatic are not caught here, so a missing Java getter
                        // throws to the caller.
                        deviceID = GetPlugin().CallStatic<string>("getDeviceID");
                    }
                }
                return deviceID;
            }
        }

        //========================================
        // DeviceID
        //========================================
        public static string GetDeviceID()
        {
            if (Instance == null)
            {
                return string.Empty;
            }
            // The property is read again on the next line, so an empty first answer triggers a
            // second plugin call.
            if (Instance.DeviceID == null)
            {
                return string.Empty;
            }
            return Instance.DeviceID;
        }

        //========================================
        // Country
        //========================================
        private string Country
        {
            get
            {
                if (String.IsNullOrEmpty(country))
                {
                    if (GetPlugin() != null)
                    {
                        // The value is kept exactly as Java returns it; callers lower-case it
                        // before comparing.
                        country = GetPlugin().CallStatic<string>("getCountry");
                    }
                }
                return country;
            }
        }

        //========================================
        // 国取得
        //========================================
        public static string GetCountry()
        {
            // With no instance, callers get an empty string and their country checks fall to the
            // non-Japanese branch.
            if (Instance == null)
            {
                return string.Empty;
            }
            if (Instance.Country == null)
            {
                return string.Empty;
            }
            return Instance.Country;
        }

        //========================================
        // macaddress
        //========================================
        private string MacAddress
        {
            get
            {
                if (String.IsNullOrEmpty(macaddress))
                {
                    if (GetPlugin() != null)
                    {
                        macaddress = GetPlugin().CallStatic<string>("getMacID");
                    }
                }
                return macaddress;
            }
        }

        //========================================
        // MACアドレス取得
        //========================================
        public static string GetMacAddress()
        {
            if (Instance == null)
            {
                return string.Empty;
            }
            if (Instance.MacAddress == null)
            {
                return string.Empty;
            }
            // The field is returned directly; the property read just above has already filled it
            // when the plugin answered.
            return Instance.macaddress;
        }
#endregion
    }
}
