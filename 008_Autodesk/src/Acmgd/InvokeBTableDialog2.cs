/*
 * Callback given a BlockPropertiesTable and an active row index, returning an int.
 */
using Autodesk.AutoCAD.DatabaseServices;

namespace Acmgd;

public delegate int InvokeBTableDialog2(BlockPropertiesTable table, int activeRow);
