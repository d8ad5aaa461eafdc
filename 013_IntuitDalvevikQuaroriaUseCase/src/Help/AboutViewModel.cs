using System.IO;
using System.Runtime.CompilerServices;
using System.Text;
using Intuit.Dalvevik.Map;
using Intuit.Dalvevik.Map.Factory;
using Intuit.Dalvevik.Map.ViewModel;
using Intuit.Dalvevik.Quaroria.Service.Delivery;
using Intuit.Dalvevik.Quaroria.Service.Reporter;

namespace Intuit.Dalvevik.Quaroria.UseCase.Help
{
    public class AboutViewModel : ViewModelBase
    {

        /// <summary>
        /// Starts as an empty list, so bindings see a list and not null when no delivery service is
        /// resolved.
        /// </summary>
        private DeliveryServiceVersionList myExternalVersionDetails =new DeliveryServiceVersionList();
        private DeliveryServiceVersionList myInternalVersionDetails =new DeliveryServiceVersionList();

        private const string COPYRIGHT_FILE_NAME = "version.dat";
        private string myCopyrightPath;

        private const string LICENSE_FILE_NAME = "license.rtf";
        private string myLicenseFilePath;

        private const string PRIVACY_FILE_NAME = "PrivacyInfo.rtf";
        private string myPrivacyFilePath;

        private string DefaultLicenseFilePath
        {
            get { return PathFinder.CombineWithAbsolutePathOfCallingAssembly($@"..\{LICENSE_FILE_NAME}"); }
        }
        private string DefaultCopyrightPath
        {
            get { return PathFinder.CombineWithAbsolutePathOfCallingAssembly(COPYRIGHT_FILE_NAME); }
        }
        private string DefaultPrivacyFilePath
        {
            get { return PathFinder.CombineWithAbsolutePathOfCallingAssembly($@"..\{PRIVACY_FILE_NAME}"); }
        }

        /// <summary>
        /// Empty strings make the internal constructor fall back to every default path.
        /// </summary>
        public AboutViewModel() : this(string.Empty, string.Empty,string.Empty)
        {
        }

        internal AboutViewModel(string CopyrightPath, string LicensePath, string PrivacyPath)
        {
            // Both null and empty count as not given; for example, a license path of "" gives
            // DefaultLicenseFilePath.
            myCopyrightPath = string.IsNullOrEmpty(CopyrightPath) ? DefaultCopyrightPath : CopyrightPath;
            myLicenseFilePath = string.IsNullOrEmpty(LicensePath) ? DefaultLicenseFilePath : LicensePath;
            myPrivacyFilePath = string.IsNullOrEmpty(PrivacyPath) ? DefaultPrivacyFilePath : PrivacyPath;
            GatherInternalVersionDetails();
            GatherExternalVersionDetails();
        }

        public string CopyrightPath
        {
            get { return myCopyrightPath; }
        }
        public string LicenseFilePath
        {
            get { return myLicenseFilePath; }
        }
        public string PrivacyFilePath
        {
            get { return myPrivacyFilePath; }
        }

        public string CopyrightText
        {
            get
            {
                try
                {
                    // Reads the file again on each get, so changes to it show on the next read.
                    return File.ReadAllText(CopyrightPath, Encoding.Default);
                }
                catch (FileNotFoundException e)
                {
                    Logger.Instance().Error(e);
                    return string.Empty;
                }
            }
        }
        public bool ToggleMetricsSendingSwitch
        {
            get
            {
                try
                {
                    return MetricsEventService.Instance.EnableService;
                }
                catch (FileNotFoundException e)
                {
                    Logger.Instance().Error("Metrix Event Service Disabled");
                    Logger.Instance().Error(e);
                }
                // Reached only after a FileNotFoundException, so the switch shows off when the
                // service cannot load.
                return false;
            }
            set
            {
                try
                {
                    // If the service throws FileNotFoundException the new value is logged and
                    // dropped, and no property change is raised.
                    MetricsEventService.Instance.EnableService = value;
                }
                catch (FileNotFoundException e)
                {
                    Logger.Instance().Error("Metrix Event Service Disabled");
                    Logger.Instance().Error(e);
                }
            }
        }
        public DeliveryServiceVersionList ExternalVersionDetails
        {
            get { return myExternalVersionDetails; }
            set
            {
                // Null leaves the previous list in place and raises no change.
                if (value == null) return;
                myExternalVersionDetails = value;
                OnPropertyChanged("ExternalVersionDetails");
            }
        }
        public DeliveryServiceVersionList InternalVersionDetails
        {
            get { return myInternalVersionDetails; }
            set
            {
                // Unlike ExternalVersionDetails, null is stored here and a change is still raised.
                myInternalVersionDetails = value;
                OnPropertyChanged("InternalVersionDetails");
            }
        }
        public void GatherInternalVersionDetails()
        {
            try
            {
                // A null result leaves the current list, which is empty if nothing was set before.
                var ds = Ioc.TryResolve<IDeliveryService>();
                if (ds != null)
                {
                    InternalVersionDetails = ds.GetInternalVersionDetails();
                }
            }
            catch (FileNotFoundException e)
            {
                Logger.Instance().Error(e);
            }
        }
        public void GatherExternalVersionDetails()
        {
            // Exceptions here are not caught, so during construction they reach whoever creates
            // the view model.
            var ds = Ioc.TryResolve<IDeliveryService>();
            if (ds != null)
            {
                ExternalVersionDetails = ds.GetInstalledList();
            }
        }
    }
}
