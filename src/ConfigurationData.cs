/*
 * Builds the settings for posting one application's telemetry: API key, endpoint, secret key,
 * output folder, file name and fixed event limits, all returned as strings in a dictionary.
 * IsStaging chooses between the production and staging constant sets. DecodeKey turns the stored
 * Base64 keys back into text. The output folder lies under the common application data folder
 * unless the caller supplies one. Each call checks the build and backend switch again; nothing is
 * cached.
 */
using LogWrapper;
using System;
using System.Collections.Generic;
using System.IO;
using System.Security;
using System.Text;
using utilities;
using TelemetryWrapper.CoreData;
using Microsoft.Win32;
using TorritixExcaliburShare;

namespace SOSDataContract
{
    /// <summary>
    /// This Util is being used for getting configuration data and Staging or production url k
    /// </summary>
    public class ConfigurationData
    {

        #region OSRI
        /// <summary>
        /// Key constants are stored Base64-encoded and are usable only after DecodeKey; a constant
        /// that is not valid Base64 makes GetConfigData throw.
        /// </summary>
        private const string PLATINUM_OSRI_API_KEY = @"OSRI_API_KEY_BASE64_PLACEHOLDER";
        private const string PLATINUM_OSRI_WEB_SVC_END_POINT = @"https://tm-sdk.platinumai.net";
        private const string PLATINUM_OSRI_SECRET_KEY = @"OSRI_SECRET_KEY_BASE64_PLACEHOLDER";
        #endregion

        #region PLATINUM_OSRI_Staging

        private const string PLATINUM_OSRI_Staging_API_KEY = @"OSRI_STAGING_API_KEY_BASE64_PLACEHOLDER";
        private const string PLATINUM_OSRI_Staging_WEB_SVC_END_POINT = @"https://qa-external-tm.plawebsvc01.net/";
        private const string PLATINUM_OSRI_Staging_SECRET_KEY = @"OSRI_STAGING_SECRET_KEY_BASE64_PLACEHOLDER";

        #endregion

        #region PLATINUM_OSRI_DATA_OUT
        /// <summary>
        /// A relative path; GetConfigData joins it under the machine-wide common application data
        /// folder.
        /// </summary>
        private const string PLATINUM_OSRI_DATA_OUT_PATH = @"Torritix\OS Recovery Tool\data";
        #endregion

        #region EXCALIBUR
        private const string PLATINUM_EXCALIBUR_API_KEY = @"EXCALIBUR_API_KEY_BASE64_PLACEHOLDER";
        private const string PLATINUM_EXCALIBUR_WEB_SVC_END_POINT = @"https://tm-sdk.platinumai.net";
        private const string PLATINUM_EXCALIBUR_SECRET_KEY = @"EXCALIBUR_SECRET_KEY_BASE64_PLACEHOLDER";
        #endregion

        #region EXCALIBUR_STAGING

        private const string PLATINUM_EXCALIBUR_STAGING_API_KEY = @"EXCALIBUR_STAGING_API_KEY_BASE64_PLACEHOLDER";
        private const string PLATINUM_EXCALIBUR_STAGING_WEB_SVC_END_POINT = @"https://qa-external-tm.plawebsvc01.net/";
        private const string PLATINUM_EXCALIBUR_STAGING_SECRET_KEY = @"EXCALIBUR_STAGING_SECRET_KEY_BASE64_PLACEHOLDER";

        #endregion

        #region PLATINUM_EXCALIBUR_DATA_OUT
        private const string PLATINUM_EXCALIBUR_DATA_OUT_PATH = @"Torritix\SOS\data";
        /// <summary>
        /// Used only for AppEnum.SA; the other apps in the same case share the SOS data path.
        /// </summary>
        private const string PLATINUM_HELP_APP_DATA_OUT_PATH = @"Torritix\SARemediation\postosri\telemetry";
        #endregion



        /// <summary>
        /// Get configurationdata for POST
        /// </summary>
        /// <param name="appEnum">Application the data is posted for</param>
        /// <param name="outDataPath">Output folder overriding the default one when not empty</param>
        /// <param name="lastPostedFileName">LastPostedfile name as string param</param>
        /// <returns>Teleconfigurationdata type</returns>
        public static IDictionary<string, string> GetConfigData(TelemetryWrapper.CoreData.AppEnum appEnum, string outDataPath, string lastPostedFileName)
        {
            IDictionary<string, string> configData = new Dictionary<string, string>();

            // Evaluated once per call, before the switch, so the key, endpoint and secret all come
            // from the same decision.
            bool isStaging = IsStaging();

            string apikey = string.Empty;
            string webSvcEndPoint = string.Empty;
            string secretKey = string.Empty;
            string outFolderPath = string.Empty;

            switch (appEnum)
            {
                // These five apps share one key set and endpoint and differ only in their output
                // folder.
                case AppEnum.BiosIQ:
                case AppEnum.AppRemediation:
                case AppEnum.SOS:
                case AppEnum.SA:
                case AppEnum.AppBundleContentUpdate:
                    {
                        if (!isStaging)
                        {
                            apikey = PLATINUM_EXCALIBUR_API_KEY;
                            webSvcEndPoint = PLATINUM_EXCALIBUR_WEB_SVC_END_POINT;
                            secretKey = PLATINUM_EXCALIBUR_SECRET_KEY;
                        }
                        else
                        {
                            apikey = PLATINUM_EXCALIBUR_STAGING_API_KEY;
                            webSvcEndPoint = PLATINUM_EXCALIBUR_STAGING_WEB_SVC_END_POINT;
                            secretKey = PLATINUM_EXCALIBUR_STAGING_SECRET_KEY;
                        }

                        if (appEnum == AppEnum.SA)
                        {
                            outFolderPath = Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.CommonApplicationData), PLATINUM_HELP_APP_DATA_OUT_PATH);
                        } else
                        {
                            outFolderPath = Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.CommonApplicationData), PLATINUM_EXCALIBUR_DATA_OUT_PATH);
                        }
                        break;
                    }
                case AppEnum.OSRecoveryTool:
                    {
                        if (!isStaging)
                        {
                            apikey = PLATINUM_OSRI_API_KEY;
                            webSvcEndPoint = PLATINUM_OSRI_WEB_SVC_END_POINT;
                            secretKey = PLATINUM_OSRI_SECRET_KEY;
                        }
                        else
                        {
                            apikey = PLATINUM_OSRI_Staging_API_KEY;
                            webSvcEndPoint = PLATINUM_OSRI_Staging_WEB_SVC_END_POINT;
                            secretKey = PLATINUM_OSRI_Staging_SECRET_KEY;
                        }

                        outFolderPath = Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.CommonApplicationData), PLATINUM_OSRI_DATA_OUT_PATH);

                        break;
                    }
                // An app not listed leaves the key, endpoint, secret and folder as empty strings;
                // the folder stays empty unless outDataPath is given.
                default:
                    // This cant be reached as of now, but adding this to handle future applications fall here
                    break;
            }


            // A null or empty outDataPath keeps the default folder. Any other value replaces it as
            // given, without being combined with the default path.
            if (!string.IsNullOrEmpty(outDataPath))
            {
                outFolderPath = outDataPath;
            }

            // Both keys are decoded on every call, and a FormatException from a malformed constant
            // is not caught here.
            configData["apikey"] = DecodeKey(apikey);
            configData["webSvcEndPoint"] = webSvcEndPoint;
            configData["secretKey"] = DecodeKey(secretKey);
            configData["outFolderPath"] = outFolderPath;
            configData["lastPostedFileName"] = lastPostedFileName;
            // Limits are stored as text like every other value, "5000" and "50", so a reader has
            // to parse them back into numbers.
            configData["maxEventCount"] = 5000.ToString();
            configData["maxPostEventCount"] = 50.ToString();
            // Holds the enum member name, for example "BiosIQ" for AppEnum.BiosIQ.
            configData["APP_ENUM_NAME"] = appEnum.ToString();
            return configData;
        }

        /// <summary>
        /// The inverse of EncodeKey: it turns Base64 text into bytes, then reads those bytes as
        /// UTF-8.
        /// </summary>
        private static string DecodeKey(string keyValue)
        {
            return Encoding.UTF8.GetString(Convert.FromBase64String(keyValue));
        }

        /// <summary>
        /// Produces the stored form of a key as UTF-8 bytes rendered in Base64, so
        /// DecodeKey(EncodeKey(x)) returns x.
        /// </summary>
        private static string EncodeKey(string keyValue)
        {
            return Convert.ToBase64String(Encoding.UTF8.GetBytes(keyValue));
        }

        /// <summary>
        /// Returns false, meaning production, only when this is a release build and the backend
        /// switch reports false. A non-release build is always staging, and so is a release build
        /// with the switch set. The decision and the switch value are logged on every call.
        /// </summary>
        protected static bool IsStaging()
        {
            var IsDawsStaging = ExcalDebugSwitcher.GetDawsBackendType();

            bool IsStaging = true;


            if (Utils.IsReleaseBuild() && IsDawsStaging == false)
            {
                IsStaging = false;
            } else
            {
                IsStaging = true;
            }
            Logger.Info(string.Format("Telemetry:IsStaging ={0}, StagingEnabled={1}", IsStaging, IsDawsStaging));
            return IsStaging;
        }


    }
}
