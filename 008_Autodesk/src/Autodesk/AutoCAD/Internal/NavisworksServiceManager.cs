/*
 * Static access point for the Navisworks service. The getter creates a default AcNavisworksService
 * on first use unless a host was set.
 */
using Autodesk.AutoCAD.Internal;

namespace Autodesk.AutoCAD.Internal;

public class NavisworksServiceManager
{
	private static INavisworksService mHost;

	public static INavisworksService Host
	{
		get
		{
			if (mHost == null)
			{
				mHost = new AcNavisworksService();
			}
			return mHost;
		}
		set
		{
			mHost = value;
		}
	}

	static NavisworksServiceManager()
	{
		mHost = null;
	}
}
