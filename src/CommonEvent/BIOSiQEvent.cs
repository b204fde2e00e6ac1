/*
 * Turns one BIOSiQ log record, given as an ordered list of key/value pairs, into a telemetry event
 * whose string properties each hold one field of the record. The constructor reads each property
 * by exact key through the first GetValueFromDictionaryWithKey overload, which yields "NA" for a
 * value that is absent or empty. Consecutive Name/OldVal/NewVal triads are folded into MultiTriad
 * by the ref overload, which removes them from the list. The later OldVal, NewVal and Name lookups
 * therefore see only the leftover pairs. Before that removal a copy of the whole record is taken,
 * and MakeStringToMd5Key and ToMD5 hash its values, minus the time stamp, into FlagDistinct.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using TelemetryWrapper.CoreData;
using SOSDataContract.BusinessData;
using System.Security.Cryptography;
using System.Xml.Serialization;
using LogWrapper;
using System.IO;
using System.Security;


namespace SOSDataContract.CommonEvent
{
    /// <summary>
    /// This is a businesss entity to represent the Excalibur Operational Event.
    /// </summary>
    public class BIOSiQEvent : SOSBaseEvent
    {
        #region Defines for Key
        /// <summary>
        /// Returned for every field whose key is missing, whose value is empty, or whose lookup
        /// throws. It is also the event name used in dummy data.
        /// </summary>
        private const string DefaultValue = "NA";

        /// <summary>
        /// Keys read only to set the base event name and type; no property of this class carries
        /// them.
        /// </summary>
        private const string Def_EventName = "EventName";
        private const string Def_EventType = "EventType";
        private const string Def_ScenarioName = "ScenarioName";

        private const string Def_Source = "Source";
        private const string Def_Cat = "Cat";
        private const string Def_Priority = "Priority";       /** string */

        private const string Def_BIOSIQVersion = "BIOSIQVersion";
        private const string Def_BIOSModel = "BIOSModel";

        private const string Def_Device = "Device";
        private const string Def_ID = "ID";
        /// <summary>
        /// The only key that contains a space. Lookups compare keys exactly, so the record must
        /// spell it this way, while the MD5 key skips it ignoring case.
        /// </summary>
        private const string Def_Time_Stamp = "Time Stamp";
        private const string Def_Msg = "Msg";

        private const string Def_EcOnly = "EcOnly";
        private const string Def_KeepLogo = "KeepLogo";
        private const string Def_Silent = "Silent";
        private const string Def_IgnoreRules = "IgnoreRules";
        private const string Def_UpdateLom = "UpdateLom";
        private const string Def_Personality = "Personality";
        private const string Def_NoVideo = "NoVideo";
        private const string Def_ForceIt = "ForceIt";
        private const string Def_TorritixLogo = "TorritixLogo";
        private const string Def_BaseOnly = "BaseOnly";
        private const string Def_OverWriteBiosData = "OverWriteBiosData";

        private const string Def_OldVal = "OldVal";
        private const string Def_NewVal = "NewVal";

        private const string Def_ErrorCode = "ErrorCode";

        /// <summary>
        /// Read twice: first as the head of Name/OldVal/NewVal triads for MultiTriad, then for the
        /// Name property from whatever pairs remain.
        /// </summary>
        private const string Def_Name = "Name";

        private const string Def_ExInfo = "ExInfo";

        private const string Def_TestMode = "TestMode";

        private const string Def_ElapsedTime = "ElapsedTime";

        private const string Def_Algorithm = "Algorithm";

        private const string Def_GUID = "GUID";

        private const string Def_CreateRawData = "CreateRawData";

        private const string Def_CompressionMethod = "CompressionMethod";

        private const string Def_Encryption = "Encryption";

        private const string Def_RawDataSize = "RawDataSize";

        private const string Def_RawData = "RawData";

        private const string Def_Bytes = "Bytes";

        private const string Def_Duration = "Duration";

        /// <summary>
        /// Compared with the record's EventType value, ignoring case, to choose event data over
        /// status event.
        /// </summary>
        private const string Flag_Action = "Action";
        /// <summary>
        /// Names the MD5 key property rather than a field read from the record.
        /// </summary>
        private const string Def_FlagDistinct = "FlagDistinct";

        private const string Def_ReadyToBoot = "ReadyToBoot";
        private const string Def_ExitBoot = "ExitBoot";
        
        //
        // Cat = Log category
        // Info		Informational event for accounting, security, diagnostics, or operations.
        // Flag     The monitoring or application consumer of this log stream will take the values
        // from the log message and apply a filter on those values.  This information is intended for
        // the monitoring system to perform some action when particular values are seen.
        // AppData
        // Error    BIOSIQ domain only
        // Alert    BIOSIQ domain only
        // Variable BIOSIQ domain only
        //


        #endregion

        [TelemetryEvent(Name = Def_ScenarioName, IsEventData = true)]
        public string ScenarioName { get; set; }

        [TelemetryEvent(Name = Def_Source, IsEventData = true)]
        public string Source { get; set; }

        [TelemetryEvent(Name = Def_Cat, IsEventData = true)]
        public string Cat { get; set; }

        [TelemetryEvent(Name = Def_Priority, IsEventData = true)]
        public string Priority { get; set; }

        [TelemetryEvent(Name = Def_BIOSIQVersion, IsEventData = true)]
        public string BIOSIQVersion { get; set; }

        [TelemetryEvent(Name = Def_BIOSModel, IsEventData = true)]
        public string BIOSModel { get; set; }

        [TelemetryEvent(Name = Def_Device, IsEventData = true)]
        public string Device { get; set; }

        [TelemetryEvent(Name = Def_ID, IsEventData = true)]
        public string ID { get; set; }

        [TelemetryEvent(Name = Def_Time_Stamp, IsEventData = true)]
        public string Time_Stamp { get; set; }

        [TelemetryEvent(Name = Def_Msg, IsEventData = true)]
        public string Msg { get; set; }

        [TelemetryEvent(Name = Def_EcOnly, IsEventData = true)]
        public string EcOnly { get; set; }

        [TelemetryEvent(Name = Def_KeepLogo, IsEventData = true)]
        public string KeepLogo { get; set; }

        [TelemetryEvent(Name = Def_Silent, IsEventData = true)]
        public string Silent { get; set; }

        [TelemetryEvent(Name = Def_IgnoreRules, IsEventData = true)]
        public string IgnoreRules { get; set; }

        [TelemetryEvent(Name = Def_UpdateLom, IsEventData = true)]
        public string UpdateLom { get; set; }

        [TelemetryEvent(Name = Def_Personality, IsEventData = true)]
        public string Personality { get; set; }

        [TelemetryEvent(Name = Def_NoVideo, IsEventData = true)]
        public string NoVideo { get; set; }

        [TelemetryEvent(Name = Def_ForceIt, IsEventData = true)]
        public string ForceIt { get; set; }

        [TelemetryEvent(Name = Def_TorritixLogo, IsEventData = true)]
        public string TorritixLogo { get; set; }

        [TelemetryEvent(Name = Def_BaseOnly, IsEventData = true)]
        public string BaseOnly { get; set; }

        [TelemetryEvent(Name = Def_OverWriteBiosData, IsEventData = true)]
        public string OverWriteBiosData { get; set; }

        [TelemetryEvent(Name = Def_OldVal, IsEventData = true)]
        public string OldVal { get; set; }

        [TelemetryEvent(Name = Def_NewVal, IsEventData = true)]
        public string NewVal { get; set; }

        [TelemetryEvent(Name = Def_ErrorCode, IsEventData = true)]
        public string ErrorCode { get; set; }

        [TelemetryEvent(Name = Def_Name, IsEventData = true)]
        public string Name { get; set; }

        [TelemetryEvent(Name = Def_ExInfo, IsEventData = true)]
        public string ExInfo { get; set; }

        [TelemetryEvent(Name = Def_TestMode, IsEventData = true)]
        public string TestMode { get; set; }

        [TelemetryEvent(Name = Def_ElapsedTime, IsEventData = true)]
        public string ElapsedTime { get; set; }

        [TelemetryEvent(Name = Def_Algorithm, IsEventData = true)]
        public string Algorithm { get; set; }

        [TelemetryEvent(Name = Def_GUID, IsEventData = true)]
        public string GUID { get; set; }

        [TelemetryEvent(Name = Def_CreateRawData, IsEventData = true)]
        public string CreateRawData { get; set; }

        [TelemetryEvent(Name = Def_CompressionMethod, IsEventData = true)]
        public string CompressionMethod { get; set; }

        [TelemetryEvent(Name = Def_Encryption, IsEventData = true)]
        public string Encryption { get; set; }

        [TelemetryEvent(Name = Def_RawDataSize, IsEventData = true)]
        public string RawDataSize { get; set; }

        [TelemetryEvent(Name = Def_RawData, IsEventData = true)]
        public string RawData { get; set; }

        [TelemetryEvent(Name = Def_Bytes, IsEventData = true)]
        public string Bytes { get; set; }

        [TelemetryEvent(Name = Def_Duration, IsEventData = true)]
        public string Duration { get; set; }

        /// <summary>
        /// These three are flagged status-only (IsEventData false, IsStatusEvent true); every other
        /// property in this class is flagged as event data only.
        /// </summary>
        [TelemetryEvent(Name = Def_ReadyToBoot, IsEventData = false, IsStatusEvent = true)]
        public string ReadyToBoot { get; set; }

        [TelemetryEvent(Name = Def_ExitBoot, IsEventData = false, IsStatusEvent = true)]
        public string ExitBoot { get; set; }

        /// <summary>
        /// Holds the 32-digit uppercase hex MD5 of the record, not a value read from it.
        /// </summary>
        [TelemetryEvent(Name = Def_FlagDistinct, IsEventData = false, IsStatusEvent = true)]
        public string FlagDistinct { get; set; }

        /// <summary>
        /// Uses a literal name instead of a Def_ constant. It holds the joined triads, or "NA" when
        /// none were found.
        /// </summary>
        [TelemetryEvent(Name = "MultiTriad", IsEventData = true)]
        public string MultiTriad { get; set; }



        /// <summary>
        /// The list passed in is modified: the ref lookup removes every consumed triad from that
        /// same list object, so a caller reusing the list afterwards sees it without those pairs.
        /// Each field lookup scans the whole list again.
        /// </summary>
        public BIOSiQEvent(List<KeyValuePair<string, string>> keyValuePairs_BIOSiQInfoOrAlert)
        {
            // Hard code for common properties
            base.EventName = GetValueFromDictionaryWithKey(Def_EventName, keyValuePairs_BIOSiQInfoOrAlert);

            // Any EventType other than "Action", in any case, makes this a status event, including
            // a missing key that reads back as "NA". For example, "action" gives EventData and
            // "Info" gives StatusEvent.
            if (String.Equals(Flag_Action, GetValueFromDictionaryWithKey(Def_EventType, keyValuePairs_BIOSiQInfoOrAlert), StringComparison.CurrentCultureIgnoreCase))
            {
                base.EventType = EventTypeEnum.EventData;
            }
            else
            {
                base.EventType = EventTypeEnum.StatusEvent;
            }

            // BIOSiQInfo or BIOSiQAlert, logging record
            // Cat: Info or Flag or some else, Always get "Info", indecates that this logging is 'AppData' or 'FlagDistinct'
            // FlagDistinct: Containing the ExInfo content from "Time" logging field
            // AppData: Containing the key - value pair from logging record, AppData has less key-value pairs than
            //          FlagDistinct, there will be more check and drop.

            // General
            ScenarioName = GetValueFromDictionaryWithKey(Def_ScenarioName, keyValuePairs_BIOSiQInfoOrAlert);

            // Source
            Source = GetValueFromDictionaryWithKey(Def_Source, keyValuePairs_BIOSiQInfoOrAlert);

            // Category:  Info or Flag or some else
            Cat = GetValueFromDictionaryWithKey(Def_Cat, keyValuePairs_BIOSiQInfoOrAlert);

            // Priority
            Priority = GetValueFromDictionaryWithKey(Def_Priority, keyValuePairs_BIOSiQInfoOrAlert);

            // Data recoed
            BIOSIQVersion = GetValueFromDictionaryWithKey(Def_BIOSIQVersion, keyValuePairs_BIOSiQInfoOrAlert);
            BIOSModel = GetValueFromDictionaryWithKey(Def_BIOSModel, keyValuePairs_BIOSiQInfoOrAlert);

            Device = GetValueFromDictionaryWithKey(Def_Device, keyValuePairs_BIOSiQInfoOrAlert);
            ID = GetValueFromDictionaryWithKey(Def_ID, keyValuePairs_BIOSiQInfoOrAlert);
            Time_Stamp = GetValueFromDictionaryWithKey(Def_Time_Stamp, keyValuePairs_BIOSiQInfoOrAlert);
            Msg = GetValueFromDictionaryWithKey(Def_Msg, keyValuePairs_BIOSiQInfoOrAlert);

            // Flashing record
            EcOnly = GetValueFromDictionaryWithKey(Def_EcOnly, keyValuePairs_BIOSiQInfoOrAlert);
            KeepLogo = GetValueFromDictionaryWithKey(Def_KeepLogo, keyValuePairs_BIOSiQInfoOrAlert);
            Silent = GetValueFromDictionaryWithKey(Def_Silent, keyValuePairs_BIOSiQInfoOrAlert);
            IgnoreRules = GetValueFromDictionaryWithKey(Def_IgnoreRules, keyValuePairs_BIOSiQInfoOrAlert);
            UpdateLom = GetValueFromDictionaryWithKey(Def_UpdateLom, keyValuePairs_BIOSiQInfoOrAlert);
            Personality = GetValueFromDictionaryWithKey(Def_Personality, keyValuePairs_BIOSiQInfoOrAlert);
            NoVideo = GetValueFromDictionaryWithKey(Def_NoVideo, keyValuePairs_BIOSiQInfoOrAlert);
            ForceIt = GetValueFromDictionaryWithKey(Def_ForceIt, keyValuePairs_BIOSiQInfoOrAlert);
            TorritixLogo = GetValueFromDictionaryWithKey(Def_TorritixLogo, keyValuePairs_BIOSiQInfoOrAlert);
            BaseOnly = GetValueFromDictionaryWithKey(Def_BaseOnly, keyValuePairs_BIOSiQInfoOrAlert);
            OverWriteBiosData = GetValueFromDictionaryWithKey(Def_OverWriteBiosData, keyValuePairs_BIOSiQInfoOrAlert);

            // Variable record
            // This is a bit complex
            // 1. Find the Family item with Key Name
            // 2. Check if (AppDataX + 1) has Key OldVal
            // 3. Check if (AppDataX + 2) has Key NewVal,
            // 4. If all 3 are yes, then multiple the 3 items into MultiTriad field
            // 5. Remove the consumed Key-Value pair
            // 6. Repead this work until could not find one family item, return GarbageString

            // The whole record is kept for the event MD5, so that the consumed triads still count
            var allKeyValuePairs = new List<KeyValuePair<string, string>>(keyValuePairs_BIOSiQInfoOrAlert);
            // The copy above must be taken before this call because this call removes triads. The
            // call must also run before the OldVal, NewVal and Name lookups so they read only
            // unpaired entries. Example: [Name="Boot Order", OldVal="1", NewVal="2", Name="X"]
            // gives MultiTriad "BootOrder_OldVal\1\BootOrder_NewVal\2\", then Name "X" and OldVal
            // "NA".
            MultiTriad = GetValueFromDictionaryWithKey(Def_Name, ref keyValuePairs_BIOSiQInfoOrAlert);

            // Only OldVal and NewVal pairs that are not part of a complete triad reach these
            // lookups; if several are left, the last one in the list wins.
            OldVal = GetValueFromDictionaryWithKey(Def_OldVal, keyValuePairs_BIOSiQInfoOrAlert);
            NewVal = GetValueFromDictionaryWithKey(Def_NewVal, keyValuePairs_BIOSiQInfoOrAlert);

            // Error
            ErrorCode = GetValueFromDictionaryWithKey(Def_ErrorCode, keyValuePairs_BIOSiQInfoOrAlert);

            // Alert, not applied for BIOS
            Name = GetValueFromDictionaryWithKey(Def_Name, keyValuePairs_BIOSiQInfoOrAlert);
            ExInfo = GetValueFromDictionaryWithKey(Def_ExInfo, keyValuePairs_BIOSiQInfoOrAlert);
            TestMode = GetValueFromDictionaryWithKey(Def_TestMode, keyValuePairs_BIOSiQInfoOrAlert);
            ElapsedTime = GetValueFromDictionaryWithKey(Def_ElapsedTime, keyValuePairs_BIOSiQInfoOrAlert);
            Algorithm = GetValueFromDictionaryWithKey(Def_Algorithm, keyValuePairs_BIOSiQInfoOrAlert);
            GUID = GetValueFromDictionaryWithKey(Def_GUID, keyValuePairs_BIOSiQInfoOrAlert);
            CreateRawData = GetValueFromDictionaryWithKey(Def_CreateRawData, keyValuePairs_BIOSiQInfoOrAlert);
            CompressionMethod = GetValueFromDictionaryWithKey(Def_CompressionMethod, keyValuePairs_BIOSiQInfoOrAlert);
            Encryption = GetValueFromDictionaryWithKey(Def_Encryption, keyValuePairs_BIOSiQInfoOrAlert);
            RawDataSize = GetValueFromDictionaryWithKey(Def_RawDataSize, keyValuePairs_BIOSiQInfoOrAlert);
            RawData = GetValueFromDictionaryWithKey(Def_RawData, keyValuePairs_BIOSiQInfoOrAlert);
            Bytes = GetValueFromDictionaryWithKey(Def_Bytes, keyValuePairs_BIOSiQInfoOrAlert);

            // Duration
            Duration = GetValueFromDictionaryWithKey(Def_Duration, keyValuePairs_BIOSiQInfoOrAlert);

            // Timing
            ReadyToBoot = GetValueFromDictionaryWithKey(Def_ReadyToBoot, keyValuePairs_BIOSiQInfoOrAlert);
            ExitBoot = GetValueFromDictionaryWithKey(Def_ExitBoot, keyValuePairs_BIOSiQInfoOrAlert);

            // Event MD5
            FlagDistinct = MakeStringToMd5Key(allKeyValuePairs);

        }


        /// <summary>
        /// Fills the record fields with fixed sample or placeholder text and marks the event as
        /// event data named "NA". No lookup or MD5 runs here, so FlagDistinct is simply left empty.
        /// </summary>
        public override void GenerateDummyData()
        {
            base.EventType = EventTypeEnum.EventData;
            base.EventName = DefaultValue;

            // Hard code for common properties
            ScenarioName = "AtBoot";

            // Source
            Source = "PowerOn";

            // Category:  Info or Flag or some else
            Cat = "Info";

            // Priority
            Priority = "Low";

            // Data recoed
            BIOSIQVersion = "XX.YY.ZZ";
            BIOSModel = "A";

            Device = "Boot Device";
            ID = "Monotonic Count";
            Time_Stamp = "YYYY-MM-DD hh:mm:ss";
            Msg = "Start";

            // Flashing record
            EcOnly = "true";
            KeepLogo = "true";
            Silent = "true";
            IgnoreRules = "true";
            UpdateLom = "true";
            Personality = "true";
            NoVideo = "true";
            ForceIt = "true";
            TorritixLogo = "true";
            BaseOnly = "true";
            OverWriteBiosData = "true";

            // Variable record
            OldVal = "xx.yy.zz";
            NewVal = "xx.yy.zz";

            // Error
            ErrorCode = "0x12345678";

            // Alert, not applied for BIOS
            Name = "AttributeName";
            // Set to an empty string here, whereas the constructor would turn an empty record
            // value into "NA".
            ExInfo = "";
            TestMode = "Q";
            ElapsedTime = "[Seconds]";
            Algorithm = "0";
            GUID = "<EFI_GUID in ASCII format>";
            CreateRawData = "BIOS";
            CompressionMethod = "LZMA";
            Encryption = "true";
            RawDataSize = "<Integer value in Bytes formatted in ASCII>";
            RawData = "<Raw Data Buffer formatted in ASCII>";
            Bytes = "<ByteSize>";

            // Duration
            Duration = "<Duration> ns";

            // Timing
            ReadyToBoot = "<Duration>";
            ExitBoot = "<Duration>";
            FlagDistinct = "";
        }

        /// <summary>
        /// Scans the whole pool with an exact, case-sensitive key match and does not stop at the
        /// first hit, so a repeated key is decided by its last occurrence, even if that one is
        /// empty. Example: [("Msg","a"),("Msg","")] gives "NA", while [("Msg",""),("Msg","b")]
        /// gives "b". A null pool or a null value throws inside the try and also yields "NA".
        /// </summary>
        private string GetValueFromDictionaryWithKey(string key, List<KeyValuePair<string, string>> pool)
        {

            string returnValue = DefaultValue;
            try
            {
                for (int i = 0; i < pool.Count; i++)
                {
                    if (key == pool[i].Key)
                    {
                        if (pool[i].Value.Length > 0) returnValue = pool[i].Value;
                        else returnValue = DefaultValue;

                    }
                }
            }
            catch (Exception)
            {
                returnValue = DefaultValue;
            }
            return returnValue;

        }

        /// <summary>
        /// Only does work when key is "Name"; for any other key it returns "NA". It looks for a
        /// Name pair followed at once by OldVal and then NewVal, appends
        /// "name_OldVal\old\name_NewVal\new\" with separators stripped from the name, and removes
        /// the three pairs. A Name without both followers, or a triad in another order, is left in
        /// place.
        /// </summary>
        private string GetValueFromDictionaryWithKey(string key, ref List<KeyValuePair<string, string>> pool)
        {
            string returnValue = null;
            bool takeIt = false;
            try
            {
                // Stopping at Count - 2 keeps pool[i + 2] in range. The bound is read again on
                // every pass, so it shrinks as triads are removed.
                for (int i = 0; i < pool.Count - 2; i++)
                {
                    if (key == Def_Name)
                    {
                        if (pool[i].Key == Def_Name)
                        {
                            if (pool[i + 1].Key == Def_OldVal)
                            {
                                if (pool[i + 2].Key == Def_NewVal)
                                {
                                    takeIt = true;
                                    string name = RemoveSepaChar(pool[i].Value);
                                    string oldVal = pool[i + 1].Value;
                                    // After the three pairs are removed, the index steps back one
                                    // so the loop's increment lands on the same position again.
                                    // That position now holds the pair that followed the triad, so
                                    // back-to-back triads are all caught.
                                    string newVal = pool[i + 2].Value;
                                    // returnValue starts as null, and adding text to null gives
                                    // just that text, so the first triad has no leading separator.
                                    // Each later triad follows the trailing backslash of the one
                                    // before.
                                    returnValue += name + "_OldVal\\" + oldVal + "\\";
                                    returnValue += name + "_NewVal\\" + newVal + "\\";
                                    // Remove this Family
                                    // Count - (Count - 2) = 2,
                                    pool.RemoveRange(i--, 3);
                                }
                            }
                        }
                    }
                }
            }
            catch (Exception)
            {
                // An exception discards the triads collected so far and returns "NA", but pairs
                // already removed stay removed.
                returnValue = DefaultValue;
            }
            // Garbage value, in StartAgent.cs, this value will be abandoned
            if (!takeIt)
                returnValue = DefaultValue;
            // takeIt is set only on a complete triad, so when none is found the null start value
            // has been replaced with "NA" by this point.
            return returnValue;
        }

        /// <summary>
        /// Joins the values, not the keys, of every pair in list order with no separator, skipping
        /// any key equal to "Time Stamp" ignoring case. It then hashes the result with ToMD5. Two
        /// records that differ only in their time stamp therefore get the same FlagDistinct.
        /// </summary>
        private string MakeStringToMd5Key(List<KeyValuePair<string, string>> keyValuePairs)
        {
            string id = "";
            StringBuilder stringToEncrypt = new StringBuilder();
            if (stringToEncrypt != null)
            {
                foreach (KeyValuePair<string, string> eachKeyValuePair in keyValuePairs)
                {
                    // Skip Time Stamp,
                    if (!string.Equals(eachKeyValuePair.Key, Def_Time_Stamp, StringComparison.CurrentCultureIgnoreCase))
                        stringToEncrypt.Append(eachKeyValuePair.Value);
                }
                id = ToMD5(stringToEncrypt.ToString());
            }

            return id;
        }

        /// <summary>
        /// Hashes the UTF-8 bytes of str with MD5 and returns the 16-byte digest as 32 uppercase
        /// hex digits. For example, bytes 0x0A and 0xFF render through BitConverter as "0A-FF" and
        /// become "0AFF" once the dashes are removed. If hashing throws, the exception is logged
        /// and an empty string is returned.
        /// </summary>
        private string ToMD5(string str)
        {
            try
            {
                using (MD5 md5Hash = MD5.Create())
                {
                    byte[] array = Encoding.UTF8.GetBytes(str);

                    return BitConverter.ToString(md5Hash.ComputeHash(array)).Replace("-", string.Empty).ToUpper();
                }
            }
            catch (Exception e)
            {
                Logger.Info("Exception:{0} when calculating MD5.", e.ToString());
            }
            return "";
        }
        /// <summary>
        /// Trims s, splits it on space, semicolon, slash, colon and comma while dropping empty
        /// pieces, and joins the pieces, which removes those characters. Example: " Boot Order: 1 "
        /// gives "BootOrder1". Null input returns null.
        /// </summary>
        private string RemoveSepaChar(string s)
        {
            string result = null;
            if (s != null)
            {
                result = string.Concat(s.Trim().Split(new char[] { ' ', ';', '/', ':', ',' }, StringSplitOptions.RemoveEmptyEntries));
            }
            return result;
        }
    }
}
