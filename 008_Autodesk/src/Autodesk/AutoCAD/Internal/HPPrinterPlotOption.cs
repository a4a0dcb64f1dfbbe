/*
 * Plot settings with defaults of one copy and Normal quality. The setters store values unchanged,
 * so zero or negative copies are not rejected here.
 */
namespace Autodesk.AutoCAD.Internal;

public class HPPrinterPlotOption
{
	private int mCopies;

	private HPPrinterPlotQuality mQuality;

	public int Copies
	{
		get
		{
			return mCopies;
		}
		set
		{
			mCopies = value;
		}
	}

	public HPPrinterPlotQuality Quality
	{
		get
		{
			return mQuality;
		}
		set
		{
			mQuality = value;
		}
	}

	public HPPrinterPlotOption()
	{
		mCopies = 1;
		mQuality = HPPrinterPlotQuality.Normal;
	}
}
