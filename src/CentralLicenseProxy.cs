/*
 * Keeps this site's license in step with a central license service by asking it, on a timer, to
 * reissue the license and handing the answer to SiteLicenseManager. Init builds the service client
 * from the stored online URL and starts a background thread. Every ten seconds that thread checks
 * whether m_eventDate has passed; if so it clears the enabled flag, runs Execute, then sets the
 * flag again with the next time SiteRetryPeriod hours ahead. The flag is shared with
 * StartScheduler and StopScheduler and is changed under m_lockObject.
 */
using System;
using System.Linq;
using System.Web;
using SiteLicenseServer.CentralLicenseService;
using System.ServiceModel.Configuration;
using System.ServiceModel;
using System.ServiceModel.Channels;

namespace SiteLicenseServer
{
    public class CentralLicenseProxy
    {
        private static CentralLicenseProxy _instance = null;
        /// <summary>
        /// Created on the first read and reused by every later caller.
        /// </summary>
        public static CentralLicenseProxy Instance
        {
            get
            {
                if (_instance == null)
                {
                    _instance = new CentralLicenseProxy();
                }
                return _instance;
            }
        }
        
        private LicenseServiceClient m_service;
        private DateTime m_eventDate;
        private bool m_isEnabled;
        private object m_lockObject = new object();

        private CentralLicenseProxy()
        {
        }

        public void Init()
        {
            //Read the site license data
            var licData = SiteLicenseManager.Instance.GetLicenseData();
            // Create the binding
            if (licData != null && !string.IsNullOrEmpty(licData.OnlineUrl))
            {
                // The client is built only when license data with an OnlineUrl exists, with
                // "/LicenseService.svc" appended to that URL; otherwise m_service stays null and
                // Execute does nothing.
                m_service = new LicenseServiceClient(
                    "CustomBinding_LicenseService", licData.OnlineUrl + "/LicenseService.svc");
            }
            // Initialize the instance data
            m_eventDate = DateTime.Now;
            m_isEnabled = true;
            // Start the scheduling thread
            System.Threading.Thread t = new System.Threading.Thread(SchedulingThread);
            // The thread's first check fires at once, because m_eventDate was just set to now.
            t.Start();
        }

        internal void StartScheduler()
        {
            var licData = SiteLicenseManager.Instance.GetLicenseData();
            // The next run is counted from when this run finishes; a SiteRetryPeriod of 24 puts it
            // one day later.
            m_eventDate = DateTime.Now.AddHours(licData.SiteRetryPeriod);
            lock (m_lockObject)
            {
                m_isEnabled = true;
            }
        }

        internal void StopScheduler()
        {
            lock (m_lockObject)
            {
                m_isEnabled = false;
            }
        }

        private void Execute()
        {
            //Prepare request
            string licenseKeyRequest = SiteLicenseManager.Instance.GetLicenseRequest();
            var licData = SiteLicenseManager.Instance.GetLicenseData();

            string licenseData = null;

            // make REST call
            if (m_service != null)
            {
                var responseDescription = "";
                try
                {
                    // Success marks the site online; any exception marks it offline and leaves
                    // licenseData null, so only the still-empty description is posted.
                    licenseData = m_service.ReissueLicense(out responseDescription, licData.LicenseVer.ToString(), licenseKeyRequest);
                    SiteLicenseManager.Instance.UpdateOnlineStatus(true);
                }
                catch
                {
                    SiteLicenseManager.Instance.UpdateOnlineStatus(false);
                }
                bool valid;
                // license changed ? 
                if (licenseData != null &&
                    !SiteLicenseManager.Instance.SetNewLicense(licenseData, out valid))
                {
                    // A license that SetNewLicense rejects replaces whatever description the
                    // service returned.
                    responseDescription = "The license arrived from the server is corrupted";
                }

                // Runs on every attempt, so a failed call clears the previous message with an
                // empty string.
                SiteLicenseManager.Instance.SetMessage(responseDescription);
            }
        }

        private void SchedulingThread()
        {
            while (m_isEnabled)
            {
                lock (m_lockObject)
                {
                    // The flag is checked again under the lock. Monitor lets this thread re-enter
                    // the lock inside StopScheduler and StartScheduler.
                    if (m_isEnabled && m_eventDate <= DateTime.Now)
                    {
                        StopScheduler();
                        Execute();
                        StartScheduler();
                    }
                }
                // The ten-second sleep is the timer's resolution, so a run may start up to ten
                // seconds after m_eventDate.
                System.Threading.Thread.Sleep(10000);
            }
        }
    }
}
