using System;
using System.Collections.Generic;
using System.Security;
using System.Collections;

namespace Autodesk.AutoCAD.AcImpressionUI
{
    /// <summary>
    /// A class used to provide basic exception throwing, these methods base on general coding techniques
    /// </summary>
    public static class ThrowHelper
    {
        /// <summary>
        /// Check whether a object reference is NULL and throw according exception if it does.
        /// We always check a object reference pass from as a parameter before using, since object maybe null 
        /// in some abnormal condition.
        /// </summary>
        /// <param name="parameter"></param>
        /// <param name="parameterName"></param>
        public static void CheckArgumentNull(Object parameter, string parameterName)
        {
            if (parameter == null)
            {
                throw new ArgumentNullException(string.Format("{0} can not be null", parameterName));
            }
        }

        /// <summary>
        /// Check whether a string is EMPTY string or NULL, this could always happen if user just type in some space or nothing
        /// while prompt window open. So always check a string before use it.
        /// </summary>
        /// <param name="parameter"></param>
        /// <param name="parameterName"></param>
        public static void CheckStringNullOrEmpty(string parameter, string parameterName)
        {
            // Null is checked first, so null gives ArgumentNullException and an empty string gives
            // ArgumentException.
            CheckArgumentNull(parameter, parameterName);
            // Only the exact empty string is rejected; whitespace-only strings pass.
            if (parameter == string.Empty)
            {
                throw new ArgumentException(string.Format("{0} is empty", parameterName));
            }
        }

        /// <summary>
        /// Check whether a index parameter value is within the range of .net framework general collections (ArrayList, List, Ilist).
        /// 2 reasons for checking this parameter.
        /// 1) valid index will throw an exception later.
        /// 2) we could find this kind of error in beta version, since client code will throw exception if index parameter is not within
        /// valid range, such as pass -1 as a index parameter.
        /// </summary>
        /// <param name="list"></param>
        /// <param name="index"></param>
        /// <param name="indexName"></param>
        /// <returns></returns>
        public static void CheckArgumentOutOfRange(IList list, int index, string indexName)
        {
            // A null list is reported under the index's name, because no list name is passed in.
            CheckArgumentNull(list, indexName);
            // Valid range is 0 to Count - 1. For a list of 3, indices 0, 1 and 2 pass, and an
            // empty list rejects every index.
            if (index < 0 || index >= list.Count)
            {
                throw new ArgumentOutOfRangeException(string.Format("{0} argument out of range", indexName));
            }
        }

        /// <summary>
        /// Same as previous one, work with .net 2.0 generic collections - List
        /// </summary>
        /// <typeparam name="T"></typeparam>
        /// <param name="list"></param>
        /// <param name="index"></param>
        /// <param name="indexName"></param>
        public static void CheckArgumentOutOfRangeT<T>(IList<T> list, int index, string indexName)
        {
            CheckArgumentNull(list, indexName);
            // Same range rule for generic lists; it is a separate method because IList<T> does not
            // derive from IList.
            if (index < 0 || index >= list.Count)
            {
                throw new ArgumentOutOfRangeException(string.Format("{0} argument out of range", indexName));
            }
        }
    }
}
