using System;

namespace Intuit.Tax.Installers.Setup.Common {
    public static class OSInfo{

	    public static bool IsSupportedOs() {
		    bool isSupport = false;

		    Version osVersion = Environment.OSVersion.Version;
                
		    // Accepts 6.1 and later; for example, 5.1 and 6.0 return false, while 6.1 and 10.0
		    // return true.
		    if (osVersion.Major >= 6) { // Vista and above
			    if (osVersion.Major > 6) {
				    isSupport = true;
			    } else { // all 6.x platform which is > 6.0 
				    if (osVersion.Minor > 0) { 
					    isSupport = true;
				    }
			    }
		    }
		    return isSupport;
	    }
        // minimum supported OS.  This is the Human readable name of the OS that we package and ship in install.
        // If that changes, please update this name as well.
        public static string Minimum_Supported_OS_Name = "Windows 7/SP1";

    }
}
