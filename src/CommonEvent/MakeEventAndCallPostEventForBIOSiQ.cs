/*
 * Bridges the BIOSiQ library to SOS telemetry: one lazily created instance registers itself as the
 * callback of a CBIOSiQTelemetryEventPosting, and each info or alert callback turns its key-value
 * pairs into a BIOSiQEvent and posts it. Startup must run first to create that instance;
 * handleGameOver then drops the posting object.
 */
using BIOSiQ;
using SOSDataContract.CommonEvent;
using System.Collections.Generic;

namespace SOSDataContract.CommonEvent
{
    public class MakeEventAndCallPostEventForBIOSiQ: IBIOSiQTelemetryEventPosting
    {
        public static void Startup( bool shouldSendEvents = true)
		{

			LogWrapper.Logger.Debug("BIOSiQEvent Startup() IN");
            // The lock makes concurrent Startup calls create one instance; once it exists, later
            // calls do nothing, so their shouldSendEvents value is ignored.
            lock ( s_lockForSelf)
            {
                if ( s_self == null) {
					LogWrapper.Logger.Debug("BIOSiQEvent Startup() IN1");
                    s_self = new MakeEventAndCallPostEventForBIOSiQ(shouldSendEvents);
                }
            }
			LogWrapper.Logger.Debug("BIOSiQEvent Startup() OUT");
		}
		private MakeEventAndCallPostEventForBIOSiQ(bool shouldSendEvents = true) {
			LogWrapper.Logger.Debug("BIOSiQEvent CMakeEventAndCallPostEvent() IN");
			// Passes this object as the callback target, so the posting object calls back into the
			// handle methods below.
			m_BIOSiQTelemetryEventPosting = new CBIOSiQTelemetryEventPosting(this, shouldSendEvents);
			LogWrapper.Logger.Debug("BIOSiQEvent CMakeEventAndCallPostEvent() OUT");
		}
	
		//--- IBIOSiQTelemetryEventPosting -------------------------------------
		public void handleBIOSiQInfoEvent( List<KeyValuePair<string, string>> keyValuePairs)
		{

			LogWrapper.Logger.Debug("BIOSiQEvent handleBIOSiQInfoEvent() IN");
            BIOSiQEvent bIOSiQEvent = new BIOSiQEvent(keyValuePairs);
			if (bIOSiQEvent != null) {
                LogWrapper.Logger.Debug("BIOSiQEvent handleBIOSiQInfoEvent() IN1");
                bIOSiQEvent.PostEvent();
			}

            LogWrapper.Logger.Debug("BIOSiQEvent handleBIOSiQInfoEvent() OUT");
		}
        /// <summary>
        /// Alerts take the same path as info events: same event class, same post.
        /// </summary>
        public void handleBIOSiQAlertEvent( List<KeyValuePair<string, string>> keyValuePairs)
		{

			LogWrapper.Logger.Debug("BIOSiQEvent handleBIOSiQAlertEvent() IN");
            BIOSiQEvent bIOSiQEvent = new BIOSiQEvent(keyValuePairs);
			if (bIOSiQEvent != null ) {
                LogWrapper.Logger.Debug("BIOSiQEvent handleBIOSiQAlertEvent() IN1");
                bIOSiQEvent.PostEvent();
            }
			LogWrapper.Logger.Debug("BIOSiQEvent handleBIOSiQAlertEvent() OUT");
		}

		public void handleGameOver()
		{

			LogWrapper.Logger.Debug("BIOSiQEvent handleGameOver() IN");
            // Shares the Startup lock; s_self is not cleared, so a later Startup call will not
            // build a new instance.
            lock ( s_lockForSelf) {
                m_BIOSiQTelemetryEventPosting = null;
            }
			LogWrapper.Logger.Debug("BIOSiQEvent handleGameOver() OUT");
		}
		private CBIOSiQTelemetryEventPosting m_BIOSiQTelemetryEventPosting { get; set; }
		static private MakeEventAndCallPostEventForBIOSiQ s_self = null;
        static private object s_lockForSelf = new object();
	}
	
}
