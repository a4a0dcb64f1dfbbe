/*
 * Holds one request parameter as raw name and value bytes. The string constructor encodes with
 * ASCII, which turns non-ASCII characters into '?'. The byte constructor keeps the caller's arrays
 * without copying them.
 */
using System.Text;

namespace Autodesk.AutoCAD.Internal
{
    public class WebServiceRequestParam
    {
        public WebServiceRequestParam(string name, string value)
        {
            mName = Encoding.ASCII.GetBytes(name);
            mValue = Encoding.ASCII.GetBytes(value);
        }

        public WebServiceRequestParam(byte[] name, byte[] value)
        {
            mName = name;
            mValue = value;
        }

        internal byte[] mName;
        internal byte[] mValue;
    }
}
