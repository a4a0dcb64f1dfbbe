/*
 * Lists four request parsing modes, numbered 0 to 3 in declaration order.
 */
namespace Autodesk.AutoCAD.Internal
{
    public enum WebServiceRequestParsingMode
    {
        ParseForRequestContent,
        ParseForInlineQuery,
        ParseForHeaderArguments,
        ParseForSignatureBaseString
    }
}
