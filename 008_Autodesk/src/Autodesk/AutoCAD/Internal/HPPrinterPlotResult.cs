/*
 * Result record for a printer plot, holding an integer status, a code string and a message. All
 * three are plain settable fields with no defaults.
 */
namespace Autodesk.AutoCAD.Internal;

public class HPPrinterPlotResult
{
	private int mStatus;

	private string mCode;

	private string mMessage;

	public int Status
	{
		get
		{
			return mStatus;
		}
		set
		{
			mStatus = value;
		}
	}

	public string Code
	{
		get
		{
			return mCode;
		}
		set
		{
			mCode = value;
		}
	}

	public string Message
	{
		get
		{
			return mMessage;
		}
		set
		{
			mMessage = value;
		}
	}
}
