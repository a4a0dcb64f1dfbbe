/*
 * Holds a block list and an attribute list exposed by reference, so callers can change their
 * contents. Nothing shown fills them.
 */
using System.Collections;

namespace Autodesk.AutoCAD.Internal;

public class DxLegacyBinaryTemplate
{
	private ArrayList blockList;

	private ArrayList attributeList;

	private bool m_bLoadedAcDxNotify;

	public ArrayList BlockList => blockList;

	public ArrayList AttributeList => attributeList;
}
