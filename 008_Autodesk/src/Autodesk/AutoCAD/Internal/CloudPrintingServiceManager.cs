/*
 * Holds a static cloud printing service. Reading Host loads the extension when no host is set; the
 * getter never assigns mHost itself, so it can still return null.
 */
using Autodesk.AutoCAD.Internal;
using Autodesk.AutoCAD.Runtime;

namespace Autodesk.AutoCAD.Internal;

public class CloudPrintingServiceManager
{
	private static ICloudPrintingService mHost;

	public static ICloudPrintingService Host
	{
		get
		{
			if (mHost == null && !ExtensionLoader.IsLoaded("AcCloudPrinting.dll"))
			{
				ExtensionLoader.Load("AcCloudPrinting.dll");
			}
			return mHost;
		}
		set
		{
			mHost = value;
		}
	}

	public CloudPrintingServiceManager()
	{
	}

	static CloudPrintingServiceManager()
	{
	}
}
