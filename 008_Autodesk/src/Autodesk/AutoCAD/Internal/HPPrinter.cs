/*
 * Data holder for a printer: its id, its name, and two user ids. Each property reads and writes
 * its backing field directly, without validation or change notification.
 */
namespace Autodesk.AutoCAD.Internal;

public class HPPrinter
{
	private string mPrinterId;

	private string mPrinterName;

	private string mHPUserId;

	private string mWSUserId;

	public string PrinterId
	{
		get
		{
			return mPrinterId;
		}
		set
		{
			mPrinterId = value;
		}
	}

	public string PrinterName
	{
		get
		{
			return mPrinterName;
		}
		set
		{
			mPrinterName = value;
		}
	}

	public string HPUserId
	{
		get
		{
			return mHPUserId;
		}
		set
		{
			mHPUserId = value;
		}
	}

	public string WSUserId
	{
		get
		{
			return mWSUserId;
		}
		set
		{
			mWSUserId = value;
		}
	}
}
